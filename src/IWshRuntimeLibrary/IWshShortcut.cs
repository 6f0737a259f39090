using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Local copy of the Windows Script Host shortcut interface. TypeIdentifier lets it stand in
    /// for the library type. Its Guid and DispIds must match that COM type, and the _VtblGap
    /// members keep the vtable slots of the members it leaves out.
    /// </summary>
    [ComImport]
    [DefaultMember("FullName")]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeIdentifier]
    public interface IWshShortcut
    {
        /// <summary>
        /// The default member; it is read-only here.
        /// </summary>
        [DispId(0)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
        }

        [DispId(1000)]
        string Arguments
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1000)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1000)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1001)]
        string Description
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1001)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1001)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Holds the two vtable slots of Hotkey (get and set), which this copy does not use.
        /// </summary>
        void _VtblGap1_2();

        /// <summary>
        /// Takes "path,index", as in the executable path followed by ",0".
        /// </summary>
        [DispId(1003)]
        string IconLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1003)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1003)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Holds the vtable slot of RelativePath (set only).
        /// </summary>
        void _VtblGap2_1();

        [DispId(1005)]
        string TargetPath
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1005)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1005)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// 1 is normal, 3 maximized, 7 minimized.
        /// </summary>
        [DispId(1006)]
        int WindowStyle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1006)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1006)]
            [param: In]
            set;
        }

        [DispId(1007)]
        string WorkingDirectory
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1007)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1007)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Holds the vtable slot of Load.
        /// </summary>
        void _VtblGap3_1();

        /// <summary>
        /// Writes the shortcut file; until then, property changes live only in memory.
        /// </summary>
        [DispId(2001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Save();
    }
}

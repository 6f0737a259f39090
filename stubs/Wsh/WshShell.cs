// Stand-in for Windows Script Host's IWshRuntimeLibrary.WshShell, which is not on this machine:
// CreateShortcut(path) gives a managed IWshShortcut whose Save() writes the shortcut's fields as
// text lines into the file at that path, in place of a Windows .lnk file.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShortcut : IWshShortcut
    {
        private string m_fullName;

        public WshShortcut(string fullName)
        {
            m_fullName = fullName;
        }

        public string FullName { get { return m_fullName; } }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }
        public int WindowStyle { get; set; }
        public string WorkingDirectory { get; set; }

        // The vtable gaps of the interface copy: no members here.
        public void _VtblGap1_2() { }
        public void _VtblGap2_1() { }
        public void _VtblGap3_1() { }

        public void Save()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("TargetPath=" + TargetPath);
            sb.AppendLine("Arguments=" + Arguments);
            sb.AppendLine("WorkingDirectory=" + WorkingDirectory);
            sb.AppendLine("WindowStyle=" + WindowStyle);
            sb.AppendLine("IconLocation=" + IconLocation);
            sb.AppendLine("Description=" + Description);
            File.WriteAllText(m_fullName, sb.ToString(), Encoding.UTF8);
        }
    }
}

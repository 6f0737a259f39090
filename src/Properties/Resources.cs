using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace DrareLio.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                global::System.Resources.ResourceManager temp = DrareLio.Properties.Resources.resourceMan;
                if (object.ReferenceEquals(temp, null))
                {
                    global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("DrareLio.Properties.Resources", typeof(DrareLio.Properties.Resources).Assembly);
                    DrareLio.Properties.Resources.resourceMan = resourceManager;
                    temp = resourceManager;
                }
                return temp;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return DrareLio.Properties.Resources.resourceCulture;
            }
            set
            {
                DrareLio.Properties.Resources.resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap appicon512
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("appicon512", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap back24
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("back24", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap clear
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("clear", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap clear2
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("clear2", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap drive_edit_drive
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("drive_edit_drive", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap drive_edit_drive_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("drive_edit_drive_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap drive_edit_folder
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("drive_edit_folder", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap drive_edit_folder_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("drive_edit_folder_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap drive_edit_folder_own
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("drive_edit_folder_own", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap drive_edit_folder_own_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("drive_edit_folder_own_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_close
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_close", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_close_16
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_close_16", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_close_16_hover
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_close_16_hover", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_close_hover
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_close_hover", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_close_red
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_close_red", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_driveuser_delete
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_driveuser_delete", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_group
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_group", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_sd
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_sd", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_team
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_team", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icon_user
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("icon_user", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap independent_folder
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("independent_folder", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap independent_folder_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("independent_folder_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap independent_folder_own
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("independent_folder_own", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap independent_folder_own_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("independent_folder_own_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap private_folder
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("private_folder", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap private_folder_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("private_folder_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap progress_icon
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("progress_icon", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap tagfolder
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("tagfolder", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_folder
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_folder", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_folder_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_folder_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_folder_own
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_folder_own", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_folder_own_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_folder_own_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_root
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_root", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_root_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_root_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_root_own
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_root_own", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap team_root_own_25x20
        {
            get
            {
                object obj = DrareLio.Properties.Resources.ResourceManager.GetObject("team_root_own_25x20", DrareLio.Properties.Resources.resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }
    }
}

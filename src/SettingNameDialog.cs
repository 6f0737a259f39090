using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Declared so that the program builds; it throws until the dialog is written.
    /// </summary>
    public partial class SettingNameDialog : Form
    {
        public SettingNameDialog(Form1 form1, AutoExecDialog autoExecDialog)
        {
            throw new NotImplementedException();
        }
    }
}

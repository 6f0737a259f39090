using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Declared so that the program builds; it throws until the dialog is written.
    /// </summary>
    public partial class ChangePwdDialog : Form
    {
        public ChangePwdDialog(AccountInfo account, Form parent)
        {
            throw new NotImplementedException();
        }
    }
}

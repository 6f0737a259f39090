using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Declared so that the program builds; it throws until the dialog is written.
    /// </summary>
    public partial class ResetPasswordForm : Form
    {
        public ResetPasswordForm(AccountInfo account, LoginForm parent)
        {
            throw new NotImplementedException();
        }
    }
}

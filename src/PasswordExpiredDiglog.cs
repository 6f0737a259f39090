using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Declared so that the program builds; it throws until the dialog is written.
    /// </summary>
    public partial class PasswordExpiredDiglog : Form
    {
        public PasswordExpiredDiglog(AccountInfo account, LoginForm parent)
        {
            throw new NotImplementedException();
        }

        public bool isUnsatisfied()
        {
            throw new NotImplementedException();
        }
    }
}

using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Declared so that the program builds; it throws until the dialog is written.
    /// </summary>
    public partial class SSOLoginDialog : Form
    {
        public SSOLoginDialog(LoginForm parent)
        {
            throw new NotImplementedException();
        }

        public void setServerName(String server)
        {
            throw new NotImplementedException();
        }
    }
}

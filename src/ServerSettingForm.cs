/*
 * Dialog for editing the server address. Opening it fills the box from the saved rootUri setting.
 * The Setting button, or Enter in the box, passes the trimmed text to the owner and closes the
 * dialog. Each constructor sets one of the two owner fields, and Cancel closes without passing
 * anything.
 */
using System;
using System.Windows.Forms;

namespace DrareLio
{
    public partial class ServerSettingForm : Form
    {
        private LoginForm m_parent = null;
        private SSOLoginDialog m_ssoParent = null;
        public ServerSettingForm(LoginForm parent)
        {
            m_parent = parent;
            InitializeComponent();
        }

        public ServerSettingForm(SSOLoginDialog parent)
        {
            m_ssoParent = parent;
            InitializeComponent();
        }

        private void SettingForm_Shown(object sender, EventArgs e)
        {
            server.Text = Properties.Settings.Default.rootUri;
        }

        private void btnSetting_Click(object sender, EventArgs e)
        {
            if (m_parent != null)
            {
                m_parent.setServerName(server.Text.Trim());
            }
            else if (m_ssoParent != null)
            {
                m_ssoParent.setServerName(server.Text.Trim());
            }
            Close();
        }

        private void textbox_KeyDownHandler(object sender, KeyEventArgs e)
        {
            // Enter confirms in the same way as clicking the Setting button.
            if (e.KeyCode == Keys.Return)
            {
                btnSetting_Click(sender, e);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}

/*
 * Shows the signed-in account's company login ID, login name and user name, copied into the value
 * labels when the form is first shown. Two actions follow: changing the password hides this dialog
 * and opens a modal ChangePwdDialog, while changing the account hides it and opens a LoginForm
 * given the same main form and account. Each action is wired to both a wide button and the small
 * ">" label drawn over its right end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareLio
{
    public partial class AccountInfoDialog : Form
    {
        /// <summary>
        /// Only stored by the constructor; its fields are read in the Shown handler.
        /// </summary>
        private AccountInfo m_account = null;
        private Form1 m_form1 = null;

        public AccountInfoDialog(AccountInfo account, Form1 form1)
        {
            m_account = account;
            m_form1 = form1;
            InitializeComponent();
        }

        private void btnChangePassword_Click(object sender, EventArgs e)
        {
            // The dialog is hidden, not closed, before the password dialog runs modally.
            this.Hide();
            new ChangePwdDialog(m_account, null).ShowDialog();
        }

        private void lblChangePassword_Click(object sender, EventArgs e)
        {
            this.Hide();
            new ChangePwdDialog(m_account, null).ShowDialog();
        }

        private void btnChangeAccount_Click(object sender, EventArgs e)
        {
            this.Hide();
            new LoginForm(m_form1, m_account).Show();
        }

        private void lblChangeAccount_Click(object sender, EventArgs e)
        {
            this.Hide();
            new LoginForm(m_form1, m_account).Show();
        }

        private void AccountInfoDialog_Shown(object sender, EventArgs e)
        {
            companyId.Text = m_account.coLoginId;
            userName.Text = m_account.userName;
            userId.Text = m_account.loginName;

            string loginType = Properties.Settings.Default.loginType;
            // Password change stays enabled when loginType is empty by LoginForm.isEmpty or equals
            // "password"; any other value disables both the button and its ">" label.
            if(!LoginForm.isEmpty(loginType) && !loginType.Equals("password"))
            {
                btnChangePassword.Enabled = false;
                lblChangePassword.Enabled = false;
            }
        }

        /// <summary>
        /// Hovering a button recolors only its "&gt;" label; MouseLeave sets it back to white.
        /// </summary>
        private void btnChangePassword_MouseEnter(object sender, EventArgs e)
        {
            lblChangePassword.BackColor = SystemColors.ControlLight;
        }

        private void btnChangeAccount_MouseEnter(object sender, EventArgs e)
        {
            lblChangeAccount.BackColor = SystemColors.ControlLight;
        }

        private void btnChangePassword_MouseLeave(object sender, EventArgs e)
        {
            lblChangePassword.BackColor = Color.White;
        }

        private void btnChangeAccount_MouseLeave(object sender, EventArgs e)
        {
            lblChangeAccount.BackColor = Color.White;
        }

        private void label_Paint(object sender, PaintEventArgs e)
        {
            Label lbl = (Label)sender;
            ControlPaint.DrawBorder(e.Graphics,
                lbl.DisplayRectangle,
                Color.Gray,
                ButtonBorderStyle.None);
        }
    }
}

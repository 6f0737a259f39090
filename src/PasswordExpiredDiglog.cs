/*
 * Shows why a new password is needed and lets the user open ChangePwdDialog. The account's
 * forcePasswordChange flag picks the message and hides btnLater for a forced change. m_changed is
 * set only when ChangePwdDialog returns OK, and isUnsatisfied combines the two so a caller can
 * tell whether a forced change is still outstanding.
 */
using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Tells that the password has expired or that the administrator asks for a new one, and
    /// opens ChangePwdDialog. Only a change that is not forced can be put off.
    /// </summary>
    public class PasswordExpiredDiglog : Form
    {
        private AccountInfo m_account = null;
        private bool m_changed = false;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button btnChangePassword;
        private System.Windows.Forms.Button btnLater;

        public PasswordExpiredDiglog(AccountInfo account, LoginForm parent)
        {
            m_account = account;
            InitializeComponent();
            labelMessage.Text = m_account.forcePasswordChange ? MsgUtil.MSG_PASSWORD_FORCE_CHANGE : MsgUtil.MSG_PASSWORD_EXPIRED;
            btnLater.Visible = !m_account.forcePasswordChange;
        }

        /// <summary>
        /// True while a forced change has not been made.
        /// </summary>
        public bool isUnsatisfied()
        {
            // An account whose change is not forced is never unsatisfied, even if the user chose
            // Later or closed the window.
            return m_account.forcePasswordChange && !m_changed;
        }

        internal void btnChangePassword_Click(object sender, EventArgs e)
        {
            if (new ChangePwdDialog(m_account, this).ShowDialog() == DialogResult.OK)
            {
                m_changed = true;
                Close();
            }
        }

        private void btnLater_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.btnChangePassword = new System.Windows.Forms.Button();
            this.btnLater = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(25, 25);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(400, 40);
            this.labelMessage.TabIndex = 0;
            // 
            // btnChangePassword
            // 
            this.btnChangePassword.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnChangePassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangePassword.Location = new System.Drawing.Point(120, 80);
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.Size = new System.Drawing.Size(120, 29);
            this.btnChangePassword.TabIndex = 1;
            this.btnChangePassword.Text = MsgUtil.STR_CAPTION_CHANGE_PASSWORD;
            this.btnChangePassword.UseVisualStyleBackColor = true;
            this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
            // 
            // btnLater
            // 
            this.btnLater.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnLater.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLater.Location = new System.Drawing.Point(250, 80);
            this.btnLater.Name = "btnLater";
            this.btnLater.Size = new System.Drawing.Size(87, 29);
            this.btnLater.TabIndex = 2;
            this.btnLater.Text = MsgUtil.STR_CAPTION_LATER;
            this.btnLater.UseVisualStyleBackColor = true;
            this.btnLater.Click += new System.EventHandler(this.btnLater_Click);
            // 
            // PasswordExpiredDiglog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 130);
            this.Controls.Add(this.btnLater);
            this.Controls.Add(this.btnChangePassword);
            this.Controls.Add(this.labelMessage);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordExpiredDiglog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = MsgUtil.STR_CAPTION_CHANGE_PASSWORD;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

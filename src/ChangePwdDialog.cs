/*
 * Changes the logged-in account's password. The button handler runs changePassword, shows the
 * message it returns, and closes with OK only when that message is the success one. changePassword
 * checks the three fields locally, then posts the current and new passwords. On success it updates
 * the account in memory and, if a password is saved for automatic login, the saved copy too.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DrareLio
{
    /// <summary>
    /// Changes the logged-in account's password. Its DialogResult is OK once the server took the
    /// new one.
    /// </summary>
    public class ChangePwdDialog : Form
    {
        /// <summary>
        /// New passwords shorter than this, for example 7 characters, are refused before any
        /// request is sent.
        /// </summary>
        private static int PASSWORD_MIN_LENGTH = 8;

        private AccountInfo m_account = null;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelNewPassword;
        private System.Windows.Forms.Label labelConfirmPassword;
        private System.Windows.Forms.TextBox passwd;
        private System.Windows.Forms.TextBox newPasswd;
        private System.Windows.Forms.TextBox confirmPasswd;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Button buttonCancel;

        public ChangePwdDialog(AccountInfo account, Form parent)
        {
            m_account = account;
            InitializeComponent();
            this.Owner = parent;
        }

        private async void btnChange_Click(object sender, EventArgs e)
        {
            // Disabled while the request runs so that a second click cannot send it again; it is
            // enabled again afterwards, whatever happened.
            btnChange.Enabled = false;
            try
            {
                String message = await changePassword();
                MessageBox.Show(message);
                // Success is recognised only by comparing the returned message with the success
                // text.
                if (message.Equals(MsgUtil.MSG_HANGE_PASSWORD_SUCCESS))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request or from reading the reply end up here rather than as
                // a message from changePassword.
                MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_ETC);
            }
            btnChange.Enabled = true;
        }

        /// <summary>
        /// Checks the fields and sends the change: the message to show, MSG_HANGE_PASSWORD_SUCCESS
        /// once the password is changed.
        /// </summary>
        internal async Task<String> changePassword()
        {
            // Checks run in this order and the first failure is returned. With an empty current
            // password, that message shows even if the new one is also too short or differs from
            // the confirmation.
            if (passwd.Text.Length == 0)
            {
                return MsgUtil.MSG_ERR_INPUT_PASSWORD;
            }
            if (newPasswd.Text.Length == 0)
            {
                return MsgUtil.MSG_ERR_INPUT_NEW_PASSWORD;
            }
            if (confirmPasswd.Text.Length == 0)
            {
                return MsgUtil.MSG_ERR_INPUT_CONFIRM_PASSWORD;
            }
            if (newPasswd.Text.Length < PASSWORD_MIN_LENGTH)
            {
                return MsgUtil.MSG_ERR_PASSWORD_TOO_SHORT;
            }
            if (!newPasswd.Text.Equals(confirmPasswd.Text))
            {
                return MsgUtil.MSG_ERR_PASSWORD_NOT_MATCH;
            }
            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
            postData.Add(new KeyValuePair<string, string>("command", "changePassword"));
            postData.Add(new KeyValuePair<string, string>("currentPassword", passwd.Text));
            postData.Add(new KeyValuePair<string, string>("newPassword", newPasswd.Text));
            HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, m_account);
            // A status other than OK gives the generic failure message without reading the body.
            if (httpResult.StatusCode != HttpStatusCode.OK)
            {
                return MsgUtil.MSG_ERR_FAILED_TO_CHANGE_PASSWORD;
            }
            IDictionary<String, Object> reply = JsonConvert.DeserializeObject<IDictionary<String, Object>>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
            if (!(bool)reply["result"])
            {
                String errorCode = Convert.ToString(reply["errorCode"]);
                // Only these three server codes get their own text from errorMessageMap; any other
                // code gets the generic failure message.
                if (errorCode.Equals("213") || errorCode.Equals("256") || errorCode.Equals("258"))
                {
                    return MsgUtil.errorMessageMap[errorCode];
                }
                return MsgUtil.MSG_ERR_FAILED_TO_CHANGE_PASSWORD;
            }
            // The in-memory account takes the new password and its expiry and forced-change flags
            // are reset, all before the success message is returned.
            m_account.savePwd(newPasswd.Text);
            m_account.isPassExpired = false;
            m_account.forcePasswordChange = false;
            // The stored password of the next automatic login follows the change.
            if (!LoginForm.isEmpty(Properties.Settings.Default.pwd))
            {
                Properties.Settings.Default.pwd = MsgUtil.toProtectedBase64(newPasswd.Text);
                LoginForm.saveConfig();
            }
            return MsgUtil.MSG_HANGE_PASSWORD_SUCCESS;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelNewPassword = new System.Windows.Forms.Label();
            this.labelConfirmPassword = new System.Windows.Forms.Label();
            this.passwd = new System.Windows.Forms.TextBox();
            this.newPasswd = new System.Windows.Forms.TextBox();
            this.confirmPasswd = new System.Windows.Forms.TextBox();
            this.btnChange = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(30, 32);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(94, 15);
            this.labelPassword.TabIndex = 10;
            this.labelPassword.Text = "現在のパスワード";
            // 
            // labelNewPassword
            // 
            this.labelNewPassword.AutoSize = true;
            this.labelNewPassword.Location = new System.Drawing.Point(30, 72);
            this.labelNewPassword.Name = "labelNewPassword";
            this.labelNewPassword.Size = new System.Drawing.Size(94, 15);
            this.labelNewPassword.TabIndex = 11;
            this.labelNewPassword.Text = "新しいパスワード";
            // 
            // labelConfirmPassword
            // 
            this.labelConfirmPassword.AutoSize = true;
            this.labelConfirmPassword.Location = new System.Drawing.Point(30, 112);
            this.labelConfirmPassword.Name = "labelConfirmPassword";
            this.labelConfirmPassword.Size = new System.Drawing.Size(118, 15);
            this.labelConfirmPassword.TabIndex = 12;
            this.labelConfirmPassword.Text = "新しいパスワード（確認）";
            // 
            // passwd
            // 
            this.passwd.Location = new System.Drawing.Point(180, 28);
            this.passwd.Name = "passwd";
            this.passwd.PasswordChar = '*';
            this.passwd.Size = new System.Drawing.Size(250, 23);
            this.passwd.TabIndex = 0;
            // 
            // newPasswd
            // 
            this.newPasswd.Location = new System.Drawing.Point(180, 68);
            this.newPasswd.Name = "newPasswd";
            this.newPasswd.PasswordChar = '*';
            this.newPasswd.Size = new System.Drawing.Size(250, 23);
            this.newPasswd.TabIndex = 1;
            // 
            // confirmPasswd
            // 
            this.confirmPasswd.Location = new System.Drawing.Point(180, 108);
            this.confirmPasswd.Name = "confirmPasswd";
            this.confirmPasswd.PasswordChar = '*';
            this.confirmPasswd.Size = new System.Drawing.Size(250, 23);
            this.confirmPasswd.TabIndex = 2;
            // 
            // btnChange
            // 
            this.btnChange.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChange.Location = new System.Drawing.Point(140, 155);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(87, 29);
            this.btnChange.TabIndex = 3;
            this.btnChange.Text = "変更";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(235, 155);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 29);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = MsgUtil.STR_CAPTION_CANCEL;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ChangePwdDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 205);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.confirmPasswd);
            this.Controls.Add(this.newPasswd);
            this.Controls.Add(this.passwd);
            this.Controls.Add(this.labelConfirmPassword);
            this.Controls.Add(this.labelNewPassword);
            this.Controls.Add(this.labelPassword);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePwdDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = MsgUtil.STR_CAPTION_CHANGE_PASSWORD;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

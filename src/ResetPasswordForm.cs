/*
 * Collects the company ID, login name and mail address, and asks the server to send a password
 * reset mail. sendMail checks the trimmed fields, resolves the company's server URI, posts the
 * request and turns the reply into a message that btnSend_Click shows. The constructor prefills
 * what the account or the login form already knows.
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
    /// Asks the server to send the mail that resets a forgotten password.
    /// </summary>
    public class ResetPasswordForm : Form
    {
        private System.Windows.Forms.Label labelCompanyId;
        private System.Windows.Forms.Label labelLoginName;
        private System.Windows.Forms.Label labelMailAddress;
        private System.Windows.Forms.TextBox companyId;
        private System.Windows.Forms.TextBox loginName;
        private System.Windows.Forms.TextBox mailAddress;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button buttonCancel;

        public ResetPasswordForm(AccountInfo account, LoginForm parent)
        {
            InitializeComponent();
            companyId.Text = account != null ? account.coLoginId : parent.getCompanyId();
            loginName.Text = account != null ? account.loginName : "";
        }

        private async void btnSend_Click(object sender, EventArgs e)
        {
            // The button is disabled while the request runs, so a second click cannot send it
            // twice. The re-enable after the catch runs on success and on failure alike.
            btnSend.Enabled = false;
            try
            {
                String message = await sendMail();
                if (message != null)
                {
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {
                MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_ETC);
            }
            btnSend.Enabled = true;
        }

        /// <summary>
        /// Checks the fields and sends the request: the message to show, MSG_SENDMAIL_SUCCESS
        /// once the mail is sent.
        /// </summary>
        internal async Task<String> sendMail()
        {
            // The fields are checked in order and only the first empty one is reported. For
            // example, a blank company ID and a blank mail address give only
            // MSG_ERR_INPUT_COMPANYID.
            if (LoginForm.isEmpty(companyId.Text.Trim()))
            {
                return MsgUtil.MSG_ERR_INPUT_COMPANYID;
            }
            if (LoginForm.isEmpty(loginName.Text.Trim()))
            {
                return MsgUtil.MSG_ERR_INPUT_LOGINNAME;
            }
            if (LoginForm.isEmpty(mailAddress.Text.Trim()))
            {
                return MsgUtil.MSG_ERR_INPUT_MAILADDRESS;
            }
            String serverUri = await LoginForm.getServerUri(companyId.Text.Trim());
            if (serverUri == null)
            {
                return MsgUtil.errorMessageMap["203"];
            }
            // HttpUtil.serverUri is set on the type itself, so the value stays in place for later
            // users of HttpUtil as well.
            HttpUtil.serverUri = serverUri;
            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
            postData.Add(new KeyValuePair<string, string>("command", "sendResetPasswordMail"));
            postData.Add(new KeyValuePair<string, string>("coLoginId", companyId.Text.Trim()));
            postData.Add(new KeyValuePair<string, string>("loginName", loginName.Text.Trim()));
            postData.Add(new KeyValuePair<string, string>("mailAddress", mailAddress.Text.Trim()));
            HttpResult httpResult = await HttpUtil.postDataAsync(postData);
            // Any status other than 200, including redirects, maps to the message under code -2
            // without reading the body.
            if (httpResult.StatusCode != HttpStatusCode.OK)
            {
                return MsgUtil.errorMessageMap["-2"];
            }
            IDictionary<String, Object> reply = JsonConvert.DeserializeObject<IDictionary<String, Object>>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
            // If the reply has no result entry, or the body is not a JSON object, this throws.
            // btnSend_Click catches the exception and reports it through showErrorMessage.
            if ((bool)reply["result"])
            {
                return MsgUtil.MSG_SENDMAIL_SUCCESS;
            }
            // Converting first lets a numeric code such as 203 and the string "203" find the same
            // entry. An unknown code falls back to the message under 100.
            String errorCode = Convert.ToString(reply["errorCode"]);
            return MsgUtil.errorMessageMap.ContainsKey(errorCode) ? MsgUtil.errorMessageMap[errorCode] : MsgUtil.errorMessageMap["100"];
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelCompanyId = new System.Windows.Forms.Label();
            this.labelLoginName = new System.Windows.Forms.Label();
            this.labelMailAddress = new System.Windows.Forms.Label();
            this.companyId = new System.Windows.Forms.TextBox();
            this.loginName = new System.Windows.Forms.TextBox();
            this.mailAddress = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCompanyId
            // 
            this.labelCompanyId.AutoSize = true;
            this.labelCompanyId.Location = new System.Drawing.Point(30, 32);
            this.labelCompanyId.Name = "labelCompanyId";
            this.labelCompanyId.Size = new System.Drawing.Size(74, 15);
            this.labelCompanyId.TabIndex = 10;
            this.labelCompanyId.Text = "法人/学校ID";
            // 
            // labelLoginName
            // 
            this.labelLoginName.AutoSize = true;
            this.labelLoginName.Location = new System.Drawing.Point(30, 72);
            this.labelLoginName.Name = "labelLoginName";
            this.labelLoginName.Size = new System.Drawing.Size(55, 15);
            this.labelLoginName.TabIndex = 11;
            this.labelLoginName.Text = "ログイン名";
            // 
            // labelMailAddress
            // 
            this.labelMailAddress.AutoSize = true;
            this.labelMailAddress.Location = new System.Drawing.Point(30, 112);
            this.labelMailAddress.Name = "labelMailAddress";
            this.labelMailAddress.Size = new System.Drawing.Size(79, 15);
            this.labelMailAddress.TabIndex = 12;
            this.labelMailAddress.Text = "メールアドレス";
            // 
            // companyId
            // 
            this.companyId.Location = new System.Drawing.Point(150, 28);
            this.companyId.Name = "companyId";
            this.companyId.Size = new System.Drawing.Size(280, 23);
            this.companyId.TabIndex = 0;
            // 
            // loginName
            // 
            this.loginName.Location = new System.Drawing.Point(150, 68);
            this.loginName.Name = "loginName";
            this.loginName.Size = new System.Drawing.Size(280, 23);
            this.loginName.TabIndex = 1;
            // 
            // mailAddress
            // 
            this.mailAddress.Location = new System.Drawing.Point(150, 108);
            this.mailAddress.Name = "mailAddress";
            this.mailAddress.Size = new System.Drawing.Size(280, 23);
            this.mailAddress.TabIndex = 2;
            // 
            // btnSend
            // 
            this.btnSend.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSend.Location = new System.Drawing.Point(140, 155);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(87, 29);
            this.btnSend.TabIndex = 3;
            this.btnSend.Text = "送信";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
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
            // ResetPasswordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 205);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.mailAddress);
            this.Controls.Add(this.loginName);
            this.Controls.Add(this.companyId);
            this.Controls.Add(this.labelMailAddress);
            this.Controls.Add(this.labelLoginName);
            this.Controls.Add(this.labelCompanyId);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResetPasswordForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "パスワードの再設定";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

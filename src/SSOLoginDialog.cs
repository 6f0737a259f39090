/*
 * Signs a user in through an outside sign-in page shown in an embedded browser. The login button
 * runs openSignIn, which trims the company ID, looks up its server URI and company info, then
 * fetches an IdpInfo and navigates the browser to its idpURL. openSignIn has to succeed before a
 * redirect can be handled, because it stores m_idpInfo and m_serverUri, which the Navigating
 * handler and redirected read. When the browser heads for a URL beginning with serviceServerURL,
 * that navigation is cancelled. redirected then takes the key from the query, logs in through
 * LoginForm.InnerLoginAsync, and replaces this dialog and its parent with a new Form1.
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
    /// Logs in through the company's sign-in service: its page opens in the dialog, and the
    /// redirect back to the service URL brings the key that logs in.
    /// </summary>
    public class SSOLoginDialog : Form
    {
        /// <summary>
        /// Supplies the company ID, login info and parameters, and is hidden once a login succeeds.
        /// </summary>
        private LoginForm m_parent = null;
        /// <summary>
        /// Stays null until openSignIn has checked the info; while it is null the Navigating
        /// handler lets every URL load.
        /// </summary>
        private IdpInfo m_idpInfo = null;
        /// <summary>
        /// Server URI found for the company ID; redirected passes it to InnerLoginAsync.
        /// </summary>
        private String m_serverUri = null;
        private System.Windows.Forms.Label labelCompanyId;
        private System.Windows.Forms.TextBox companyId;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelServerName;
        private System.Windows.Forms.Button btnServer;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.WebBrowser webBrowser;

        public SSOLoginDialog(LoginForm parent)
        {
            m_parent = parent;
            InitializeComponent();
            companyId.Text = m_parent.getCompanyId();
            // Shows the configured root URI at first; setServerName replaces it and also hands the
            // new name to the parent.
            labelServerName.Text = Properties.Settings.Default.rootUri;
        }

        public void setServerName(String server)
        {
            m_parent.setServerName(server);
            labelServerName.Text = server;
        }

        private void btnServer_Click(object sender, EventArgs e)
        {
            new ServerSettingForm(this).Show();
        }

        private async void btnLogin_Click(object sender, EventArgs e)
        {
            // The button is disabled while the lookups run, so a second click can't start another
            // sign-in. It is re-enabled after the call, also when an exception was shown.
            btnLogin.Enabled = false;
            try
            {
                // A null result means the browser was navigated; any other value is an error text.
                String message = await openSignIn();
                if (message != null)
                {
                    MessageBox.Show(message);
                }
            }
            catch (Exception ex)
            {
                MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_ETC);
            }
            btnLogin.Enabled = true;
        }

        /// <summary>
        /// Asks where the company signs in and opens that page: null, or the message to show.
        /// </summary>
        internal async Task<String> openSignIn()
        {
            // An ID that is blank after trimming stops the sign-in before any network call.
            String coid = companyId.Text.Trim();
            if (LoginForm.isEmpty(coid))
            {
                return MsgUtil.MSG_ERR_INPUT_COMPANYID;
            }
            m_serverUri = await LoginForm.getServerUri(coid);
            // Company info is fetched only when a server URI was found. No info or a false
            // "result" gives message 270, and a "result" that is missing or not a bool throws,
            // which btnLogin_Click reports.
            IDictionary<String, Object> companyInfo = m_serverUri == null ? null : await LoginForm.getCompanyInfo(m_serverUri, coid);
            if (companyInfo == null || !(bool)companyInfo["result"])
            {
                return MsgUtil.errorMessageMap["270"];
            }
            HttpResult httpResult = await HttpUtil.getIdpInfoAsync(coid);
            if (httpResult.StatusCode != HttpStatusCode.OK)
            {
                return MsgUtil.FMT_MSG_SSO_FAILED_NOERRORCODE;
            }
            IdpInfo idpInfo = JsonConvert.DeserializeObject<IdpInfo>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
            if (idpInfo.errorCode != 0)
            {
                // A code known to errorMessageMap gives its own text; any other is formatted into
                // FMT_MSG_SSO_FAILED, so code 5 shows that format filled with "5".
                String errorCode = Convert.ToString(idpInfo.errorCode);
                return MsgUtil.errorMessageMap.ContainsKey(errorCode) ? MsgUtil.errorMessageMap[errorCode] : String.Format(MsgUtil.FMT_MSG_SSO_FAILED, errorCode);
            }
            if (LoginForm.isEmpty(idpInfo.idpURL) || LoginForm.isEmpty(idpInfo.serviceServerURL))
            {
                return MsgUtil.FMT_MSG_SSO_FAILED_NOERRORCODE;
            }
            // Stored before navigating, so the Navigating handler can recognise the redirect.
            m_idpInfo = idpInfo;
            webBrowser.Visible = true;
            webBrowser.Navigate(idpInfo.idpURL);
            return null;
        }

        private async void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // The prefix match catches any URL beginning with serviceServerURL, with any path or
            // query after it. Cancelling keeps that page from loading, and the URL is handed to
            // redirected.
            if (m_idpInfo != null && e.Url.ToString().StartsWith(m_idpInfo.serviceServerURL))
            {
                e.Cancel = true;
                await redirected(e.Url);
            }
        }

        /// <summary>
        /// The sign-in service sent the user back: logs in with its key and opens the main window
        /// as LoginForm does after a login.
        /// </summary>
        internal async Task<AccountInfo> redirected(Uri url)
        {
            // Scans the query for a key parameter and percent-decodes its value; if it appears
            // twice, the last one wins. For the query "?a=1&key=x%2By" the key is "x+y".
            String key = null;
            foreach (String pair in url.Query.TrimStart('?').Split('&'))
            {
                if (pair.StartsWith("key="))
                {
                    key = Uri.UnescapeDataString(pair.Substring(4));
                }
            }
            if (LoginForm.isEmpty(key))
            {
                MessageBox.Show(MsgUtil.FMT_MSG_SSO_FAILED_NOERRORCODE);
                return null;
            }
            String localDeviceId = LoginForm.loadLoginInfo()["localDeviceId"];
            // The company ID is read again from the text box. It is sent with the key, the server
            // URI found by openSignIn, and login type LOGIN_TYPE_SSO_AZ.
            AccountInfo account = await LoginForm.InnerLoginAsync(companyId.Text.Trim(), null, null, null, null, localDeviceId, m_serverUri, key, MsgUtil.LOGIN_TYPE_SSO_AZ);
            // A null account or one with no accountId counts as a failure. An empty error code
            // gives the generic message, a mapped code its own text, and any other code is
            // formatted into FMT_MSG_SSO_FAILED. The dialog stays open.
            if (account == null || account.accountId == null)
            {
                String errorCode = account == null ? null : account.errorCode;
                MessageBox.Show(LoginForm.isEmpty(errorCode) ? MsgUtil.FMT_MSG_SSO_FAILED_NOERRORCODE :
                    MsgUtil.errorMessageMap.ContainsKey(errorCode) ? MsgUtil.errorMessageMap[errorCode] : String.Format(MsgUtil.FMT_MSG_SSO_FAILED, errorCode));
                return account;
            }
            if (LoginForm.isEmpty(account.userName))
            {
                // A missing user name is fetched with the account's cookies before Form1 is built.
                account.userName = await LoginForm.getUserName(account.getCookies());
            }
            Properties.Settings.Default.loginType = MsgUtil.LOGIN_TYPE_SSO_AZ;
            LoginForm.saveConfig();

            // Parameters that contain autoTargetPath are saved and given to Form1 to open the
            // auto-execution dialog; otherwise the saved auto-execution dialog settings are
            // cleared.
            m_parent.hideForm1IfVisible();
            Form1 form1 = new Form1(account);
            Dictionary<String, Object> paramDic = m_parent.getParamDic();
            if (paramDic != null && paramDic.ContainsKey("autoTargetPath"))
            {
                AutoExecDialog.saveParamSettings(paramDic);
                form1.setNeedAutoExecDialog(true);
                form1.setParamDic(paramDic);
            }
            else
            {
                AutoExecDialog.clearDialogSettings();
            }
            // Both this dialog and its parent are hidden, not closed, before Form1 is shown.
            Hide();
            m_parent.Hide();
            form1.Show();
            return account;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelCompanyId = new System.Windows.Forms.Label();
            this.companyId = new System.Windows.Forms.TextBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelServerName = new System.Windows.Forms.Label();
            this.btnServer = new System.Windows.Forms.Button();
            this.btnLogin = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // labelCompanyId
            // 
            this.labelCompanyId.AutoSize = true;
            this.labelCompanyId.Location = new System.Drawing.Point(25, 30);
            this.labelCompanyId.Name = "labelCompanyId";
            this.labelCompanyId.Size = new System.Drawing.Size(74, 15);
            this.labelCompanyId.TabIndex = 10;
            this.labelCompanyId.Text = "法人/学校ID";
            // 
            // companyId
            // 
            this.companyId.Location = new System.Drawing.Point(120, 26);
            this.companyId.Name = "companyId";
            this.companyId.Size = new System.Drawing.Size(300, 23);
            this.companyId.TabIndex = 0;
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(25, 66);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(66, 15);
            this.labelServer.TabIndex = 11;
            this.labelServer.Text = "サーバーURL";
            // 
            // labelServerName
            // 
            this.labelServerName.AutoSize = true;
            this.labelServerName.Location = new System.Drawing.Point(120, 66);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(0, 15);
            this.labelServerName.TabIndex = 12;
            // 
            // btnServer
            // 
            this.btnServer.BackgroundImage = global::DrareLio.Properties.Resources.drive_edit_drive_25x20;
            this.btnServer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnServer.Location = new System.Drawing.Point(400, 60);
            this.btnServer.Name = "btnServer";
            this.btnServer.Size = new System.Drawing.Size(20, 20);
            this.btnServer.TabIndex = 1;
            this.btnServer.UseVisualStyleBackColor = true;
            this.btnServer.Click += new System.EventHandler(this.btnServer_Click);
            // 
            // btnLogin
            // 
            this.btnLogin.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogin.Location = new System.Drawing.Point(130, 100);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(87, 29);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "ログイン";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(225, 100);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 29);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = MsgUtil.STR_CAPTION_CANCEL;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new System.Drawing.Point(25, 145);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(400, 300);
            this.webBrowser.TabIndex = 4;
            this.webBrowser.Visible = false;
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            // 
            // SSOLoginDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 465);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.btnServer);
            this.Controls.Add(this.labelServerName);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.companyId);
            this.Controls.Add(this.labelCompanyId);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SSOLoginDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "他のサービスでログイン";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

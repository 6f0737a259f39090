/*
 * Takes a proxy user name and password, stores both Base64-encoded in the user settings and saves
 * them, then closes and has the parent login form run its proxy check again with an empty
 * argument. Cancel closes without saving anything.
 */
using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Asks the credentials that the proxy wants, keeps them Base64 in the settings that
    /// HttpUtil reads, and has the login form check its server again.
    /// </summary>
    public class ProxyAuthSettingForm : Form
    {
        private LoginForm m_parent = null;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox proxyUserName;
        private System.Windows.Forms.TextBox proxyPassword;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Button buttonCancel;

        public ProxyAuthSettingForm(LoginForm parent)
        {
            m_parent = parent;
            InitializeComponent();
        }

        internal void btnSetting_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.proxyUserName = MsgUtil.toBase64(proxyUserName.Text);
            Properties.Settings.Default.proxyPassword = MsgUtil.toBase64(proxyPassword.Text);
            // Saving comes first, so the stored credentials are in place before proxyCheck runs.
            LoginForm.saveConfig();
            Close();
            // This is called after Close, so the check runs once this form is gone.
            m_parent.proxyCheck("");
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.proxyUserName = new System.Windows.Forms.TextBox();
            this.proxyPassword = new System.Windows.Forms.TextBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(25, 32);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(59, 15);
            this.labelUserName.TabIndex = 10;
            this.labelUserName.Text = "ユーザー名";
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(25, 72);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(55, 15);
            this.labelPassword.TabIndex = 11;
            this.labelPassword.Text = "パスワード";
            // 
            // proxyUserName
            // 
            this.proxyUserName.Location = new System.Drawing.Point(127, 28);
            this.proxyUserName.Name = "proxyUserName";
            this.proxyUserName.Size = new System.Drawing.Size(300, 23);
            this.proxyUserName.TabIndex = 0;
            // 
            // proxyPassword
            // 
            this.proxyPassword.Location = new System.Drawing.Point(127, 68);
            this.proxyPassword.Name = "proxyPassword";
            this.proxyPassword.PasswordChar = '*';
            this.proxyPassword.Size = new System.Drawing.Size(300, 23);
            this.proxyPassword.TabIndex = 1;
            // 
            // btnSetting
            // 
            this.btnSetting.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetting.Location = new System.Drawing.Point(140, 112);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(87, 29);
            this.btnSetting.TabIndex = 2;
            this.btnSetting.Text = "設定";
            this.btnSetting.UseVisualStyleBackColor = true;
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(235, 112);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 29);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = MsgUtil.STR_CAPTION_CANCEL;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ProxyAuthSettingForm
            // 
            this.AcceptButton = this.btnSetting;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 160);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.proxyPassword);
            this.Controls.Add(this.proxyUserName);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUserName);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxyAuthSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "プロキシ認証";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

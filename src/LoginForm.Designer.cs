namespace DrareLio
{
    partial class LoginForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.passwd = new System.Windows.Forms.TextBox();
            this.loginName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.companyId = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelServerName = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.checkShowPassword = new System.Windows.Forms.CheckBox();
            this.labelSSOLogin = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.labelForgetPassword = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // passwd
            // 
            this.passwd.BackColor = System.Drawing.SystemColors.Window;
            this.passwd.Location = new System.Drawing.Point(120, 157);
            this.passwd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.passwd.Name = "passwd";
            this.passwd.PasswordChar = '*';
            this.passwd.Size = new System.Drawing.Size(340, 23);
            this.passwd.TabIndex = 3;
            // 
            // loginName
            // 
            this.loginName.Location = new System.Drawing.Point(120, 112);
            this.loginName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.loginName.Name = "loginName";
            this.loginName.Size = new System.Drawing.Size(340, 23);
            this.loginName.TabIndex = 2;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 35);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 15);
            this.label6.TabIndex = 19;
            this.label6.Text = "法人/学校ID";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 160);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 15);
            this.label5.TabIndex = 18;
            this.label5.Text = "パスワード";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 15);
            this.label4.TabIndex = 17;
            this.label4.Text = "ログイン名";
            // 
            // companyId
            // 
            this.companyId.Location = new System.Drawing.Point(120, 32);
            this.companyId.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.companyId.Name = "companyId";
            this.companyId.Size = new System.Drawing.Size(340, 23);
            this.companyId.TabIndex = 1;
            // 
            // btnLogin
            // 
            this.btnLogin.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogin.Location = new System.Drawing.Point(163, 212);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(87, 29);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "ログイン";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 15);
            this.label1.TabIndex = 22;
            this.label1.Text = "サーバーURL";
            // 
            // labelServerName
            // 
            this.labelServerName.AutoSize = true;
            this.labelServerName.Location = new System.Drawing.Point(120, 75);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(0, 15);
            this.labelServerName.TabIndex = 23;
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(259, 212);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(87, 29);
            this.button2.TabIndex = 24;
            this.button2.Text = "キャンセル";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkShowPassword
            // 
            this.checkShowPassword.AutoSize = true;
            this.checkShowPassword.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkShowPassword.Font = new System.Drawing.Font("Meiryo UI", 8F);
            this.checkShowPassword.Location = new System.Drawing.Point(346, 184);
            this.checkShowPassword.Name = "checkShowPassword";
            this.checkShowPassword.Size = new System.Drawing.Size(113, 18);
            this.checkShowPassword.TabIndex = 25;
            this.checkShowPassword.Text = "パスワードを表示する";
            this.checkShowPassword.UseVisualStyleBackColor = true;
            this.checkShowPassword.CheckedChanged += new System.EventHandler(this.checkShowPassword_CheckedChanged);
            // 
            // labelSSOLogin
            // 
            this.labelSSOLogin.AutoSize = true;
            this.labelSSOLogin.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labelSSOLogin.Location = new System.Drawing.Point(348, 250);
            this.labelSSOLogin.Name = "labelSSOLogin";
            this.labelSSOLogin.Size = new System.Drawing.Size(112, 15);
            this.labelSSOLogin.TabIndex = 26;
            this.labelSSOLogin.Text = "他のサービスでログイン";
            this.labelSSOLogin.Click += new System.EventHandler(this.labelSSOLogin_Click);
            this.labelSSOLogin.MouseLeave += new System.EventHandler(this.label_HoverEnd);
            this.labelSSOLogin.MouseHover += new System.EventHandler(this.label_Hover);
            // 
            // button1
            // 
            this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button1.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(433, 72);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(26, 24);
            this.button1.TabIndex = 20;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // labelForgetPassword
            // 
            this.labelForgetPassword.AutoSize = true;
            this.labelForgetPassword.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labelForgetPassword.Location = new System.Drawing.Point(343, 141);
            this.labelForgetPassword.Name = "labelForgetPassword";
            this.labelForgetPassword.Size = new System.Drawing.Size(116, 15);
            this.labelForgetPassword.TabIndex = 27;
            this.labelForgetPassword.Text = "パスワードを忘れた方へ";
            this.labelForgetPassword.Visible = false;
            this.labelForgetPassword.Click += new System.EventHandler(this.labelForgetPassword_Click);
            this.labelForgetPassword.MouseLeave += new System.EventHandler(this.label_HoverEnd);
            this.labelForgetPassword.MouseHover += new System.EventHandler(this.label_Hover);
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(513, 281);
            this.Controls.Add(this.labelForgetPassword);
            this.Controls.Add(this.labelSSOLogin);
            this.Controls.Add(this.checkShowPassword);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.labelServerName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.passwd);
            this.Controls.Add(this.loginName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.companyId);
            this.Controls.Add(this.btnLogin);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.Text = "ログイン";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginForm_FormClosing);
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox passwd;
        private System.Windows.Forms.TextBox loginName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox companyId;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelServerName;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox checkShowPassword;
        private System.Windows.Forms.Label labelSSOLogin;
        private System.Windows.Forms.Label labelForgetPassword;
    }
}

namespace DrareLio
{
    partial class AccountInfoDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountInfoDialog));
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.companyId = new System.Windows.Forms.Label();
            this.userName = new System.Windows.Forms.Label();
            this.userId = new System.Windows.Forms.Label();
            this.btnChangePassword = new System.Windows.Forms.Button();
            this.btnChangeAccount = new System.Windows.Forms.Button();
            this.lblChangePassword = new System.Windows.Forms.Label();
            this.lblChangeAccount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(46, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 15);
            this.label6.TabIndex = 20;
            this.label6.Text = "法人/学校ID";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(46, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 15);
            this.label4.TabIndex = 21;
            this.label4.Text = "ログイン名";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 15);
            this.label1.TabIndex = 22;
            this.label1.Text = "ユーザー名";
            // 
            // companyId
            // 
            this.companyId.BackColor = System.Drawing.SystemColors.Control;
            this.companyId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.companyId.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.companyId.ForeColor = System.Drawing.Color.Black;
            this.companyId.Location = new System.Drawing.Point(181, 36);
            this.companyId.Name = "companyId";
            this.companyId.Size = new System.Drawing.Size(280, 23);
            this.companyId.TabIndex = 23;
            this.companyId.Text = "ZX000000";
            this.companyId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.companyId.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
            // 
            // userName
            // 
            this.userName.BackColor = System.Drawing.SystemColors.Control;
            this.userName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userName.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.userName.Location = new System.Drawing.Point(181, 116);
            this.userName.Name = "userName";
            this.userName.Size = new System.Drawing.Size(280, 23);
            this.userName.TabIndex = 24;
            this.userName.Text = "ユーザー１";
            this.userName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.userName.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
            // 
            // userId
            // 
            this.userId.BackColor = System.Drawing.SystemColors.Control;
            this.userId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userId.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.userId.Location = new System.Drawing.Point(181, 76);
            this.userId.Name = "userId";
            this.userId.Size = new System.Drawing.Size(280, 23);
            this.userId.TabIndex = 25;
            this.userId.Text = "0123";
            this.userId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.userId.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
            // 
            // btnChangePassword
            // 
            this.btnChangePassword.BackColor = System.Drawing.Color.White;
            this.btnChangePassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangePassword.Location = new System.Drawing.Point(49, 156);
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.Size = new System.Drawing.Size(412, 23);
            this.btnChangePassword.TabIndex = 26;
            this.btnChangePassword.Text = "パスワード変更";
            this.btnChangePassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChangePassword.UseVisualStyleBackColor = false;
            this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
            this.btnChangePassword.MouseEnter += new System.EventHandler(this.btnChangePassword_MouseEnter);
            this.btnChangePassword.MouseLeave += new System.EventHandler(this.btnChangePassword_MouseLeave);
            // 
            // btnChangeAccount
            // 
            this.btnChangeAccount.BackColor = System.Drawing.Color.White;
            this.btnChangeAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeAccount.Location = new System.Drawing.Point(49, 196);
            this.btnChangeAccount.Name = "btnChangeAccount";
            this.btnChangeAccount.Size = new System.Drawing.Size(412, 23);
            this.btnChangeAccount.TabIndex = 27;
            this.btnChangeAccount.Text = "アカウントの変更";
            this.btnChangeAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChangeAccount.UseVisualStyleBackColor = false;
            this.btnChangeAccount.Click += new System.EventHandler(this.btnChangeAccount_Click);
            this.btnChangeAccount.MouseEnter += new System.EventHandler(this.btnChangeAccount_MouseEnter);
            this.btnChangeAccount.MouseLeave += new System.EventHandler(this.btnChangeAccount_MouseLeave);
            // 
            // lblChangePassword
            // 
            this.lblChangePassword.BackColor = System.Drawing.Color.White;
            this.lblChangePassword.Font = new System.Drawing.Font("Meiryo UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblChangePassword.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblChangePassword.Location = new System.Drawing.Point(439, 158);
            this.lblChangePassword.Margin = new System.Windows.Forms.Padding(0);
            this.lblChangePassword.Name = "lblChangePassword";
            this.lblChangePassword.Size = new System.Drawing.Size(16, 18);
            this.lblChangePassword.TabIndex = 28;
            this.lblChangePassword.Text = ">";
            this.lblChangePassword.Click += new System.EventHandler(this.lblChangePassword_Click);
            // 
            // lblChangeAccount
            // 
            this.lblChangeAccount.BackColor = System.Drawing.Color.White;
            this.lblChangeAccount.Font = new System.Drawing.Font("Meiryo UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblChangeAccount.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblChangeAccount.Location = new System.Drawing.Point(439, 198);
            this.lblChangeAccount.Margin = new System.Windows.Forms.Padding(0);
            this.lblChangeAccount.Name = "lblChangeAccount";
            this.lblChangeAccount.Size = new System.Drawing.Size(16, 18);
            this.lblChangeAccount.TabIndex = 29;
            this.lblChangeAccount.Text = ">";
            this.lblChangeAccount.Click += new System.EventHandler(this.lblChangeAccount_Click);
            // 
            // AccountInfoDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(513, 248);
            this.Controls.Add(this.lblChangeAccount);
            this.Controls.Add(this.lblChangePassword);
            this.Controls.Add(this.btnChangeAccount);
            this.Controls.Add(this.btnChangePassword);
            this.Controls.Add(this.userId);
            this.Controls.Add(this.userName);
            this.Controls.Add(this.companyId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label6);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "AccountInfoDialog";
            this.Text = "アカウント情報";
            this.Shown += new System.EventHandler(this.AccountInfoDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label companyId;
        private System.Windows.Forms.Label userName;
        private System.Windows.Forms.Label userId;
        private System.Windows.Forms.Button btnChangePassword;
        private System.Windows.Forms.Button btnChangeAccount;
        private System.Windows.Forms.Label lblChangePassword;
        private System.Windows.Forms.Label lblChangeAccount;
    }
}

namespace DrareLio
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.labelAccount = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textTitle = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonSelectDrive = new System.Windows.Forms.Button();
            this.buttonSelectTeam = new System.Windows.Forms.Button();
            this.titleView = new System.Windows.Forms.Label();
            this.labelNoDrive = new System.Windows.Forms.Label();
            this.driveScrollPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBoxFiles = new System.Windows.Forms.GroupBox();
            this.listFiles = new System.Windows.Forms.ListBox();
            this.buttonAddFile = new System.Windows.Forms.Button();
            this.buttonRemoveFile = new System.Windows.Forms.Button();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.labelSaveType = new System.Windows.Forms.Label();
            this.labelOpenDate = new System.Windows.Forms.Label();
            this.labelExpireDate = new System.Windows.Forms.Label();
            this.labelSharePassword = new System.Windows.Forms.Label();
            this.labelPageType = new System.Windows.Forms.Label();
            this.textSaveType = new System.Windows.Forms.TextBox();
            this.dateOpen = new System.Windows.Forms.DateTimePicker();
            this.dateExpire = new System.Windows.Forms.DateTimePicker();
            this.textSharePassword = new System.Windows.Forms.TextBox();
            this.comboPageType = new System.Windows.Forms.ComboBox();
            this.labelPermitGuest = new System.Windows.Forms.Label();
            this.textPermitGuest = new System.Windows.Forms.TextBox();
            this.labelRoomType = new System.Windows.Forms.Label();
            this.textRoomType = new System.Windows.Forms.TextBox();
            this.checkMultiNote = new System.Windows.Forms.CheckBox();
            this.buttonCommandSetting = new System.Windows.Forms.Button();
            this.groupBoxUsers = new System.Windows.Forms.GroupBox();
            this.panelUsers = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddUser = new System.Windows.Forms.Button();
            this.buttonAutoExec = new System.Windows.Forms.Button();
            this.buttonShortcut = new System.Windows.Forms.Button();
            this.buttonDistribute = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBoxFiles.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.groupBoxUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelAccount
            // 
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.AutoSize = true;
            this.labelAccount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelAccount.ForeColor = System.Drawing.Color.DodgerBlue;
            this.labelAccount.Location = new System.Drawing.Point(440, 12);
            this.labelAccount.TabIndex = 0;
            this.labelAccount.Text = "account";
            this.labelAccount.Click += new System.EventHandler(this.labelAccount_Click);
            this.labelAccount.MouseHover += new System.EventHandler(LoginForm.label_Hover_Blue);
            this.labelAccount.MouseLeave += new System.EventHandler(LoginForm.label_HoverEnd_Blue);
            // 
            // labelTitle
            // 
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(20, 45);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "タイトル";
            // 
            // textTitle
            // 
            this.textTitle.Name = "textTitle";
            this.textTitle.Location = new System.Drawing.Point(120, 41);
            this.textTitle.Size = new System.Drawing.Size(480, 23);
            this.textTitle.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonSelectDrive);
            this.groupBox1.Controls.Add(this.buttonSelectTeam);
            this.groupBox1.Controls.Add(this.titleView);
            this.groupBox1.Controls.Add(this.labelNoDrive);
            this.groupBox1.Controls.Add(this.driveScrollPanel);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Location = new System.Drawing.Point(20, 75);
            this.groupBox1.Size = new System.Drawing.Size(600, 175);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "配布先";
            // 
            // buttonSelectDrive
            // 
            this.buttonSelectDrive.Name = "buttonSelectDrive";
            this.buttonSelectDrive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSelectDrive.Location = new System.Drawing.Point(15, 22);
            this.buttonSelectDrive.Size = new System.Drawing.Size(130, 27);
            this.buttonSelectDrive.TabIndex = 0;
            this.buttonSelectDrive.Text = "配布先の選択";
            this.buttonSelectDrive.UseVisualStyleBackColor = true;
            this.buttonSelectDrive.Click += new System.EventHandler(this.buttonSelectDrive_Click);
            // 
            // buttonSelectTeam
            // 
            this.buttonSelectTeam.Name = "buttonSelectTeam";
            this.buttonSelectTeam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSelectTeam.Location = new System.Drawing.Point(155, 22);
            this.buttonSelectTeam.Size = new System.Drawing.Size(130, 27);
            this.buttonSelectTeam.TabIndex = 1;
            this.buttonSelectTeam.Text = MsgUtil.DRIVE_NAME_TEAM;
            this.buttonSelectTeam.UseVisualStyleBackColor = true;
            this.buttonSelectTeam.Visible = false;
            this.buttonSelectTeam.Click += new System.EventHandler(this.buttonSelectTeam_Click);
            // 
            // titleView
            // 
            this.titleView.Name = "titleView";
            this.titleView.BackColor = System.Drawing.SystemColors.Window;
            this.titleView.Location = new System.Drawing.Point(45, 58);
            this.titleView.Size = new System.Drawing.Size(520, 20);
            this.titleView.TabIndex = 2;
            this.titleView.Text = "ドライブまたはフォルダ";
            this.titleView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelNoDrive
            // 
            this.labelNoDrive.Name = "labelNoDrive";
            this.labelNoDrive.AutoSize = true;
            this.labelNoDrive.ForeColor = System.Drawing.Color.Gray;
            this.labelNoDrive.Location = new System.Drawing.Point(45, 84);
            this.labelNoDrive.TabIndex = 3;
            this.labelNoDrive.Text = MsgUtil.SELECT_MESSAGE;
            // 
            // driveScrollPanel
            // 
            this.driveScrollPanel.Name = "driveScrollPanel";
            this.driveScrollPanel.AutoScroll = true;
            this.driveScrollPanel.Location = new System.Drawing.Point(15, 80);
            this.driveScrollPanel.Size = new System.Drawing.Size(570, 1);
            this.driveScrollPanel.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Name = "panel2";
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Padding = new System.Windows.Forms.Padding(0);
            this.panel2.Size = new System.Drawing.Size(0, 0);
            this.panel2.TabIndex = 5;
            this.panel2.Visible = false;
            // 
            // groupBoxFiles
            // 
            this.groupBoxFiles.Controls.Add(this.listFiles);
            this.groupBoxFiles.Controls.Add(this.buttonAddFile);
            this.groupBoxFiles.Controls.Add(this.buttonRemoveFile);
            this.groupBoxFiles.Name = "groupBoxFiles";
            this.groupBoxFiles.Location = new System.Drawing.Point(20, 260);
            this.groupBoxFiles.Size = new System.Drawing.Size(600, 130);
            this.groupBoxFiles.TabIndex = 4;
            this.groupBoxFiles.TabStop = false;
            this.groupBoxFiles.Text = "データファイル";
            // 
            // listFiles
            // 
            this.listFiles.Name = "listFiles";
            this.listFiles.ItemHeight = 15;
            this.listFiles.Location = new System.Drawing.Point(15, 22);
            this.listFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listFiles.Size = new System.Drawing.Size(470, 94);
            this.listFiles.TabIndex = 0;
            // 
            // buttonAddFile
            // 
            this.buttonAddFile.Name = "buttonAddFile";
            this.buttonAddFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddFile.Location = new System.Drawing.Point(495, 22);
            this.buttonAddFile.Size = new System.Drawing.Size(90, 27);
            this.buttonAddFile.TabIndex = 1;
            this.buttonAddFile.Text = "追加";
            this.buttonAddFile.UseVisualStyleBackColor = true;
            this.buttonAddFile.Click += new System.EventHandler(this.buttonAddFile_Click);
            // 
            // buttonRemoveFile
            // 
            this.buttonRemoveFile.Name = "buttonRemoveFile";
            this.buttonRemoveFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRemoveFile.Location = new System.Drawing.Point(495, 57);
            this.buttonRemoveFile.Size = new System.Drawing.Size(90, 27);
            this.buttonRemoveFile.TabIndex = 2;
            this.buttonRemoveFile.Text = "削除";
            this.buttonRemoveFile.UseVisualStyleBackColor = true;
            this.buttonRemoveFile.Click += new System.EventHandler(this.buttonRemoveFile_Click);
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Controls.Add(this.labelSaveType);
            this.groupBoxOptions.Controls.Add(this.labelOpenDate);
            this.groupBoxOptions.Controls.Add(this.labelExpireDate);
            this.groupBoxOptions.Controls.Add(this.labelSharePassword);
            this.groupBoxOptions.Controls.Add(this.labelPageType);
            this.groupBoxOptions.Controls.Add(this.textSaveType);
            this.groupBoxOptions.Controls.Add(this.dateOpen);
            this.groupBoxOptions.Controls.Add(this.dateExpire);
            this.groupBoxOptions.Controls.Add(this.textSharePassword);
            this.groupBoxOptions.Controls.Add(this.comboPageType);
            this.groupBoxOptions.Controls.Add(this.labelPermitGuest);
            this.groupBoxOptions.Controls.Add(this.textPermitGuest);
            this.groupBoxOptions.Controls.Add(this.labelRoomType);
            this.groupBoxOptions.Controls.Add(this.textRoomType);
            this.groupBoxOptions.Controls.Add(this.checkMultiNote);
            this.groupBoxOptions.Controls.Add(this.buttonCommandSetting);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Location = new System.Drawing.Point(20, 400);
            this.groupBoxOptions.Size = new System.Drawing.Size(600, 175);
            this.groupBoxOptions.TabIndex = 5;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "設定";
            // 
            // labelSaveType
            // 
            this.labelSaveType.Name = "labelSaveType";
            this.labelSaveType.AutoSize = true;
            this.labelSaveType.Location = new System.Drawing.Point(15, 29);
            this.labelSaveType.TabIndex = 0;
            this.labelSaveType.Text = "保存形態";
            // 
            // labelOpenDate
            // 
            this.labelOpenDate.Name = "labelOpenDate";
            this.labelOpenDate.AutoSize = true;
            this.labelOpenDate.Location = new System.Drawing.Point(15, 59);
            this.labelOpenDate.TabIndex = 0;
            this.labelOpenDate.Text = "開始日時";
            // 
            // labelExpireDate
            // 
            this.labelExpireDate.Name = "labelExpireDate";
            this.labelExpireDate.AutoSize = true;
            this.labelExpireDate.Location = new System.Drawing.Point(15, 89);
            this.labelExpireDate.TabIndex = 0;
            this.labelExpireDate.Text = "削除日時";
            // 
            // labelSharePassword
            // 
            this.labelSharePassword.Name = "labelSharePassword";
            this.labelSharePassword.AutoSize = true;
            this.labelSharePassword.Location = new System.Drawing.Point(15, 119);
            this.labelSharePassword.TabIndex = 0;
            this.labelSharePassword.Text = "パスワード";
            // 
            // labelPageType
            // 
            this.labelPageType.Name = "labelPageType";
            this.labelPageType.AutoSize = true;
            this.labelPageType.Location = new System.Drawing.Point(15, 149);
            this.labelPageType.TabIndex = 0;
            this.labelPageType.Text = "ページ";
            // 
            // textSaveType
            // 
            this.textSaveType.Name = "textSaveType";
            this.textSaveType.Location = new System.Drawing.Point(110, 25);
            this.textSaveType.Size = new System.Drawing.Size(60, 23);
            this.textSaveType.TabIndex = 1;
            // 
            // dateOpen
            // 
            this.dateOpen.Name = "dateOpen";
            this.dateOpen.CustomFormat = MsgUtil.DATEFORMAT_EXPDATETIME;
            this.dateOpen.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateOpen.Location = new System.Drawing.Point(110, 55);
            this.dateOpen.ShowCheckBox = true;
            this.dateOpen.Size = new System.Drawing.Size(170, 23);
            this.dateOpen.TabIndex = 2;
            // 
            // dateExpire
            // 
            this.dateExpire.Name = "dateExpire";
            this.dateExpire.CustomFormat = MsgUtil.DATEFORMAT_EXPDATETIME;
            this.dateExpire.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateExpire.Location = new System.Drawing.Point(110, 85);
            this.dateExpire.ShowCheckBox = true;
            this.dateExpire.Size = new System.Drawing.Size(170, 23);
            this.dateExpire.TabIndex = 3;
            // 
            // textSharePassword
            // 
            this.textSharePassword.Name = "textSharePassword";
            this.textSharePassword.Location = new System.Drawing.Point(110, 115);
            this.textSharePassword.Size = new System.Drawing.Size(170, 23);
            this.textSharePassword.TabIndex = 4;
            // 
            // comboPageType
            // 
            this.comboPageType.Name = "comboPageType";
            this.comboPageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPageType.Location = new System.Drawing.Point(110, 145);
            this.comboPageType.Size = new System.Drawing.Size(120, 23);
            this.comboPageType.TabIndex = 5;
            // 
            // labelPermitGuest
            // 
            this.labelPermitGuest.Name = "labelPermitGuest";
            this.labelPermitGuest.AutoSize = true;
            this.labelPermitGuest.Location = new System.Drawing.Point(310, 29);
            this.labelPermitGuest.TabIndex = 6;
            this.labelPermitGuest.Text = MsgUtil.STR_TITLE_PERMITGUEST_SHARE;
            // 
            // textPermitGuest
            // 
            this.textPermitGuest.Name = "textPermitGuest";
            this.textPermitGuest.Location = new System.Drawing.Point(470, 25);
            this.textPermitGuest.Size = new System.Drawing.Size(60, 23);
            this.textPermitGuest.TabIndex = 7;
            // 
            // labelRoomType
            // 
            this.labelRoomType.Name = "labelRoomType";
            this.labelRoomType.AutoSize = true;
            this.labelRoomType.Location = new System.Drawing.Point(310, 59);
            this.labelRoomType.TabIndex = 8;
            this.labelRoomType.Text = "ルームタイプ";
            // 
            // textRoomType
            // 
            this.textRoomType.Name = "textRoomType";
            this.textRoomType.Location = new System.Drawing.Point(470, 55);
            this.textRoomType.Size = new System.Drawing.Size(60, 23);
            this.textRoomType.TabIndex = 9;
            // 
            // checkMultiNote
            // 
            this.checkMultiNote.Name = "checkMultiNote";
            this.checkMultiNote.AutoSize = true;
            this.checkMultiNote.Location = new System.Drawing.Point(310, 89);
            this.checkMultiNote.TabIndex = 10;
            this.checkMultiNote.Text = "座標モード";
            this.checkMultiNote.UseVisualStyleBackColor = true;
            // 
            // buttonCommandSetting
            // 
            this.buttonCommandSetting.Name = "buttonCommandSetting";
            this.buttonCommandSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCommandSetting.Location = new System.Drawing.Point(310, 140);
            this.buttonCommandSetting.Size = new System.Drawing.Size(150, 27);
            this.buttonCommandSetting.TabIndex = 11;
            this.buttonCommandSetting.Text = MsgUtil.DIALOG_TITLE_NEWSETTINGS;
            this.buttonCommandSetting.UseVisualStyleBackColor = true;
            this.buttonCommandSetting.Click += new System.EventHandler(this.buttonCommandSetting_Click);
            // 
            // groupBoxUsers
            // 
            this.groupBoxUsers.Controls.Add(this.panelUsers);
            this.groupBoxUsers.Controls.Add(this.buttonAddUser);
            this.groupBoxUsers.Name = "groupBoxUsers";
            this.groupBoxUsers.Location = new System.Drawing.Point(20, 585);
            this.groupBoxUsers.Size = new System.Drawing.Size(600, 140);
            this.groupBoxUsers.TabIndex = 6;
            this.groupBoxUsers.TabStop = false;
            this.groupBoxUsers.Text = "権限の設定";
            // 
            // panelUsers
            // 
            this.panelUsers.Name = "panelUsers";
            this.panelUsers.AutoScroll = true;
            this.panelUsers.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.panelUsers.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelUsers.Location = new System.Drawing.Point(15, 22);
            this.panelUsers.Size = new System.Drawing.Size(470, 105);
            this.panelUsers.TabIndex = 0;
            this.panelUsers.WrapContents = false;
            // 
            // buttonAddUser
            // 
            this.buttonAddUser.Name = "buttonAddUser";
            this.buttonAddUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddUser.Location = new System.Drawing.Point(495, 22);
            this.buttonAddUser.Size = new System.Drawing.Size(90, 27);
            this.buttonAddUser.TabIndex = 1;
            this.buttonAddUser.Text = "追加";
            this.buttonAddUser.UseVisualStyleBackColor = true;
            this.buttonAddUser.Click += new System.EventHandler(this.buttonAddUser_Click);
            // 
            // buttonAutoExec
            // 
            this.buttonAutoExec.Name = "buttonAutoExec";
            this.buttonAutoExec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAutoExec.Location = new System.Drawing.Point(20, 737);
            this.buttonAutoExec.Size = new System.Drawing.Size(105, 29);
            this.buttonAutoExec.TabIndex = 9;
            this.buttonAutoExec.Text = "自動配布";
            this.buttonAutoExec.UseVisualStyleBackColor = true;
            this.buttonAutoExec.Click += new System.EventHandler(this.buttonAutoExec_Click);
            // 
            // buttonShortcut
            // 
            this.buttonShortcut.Name = "buttonShortcut";
            this.buttonShortcut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShortcut.Location = new System.Drawing.Point(135, 737);
            this.buttonShortcut.Size = new System.Drawing.Size(135, 29);
            this.buttonShortcut.TabIndex = 10;
            this.buttonShortcut.Text = "ショートカット作成";
            this.buttonShortcut.UseVisualStyleBackColor = true;
            this.buttonShortcut.Click += new System.EventHandler(this.buttonShortcut_Click);
            // 
            // buttonDistribute
            // 
            this.buttonDistribute.Name = "buttonDistribute";
            this.buttonDistribute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDistribute.Location = new System.Drawing.Point(400, 737);
            this.buttonDistribute.Size = new System.Drawing.Size(105, 29);
            this.buttonDistribute.TabIndex = 7;
            this.buttonDistribute.Text = "配布";
            this.buttonDistribute.UseVisualStyleBackColor = true;
            this.buttonDistribute.Click += new System.EventHandler(this.buttonDistribute_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Location = new System.Drawing.Point(515, 737);
            this.buttonClose.Size = new System.Drawing.Size(105, 29);
            this.buttonClose.TabIndex = 8;
            this.buttonClose.Text = "閉じる";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 780);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonDistribute);
            this.Controls.Add(this.buttonShortcut);
            this.Controls.Add(this.buttonAutoExec);
            this.Controls.Add(this.groupBoxUsers);
            this.Controls.Add(this.groupBoxOptions);
            this.Controls.Add(this.groupBoxFiles);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textTitle);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelAccount);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DrareLio";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxFiles.ResumeLayout(false);
            this.groupBoxFiles.PerformLayout();
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            this.groupBoxUsers.ResumeLayout(false);
            this.groupBoxUsers.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TextBox textTitle;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonSelectDrive;
        private System.Windows.Forms.Button buttonSelectTeam;
        private System.Windows.Forms.Label titleView;
        private System.Windows.Forms.Label labelNoDrive;
        private System.Windows.Forms.Panel driveScrollPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBoxFiles;
        private System.Windows.Forms.ListBox listFiles;
        private System.Windows.Forms.Button buttonAddFile;
        private System.Windows.Forms.Button buttonRemoveFile;
        private System.Windows.Forms.GroupBox groupBoxOptions;
        private System.Windows.Forms.Label labelSaveType;
        private System.Windows.Forms.Label labelOpenDate;
        private System.Windows.Forms.Label labelExpireDate;
        private System.Windows.Forms.Label labelSharePassword;
        private System.Windows.Forms.Label labelPageType;
        private System.Windows.Forms.TextBox textSaveType;
        private System.Windows.Forms.DateTimePicker dateOpen;
        private System.Windows.Forms.DateTimePicker dateExpire;
        private System.Windows.Forms.TextBox textSharePassword;
        private System.Windows.Forms.ComboBox comboPageType;
        private System.Windows.Forms.Label labelPermitGuest;
        private System.Windows.Forms.TextBox textPermitGuest;
        private System.Windows.Forms.Label labelRoomType;
        private System.Windows.Forms.TextBox textRoomType;
        private System.Windows.Forms.CheckBox checkMultiNote;
        private System.Windows.Forms.Button buttonCommandSetting;
        private System.Windows.Forms.GroupBox groupBoxUsers;
        private System.Windows.Forms.FlowLayoutPanel panelUsers;
        private System.Windows.Forms.Button buttonAddUser;
        private System.Windows.Forms.Button buttonAutoExec;
        private System.Windows.Forms.Button buttonShortcut;
        private System.Windows.Forms.Button buttonDistribute;
        private System.Windows.Forms.Button buttonClose;
    }
}

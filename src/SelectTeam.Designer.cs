namespace DrareLio
{
    partial class SelectTeam
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTeam));
            this.teamListView = new System.Windows.Forms.ListView();
            this.buttonTeamUp = new System.Windows.Forms.Button();
            this.listTeamTree = new System.Windows.Forms.ListView();
            this.panelButton = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // teamListView
            // 
            this.teamListView.BackColor = System.Drawing.SystemColors.Control;
            this.teamListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.teamListView.Location = new System.Drawing.Point(92, 90);
            this.teamListView.Margin = new System.Windows.Forms.Padding(3, 15, 3, 5);
            this.teamListView.Name = "teamListView";
            this.teamListView.Size = new System.Drawing.Size(401, 168);
            this.teamListView.TabIndex = 57;
            this.teamListView.UseCompatibleStateImageBehavior = false;
            this.teamListView.SelectedIndexChanged += new System.EventHandler(this.TeamListView_SelectedIndexChanged);
            // 
            // buttonTeamUp
            // 
            this.buttonTeamUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonTeamUp.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonTeamUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTeamUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonTeamUp.Image")));
            this.buttonTeamUp.Location = new System.Drawing.Point(19, 90);
            this.buttonTeamUp.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.buttonTeamUp.Name = "buttonTeamUp";
            this.buttonTeamUp.Size = new System.Drawing.Size(45, 44);
            this.buttonTeamUp.TabIndex = 4;
            this.buttonTeamUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonTeamUp.UseVisualStyleBackColor = true;
            this.buttonTeamUp.Click += new System.EventHandler(this.buttonTeamUp_Click);
            // 
            // listTeamTree
            // 
            this.listTeamTree.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.listTeamTree.Location = new System.Drawing.Point(19, 15);
            this.listTeamTree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.listTeamTree.Name = "listTeamTree";
            this.listTeamTree.Size = new System.Drawing.Size(500, 51);
            this.listTeamTree.TabIndex = 61;
            this.listTeamTree.TabStop = false;
            this.listTeamTree.UseCompatibleStateImageBehavior = false;
            // 
            // panelButton
            // 
            this.panelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.panelButton.Controls.Add(this.buttonCancel);
            this.panelButton.Controls.Add(this.buttonOK);
            this.panelButton.Location = new System.Drawing.Point(168, 257);
            this.panelButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelButton.Name = "panelButton";
            this.panelButton.Size = new System.Drawing.Size(200, 46);
            this.panelButton.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonCancel.Location = new System.Drawing.Point(104, 9);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 29);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonOK.Location = new System.Drawing.Point(9, 9);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(87, 29);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SelectTeam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 310);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.listTeamTree);
            this.Controls.Add(this.buttonTeamUp);
            this.Controls.Add(this.teamListView);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(550, 348);
            this.Name = "SelectTeam";
            this.Text = "共有するチームの選択";
            this.Activated += new System.EventHandler(this.SelectTeam_Activated);
            this.ResizeBegin += new System.EventHandler(this.SelectTeam_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.SelectTeam_ResizeEnd);
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonTeamUp;
        private System.Windows.Forms.ListView teamListView;
        private System.Windows.Forms.ListView listTeamTree;
        private System.Windows.Forms.Panel panelButton;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
    }
}

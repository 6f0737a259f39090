/*
 * Builds a small centred window with an icon and the uploading text, without title-bar buttons or
 * a taskbar entry, and holds no other logic.
 */
using System;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// The small window shown while a distribution runs without the main window.
    /// </summary>
    public class ProgressDlg : Form
    {
        private System.Windows.Forms.PictureBox pictureProgress;
        private System.Windows.Forms.Label labelMessage;

        public ProgressDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pictureProgress = new System.Windows.Forms.PictureBox();
            this.labelMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureProgress
            // 
            this.pictureProgress.Image = global::DrareLio.Properties.Resources.progress_icon;
            this.pictureProgress.Location = new System.Drawing.Point(12, 12);
            this.pictureProgress.Name = "pictureProgress";
            this.pictureProgress.Size = new System.Drawing.Size(32, 32);
            this.pictureProgress.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureProgress.TabIndex = 0;
            this.pictureProgress.TabStop = false;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(56, 21);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(120, 15);
            this.labelMessage.TabIndex = 1;
            this.labelMessage.Text = MsgUtil.STR_FMT_UPLOADING;
            // 
            // ProgressDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 56);
            this.ControlBox = false;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.pictureProgress);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DrareLio";
            ((System.ComponentModel.ISupportInitialize)(this.pictureProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Checks the typed name and builds a .lnk path on the desktop from it. That path, the main window
 * and any auto-execution dialog are passed to WshUtil.makeDesktopShortCut. When an auto-execution
 * dialog is given, it fills in the name and decides the autoStart flag. The dialog closes only
 * when the shortcut call returns true.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// Asks the name of a desktop shortcut that starts the program with the main window's
    /// settings, and with the automatic distribution's when it is opened from that dialog.
    /// </summary>
    public class SettingNameDialog : Form
    {
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private Form1 m_form1 = null;
        /// <summary>
        /// Null when no auto-execution dialog is involved; then the name starts empty and autoStart
        /// is false.
        /// </summary>
        private AutoExecDialog m_autoExecDialog = null;

        public SettingNameDialog(Form1 form1, AutoExecDialog autoExecDialog)
        {
            m_form1 = form1;
            m_autoExecDialog = autoExecDialog;
            InitializeComponent();
            if (m_autoExecDialog != null)
            {
                // Uses the saved setting name, or the default caption when getPsetName gives null.
                textName.Text = m_autoExecDialog.getPsetName() ?? MsgUtil.STR_CAPTION_SHORTCUTNAME_AUTOEXEC;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            String name = textName.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(MsgUtil.MSG_INPUT_SETTING_NAME);
                return;
            }
            // The name becomes the file name, so any character not allowed there, such as a slash,
            // is rejected.
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(MsgUtil.MSG_INVALID_SETTING_NAME);
                return;
            }
            String desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            String shortcutPath = Path.Combine(desktop, name + ".lnk");
            // An existing shortcut with that name is overwritten only after the user answers Yes.
            if (File.Exists(shortcutPath) &&
                MessageBox.Show(MsgUtil.MSG_DUPLICATE_SETTING_NAME, MsgUtil.STR_CAPTION_CONFIRM, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                // True when the auto-execution dialog is waiting or running, or when its saved
                // auto-start setting is on.
                bool autoStart = m_autoExecDialog != null &&
                    (m_autoExecDialog.getMode() == AutoExecDialog.MODE_WAITING || m_autoExecDialog.getMode() == AutoExecDialog.MODE_RUNNING || m_autoExecDialog.getSavedAutoStart());
                Directory.CreateDirectory(desktop);
                // A false result leaves the dialog open with no message.
                if (WshUtil.makeDesktopShortCut(m_form1, shortcutPath, name, m_autoExecDialog, autoStart))
                {
                    MessageBox.Show(MsgUtil.MSG_CREATED_SHORTCUT);
                    Close();
                }
            }
            catch (Exception ex)
            {
                MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_ETC);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(22, 24);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(130, 15);
            this.labelName.TabIndex = 0;
            this.labelName.Text = MsgUtil.MSG_INPUT_SETTING_NAME;
            // 
            // textName
            // 
            this.textName.Location = new System.Drawing.Point(25, 50);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(350, 23);
            this.textName.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.Location = new System.Drawing.Point(110, 92);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(87, 29);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(205, 92);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 29);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = MsgUtil.STR_CAPTION_CANCEL;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SettingNameDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 138);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelName);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingNameDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ショートカット作成";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

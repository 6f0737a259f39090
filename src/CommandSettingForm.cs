/*
 * Settings dialog that loads the account's cart settings into a checkbox and two drop-down lists,
 * then on confirm turns the chosen indexes back into strings from the MsgUtil lists and passes
 * them to the parent's saveCommandSettings. The send-command row is shown only when the account's
 * enableNewSettings is true. When it is false, that panel is hidden and the form shrinks by its
 * height. Both buttons hide the form rather than close it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Net.Http;

namespace DrareLio
{
    public class CommandSettingForm : Form
    {
        /// <summary>
        /// Supplies the account through getAccount() and receives the saved values; Load and OK
        /// both dereference it, so it must be non-null.
        /// </summary>
        private Form1 m_parent = null;
        private System.ComponentModel.IContainer components = null;

        public CommandSettingForm(Form1 parent)
        {
            this.m_parent = parent;
            InitializeComponent();
        }

        private void CommandSettingForm_Load(object sender, EventArgs e)
        {
            CartInfo accCart = this.m_parent.getAccount().cartInfo;
            // An empty stored value leaves the checkbox as designed, while an unparsable one
            // unchecks it, since TryParse outputs false on failure.
            if (!LoginForm.isEmpty(accCart.presenterAutoRecStr))
            {
                bool autoRec = false;
                bool.TryParse(accCart.presenterAutoRecStr, out autoRec);
                this.checkAutoRecord.Checked = autoRec;
            }
            if (!LoginForm.isEmpty(accCart.useVoiceRecorder))
            {
                int index = LoginForm.getIndexOf(MsgUtil.useRecorderList, accCart.useVoiceRecorder);
                if (index < 0)
                {
                    // Empty or unknown stored values fall back to index 2, the last of the three
                    // designer items.
                    index = 2;
                }
                this.pdUseRecorder.SelectedIndex = index;
            }
            else
            {
                this.pdUseRecorder.SelectedIndex = 2;
            }

            if (!this.m_parent.getAccount().enableNewSettings)
            {
                this.Text = MsgUtil.DIALOG_TITLE_VOICESETTINGS;
                // Shrinking the form moves the button panel up with it, because that panel is
                // anchored to the bottom edge.
                this.Height -= this.panelUseSend.Height;
                this.panelUseSend.Hide();
            }
            else
            {
                this.panelUseSend.Show();
                this.Text = MsgUtil.DIALOG_TITLE_NEWSETTINGS;
                int index = LoginForm.getIndexOf(MsgUtil.useSendList, accCart.useSendCommand);
                if (index < 0)
                {
                    // Unknown values fall back to index 4, the last of the five designer items.
                    index = 4;
                }
                this.pdUseSend.SelectedIndex = index;
            }

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int index = this.pdUseRecorder.SelectedIndex;
            // Combo item order must match MsgUtil.useRecorderList position by position for the
            // index lookup to give the right string.
            String useVoiceRecorder = MsgUtil.useRecorderList[index];
            String presenterAutoRecStr = this.checkAutoRecord.Checked ? "true" : "false";
            // Stays null when new settings are off, so saveCommandSettings receives null for it.
            String useSendCommand = null; ;
            if (this.m_parent.getAccount().enableNewSettings)
            {
                index = this.pdUseSend.SelectedIndex;
                useSendCommand = MsgUtil.useSendList[index];
            }
            this.m_parent.saveCommandSettings(useVoiceRecorder, presenterAutoRecStr, useSendCommand);
            // Hiding instead of closing keeps this instance and its controls alive.
            this.Hide();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandSettingForm));
            this.pdUseRecorder = new System.Windows.Forms.ComboBox();
            this.labelUseVoice = new System.Windows.Forms.Label();
            this.checkAutoRecord = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelUseSend = new System.Windows.Forms.Panel();
            this.pdUseSend = new System.Windows.Forms.ComboBox();
            this.labelUseSend = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panelUseSend.SuspendLayout();
            this.SuspendLayout();
            // 
            // pdUseRecorder
            // 
            this.pdUseRecorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pdUseRecorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pdUseRecorder.Font = new System.Drawing.Font("Meiryo UI", 8F);
            this.pdUseRecorder.FormattingEnabled = true;
            this.pdUseRecorder.ItemHeight = 14;
            this.pdUseRecorder.Items.AddRange(new object[] {
            "オーナーのみ",
            "進行係のみ",
            "進行係／発言者"});
            this.pdUseRecorder.Location = new System.Drawing.Point(198, 71);
            this.pdUseRecorder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pdUseRecorder.Name = "pdUseRecorder";
            this.pdUseRecorder.Size = new System.Drawing.Size(140, 22);
            this.pdUseRecorder.TabIndex = 2;
            // 
            // labelUseVoice
            // 
            this.labelUseVoice.AutoSize = true;
            this.labelUseVoice.Location = new System.Drawing.Point(35, 75);
            this.labelUseVoice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelUseVoice.Name = "labelUseVoice";
            this.labelUseVoice.Size = new System.Drawing.Size(115, 15);
            this.labelUseVoice.TabIndex = 38;
            this.labelUseVoice.Text = "ボイスレコーダーの利用";
            this.labelUseVoice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkAutoRecord
            // 
            this.checkAutoRecord.AutoSize = true;
            this.checkAutoRecord.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.checkAutoRecord.Location = new System.Drawing.Point(33, 30);
            this.checkAutoRecord.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.checkAutoRecord.Name = "checkAutoRecord";
            this.checkAutoRecord.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkAutoRecord.Size = new System.Drawing.Size(210, 19);
            this.checkAutoRecord.TabIndex = 1;
            this.checkAutoRecord.Text = "発表者になったときに自動的に録音する";
            this.checkAutoRecord.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Location = new System.Drawing.Point(75, 157);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(221, 48);
            this.panel1.TabIndex = 42;
            // 
            // button2
            // 
            this.button2.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(115, 10);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(87, 29);
            this.button2.TabIndex = 26;
            this.button2.Text = "キャンセル";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnOK
            // 
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(19, 10);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 29);
            this.btnOK.TabIndex = 25;
            this.btnOK.Text = "設定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panelUseSend
            // 
            this.panelUseSend.Controls.Add(this.pdUseSend);
            this.panelUseSend.Controls.Add(this.labelUseSend);
            this.panelUseSend.Location = new System.Drawing.Point(21, 101);
            this.panelUseSend.Name = "panelUseSend";
            this.panelUseSend.Size = new System.Drawing.Size(332, 40);
            this.panelUseSend.TabIndex = 43;
            // 
            // pdUseSend
            // 
            this.pdUseSend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pdUseSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pdUseSend.Font = new System.Drawing.Font("Meiryo UI", 8F);
            this.pdUseSend.FormattingEnabled = true;
            this.pdUseSend.ItemHeight = 14;
            this.pdUseSend.Items.AddRange(new object[] {
            "禁止",
            "オーナーのみ",
            "進行係のみ",
            "進行係／発言者のみ",
            "すべての参加者"});
            this.pdUseSend.Location = new System.Drawing.Point(177, 11);
            this.pdUseSend.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pdUseSend.Name = "pdUseSend";
            this.pdUseSend.Size = new System.Drawing.Size(140, 22);
            this.pdUseSend.TabIndex = 42;
            // 
            // labelUseSend
            // 
            this.labelUseSend.AutoSize = true;
            this.labelUseSend.Location = new System.Drawing.Point(14, 14);
            this.labelUseSend.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.labelUseSend.Name = "labelUseSend";
            this.labelUseSend.Size = new System.Drawing.Size(83, 15);
            this.labelUseSend.TabIndex = 43;
            this.labelUseSend.Text = "内容の持ち出し";
            this.labelUseSend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommandSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(374, 209);
            this.Controls.Add(this.panelUseSend);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pdUseRecorder);
            this.Controls.Add(this.labelUseVoice);
            this.Controls.Add(this.checkAutoRecord);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "CommandSettingForm";
            this.Load += new System.EventHandler(this.CommandSettingForm_Load);
            this.panel1.ResumeLayout(false);
            this.panelUseSend.ResumeLayout(false);
            this.panelUseSend.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox pdUseRecorder;
        private System.Windows.Forms.Label labelUseVoice;
        private System.Windows.Forms.CheckBox checkAutoRecord;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panelUseSend;
        private System.Windows.Forms.ComboBox pdUseSend;
        private System.Windows.Forms.Label labelUseSend;
    }
}

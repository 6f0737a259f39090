/*
 * Shows a window that lists files being converted, one row per file with a name label, a status
 * label and a progress icon, and polls a server for each conversion's state. When the form is
 * shown, it records the designer sizes and caps the window and panel to the primary screen. It
 * then fills one row per paired file name and conversion id and starts an asynchronous polling
 * loop for each. Each loop posts a room-status command, maps the returned number to text and
 * repeats every two seconds while the status is 0 to 3, otherwise hiding that row's icon. Rows
 * after the first are cloned from the row above, and resize handlers shift the rows as the width
 * changes, relative to the recorded original sizes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrareLio {
    public class StatusDlg : Form {
        private AccountInfo m_account;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelStatus1_2;
        private System.Windows.Forms.Label labelStatus1_1;
        private System.Windows.Forms.PictureBox icon1;

        /// <summary>
        /// Vertical pixel distance between rows; each cloned row also grows the form and panel by
        /// this amount.
        /// </summary>
        private static int status_height = 35;
        /// <summary>
        /// Each entry holds one row's name label at 0 and status label at 1; its index matches
        /// m_iconList and the file index.
        /// </summary>
        private List<Label[]> m_statusLabelList = new List<Label[]>();
        private List<PictureBox> m_iconList = new List<PictureBox>();
        private string[] m_fileNames = null;
        private string[] m_convertIds = null;

        /// <summary>
        /// Captured in the Shown handler; the resize code places controls at these originals plus
        /// the window's total change, not the change from the last drag.
        /// </summary>
        private int orgFormHeight = 0;
        private int orgFormWidth = 0;
        private int orgPanel1Height = 0;
        private int orgPanel1Width = 0;
        private int orgLabel1Width = 0;
        private int orgLabel1Left = 0;
        private int orgIconLeft = 0;
        /// <summary>
        /// Size at the start of a drag, used only to skip ResizeEnd when nothing changed.
        /// </summary>
        private int prevH = 0;
        private int prevW = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The two arrays are paired by index; rows are made only up to the shorter length.
        /// </summary>
        public StatusDlg(string[] fileNames, string[] convertIds, AccountInfo account) {
            this.InitializeComponent();
            m_convertIds = convertIds;
            m_fileNames = fileNames;
            m_account = account;
            // Registers the designer row as row 0, so updateStatusList has a template to clone for
            // row 1.
            m_statusLabelList.Add(new Label[] { this.labelStatus1_1, this.labelStatus1_2 });
            m_iconList.Add(this.icon1);
        }

        /// <summary>
        /// Hides instead of closing, and nothing here stops the pending polling loops.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
            this.Hide();
        }

        private void StatusDlg_Shown(object sender, EventArgs e) {
            orgFormHeight = this.Height;
            orgFormWidth = this.Width;
            orgPanel1Height = panel1.Height;
            orgPanel1Width = panel1.Width;
            orgLabel1Width = labelStatus1_1.Width;
            orgLabel1Left = labelStatus1_2.Left;
            orgIconLeft = icon1.Left;
            int hHeight = Screen.PrimaryScreen.Bounds.Height;
            int wWidth = Screen.PrimaryScreen.Bounds.Width;

            // Keeps 200 pixels of screen height free; the panel cap subtracts the form-to-panel
            // size gap so the panel never outgrows the capped form.
            this.MaximumSize = new System.Drawing.Size(wWidth, hHeight -200);
            panel1.MaximumSize = new System.Drawing.Size(wWidth -(orgFormWidth - orgPanel1Width), hHeight -(orgFormHeight - orgPanel1Height) - 200);
            
            int len = Math.Min(m_fileNames.Length, m_convertIds.Length);
            for (int i = 0; i < len; i++) {
                // The unissued text is set first; RoomStatus returns at its first await, so this
                // loop creates all rows without waiting for the network.
                updateStatusList(i, m_fileNames[i], MsgUtil.STR_STATUS_UNISSUED);
                RoomStatus(m_convertIds[i], i);
            }
        }

        /// <summary>
        /// Index may be at most the current row count: an existing row is reused, and index equal
        /// to Count clones row index-1, so rows must be requested in increasing order from 0. A
        /// null status updates only the name; a null filename puts the status in the name label and
        /// clears the status label.
        /// </summary>
        private void updateStatusList(int index, string filename, string status) {
            Label[] labels = null;
            if (m_statusLabelList.Count() > index) {
                labels = m_statusLabelList[index];
            } else {
                Label[] prevLabels = m_statusLabelList[index - 1];
                PictureBox prevIcon = m_iconList[index - 1];
                Label label1 = new Label();
                label1.AutoSize = false;
                // Places the new name label one row below the previous one, with the same left
                // edge and size.
                label1.Location = new System.Drawing.Point(prevLabels[0].Left, prevLabels[0].Top + status_height);
                label1.Size = prevLabels[0].Size;
                label1.Font = prevLabels[0].Font;
                label1.ForeColor = labelStatus1_1.ForeColor;
                label1.BackColor = labelStatus1_1.BackColor;
                Label label2 = new Label();
                label2.AutoSize = false;
                label2.Anchor = labelStatus1_2.Anchor;
                // Position and size come from the recorded original and the designer label, not
                // from the previous row.
                label2.Left = orgLabel1Left;
                label2.Top = prevLabels[1].Top + status_height;
                label2.Font = prevLabels[1].Font;
                label2.ForeColor = labelStatus1_2.ForeColor;
                label2.TextAlign = labelStatus1_2.TextAlign;
                label2.Size = labelStatus1_2.Size;
                label2.BackColor = labelStatus1_2.BackColor;
                PictureBox icon = new PictureBox();
                icon.Image = prevIcon.Image;
                icon.Location = new System.Drawing.Point(prevIcon.Left, prevIcon.Top + status_height);
                icon.Size = prevIcon.Size;
                icon.Anchor = prevIcon.Anchor;
                m_iconList.Add(icon);
                labels = new Label[] { label1, label2 };
                m_statusLabelList.Add(labels);
                panel1.Controls.Add(labels[0]);
                panel1.Controls.Add(labels[1]);
                panel1.Controls.Add(icon);
                // Form growth is bounded by the MaximumSize set in Shown; beyond that the panel's
                // AutoScroll lets the extra rows scroll.
                this.Height = this.Height + status_height;
                panel1.Height = panel1.Height + status_height;
            }

            if (status != null) {
                if (filename != null) {
                    labels[0].Text = filename;
                    labels[1].Text = status;
                } else {
                    labels[0].Text = status;
                    labels[1].Text = "";
                }
            } else {
                if (filename != null) {
                    labels[0].Text = filename;
                }
            }
        }

        /// <summary>
        /// Polling round for one row; a null or "0" id means nothing to poll, so the row keeps its
        /// unissued text and spinning icon.
        /// </summary>
        private async void RoomStatus(string convertId, int index) {
            if (convertId == null || convertId.Equals("0")) return;
            string fileName = m_fileNames[index];
            // Truncated to 64 characters before display.
            fileName = getTitleWithinMaxLength(fileName, 64);
            updateStatusList(index, fileName, null);
            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
            postData.Add(new KeyValuePair<string, string>("command", "roomStatus"));
            postData.Add(new KeyValuePair<string, string>("convertId", convertId));
            var httpResult = await LoginForm.postDataWithReLogin(postData, m_account);
            if (httpResult.StatusCode == HttpStatusCode.OK) {
                string response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                IDictionary<string, object> ret = JsonConvert.DeserializeObject<IDictionary<string, object>>(response);
                if (ret != null) {
                    int errCode = Convert.ToInt16(ret["errorCode"]);
                    if (errCode == 0 && ret.ContainsKey("status")) {
                        int status = Convert.ToInt16(ret["status"]);
                        // A status number missing from the text table is shown with the text
                        // stored under -1.
                        if (MsgUtil.dicStatus.ContainsKey(status)) {
                            updateStatusList(index, fileName, MsgUtil.dicStatus[status]);
                        } else {
                            updateStatusList(index, fileName, MsgUtil.dicStatus[-1]);
                        }
                        // Statuses 0 to 3 are treated as still in progress: for example, status 2
                        // waits two seconds and asks again, while 4 or -1 ends the loop and hides
                        // the icon.
                        if (status >= 0 && status <= 3) {
                            await Task.Delay(2000);
                            // Not awaited; each round starts the next, so the chain lasts until a
                            // status outside 0 to 3 or a failed request.
                            RoomStatus(convertId, index);
                        } else {
                            m_iconList[index].Visible = false;
                        }
                    } else {
                        updateStatusList(index, fileName, MsgUtil.dicStatus[-1]);
                        m_iconList[index].Visible = false;
                    }
                }
            } else {
                updateStatusList(index, fileName, MsgUtil.dicStatus[-1]);
                m_iconList[index].Visible = false;
            }
        }

        /// <summary>
        /// Sends the same request but returns the raw status, or -1 when there is no id, the reply
        /// is not OK, or errorCode is nonzero or status is absent.
        /// </summary>
        public static async Task<int> getRoomStatus(AccountInfo account, string convertId, string fileName) {
            if (convertId == null || convertId.Equals("0")) {
                return -1;
            }
            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
            postData.Add(new KeyValuePair<string, string>("command", "roomStatus"));
            postData.Add(new KeyValuePair<string, string>("convertId", convertId));
            var httpResult = await LoginForm.postDataWithReLogin(postData, account);
            if (httpResult.StatusCode == HttpStatusCode.OK) {
                        string response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                IDictionary<string, object> ret = JsonConvert.DeserializeObject<IDictionary<string, object>>(response);
                if (ret != null) {
                    int errCode = Convert.ToInt16(ret["errorCode"]);
                    if (errCode == 0 && ret.ContainsKey("status")) {
                        int status = Convert.ToInt16(ret["status"]);
                        return status;
                    }
                }
            }
            return -1;
        }

        private void StatusDlg_ResizeBegin(object sender, EventArgs e) {
            prevH = this.Height;
            prevW = this.Width;
        }

        private void StatusDlg_ResizeEnd(object sender, EventArgs e) {
            int heightDif = this.Height - prevH;
            int widthDif = this.Width - prevW;

            if (heightDif == 0 && widthDif == 0) return;

            // Sizes come from the originals, so with an original form width of W, dragging to W +
            // 100 sets the panel to 578 wide regardless of earlier drags.
            panel1.Height = orgPanel1Height + (this.Height - orgFormHeight);
            panel1.Width = orgPanel1Width + (this.Width - orgFormWidth);

            // Height changes only resize the panel; rows need repositioning only when the width
            // changes.
            if (widthDif != 0) {
                this.resizeStatusLabels();
            }
        }

        /// <summary>
        /// With a width change of 100, each name label grows from 310 to 410 and the status labels
        /// move from 324 to 424 and the icons from 428 to 528.
        /// </summary>
        private void resizeStatusLabels() {
            int dif = this.Width - orgFormWidth;
            int index = 0;
            foreach (var labels in m_statusLabelList) {
                labels[0].Width = orgLabel1Width + dif;
                labels[1].Left = orgLabel1Left + dif;
                m_iconList[index].Left = orgIconLeft + dif;
                index++;
            }
        }

        /// <summary>
        /// Cuts by UTF-16 code units; shorter names are returned unchanged.
        /// </summary>
        internal static string getTitleWithinMaxLength(string filename, int maxlen) {
            string title = filename;
            if (title.Length > maxlen) {
                title = title.Substring(0, maxlen);
            }
            return title;
        }

        protected override void Dispose(bool disposing) {
      	if (disposing && (components != null)) {
        		components.Dispose();
      	}
      	base.Dispose(disposing);
    	}

    	/// <summary>
    	/// The designer row here is row 0, and its positions and styles are the template every
    	/// cloned row copies.
    	/// </summary>
    	private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusDlg));
            this.button1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.icon1 = new System.Windows.Forms.PictureBox();
            this.labelStatus1_2 = new System.Windows.Forms.Label();
            this.labelStatus1_1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.icon1)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button1.Location = new System.Drawing.Point(208, 100);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(87, 29);
            this.button1.TabIndex = 2;
            this.button1.Text = "閉じる";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.icon1);
            this.panel1.Controls.Add(this.labelStatus1_2);
            this.panel1.Controls.Add(this.labelStatus1_1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.MinimumSize = new System.Drawing.Size(478, 62);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(478, 81);
            this.panel1.TabIndex = 3;
            // 
            // icon1
            // 
            this.icon1.Image = global::DrareLio.Properties.Resources.progress_icon;
            this.icon1.Location = new System.Drawing.Point(428, 22);
            this.icon1.Name = "icon1";
            this.icon1.Size = new System.Drawing.Size(18, 18);
            this.icon1.TabIndex = 4;
            this.icon1.TabStop = false;
            // 
            // labelStatus1_2
            // 
            this.labelStatus1_2.BackColor = System.Drawing.SystemColors.Control;
            this.labelStatus1_2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelStatus1_2.Location = new System.Drawing.Point(324, 22);
            this.labelStatus1_2.Name = "labelStatus1_2";
            this.labelStatus1_2.Size = new System.Drawing.Size(90, 20);
            this.labelStatus1_2.TabIndex = 3;
            this.labelStatus1_2.Text = "変換処理中";
            this.labelStatus1_2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelStatus1_1
            // 
            this.labelStatus1_1.BackColor = System.Drawing.SystemColors.Control;
            this.labelStatus1_1.Location = new System.Drawing.Point(18, 22);
            this.labelStatus1_1.Name = "labelStatus1_1";
            this.labelStatus1_1.Size = new System.Drawing.Size(310, 30);
            this.labelStatus1_1.TabIndex = 2;
            this.labelStatus1_1.Text = "label1";
            // 
            // StatusDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 146);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(518, 184);
            this.Name = "StatusDlg";
            this.Text = "進行状況";
            this.Shown += new System.EventHandler(this.StatusDlg_Shown);
            this.ResizeBegin += new System.EventHandler(this.StatusDlg_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.StatusDlg_ResizeEnd);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.icon1)).EndInit();
            this.ResumeLayout(false);

    	}

	}
}

/*
 * Shows a fixed-size pick list of the group tags taken from an AddUserDialog, filters it by a
 * substring typed in a search box, and passes the chosen tag back through setTargetAttribute. The
 * tags are copied once at construction. initDialog recomputes m_targetList from that copy and
 * m_searchWord, and updateList rebuilds the visible rows from m_targetList. Every activation
 * rebuilds the rows, and typing schedules a delayed checkUpdate that applies the new search word,
 * refilters and rebuilds. Picking a row or the clear button hides the form instead of closing it,
 * so the same instance can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;

namespace DrareLio
{
    public class AttrListDialog : Form
    {

        /// <summary>
        /// Cap on rows built per rebuild: with 350 matching tags and m_offset 0, only indices 0 to
        /// 199 get rows.
        /// </summary>
        private static int ADD_MAX = 200;

        private System.Windows.Forms.Panel panel1;
        private UserListTable groupListTable;
        private System.Windows.Forms.Button buttonClearGroup;
        private System.Windows.Forms.Panel panelSearchGroup;
        private System.Windows.Forms.Label labelPlaceHolder;
        private System.Windows.Forms.Button buttonClearSearch;
        private System.Windows.Forms.TextBox textSearchGroup;

        private List<String> m_groupTagList = null;
        private List<String> m_targetList = null;
        private AddUserDialog m_parent = null;
        private int m_offset = 0;
        private int m_listWidth = 0;
        private String m_searchWord = null;

        /// <summary>
        /// Time checkUpdate last applied a search; textBox1_TextChanged measures its delay from
        /// this.
        /// </summary>
        private DateTime lastSearch = DateTime.Now;

        private System.ComponentModel.IContainer components = null;

        private AttrListDialog()
        {
        }

        public AttrListDialog(AddUserDialog parent)
        {
            InitializeComponent();
            m_parent = parent;
            // ToList builds a new list, so the dialog keeps its own list of the parent's tags from
            // this moment on.
            m_groupTagList = parent.getGroupTagList().ToList();
            initDialog();
        }

        public void initDialog()
        {
            m_offset = 0;
            m_listWidth = groupListTable.Width;
            m_targetList = getTargetList();
        }

        /// <summary>
        /// Keeps tags that contain m_searchWord anywhere, using IndexOf(string), which is
        /// case-sensitive and culture-aware; null tags are skipped. With no search word it returns
        /// m_groupTagList itself, not a copy.
        /// </summary>
        private List<String> getTargetList()
        {
            List<String> targetList = null;
            if (null == m_searchWord || m_searchWord.Length == 0)
            {
                targetList = m_groupTagList;
            }
            else
            {
                List<String> resultList = new List<String>();
                for (int i = 0; i < m_groupTagList.Count; i++)
                {
                    String groupTagTarget = m_groupTagList.ElementAt(i);
                    if (null != groupTagTarget && 0 <= groupTagTarget.IndexOf(m_searchWord))
                    {
                        resultList.Add(m_groupTagList.ElementAt(i));
                    }
                }
                targetList = resultList;
            }
            return targetList;
        }

        private void updateList(List<String> targetList)
        {

            // The old rows are disposed, not only removed, so their window handles are freed.
            foreach (Control oldRow in groupListTable.Controls.Cast<Control>().ToList())
            {
                oldRow.Dispose();
            }
            groupListTable.Controls.Clear();
            // Clamps the slice to the list end: offset 0 with 50 tags gives end 50, and with 350
            // tags gives end 200.
            int end = Math.Min(m_offset + ADD_MAX, targetList.Count);
            int row = 0;
            for (int i = m_offset; i < end; i++)
            {
                String groupTag = targetList.ElementAt(i);

                Label label = new Label();
                label.Name = "label_" + groupTag;
                label.Text = groupTag;
                // The tag text rides on both label and panel because either one can receive the
                // click that selectGroup reads it from.
                label.Tag = groupTag;
                label.Padding = new Padding(0, 3, 0, 0);
                label.AutoEllipsis = true;
                label.Dock = DockStyle.Fill;
                label.Click += new System.EventHandler(this.selectGroup);
                label.MouseEnter += new System.EventHandler(this.userLabel_MouseHover);
                label.MouseLeave += new System.EventHandler(this.userLabel_MouseLeave);


                Panel panel = new Panel();

                // With panel1 at 380 pixels wide, each row is 350 pixels wide.
                panel.Size = new System.Drawing.Size(panel1.Width - 30, 23);
                panel.Name = "panel_" + groupTag;
                panel.Location = new System.Drawing.Point(m_listWidth, 10);
                panel.Margin = new Padding(0, 0, 0, 0);
                panel.Padding = new Padding(2, 2, 0, 0);
                panel.Click += new System.EventHandler(this.selectGroup);
                panel.ForeColor = System.Drawing.Color.Black;
                panel.Tag = groupTag;
                panel.Controls.Add(label);

                // Rows fill column 0 from row index 0, whatever m_offset is.
                groupListTable.Controls.Add(panel, 0, row);

                row++;
            }

        }

        private void userLabel_MouseHover(System.Object sender, System.EventArgs e)
        {
            Label label = (Label)sender;
            label.ForeColor = System.Drawing.Color.DodgerBlue;
        }

        private void userLabel_MouseLeave(System.Object sender, System.EventArgs e)
        {
            Label label = (Label)sender;
            label.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        private void selectGroup(System.Object sender, System.EventArgs e)
        {
            // Matches the exact type, so a subclass of Panel or Label would fall through both
            // branches and the click would do nothing.
            if (sender.GetType().Equals(typeof(Panel)))
            {
                Panel panel = (Panel)sender;
                String groupTag = (String)panel.Tag;

                m_parent.setTargetAttribute(groupTag);
                // Hiding keeps the form and its search state; the Activated handler rebuilds the
                // rows when it comes back.
                this.Hide();
            }
            else if (sender.GetType().Equals(typeof(Label)))
            {
                Label label = (Label)sender;
                String groupTag = (String)label.Tag;

                m_parent.setTargetAttribute(groupTag);
                this.Hide();
            }
        }

        private void AttrListDialog_Shown(object sender, EventArgs e)
        {
            // If text is left from the last use, clearing it raises TextChanged, and that delayed
            // check drops the old search word and rebuilds.
            textSearchGroup.Text = "";
        }

        private void AttrListDialog_Activated(object sender, EventArgs e)
        {
            // Rebuilds from the current m_targetList each time the form gains focus.
            updateList(m_targetList);
        }

        private void buttonClearGroup_Click(object sender, EventArgs e)
        {
            // Sends null in place of a tag.
            m_parent.setTargetAttribute(null);
            this.Hide();
        }



        /// <summary>
        /// The caller does not wait, and each call schedules its own check. The await resumes on
        /// the UI thread, so checkUpdate can touch controls.
        /// </summary>
        private async void DelayAsync(int msec)
        {
            await Task.Delay(msec);
            checkUpdate();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (!LoginForm.isEmpty(textSearchGroup.Text))
            {
                labelPlaceHolder.Hide();
            }
            else
            {
                labelPlaceHolder.Show();
            }

            // A check runs 800 ms later against whatever text is there then. A change within 800 ms
            // of the last applied search waits out the rest of those 800 ms first.
            double sinceSearch = (DateTime.Now - lastSearch).TotalMilliseconds;
            if (sinceSearch < 800)
            {
                // Example: a search applied at t=0 and a change at t=300 give a delay of 1300, so
                // the check runs at t=1600.
                DelayAsync(1600 - (int)sinceSearch);
                return;
            }
            DelayAsync(800);
        }

        private void checkUpdate()
        {
            // Skips when the text equals the applied word, or when no word is applied and the box
            // is empty. Overlapping delayed checks after the first one therefore do nothing.
            if ((m_searchWord != null && m_searchWord.Equals(textSearchGroup.Text)) ||
                (null == m_searchWord && LoginForm.isEmpty(textSearchGroup.Text)))
            {
                return;
            }
            lastSearch = DateTime.Now;
            // Empty text becomes null, which getTargetList treats as no filter.
            if (0 == textSearchGroup.Text.Length)
            {
                buttonClearSearch.Hide();
                m_searchWord = null;
            }
            else
            {
                buttonClearSearch.Show();
                m_searchWord = textSearchGroup.Text;
            }
            // initDialog resets m_offset to 0 and refilters before the rebuild.
            initDialog();
            updateList(m_targetList);
        }

        private void buttonClearSearch_Click(object sender, EventArgs e)
        {
            textSearchGroup.Text = "";
            labelPlaceHolder.Show();
        }

        private void labelPlaceHolder_Click(object sender, EventArgs e)
        {
            labelPlaceHolder.Hide();
            textSearchGroup.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: the scrolling panel1 holding the auto-sized one-column table,
        /// the search bar with its placeholder label and clear icon, and the clear button. Equal
        /// minimum and maximum sizes keep the form from being resized.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttrListDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupListTable = new UserListTable();
            this.buttonClearGroup = new System.Windows.Forms.Button();
            this.panelSearchGroup = new System.Windows.Forms.Panel();
            this.labelPlaceHolder = new System.Windows.Forms.Label();
            this.buttonClearSearch = new System.Windows.Forms.Button();
            this.textSearchGroup = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.panelSearchGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupListTable);
            this.panel1.Location = new System.Drawing.Point(31, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(380, 283);
            this.panel1.TabIndex = 2;
            // 
            // groupListTable
            // 
            this.groupListTable.AutoSize = true;
            this.groupListTable.BackColor = System.Drawing.SystemColors.Window;
            this.groupListTable.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.groupListTable.ColumnCount = 1;
            this.groupListTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.groupListTable.Location = new System.Drawing.Point(0, 0);
            this.groupListTable.Name = "groupListTable";
            this.groupListTable.RowCount = 2;
            this.groupListTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.groupListTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.groupListTable.Size = new System.Drawing.Size(360, 283);
            this.groupListTable.TabIndex = 1;
            // 
            // buttonClearGroup
            // 
            this.buttonClearGroup.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClearGroup.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.buttonClearGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClearGroup.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonClearGroup.Location = new System.Drawing.Point(31, 344);
            this.buttonClearGroup.Name = "buttonClearGroup";
            this.buttonClearGroup.Padding = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.buttonClearGroup.Size = new System.Drawing.Size(360, 23);
            this.buttonClearGroup.TabIndex = 9;
            this.buttonClearGroup.Text = "条件クリア";
            this.buttonClearGroup.UseVisualStyleBackColor = false;
            this.buttonClearGroup.Click += new System.EventHandler(this.buttonClearGroup_Click);
            // 
            // panelSearchGroup
            // 
            this.panelSearchGroup.BackColor = System.Drawing.SystemColors.Window;
            this.panelSearchGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSearchGroup.Controls.Add(this.labelPlaceHolder);
            this.panelSearchGroup.Controls.Add(this.buttonClearSearch);
            this.panelSearchGroup.Controls.Add(this.textSearchGroup);
            this.panelSearchGroup.Location = new System.Drawing.Point(31, 308);
            this.panelSearchGroup.Name = "panelSearchGroup";
            this.panelSearchGroup.Size = new System.Drawing.Size(360, 23);
            this.panelSearchGroup.TabIndex = 10;
            // 
            // labelPlaceHolder
            // 
            this.labelPlaceHolder.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelPlaceHolder.Location = new System.Drawing.Point(6, 5);
            this.labelPlaceHolder.Name = "labelPlaceHolder";
            this.labelPlaceHolder.Size = new System.Drawing.Size(336, 12);
            this.labelPlaceHolder.TabIndex = 2;
            this.labelPlaceHolder.Text = "文字列で絞り込む";
            this.labelPlaceHolder.Click += new System.EventHandler(this.labelPlaceHolder_Click);
            // 
            // buttonClearSearch
            // 
            this.buttonClearSearch.FlatAppearance.BorderSize = 0;
            this.buttonClearSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClearSearch.Image = global::DrareLio.Properties.Resources.clear;
            this.buttonClearSearch.Location = new System.Drawing.Point(337, 1);
            this.buttonClearSearch.Name = "buttonClearSearch";
            this.buttonClearSearch.Size = new System.Drawing.Size(20, 20);
            this.buttonClearSearch.TabIndex = 1;
            this.buttonClearSearch.UseVisualStyleBackColor = true;
            this.buttonClearSearch.Click += new System.EventHandler(this.buttonClearSearch_Click);
            // 
            // textSearchGroup
            // 
            this.textSearchGroup.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textSearchGroup.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.textSearchGroup.Location = new System.Drawing.Point(1, 3);
            this.textSearchGroup.Name = "textSearchGroup";
            this.textSearchGroup.Size = new System.Drawing.Size(336, 16);
            this.textSearchGroup.TabIndex = 0;
            this.textSearchGroup.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // AttrListDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 382);
            this.Controls.Add(this.panelSearchGroup);
            this.Controls.Add(this.buttonClearGroup);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(441, 421);
            this.MinimumSize = new System.Drawing.Size(441, 421);
            this.Name = "AttrListDialog";
            this.Text = "属性";
            this.Activated += new System.EventHandler(this.AttrListDialog_Activated);
            this.Shown += new System.EventHandler(this.AttrListDialog_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSearchGroup.ResumeLayout(false);
            this.panelSearchGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

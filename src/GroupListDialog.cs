/*
 * Shows a hierarchical, searchable list of groups in a fixed-size window and hands the chosen
 * group's id back to the AddUserDialog that opened it. The group list and the id-to-GroupInfo map
 * come from that parent. getTargetList narrows the list by search word, and updateList rebuilds
 * the table from it, showing only children of m_selectedGroupId, or top-level rows when none is
 * selected. Typing starts a delayed checkUpdate that applies the new word and rebuilds, while the
 * '>' links and the back button move m_selectedGroupId down or up the tree. Choosing a row or
 * clearing the condition calls setTargetGroup on the parent and hides the dialog rather than
 * closing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DrareLio {
    public class GroupListDialog : Form {

        private IDictionary<string, GroupInfo> m_groupMap = null;
        private List<UserData> m_groupList = null;
        private List<UserData> m_targetList = null;
        private AddUserDialog m_parent = null;

        /// <summary>
        /// Index in the target list where row scanning starts; navigation into a child group and
        /// each applied search reset it to 0.
        /// </summary>
        private int m_offset = 0;
        /// <summary>
        /// Most rows a single updateList call adds to the table.
        /// </summary>
        private static int ADD_MAX = 200;
        private string m_selectedGroupId = null;
        private int m_listWidth = 0;
        private string m_searchWord = null;
        /// <summary>
        /// Time checkUpdate last applied a search word; textBox1_TextChanged uses it to space out
        /// checks.
        /// </summary>
        private DateTime lastSearch = DateTime.Now;
        private Panel panel1;
        private UserListTable groupListTable;
        private Button buttonParent;
        private Label labelBackLink;
        private Button buttonClearGroup;
        private Panel panelSearchGroup;
        private TextBox textSearchGroup;
        private Button buttonClearSearch;
        private Label labelPlaceHolder;
        private IContainer components = null;

        private GroupListDialog() {
        }
        /// <summary>
        /// No search word is set yet, so the target list starts as the parent's full group list.
        /// </summary>
        public GroupListDialog(AddUserDialog parent) {
            InitializeComponent();
            m_parent = parent;
            m_groupMap = parent.getGroupMap();
            m_groupList = parent.getAllGroups();
            m_targetList = getTargetList();
        }

        /// <summary>
        /// Returns the view to the top level without rebuilding the table; the table is rebuilt
        /// when the form is activated. The search word is kept, so the target list is refiltered
        /// with it.
        /// </summary>
        public void initDialog() {
            m_offset = 0;
            m_selectedGroupId = null;
            labelBackLink.Visible = false;
            buttonParent.Enabled = false;
            m_listWidth = groupListTable.Width;
            m_targetList = getTargetList();
        }

        /// <summary>
        /// Substring match of each group's name against the search word. A null or empty word
        /// returns m_groupList itself rather than a new list. Groups without a name never match.
        /// Example: the word "Sales" keeps "East Sales" and drops "Accounts".
        /// </summary>
        private List<UserData> getTargetList() {
            if (m_searchWord == null || m_searchWord.Length == 0) {
                return m_groupList;
            } else {
                List<UserData> resultGroups = new List<UserData>();
                for (int i = 0; i < m_groupList.Count; i++) {
                    String name = m_groupList.ElementAt(i).getUserName();
                    if (name != null && name.IndexOf(m_searchWord) >= 0) {
                        resultGroups.Add(m_groupList.ElementAt(i));
                    }
                }
                return resultGroups;
            }
        }

        private void labelHover(object sender, EventArgs e) {
            Label sb = (Label)sender;
            sb.ForeColor = Color.DodgerBlue;
        }

        private void labelHoverEnd(object sender, EventArgs e) {
            Label sb = (Label)sender;
            sb.ForeColor = SystemColors.WindowText;
        }

        private void updateList(List<UserData> targetList) {
            // The old rows are disposed, not only removed, so their window handles are freed.
            foreach (Control oldRow in groupListTable.Controls.Cast<Control>().ToList()) {
                oldRow.Dispose();
            }
            groupListTable.Controls.Clear();
            // The whole list is scanned, and at most 200 rows that pass the parent filter are
            // shown.
            int end = targetList.Count;

            int index = 0;
            for (int i = m_offset; i < end && index < ADD_MAX; i++) {
                UserData user = targetList.ElementAt(i);
                // With no group selected, only top-level rows show: those with a null parent id or
                // "-1". Otherwise only direct children of the selected group show, so a search
                // match at another level stays hidden.
                if (m_selectedGroupId == null) {
                    if (user.getParentId() != null && !user.getParentId().Equals("-1")) {
                        continue;
                    }
                } else {
                    if (user.getParentId() == null || !user.getParentId().Equals(m_selectedGroupId)) {
                        continue;
                    }
                }
                // Handlers and table placement go to the object returned by clone(), not to the
                // entry in the target list.
                user = user.clone();
                user.labelName.Click += new EventHandler(this.selectGroup);
                user.labelName.MouseEnter += new EventHandler(this.userLabel_MouseHover);
                user.labelName.MouseLeave += new EventHandler(this.userLabel_MouseLeave);
                groupListTable.Controls.Add(user.namePanel, 0, index);
                user.namePanel.Click += new EventHandler(this.selectGroup);
                user.namePanel.MouseDown += new MouseEventHandler(this.highlightRow);
                user.namePanel.MouseUp += new MouseEventHandler(this.normalRow);
                // Row width follows the scroll panel minus 30 pixels. The '>' link below is
                // positioned from this width, so it must be set first.
                user.namePanel.Width = panel1.Width - 30;

                // グループの場合のみ，階層下がるリンクを表示
                if (user.hasChildren()) {
                    Label linkLabel = new Label();
                    // gotoChildGroup strips the "link_" prefix from this name to recover the id of
                    // the group to descend into.
                    linkLabel.Name = "link_" + user.getUserId();
                    linkLabel.Text = ">";
                    linkLabel.Font = new Font(linkLabel.Font.FontFamily, 12);
                    linkLabel.Font = new Font(linkLabel.Font, System.Drawing.FontStyle.Bold);
                    linkLabel.Width = 20;
                    linkLabel.Location = new Point(user.namePanel.Width - linkLabel.Width, 2);
                    linkLabel.Click += new System.EventHandler(this.gotoChildGroup);
                    linkLabel.MouseHover += new EventHandler(labelHover);
                    linkLabel.MouseLeave += new EventHandler(labelHoverEnd);
                    user.namePanel.Controls.Add(linkLabel);
                    linkLabel.BringToFront();
                }
                index++;
            }

            // When the selected group is found in the map, the header button shows its name and
            // the '<' link and button lead up a level. Otherwise the button shows "/" and is
            // disabled.
            bool isVisible = false;
            if (!LoginForm.isEmpty(m_selectedGroupId)) {
                GroupInfo group = m_groupMap[m_selectedGroupId];
                if (group != null) {
                    buttonParent.Text = group.groupName;
                    labelBackLink.Visible = true;
                    buttonParent.Enabled = true;
                    isVisible = true;
                }
            }
            if (!isVisible) {
                labelBackLink.Visible = false;
                buttonParent.Text = "/";
                buttonParent.Enabled = false;
            }
        }

        /// <summary>
        /// Pressing a row shades it with the control color, and releasing restores the window
        /// color; senders other than a plain Panel are ignored.
        /// </summary>
        private void highlightRow(object sender, MouseEventArgs e) {
            if (sender.GetType().Equals(typeof(Panel))) {
                ((Panel)sender).BackColor = System.Drawing.SystemColors.Control;
            }
        }
        private void normalRow(object sender, MouseEventArgs e) {
            if (sender.GetType().Equals(typeof(Panel))) {
                ((Panel)sender).BackColor = System.Drawing.SystemColors.Window;
            }
        }
        /// <summary>
        /// Descends into the group named by the clicked link and redraws from offset 0; the search
        /// filter stays applied.
        /// </summary>
        private void gotoChildGroup(object sender, EventArgs e) {
            m_offset = 0;
            if (sender.GetType().Equals(typeof(Label))) {
                Label lb = (Label)sender;
                string key = lb.Name;
                string value = key.Replace("link_", "");
                m_selectedGroupId = value;
            }
            updateList(m_targetList);
        }

        /// <summary>
        /// The id is the control's Name with its "panel_" or "label_" prefix removed, so a click on
        /// either the row or its name label selects the same group.
        /// </summary>
        private void selectGroup(object sender, EventArgs e) {
            if (sender.GetType().Equals(typeof(Panel))) {
                Panel pl = (Panel)sender;
                string key = pl.Name;
                string value = key.Replace("panel_", "");
                m_parent.setTargetGroup(value);
                this.Hide();
            } else if (sender.GetType().Equals(typeof(Label))) {
                Label lb = (Label)sender;
                string key = lb.Name;
                string value = key.Replace("label_", "");
                m_parent.setTargetGroup(value);
                this.Hide();
            }
        }

        private Label getUserLabel(string userId) {
            foreach (UserData user in this.m_groupList) {
                if (user.getUserId().Equals(userId)) {
                    return user.labelName;
                }
            }
            return null;
        }

        private Panel getUserPanel(string userId) {
            foreach (UserData user in this.m_groupList) {
                if (user.getUserId().Equals(userId)) {
                    return user.namePanel;
                }
            }
            return null;
        }

        private void userLabel_MouseHover(object sender, EventArgs e) {
            ((Label)sender).ForeColor = Color.DodgerBlue;
        }

        private void userLabel_MouseLeave(object sender, EventArgs e) {
            ((Label)sender).ForeColor = SystemColors.WindowText;
        }

        private void GroupListDialog_Shown(object sender, EventArgs e) {
            textSearchGroup.Text = "";
        }


        private void buttonParent_Click(object sender, EventArgs e) {
            gotoParent();
        }

        /// <summary>
        /// Clears the selection in the parent by passing null, then hides the dialog.
        /// </summary>
        private void buttonClearGroup_Click(object sender, EventArgs e) {
            m_selectedGroupId = null;
            m_parent.setTargetGroup(null);
            this.Hide();
        }

        private void labelBackLink_Click(object sender, EventArgs e) {
            gotoParent();
        }

        /// <summary>
        /// Moves up one level by making the current group's parentId the selection; at the top
        /// level nothing happens.
        /// </summary>
        private void gotoParent() {
            if (!LoginForm.isEmpty(this.m_selectedGroupId)) {
                GroupInfo group = this.m_groupMap[m_selectedGroupId];
                if (group != null) {
                    this.m_selectedGroupId = group.parentId;
                    this.updateList(m_targetList);
                }
            }
        }

        /// <summary>
        /// The '&lt;' label sits on top of this button, so its background follows the button's
        /// hover to look like one control.
        /// </summary>
        private void buttonParent_MouseEnter(object sender, EventArgs e) {
            this.labelBackLink.BackColor = SystemColors.ControlLight;
        }

        private void buttonParent_MouseLeave(object sender, EventArgs e) {
            this.labelBackLink.BackColor = SystemColors.Window;
        }

        private void GroupListDialog_Activated(object sender, EventArgs e) {
            // 変更がないとき，リスト切り替え時にスクロールバーの表示/非表示で幅がずれる
            // 再描画をおこなうことでスクロールバーの表示/非表示を決めたあとの幅を再取得できる
            updateList(m_targetList);
        }

        /// <summary>
        /// Declared async void so the text handler never waits. After the delay, the await resumes
        /// on the UI thread, so checkUpdate can touch the controls. Each text change schedules its
        /// own check.
        /// </summary>
        private async void DelayAsync(int msec) {
            await System.Threading.Tasks.Task.Delay(msec);
            checkUpdate();
        }

        private void textBox1_TextChanged(object sender, EventArgs e) {
            if (LoginForm.isEmpty(textSearchGroup.Text)) {
                labelPlaceHolder.Show();
            } else {
                labelPlaceHolder.Hide();
            }
            // A check runs 800 ms later. A change within 800 ms of the last applied search waits
            // out the rest of those 800 ms first.
            double sinceSearch = (DateTime.Now - lastSearch).TotalMilliseconds;
            if (sinceSearch < 800) {
                // Example: 300 ms after the last search the delay is 1600 - 300 = 1300 ms, so the
                // check lands 1600 ms after that search.
                DelayAsync(1600 - (int)sinceSearch);
                return;
            }
            DelayAsync(800);
        }

        /// <summary>
        /// Every scheduled check lands here. It returns early when the box text equals the applied
        /// word, or when no word is applied and the box is empty, so several checks for one edit
        /// rebuild only once.
        /// </summary>
        private void checkUpdate() {
            if ((m_searchWord != null && m_searchWord.Equals(textSearchGroup.Text)) || m_searchWord == null && LoginForm.isEmpty(textSearchGroup.Text)) {
                return; // 更新なし
            }

            lastSearch = DateTime.Now;
            // A single space counts as no search: it clears the filter and hides the clear button.
            if (LoginForm.isEmpty(textSearchGroup.Text) || textSearchGroup.Text.Equals(" ")) {
                buttonClearSearch.Hide();
                m_searchWord = null;
            } else {
                buttonClearSearch.Show();
                m_searchWord = textSearchGroup.Text;
            }
            m_offset = 0;
            m_targetList = getTargetList(); // 検索Worldの更新を反映
            updateList(m_targetList);
        }

        /// <summary>
        /// Emptying the box raises TextChanged, which schedules the check that drops the search
        /// word.
        /// </summary>
        private void buttonClearSearch_Click(object sender, EventArgs e) {
            textSearchGroup.Text = "";
            labelPlaceHolder.Show();
        }

        /// <summary>
        /// The placeholder label covers the text box, so a click on it is passed on as focus to the
        /// box.
        /// </summary>
        private void labelPlaceHolder_Click(object sender, EventArgs e) {
            labelPlaceHolder.Hide();
            textSearchGroup.Focus();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Equal minimum and maximum sizes fix the window size, and the back-link
        /// label is placed over buttonParent.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GroupListDialog));
            this.panel1 = new Panel();
            this.groupListTable = new UserListTable();
            this.buttonParent = new Button();
            this.labelBackLink = new Label();
            this.buttonClearGroup = new Button();
            this.panelSearchGroup = new Panel();
            this.labelPlaceHolder = new Label();
            this.buttonClearSearch = new Button();
            this.textSearchGroup = new TextBox();
            this.panel1.SuspendLayout();
            this.panelSearchGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupListTable);
            this.panel1.Location = new Point(31, 51);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(380, 244);
            this.panel1.TabIndex = 2;
            // 
            // groupListTable
            // 
            this.groupListTable.AutoSize = true;
            this.groupListTable.BackColor = SystemColors.Window;
            this.groupListTable.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
            this.groupListTable.ColumnCount = 1;
            this.groupListTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.groupListTable.Location = new Point(0, 0);
            this.groupListTable.Name = "groupListTable";
            this.groupListTable.RowCount = 2;
            this.groupListTable.RowStyles.Add(new RowStyle());
            this.groupListTable.RowStyles.Add(new RowStyle());
            this.groupListTable.Size = new Size(360, 244);
            this.groupListTable.TabIndex = 1;
            // 
            // buttonParent
            // 
            this.buttonParent.BackColor = SystemColors.Window;
            this.buttonParent.FlatAppearance.BorderColor = Color.DarkGray;
            this.buttonParent.FlatStyle = FlatStyle.Flat;
            this.buttonParent.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.buttonParent.Location = new Point(31, 16);
            this.buttonParent.Name = "buttonParent";
            this.buttonParent.Padding = new Padding(18, 0, 0, 0);
            this.buttonParent.Size = new Size(360, 23);
            this.buttonParent.TabIndex = 6;
            this.buttonParent.Text = "/";
            this.buttonParent.TextAlign = ContentAlignment.MiddleLeft;
            this.buttonParent.UseVisualStyleBackColor = false;
            this.buttonParent.Click += new EventHandler(this.buttonParent_Click);
            this.buttonParent.MouseEnter += new EventHandler(this.buttonParent_MouseEnter);
            this.buttonParent.MouseLeave += new EventHandler(this.buttonParent_MouseLeave);
            // 
            // labelBackLink
            // 
            this.labelBackLink.BackColor = SystemColors.Window;
            this.labelBackLink.Font = new Font("Meiryo UI", 10F, FontStyle.Bold);
            this.labelBackLink.ForeColor = SystemColors.Highlight;
            this.labelBackLink.Location = new Point(36, 18);
            this.labelBackLink.Margin = new Padding(0);
            this.labelBackLink.Name = "labelBackLink";
            this.labelBackLink.Size = new Size(16, 18);
            this.labelBackLink.TabIndex = 7;
            this.labelBackLink.Text = "<";
            this.labelBackLink.Click += new EventHandler(this.labelBackLink_Click);
            // 
            // buttonClearGroup
            // 
            this.buttonClearGroup.BackColor = SystemColors.Control;
            this.buttonClearGroup.FlatAppearance.BorderColor = Color.DarkGray;
            this.buttonClearGroup.FlatStyle = FlatStyle.Flat;
            this.buttonClearGroup.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.buttonClearGroup.Location = new Point(31, 344);
            this.buttonClearGroup.Name = "buttonClearGroup";
            this.buttonClearGroup.Padding = new Padding(18, 0, 0, 0);
            this.buttonClearGroup.Size = new Size(360, 23);
            this.buttonClearGroup.TabIndex = 8;
            this.buttonClearGroup.Text = "条件クリア";
            this.buttonClearGroup.UseVisualStyleBackColor = false;
            this.buttonClearGroup.Click += new EventHandler(this.buttonClearGroup_Click);
            // 
            // panelSearchGroup
            // 
            this.panelSearchGroup.BackColor = SystemColors.Window;
            this.panelSearchGroup.BorderStyle = BorderStyle.FixedSingle;
            this.panelSearchGroup.Controls.Add(this.labelPlaceHolder);
            this.panelSearchGroup.Controls.Add(this.buttonClearSearch);
            this.panelSearchGroup.Controls.Add(this.textSearchGroup);
            this.panelSearchGroup.Location = new Point(31, 308);
            this.panelSearchGroup.Name = "panelSearchGroup";
            this.panelSearchGroup.Size = new Size(360, 23);
            this.panelSearchGroup.TabIndex = 9;
            // 
            // labelPlaceHolder
            // 
            this.labelPlaceHolder.ForeColor = SystemColors.GrayText;
            this.labelPlaceHolder.Location = new Point(6, 5);
            this.labelPlaceHolder.Name = "labelPlaceHolder";
            this.labelPlaceHolder.Size = new Size(336, 12);
            this.labelPlaceHolder.TabIndex = 2;
            this.labelPlaceHolder.Text = "文字列で絞り込む";
            this.labelPlaceHolder.Click += new EventHandler(this.labelPlaceHolder_Click);
            // 
            // buttonClearSearch
            // 
            this.buttonClearSearch.FlatAppearance.BorderSize = 0;
            this.buttonClearSearch.FlatStyle = FlatStyle.Flat;
            this.buttonClearSearch.Image = global::DrareLio.Properties.Resources.clear;
            this.buttonClearSearch.Location = new Point(337, 1);
            this.buttonClearSearch.Name = "buttonClearSearch";
            this.buttonClearSearch.Size = new Size(20, 20);
            this.buttonClearSearch.TabIndex = 1;
            this.buttonClearSearch.UseVisualStyleBackColor = true;
            this.buttonClearSearch.Click += new EventHandler(this.buttonClearSearch_Click);
            // 
            // textSearchGroup
            // 
            this.textSearchGroup.BorderStyle = BorderStyle.None;
            this.textSearchGroup.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.textSearchGroup.Location = new Point(1, 3);
            this.textSearchGroup.Name = "textSearchGroup";
            this.textSearchGroup.Size = new Size(336, 16);
            this.textSearchGroup.TabIndex = 0;
            this.textSearchGroup.TextChanged += new EventHandler(this.textBox1_TextChanged);
            // 
            // GroupListDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(425, 382);
            this.Controls.Add(this.panelSearchGroup);
            this.Controls.Add(this.buttonClearGroup);
            this.Controls.Add(this.labelBackLink);
            this.Controls.Add(this.buttonParent);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new Size(441, 421);
            this.MinimumSize = new Size(441, 421);
            this.Name = "GroupListDialog";
            this.Text = "組織";
            this.Activated += new EventHandler(this.GroupListDialog_Activated);
            this.Shown += new EventHandler(this.GroupListDialog_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSearchGroup.ResumeLayout(false);
            this.panelSearchGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

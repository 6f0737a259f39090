/*
 * Lets the user choose which of the company's users are in the main window's cart. When the dialog
 * is shown it fetches the users and the group tree in one request. It flattens the tree into a map
 * and a list, then builds one UserData row per user, ticked if that user is already in the cart or
 * is the owner. Three filters are held in fields and combined by getTargetList: a group chosen in
 * GroupListDialog, a group tag chosen in AttrListDialog, and the search box. Any change to a
 * filter redraws the table through updateList, and OK writes the ticks back to the cart and asks
 * the parent to show its users.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DrareLio
{
    /// <summary>
    /// Picks the users of the distribution from the company's users, narrowed by a search word, a
    /// group (GroupListDialog) or a group tag (AttrListDialog). OK puts the ticked users into the
    /// main window's cart.
    /// </summary>
    public class AddUserDialog : Form
    {
        /// <summary>
        /// The main window; its account supplies both the session for the request and the cart that
        /// OK edits.
        /// </summary>
        private Form1 m_parent = null;
        /// <summary>
        /// Users as the server returned them, kept index for index with m_userDataList, which
        /// loadUsers fills in the same order; buttonOK_Click relies on that pairing.
        /// </summary>
        private List<UserInfo> m_userList = new List<UserInfo>();
        /// <summary>
        /// One row object per entry of m_userList, at the same index, holding the tick the user
        /// set.
        /// </summary>
        private List<UserData> m_userDataList = new List<UserData>();
        /// <summary>
        /// Every group in the tree by id, each with parentId set by addGroups so that isInGroup can
        /// walk upward.
        /// </summary>
        private IDictionary<string, GroupInfo> m_groupMap = new Dictionary<string, GroupInfo>();
        /// <summary>
        /// The tree flattened depth first, each group before its children, as rows of kind group.
        /// </summary>
        private List<UserData> m_groupList = new List<UserData>();
        /// <summary>
        /// Null in any of these three fields means that filter lets every user through.
        /// </summary>
        private string m_targetGroup = null;
        private string m_targetAttribute = null;
        private string m_searchWord = null;
        /// <summary>
        /// Created on first use and reused afterwards; initDialog is called before each showing.
        /// </summary>
        private GroupListDialog m_groupListDialog = null;
        private AttrListDialog m_attrListDialog = null;

        private System.Windows.Forms.Button buttonGroup;
        private System.Windows.Forms.Button buttonAttribute;
        private System.Windows.Forms.TextBox textSearch;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Panel panel1;
        private UserListTable userListTable;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public AddUserDialog(Form1 parent)
        {
            m_parent = parent;
            InitializeComponent();
        }

        private async void AddUserDialog_Shown(object sender, EventArgs e)
        {
            await loadUsers();
        }

        /// <summary>
        /// Fetches the company's users and group tree; the users already in the cart start ticked.
        /// </summary>
        internal async Task<bool> loadUsers()
        {
            UserAndGroupResult result = null;
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getUserAndGroupList"));
                // Any exception here, such as a reply that does not parse, is logged and only
                // leaves result null.
                HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, m_parent.getAccount());
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    result = JsonConvert.DeserializeObject<UserAndGroupResult>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                MsgUtil.printStackTrace(ex, "[AddUserDialog#loadUsers]");
            }
            // A thrown request, a status other than OK, a false result flag and a missing user
            // list all end in the same message and a false return, with the table left unfilled.
            if (result == null || !result.result || result.userList == null)
            {
                MessageBox.Show(MsgUtil.MSG_FAILED_TO_GET_USERS);
                return false;
            }
            if (result.groupList == null)
            {
                MessageBox.Show(MsgUtil.MSG_FAILED_TO_GET_GROUPUSERS);
                return false;
            }
            // The groups are read before the users so the group map exists when the filters use
            // it; top-level groups get a null parent.
            addGroups(result.groupList, null);

            AccountInfo account = m_parent.getAccount();
            List<UserInfo> cartUsers = account.cartInfo.userList;
            m_userList = result.userList;
            m_userDataList = new List<UserData>();
            foreach (UserInfo user in m_userList)
            {
                // Matched by userId, since the cart entries are separate objects (OK adds clones).
                bool inCart = cartUsers.Any(u => user.userId.Equals(u.userId));
                // The account's owner is shown with the role owner and always starts ticked;
                // buttonOK_Click never removes the owner from the cart, so unticking that row has
                // no effect.
                string role = user.isOwner(account) ? "owner" : user.role;
                m_userDataList.Add(new UserData(user.userName, user.userId, user.loginName, role, user.groupStr,
                    inCart || role == "owner" ? "1" : "0", "user", user.groupId, false, user.email, user.groupTag));
            }
            updateList();
            return true;
        }

        /// <summary>
        /// Recurses through the tree; for a root A with a child B, A is added with parent null,
        /// then B with parent A.
        /// </summary>
        private void addGroups(List<GroupInfo> groups, string parentId)
        {
            foreach (GroupInfo group in groups)
            {
                group.parentId = parentId;
                m_groupMap[group.groupId] = group;
                bool hasChildren = group.children != null && group.children.Count > 0;
                m_groupList.Add(new UserData(group.groupName, group.groupId, null, null, null, "0", "group", parentId, hasChildren, null, null));
                if (hasChildren)
                {
                    addGroups(group.children, group.groupId);
                }
            }
        }

        internal IDictionary<string, GroupInfo> getGroupMap()
        {
            return m_groupMap;
        }

        internal List<UserData> getAllGroups()
        {
            return m_groupList;
        }

        public IEnumerable<string> getGroupTagList()
        {
            // Each non-empty tag once, taken from all users regardless of the current filters.
            return m_userList.Select(u => u.groupTag).Where(t => !LoginForm.isEmpty(t)).Distinct();
        }

        public void setTargetGroup(string groupId)
        {
            m_targetGroup = groupId;
            // A non-null groupId must be a key of m_groupMap, or the lookup throws.
            buttonGroup.Text = groupId == null ? MsgUtil.STR_CHOICE_ALLUSERS : m_groupMap[groupId].groupName;
            updateList();
        }

        public void setTargetAttribute(string groupTag)
        {
            m_targetAttribute = groupTag;
            buttonAttribute.Text = groupTag == null ? MsgUtil.STR_CHOICE_ALLUSERS : groupTag;
            updateList();
        }

        /// <summary>
        /// The group itself or one below it.
        /// </summary>
        private bool isInGroup(string groupId)
        {
            // Walks from the user's group up through the parents until it meets the target or runs
            // out. Example: with target A and a user in C, where C is under B and B is under A, it
            // checks C, then B, then A, which matches. A group id absent from the map ends the
            // walk with false.
            while (groupId != null)
            {
                if (groupId.Equals(m_targetGroup))
                {
                    return true;
                }
                GroupInfo group;
                groupId = m_groupMap.TryGetValue(groupId, out group) ? group.parentId : null;
            }
            return false;
        }

        /// <summary>
        /// The users that the group, the group tag and the search word let through.
        /// </summary>
        internal List<UserData> getTargetList()
        {
            List<UserData> targetList = new List<UserData>();
            foreach (UserData user in m_userDataList)
            {
                // A user must pass every active filter; a user with no group never passes an
                // active group filter.
                if (m_targetGroup != null && !isInGroup(user.getParentId()))
                {
                    continue;
                }
                if (m_targetAttribute != null && !m_targetAttribute.Equals(user.getGroupTag()))
                {
                    continue;
                }
                // Substring match on name or login name with exact case, so the search b matches
                // abc but not ABC.
                if (m_searchWord != null && !((user.getUserName() != null && user.getUserName().IndexOf(m_searchWord) >= 0) ||
                    (user.getLoginName() != null && user.getLoginName().IndexOf(m_searchWord) >= 0)))
                {
                    continue;
                }
                targetList.Add(user);
            }
            return targetList;
        }

        private void updateList()
        {
            List<UserData> targetList = getTargetList();
            // Layout is suspended while all rows are replaced so that the table lays out once.
            userListTable.SuspendLayout();
            userListTable.Controls.Clear();
            userListTable.RowStyles.Clear();
            userListTable.RowCount = targetList.Count;
            for (int row = 0; row < targetList.Count; row++)
            {
                UserData user = targetList[row];
                // Each row is 26 pixels high and holds four controls of its UserData: tick, name,
                // group and login name.
                userListTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
                user.namePanel.Width = 160;
                userListTable.Controls.Add(user.chk, 0, row);
                userListTable.Controls.Add(user.namePanel, 1, row);
                userListTable.Controls.Add(user.labelGroup, 2, row);
                userListTable.Controls.Add(user.labelLoginName, 3, row);
            }
            userListTable.ResumeLayout();
            // The count is of the rows shown, not of the ticked users.
            labelCount.Text = String.Format(MsgUtil.STR_FMT_USERCOUNT, targetList.Count);
        }

        private void textSearch_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text clears the search; otherwise the trimmed text is used, so " ab
            // " searches for ab.
            m_searchWord = LoginForm.isEmpty(textSearch.Text.Trim()) ? null : textSearch.Text.Trim();
            updateList();
        }

        private void buttonGroup_Click(object sender, EventArgs e)
        {
            if (m_groupListDialog == null)
            {
                m_groupListDialog = new GroupListDialog(this);
            }
            m_groupListDialog.initDialog();
            m_groupListDialog.Show(this);
        }

        private void buttonAttribute_Click(object sender, EventArgs e)
        {
            if (m_attrListDialog == null)
            {
                m_attrListDialog = new AttrListDialog(this);
            }
            m_attrListDialog.initDialog();
            m_attrListDialog.Show(this);
        }

        /// <summary>
        /// The ticked users join the cart and the unticked ones leave it; the owner stays.
        /// </summary>
        internal void buttonOK_Click(object sender, EventArgs e)
        {
            AccountInfo account = m_parent.getAccount();
            List<UserInfo> cartUsers = account.cartInfo.userList;
            // Walks every user, including those hidden by the filters, so ticks made under an
            // earlier filter still count.
            for (int i = 0; i < m_userList.Count; i++)
            {
                UserInfo user = m_userList[i];
                bool inCart = cartUsers.Any(u => user.userId.Equals(u.userId));
                // A ticked user not in the cart is added as a clone. An unticked user in the cart
                // has every cart entry with that id removed, unless the user is the owner. Any
                // other case leaves the cart as it is.
                if (m_userDataList[i].getCheck() && !inCart)
                {
                    cartUsers.Add(user.clone());
                }
                else if (!m_userDataList[i].getCheck() && inCart && !user.isOwner(account))
                {
                    cartUsers.RemoveAll(u => user.userId.Equals(u.userId));
                }
            }
            // The main window redraws its user list from the edited cart before the dialog closes.
            m_parent.showUsers();
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.buttonGroup = new System.Windows.Forms.Button();
            this.buttonAttribute = new System.Windows.Forms.Button();
            this.textSearch = new System.Windows.Forms.TextBox();
            this.labelCount = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.userListTable = new UserListTable();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonGroup
            // 
            this.buttonGroup.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.buttonGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonGroup.Location = new System.Drawing.Point(20, 16);
            this.buttonGroup.Name = "buttonGroup";
            this.buttonGroup.Size = new System.Drawing.Size(180, 25);
            this.buttonGroup.TabIndex = 0;
            this.buttonGroup.Text = MsgUtil.STR_CHOICE_ALLUSERS;
            this.buttonGroup.UseVisualStyleBackColor = true;
            this.buttonGroup.Click += new System.EventHandler(this.buttonGroup_Click);
            // 
            // buttonAttribute
            // 
            this.buttonAttribute.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.buttonAttribute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAttribute.Location = new System.Drawing.Point(210, 16);
            this.buttonAttribute.Name = "buttonAttribute";
            this.buttonAttribute.Size = new System.Drawing.Size(180, 25);
            this.buttonAttribute.TabIndex = 1;
            this.buttonAttribute.Text = MsgUtil.STR_CHOICE_ALLUSERS;
            this.buttonAttribute.UseVisualStyleBackColor = true;
            this.buttonAttribute.Click += new System.EventHandler(this.buttonAttribute_Click);
            // 
            // textSearch
            // 
            this.textSearch.Location = new System.Drawing.Point(400, 17);
            this.textSearch.Name = "textSearch";
            this.textSearch.Size = new System.Drawing.Size(180, 23);
            this.textSearch.TabIndex = 2;
            this.textSearch.TextChanged += new System.EventHandler(this.textSearch_TextChanged);
            // 
            // labelCount
            // 
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new System.Drawing.Point(20, 52);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(40, 15);
            this.labelCount.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.userListTable);
            this.panel1.Location = new System.Drawing.Point(20, 75);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(560, 280);
            this.panel1.TabIndex = 4;
            // 
            // userListTable
            // 
            this.userListTable.AutoSize = true;
            this.userListTable.BackColor = System.Drawing.SystemColors.Window;
            this.userListTable.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.userListTable.ColumnCount = 4;
            this.userListTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.userListTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.userListTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.userListTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.userListTable.Location = new System.Drawing.Point(0, 0);
            this.userListTable.Name = "userListTable";
            this.userListTable.Size = new System.Drawing.Size(540, 30);
            this.userListTable.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.Location = new System.Drawing.Point(390, 368);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 29);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(490, 368);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 29);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = MsgUtil.STR_CAPTION_CANCEL;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // AddUserDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 410);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.textSearch);
            this.Controls.Add(this.buttonAttribute);
            this.Controls.Add(this.buttonGroup);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddUserDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "権限の設定";
            this.Shown += new System.EventHandler(this.AddUserDialog_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

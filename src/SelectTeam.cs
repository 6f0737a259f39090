/*
 * Lets the user browse teams, their drives and a drive's tag folders, then pick a drive and folder
 * path that OK passes to Form1.setSelectTeam. On construction, getTeamList fetches the whole team
 * and drive tree in one request. It fills m_teamMap with the visible teams and m_driveMap with
 * every drive node, flattened. updateTeamListView then rebuilds both list views from
 * m_selectedTeamId and m_selectedDriveId. Clicks in teamListView change those ids or descend into
 * tag folders, and the up button walks back. Selecting a drive starts ShowFolderListAsync, which
 * fetches that drive's folders into m_tagFolders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Net;
using System.Drawing;

namespace DrareLio
{
    public partial class SelectTeam : Form
    {
        /// <summary>
        /// Owning form; it supplies the account used for every request and receives the final
        /// selection.
        /// </summary>
        private Form1 m_parent = null;

        /// <summary>
        /// Every drive node from the tree response, at any depth, keyed by driveId and filled by
        /// addToDriveMap.
        /// </summary>
        private Dictionary<string, DriveInfo> m_driveMap = null;
        /// <summary>
        /// Visible teams keyed by teamId, each kept as the raw JSON dictionary of its fields.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> m_teamMap = null;
        /// <summary>
        /// Top-level drive nodes parsed from treeNodeListStr; _showFolderList lists nothing while
        /// this is null.
        /// </summary>
        private List<DriveInfo> m_folderList = null;

        /// <summary>
        /// The current navigation position that updateTeamListView draws; both ids start at "-1",
        /// and every reset assigns that same value.
        /// </summary>
        private string m_selectedTeamId = "-1";
        private string m_selectedDriveId = "-1";

        /// <summary>
        /// The list views are set up before initDialog runs, and initDialog is not awaited, so the
        /// constructor returns while the team tree may still be loading.
        /// </summary>
        public SelectTeam(Form1 form)
        {
            InitializeComponent();
            m_parent = form;
            SelectDrive.initDriveListView(teamListView, m_parent.getAccount().isV7());
            SelectDrive.initDriveListTree(listTeamTree, m_parent.getAccount().isV7());
            initDialog();
        }

        /// <summary>
        /// Window size captured at ResizeBegin so that ResizeEnd can apply the difference to the
        /// list views.
        /// </summary>
        private int prevH = 0;
        private int prevW = 0;

        /// <summary>
        /// The maps are created here, before getTeamList clears and fills them; when the request
        /// fails or the account is not V7, updateTeamListView is not called.
        /// </summary>
        private async void initDialog()
        {
            m_driveMap = new Dictionary<string, DriveInfo>();
            m_teamMap = new Dictionary<string, Dictionary<string, object>>();
            m_folderList = new List<DriveInfo>();

            TeamListInfo teamResult = await getTeamList();

            if (teamResult != null)
            {
                updateTeamListView();
            }
        }

        /// <summary>
        /// Rebuilds both list views from the two selected ids: teamListView gets the children of
        /// the current level and listTeamTree gets a header item for it. OK is enabled whenever a
        /// drive id is selected, and the up button whenever a team id is.
        /// </summary>
        private void updateTeamListView()
        {
            buttonOK.Enabled = false;
            this.teamListView.Items.Clear();
            this.listTeamTree.Items.Clear();

            if (LoginForm.isEmpty(m_selectedTeamId))
            {
                foreach (Dictionary<string, object> dic in m_teamMap.Values)
                {
                    // Owner teams are those whose driveUserType is the string "1"; Equals on the
                    // boxed value does not match a numeric 1.
                    bool ownerFlg = dic["driveUserType"] != null && dic["driveUserType"].Equals("1");
                    addItemToListView(this.teamListView, ownerFlg ?
                        SelectDrive.DRIVE_IMAGEINDEX_TEAM_OWN : SelectDrive.DRIVE_IMAGEINDEX_TEAM,
                        (string)dic["teamName"], dic["teamId"].ToString(), "team");
                }
                // At the top level listTeamTree holds only this root item and there is nothing to
                // go up to.
                addItemToListView(listTeamTree, SelectDrive.DRIVE_IMAGEINDEX_TEAM_OWN, MsgUtil.DRIVE_NAME_TEAM, "-1", "team");
                buttonTeamUp.Enabled = false;
                return;
            }

            string listTreeDriveName = null;
            string listTreeDriveId = null;

            List<DriveInfo> driveInfos = null;
            if (!LoginForm.isEmpty(m_selectedDriveId))
            {
                driveInfos = getChildList(m_selectedDriveId);
            }
            else
            {
                driveInfos = getChildList(m_selectedTeamId);
            }

            int listTreeImgIndex = SelectDrive.DRIVE_IMAGEINDEX_DRIVE;
            foreach (DriveInfo driveInfo in driveInfos)
            {
                // Hidden drives are left out of the list but remain in m_driveMap.
                if (driveInfo.isHidden())
                {
                    continue;
                }
                listTreeImgIndex = SelectDrive.getDriveImageIndexV7(m_parent.getAccount(), driveInfo.driveId, driveInfo.parentId);

                addItemToListView(this.teamListView, listTreeImgIndex, driveInfo.driveName, driveInfo.driveId, "drive");
            }

            // The folder request is not awaited. Its part before the first await clears
            // m_parentFolders and disables OK; the rest of this method then runs and enables OK
            // again. When the response arrives, the tag folders are appended after the child
            // drives.
            if (!LoginForm.isEmpty(m_selectedDriveId))
            {
                ShowFolderListAsync();
            }

            string headerName = "";

            if (LoginForm.isEmpty(m_selectedDriveId))
            {
                // At team level the header shows the team itself, using the same owner icon rule
                // as the top-level list.
                Dictionary<string, object> dic = null;
                m_teamMap.TryGetValue(m_selectedTeamId, out dic);
                listTreeDriveName = (string)dic["teamName"];
                listTreeDriveId = dic["teamId"].ToString();

                listTreeImgIndex = dic["driveUserType"] != null && dic["driveUserType"].Equals("1") ? SelectDrive.DRIVE_IMAGEINDEX_TEAM_OWN : SelectDrive.DRIVE_IMAGEINDEX_TEAM;

                headerName = "team";
            }
            else
            {
                // At drive level the header shows only the drive name; listTreeDriveId stays null,
                // so no id is given to the header item.
                DriveInfo driveInfo = null;
                m_driveMap.TryGetValue(m_selectedDriveId, out driveInfo);
                if (driveInfo != null)
                {
                    if (!driveInfo.isHidden())
                    {
                        listTreeImgIndex = SelectDrive.getDriveImageIndexV7(m_parent.getAccount(), driveInfo.driveId, driveInfo.parentId);

                        listTreeDriveName = driveInfo.driveName;
                        buttonOK.Enabled = true;

                        headerName = "drive";
                    }
                }
            }

            addItemToListView(listTeamTree, listTreeImgIndex, listTreeDriveName, listTreeDriveId, headerName);
            if (!LoginForm.isEmpty(m_selectedDriveId))
            {
                buttonOK.Enabled = true;
            }
            if (!LoginForm.isEmpty(m_selectedTeamId))
            {
                buttonTeamUp.Enabled = true;
            }
        }

        /// <summary>
        /// Returns the direct children of an id. For a drive found in m_driveMap, it returns that
        /// node's childNode list and stamps each child's parentId with the id, which
        /// buttonTeamUp_Click later follows upward. For an id not in the map, it scans every drive
        /// for a matching parentId. An id matching neither yields an empty list.
        /// </summary>
        private List<DriveInfo> getChildList(string driveId)
        {
            List<DriveInfo> result = new List<DriveInfo>();

            DriveInfo driveInfo = null;
            this.m_driveMap.TryGetValue(driveId, out driveInfo);
            if(driveInfo != null)
            {
                if (driveInfo.childNode != null)
                {
                    foreach(DriveInfo childNode in driveInfo.childNode)
                    {
                        childNode.parentId = driveId;
                    }
                    result.AddRange(driveInfo.childNode);
                }
            }
            else
            {
                foreach (DriveInfo di in this.m_driveMap.Values)
                {
                    if (di.parentId != null && di.parentId.Equals(driveId))
                    {
                        result.Add(di);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches the teams and the drive tree in one getDriveInfoTree request and fills
        /// m_teamMap, m_folderList and m_driveMap. Returns the parsed response on success and null
        /// otherwise. Accounts that are not V7 return null before anything is cleared or sent.
        /// </summary>
        private async Task<TeamListInfo> getTeamList()
        {
            AccountInfo account = m_parent.getAccount();
            if (!account.isV7())
            {
                return null;
            }
            m_teamMap.Clear();
            m_folderList.Clear();
            m_driveMap.Clear();

            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getDriveInfoTree"));
                
                HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, account);
                // A non-OK HTTP status falls through to return null without showing a message.
                if(httpResult.StatusCode == HttpStatusCode.OK)
                {
                    string result = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    TeamListInfo resultInfo = JsonConvert.DeserializeObject<TeamListInfo>(result);
                    if (!resultInfo.result)
                    {
                        string detailmsg = resultInfo.errorMessage;
                        // A known error code replaces the server's own message with the local text
                        // from MsgUtil.errorMessageMap.
                        if(MsgUtil.errorMessageMap.ContainsKey(Convert.ToString(resultInfo.errorCode)))
                        {
                            detailmsg = MsgUtil.errorMessageMap[Convert.ToString(resultInfo.errorCode)];
                        }
                        MessageBox.Show(string.Format(MsgUtil.FMT_MSG_FAILD_TO_GET_TEAM, detailmsg));
                        return null;
                    }
                    if (resultInfo.teamInfoList != null)
                    {
                        List<Dictionary<string, object>> teamList = resultInfo.teamInfoList;
                        SelectDrive.sortTeamList(account.allTeamId, teamList);
                        
                        foreach (Dictionary<string, object> dic in teamList)
                        {
                            object hiddenObj = dic["hidden"];
                            // Only a boxed bool true hides a team; a null value or a non-bool
                            // value such as the string "true" keeps it.
                            if (hiddenObj != null && hiddenObj.GetType().Equals(typeof(bool)) && (bool)hiddenObj)
                            {
                                continue;
                            }
                            // A duplicate teamId makes Add throw; the catch below reports it as a
                            // team list error, so the whole load returns null.
                            m_teamMap.Add(dic["teamId"].ToString(), dic);
                        }
                    }
                    // The drive tree arrives as a JSON string inside the response and is parsed a
                    // second time; addToDriveMap then indexes every node of it.
                    m_folderList = JsonConvert.DeserializeObject<List<DriveInfo>>(resultInfo.treeNodeListStr);
                    addToDriveMap(m_folderList);

                    return resultInfo;
                }
            }
            catch (Exception e)
            {
                MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_GETTEAMLIST);
            }
            return null;
        }

        /// <summary>
        /// Walks the tree depth-first, adding each node and then its children, so that nodes at any
        /// depth can be found by driveId. A null childNode ends that branch. A repeated driveId
        /// makes Add throw, and the exception reaches getTeamList's catch.
        /// </summary>
        private void addToDriveMap(List<DriveInfo> driveList)
        {
            if(driveList == null)
            {
                return;
            }

            foreach(DriveInfo dinfo in driveList)
            {
                this.m_driveMap.Add(dinfo.driveId, dinfo);
                addToDriveMap(dinfo.childNode);
            }
        }

        /// <summary>
        /// Adds one item whose Tag holds the id and whose Name joins header and id; for example,
        /// header "drive" with id "34" gives "drive_34". When either is empty, the Name is empty.
        /// Tag folder items are added with both empty, which is how the selection handler tells
        /// them apart.
        /// </summary>
        private ListViewItem addItemToListView(ListView listView, int imageIndex, string name, string id, string header)
        {
            ListViewItem item = new ListViewItem(name, imageIndex);
            item.Tag = id;
            item.Name = (LoginForm.isEmpty(header) || LoginForm.isEmpty(id)) ? "" : header + "_" + id;
            listView.Items.Add(item);
            return item;
        }

        private void TeamListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.teamListView.SelectedItems.Count > 0)
            {
                ListViewItem selectedItem = teamListView.SelectedItems[0];
                string itemName = selectedItem.Text;
                string itemId = (string)selectedItem.Tag;
                string headerName = selectedItem.Name;

                // An item with no id and no header is a tag folder. The handler descends into it
                // and appends a breadcrumb to listTeamTree in the folder colour, leaving the
                // selected ids unchanged.
                if (LoginForm.isEmpty(itemId) && LoginForm.isEmpty(headerName))
                {
                    _showFolderList(itemName);
                    ListViewItem openFolder = addItemToListView(listTeamTree, SelectDrive.DRIVE_IMAGEINDEX_NONE, itemName, "", "");
                    openFolder.BackColor = Color.FromArgb(MsgUtil.FOLDER_ARGB_VALUE);
                    return;
                }
                
                // Choosing a team resets the drive. Choosing a drive keeps the team, since drives
                // are listed only once a team is selected.
                if(headerName.IndexOf("team_") >= 0)
                {
                    m_selectedTeamId = itemId;
                    m_selectedDriveId = "-1";
                }
                else
                {
                    m_selectedDriveId = itemId;
                }

                updateTeamListView();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The selection is cleared and the dialog is hidden rather than closed.
            m_selectedTeamId = "-1";
            m_selectedDriveId = "-1";
            this.Hide();
        }

        private void SelectTeam_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Goes up one level. Inside tag folders it pops the path: with [A, B, C] it drops C, then
        /// also takes B off because _showFolderList("B") pushes it back. That leaves [A, B] and
        /// lists the folders under that path. With one folder level or none, it moves up the drive
        /// tree instead: to the parent team, to the parent drive, or to the team list when the
        /// selected drive has no entry or no parentId.
        /// </summary>
        private void buttonTeamUp_Click(object sender, EventArgs e)
        {
            // The first breadcrumb item is never removed.
            if (this.listTeamTree.Items.Count > 1)
            {
                this.listTeamTree.Items[this.listTeamTree.Items.Count - 1].Remove();
            }

            if (m_parentFolders.Count > 1)
            {
                m_parentFolders.RemoveAt(m_parentFolders.Count - 1);
                if (m_parentFolders.Count > 0)
                {
                    string parentFolderName = m_parentFolders[m_parentFolders.Count - 1];
                    m_parentFolders.RemoveAt(m_parentFolders.Count - 1);
                    _showFolderList(parentFolderName);

                    return;
                }
            }

            DriveInfo driveInfo = null;
            this.m_driveMap.TryGetValue(m_selectedDriveId, out driveInfo);
            if(driveInfo == null || LoginForm.isEmpty(driveInfo.parentId))
            {
                m_selectedTeamId = "-1";
                m_selectedDriveId = "-1";
                updateTeamListView();
                return;
            }

            Dictionary<string, object> dic = null;
            this.m_teamMap.TryGetValue(driveInfo.parentId, out dic);
            if(dic != null)
            {
                m_selectedTeamId = driveInfo.parentId;
                m_selectedDriveId = "-1";
            }
            else
            {
                m_selectedDriveId = driveInfo.parentId;
            }
            updateTeamListView();
        }

        /// <summary>
        /// Acts only when both a team and a drive are selected. The folder path is copied into
        /// tagList before the await, so later navigation cannot change the list passed on. On
        /// failure the error is shown and the dialog stays open.
        /// </summary>
        private async void buttonOK_Click(object sender, EventArgs e)
        {
            if(!LoginForm.isEmpty(m_selectedTeamId) && !LoginForm.isEmpty(m_selectedDriveId))
            {
                try
                {
                    List<string> tagList = new List<string>();
                    if (m_parentFolders != null && m_parentFolders.Count() > 0)
                    {
                        tagList.AddRange(m_parentFolders);
                    }

                    await m_parent.setSelectTeam(m_selectedDriveId, tagList);
                    Hide();
                }
                catch (Exception ex)
                {
                    MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_SELECTDRIVE);
                }
            }
        }

        // リサイズ時の処理
        private void SelectTeam_ResizeBegin(object sender, EventArgs e)
        {
            // リサイズ前の高さと幅を保持
            prevH = this.Height;
            prevW = this.Width;
        }

        private void SelectTeam_ResizeEnd(object sender, EventArgs e)
        {
            // リサイズ後の高さと幅を保持
            int currH = this.Height;
            int currW = this.Width;

            // 高さと幅の変更後の差分をリストビューに反映
            int diffH = currH - prevH;
            int diffW = currW - prevW;
            // For example, dragging the width from 550 to 650 gives diffW 100, which widens both
            // lists by 100. ResizeBegin and ResizeEnd are also raised when the window is moved,
            // and then the differences are zero.
            listTeamTree.Width += diffW;
            teamListView.Height += diffH;
            teamListView.Width += diffW;
        }

        /// <summary>
        /// Folders of the selected drive as returned by getFolders; _showFolderList picks the
        /// children of the current path from it.
        /// </summary>
        private List<FolderInfo> m_tagFolders = new List<FolderInfo>();
        /// <summary>
        /// Names of the opened tag folders, outermost first; the last one is the folder currently
        /// listed, and OK passes a copy of this list to setSelectTeam.
        /// </summary>
        private List<string> m_parentFolders = new List<string>();

        /// <summary>
        /// Fetches the selected drive's folders with a getFolders request and lists their top level
        /// below the child drives. OK is disabled while this runs and is re-enabled on each handled
        /// outcome, but not after an exception.
        /// </summary>
        private async void ShowFolderListAsync()
        {
            buttonOK.Enabled = false;
            m_parentFolders.Clear();
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getFolders"));
                postData.Add(new KeyValuePair<string, string>("driveId", m_selectedDriveId));
                HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, m_parent.getAccount());
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    string result = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    FolderListInfo resultInfo = JsonConvert.DeserializeObject<FolderListInfo>(result);
                    if (!resultInfo.result)
                    {
                        string msg = "";
                        // Here errorCode is used as the map key directly. For a known error, if
                        // the message box returns OK, this dialog hides and the parent's login
                        // dialog opens; any other error shows the server's message.
                        if (MsgUtil.errorMessageMap.ContainsKey(resultInfo.errorCode))
                        {
                            msg = MsgUtil.errorMessageMap[resultInfo.errorCode];
                            if (DialogResult.OK == MessageBox.Show(msg))
                            {
                                this.Hide();
                                m_parent.showLoginDialog();
                            }
                        }
                        else
                        {
                            msg = string.Format(MsgUtil.FMT_MSG_FAILED_TO_GET_FOLDER, resultInfo.errorMessage);
                            MessageBox.Show(msg);
                        }
                        buttonOK.Enabled = true;
                        return;
                    }

                    m_tagFolders = resultInfo.folderList;
                    // A null tag lists the top-level folders without clearing teamListView, so
                    // they follow the child drives already shown.
                    _showFolderList(null);
                    buttonOK.Enabled = true;
                }
                else
                {
                    MessageBox.Show(string.Format(MsgUtil.FMT_MSG_FAILED_TO_GET_FOLDER, httpResult.StatusCode));
                    buttonOK.Enabled = true;
                }
            }
            catch (Exception e)
            {
                MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_GETFOLDERS);
            }
        }

        /// <summary>
        /// Lists the child folders of the current path in teamListView. A non-empty selectedTag is
        /// first pushed onto m_parentFolders and the list is cleared, while a null tag only
        /// appends. SelectDrive.getNextFolders fills childFolders from the path and m_tagFolders.
        /// </summary>
        private void _showFolderList(string selectedTag)
        {
            int imageIndex = SelectDrive.DRIVE_IMAGEINDEX_TAGFOLDER;

            if (!LoginForm.isEmpty(selectedTag))
            {
                m_parentFolders.Add(selectedTag);
                // 現在のフォルダ表示を削除
                this.teamListView.Items.Clear();
            }

            List<FolderInfo> childFolders = new List<FolderInfo>();
            SelectDrive.getNextFolders(m_parentFolders.ToArray(), m_tagFolders, childFolders);
            if (m_folderList != null)
            {
                if (childFolders != null && childFolders.Count > 0)
                {
                    for (int i = 0; i < childFolders.Count; i++)
                    {
                        FolderInfo folder = childFolders[i];

                        // An empty id and header mark these items as tag folders for
                        // TeamListView_SelectedIndexChanged.
                        addItemToListView(this.teamListView, imageIndex, folder.folderName, "", "");
                    }
                }
            }
        }
    }
}

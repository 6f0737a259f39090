/*
 * Implements a dialog in which the user moves from a top list of private, shared and team entries
 * down through drives, child drives and tag folders, then confirms one drive and tag path back to
 * the parent Form1. The field m_mode drives it as a state machine: 0 is the top list, 1 the drive
 * list, 2 a folder list, 3 child drives and 4 the team list. SetSelectedDriveId moves it forward
 * on each click in the main list, and buttonUp_Click moves it back. m_parentFolders is the shared
 * breadcrumb of name/id pairs: drives and teams carry an id and tag folders an empty one.
 * showSelectedDriveTree draws that breadcrumb in the top strip, and showDriveListView fills the
 * main list for the current mode. Folder trees arrive through ShowFolderListAsync, which completes
 * later and then switches m_mode to 2 through _showFolderList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DrareLio
{
    public class SelectDrive : Form
    {
        /// <summary>
        /// Supplies the drives, teams and feature flags (isV7, enableSA, enableGEMBA and others)
        /// that decide the title, list contents and icons.
        /// </summary>
        private AccountInfo m_account;
        /// <summary>
        /// Holds the child drives of the drive or team opened in mode 3. getSelectedChildList
        /// rebuilds it from the account's drive tree each time mode 3 is drawn.
        /// </summary>
        private List<DriveInfo> m_childList = new List<DriveInfo>();
        /// <summary>
        /// Holds the folder tree from the last getFolders response. _showFolderList reads it again
        /// when moving between folder levels, so going down or up inside one drive needs no new
        /// request.
        /// </summary>
        private List<FolderInfo> m_folderList = null;
        /// <summary>
        /// Id of the drive whose part is "1", found in SelectDrive_Shown; it stays null if no such
        /// drive exists. It separates the private drive from shared ones when choosing names, modes
        /// and the path back.
        /// </summary>
        private string m_privateDriveId = null;
        /// <summary>
        /// Drive id handed to the parent on OK. "-1" is also the tag of the shared-drive entry in
        /// the top list and "-2" the tag of the team entry, so these values double as list tags.
        /// </summary>
        private string m_selectedDriveId = "-1";
        /// <summary>
        /// Team opened from the team list in mode 4. "-2" is its starting value, and
        /// clearSelectedList sets it again.
        /// </summary>
        private string m_selectedTeamId = "-2";
        /// <summary>
        /// Switched to folder wording in the constructor for V7 accounts, together with
        /// m_shareDriveName.
        /// </summary>
        private string m_privateDriveName = MsgUtil.DRIVE_NAME_PRIVATEDRIVE;
        private string m_shareDriveName = MsgUtil.DRIVE_NAME_SHAREDRIVE;
        /// <summary>
        /// Prompt shown in labelNoSelected while nothing has been chosen yet.
        /// </summary>
        private string msgSelectDrive = "";
        private string btnSelectDrive = "";
        private Form1 m_parent = null;
        /// <summary>
        /// Current level of the state machine: 0 top, 1 drives, 2 folders, 3 child drives, 4 teams.
        /// </summary>
        private int m_mode = 0;

        /// <summary>
        /// Breadcrumb of {name, id} pairs from the outermost choice to the innermost. An empty id
        /// marks a tag folder, and those names become the tag path passed on OK.
        /// </summary>
        private List<String[]> m_parentFolders = new List<String[]>();


        /// <summary>
        /// Title and prompt text are chosen from the account type before InitializeComponent.
        /// initListView must come after InitializeComponent because it writes to the controls that
        /// InitializeComponent creates.
        /// </summary>
        public SelectDrive(AccountInfo account, Form1 parentform)
        {
            m_account = account;
            m_parent = parentform;
            if (m_account.isV7())
            {
                m_privateDriveName = MsgUtil.DRIVE_NAME_PRIVATEFOLDER;
                m_shareDriveName = MsgUtil.DRIVE_NAME_SHAREFOLDER;
                this.Text = MsgUtil.DIALOG_TITLE_SELECT_FOLDER;
            }
            else if (m_account.enableGEMBA || m_account.enableYACHO)
            {
                this.Text = MsgUtil.DIALOG_TITLE_SELECT_TEAM;
            }
            else
            {
                this.Text = MsgUtil.DIALOG_TITLE_SELECT_SHAREDRIVE;
            }
            msgSelectDrive = string.Format(MsgUtil.FMT_MSG_SELECT_DRIVE, m_account.isV7() ? MsgUtil.DRIVE_NAME_FOLDER : MsgUtil.DRIVE_NAME_DRIVE);
            btnSelectDrive = string.Format(MsgUtil.FMT_MSG_SELECT_DRIVE_BTN_CAPTION, m_account.isV7() ? MsgUtil.DRIVE_NAME_FOLDER : MsgUtil.DRIVE_NAME_DRIVE);
            InitializeComponent();
            initListView();
        }

        private void initListView()
        {
            labelNoSelected.Text = msgSelectDrive;

            initDriveListView(driveListView, m_account.isV7());
            initDriveListTree(selectedDriveList, m_account.isV7());
        }

        /// <summary>
        /// Builds the 30x25 icon list for the main list. The order of the Images.Add calls defines
        /// the indices, and it must stay in step with the DRIVE_IMAGEINDEX_* fields at the end of
        /// the class (0 private through 11 own team). Inserting or reordering an image shifts every
        /// later index. Only slot 0 depends on isV7.
        /// </summary>
        public static void initDriveListView(ListView listView, bool isV7)
        {
            //ドライブリスト
            ImageList imgList = new ImageList() { ImageSize = new Size(30, 25) };
            //プライベートドライブ
            Image img = isV7 ? new Bitmap(DrareLio.Properties.Resources.private_folder) : new Bitmap(DrareLio.Properties.Resources.drive_edit_drive);
            imgList.Images.Add(img);    // 0
                                        //フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.drive_edit_folder);
            imgList.Images.Add(img);    // 1
                                        //チーム
            img = new Bitmap(DrareLio.Properties.Resources.team_folder);
            imgList.Images.Add(img);    // 2
                                        //タグ付きフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.tagfolder);
            imgList.Images.Add(img);    // 3
                                        //選択されたドライブにあるSHAREフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.icon_sd);
            imgList.Images.Add(img);    // 4
                                        //ドライブアイコン
            img = new Bitmap(DrareLio.Properties.Resources.drive_edit_drive);
            imgList.Images.Add(img);    // 5
                                        //チームルートフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.team_root);
            imgList.Images.Add(img);    // 6
                                        //フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.drive_edit_folder_own);
            imgList.Images.Add(img);    // 7
                                        //チームルートフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.team_root_own);
            imgList.Images.Add(img);    // 8
                                        //独立フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.independent_folder);
            imgList.Images.Add(img);    // 9
                                        //独立フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.independent_folder_own);
            imgList.Images.Add(img);    // 10
                                        //チームフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.team_folder_own);
            imgList.Images.Add(img);    // 11

            listView.View = View.SmallIcon;
            listView.SmallImageList = imgList;
        }

        /// <summary>
        /// Uses the same 12-slot layout as initDriveListView at 25x20 for the breadcrumb strip. The
        /// tag-folder and share-folder slots reuse the full-size resources, which the ImageList
        /// scales to its ImageSize.
        /// </summary>
        public static void initDriveListTree(ListView listView, bool isV7)
        {
            //ドライブリスト
            ImageList imgList = new ImageList() { ImageSize = new Size(25, 20) };
            //プライベートドライブ
            Image img = isV7 ? new Bitmap(DrareLio.Properties.Resources.private_folder_25x20) : new Bitmap(DrareLio.Properties.Resources.drive_edit_drive_25x20);
            imgList.Images.Add(img);    // 0
                                        //フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.drive_edit_folder_25x20);
            imgList.Images.Add(img);    // 1
                                        //チーム
            img = new Bitmap(DrareLio.Properties.Resources.team_folder_25x20);
            imgList.Images.Add(img);    // 2
                                        //タグ付きフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.tagfolder);
            imgList.Images.Add(img);    // 3
                                        //選択されたドライブにあるSHAREフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.icon_sd);
            imgList.Images.Add(img);    // 4
                                        //ドライブアイコン
            img = new Bitmap(DrareLio.Properties.Resources.drive_edit_drive_25x20);
            imgList.Images.Add(img);    // 5
                                        //チームルートフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.team_root_25x20);
            imgList.Images.Add(img);    // 6
                                        //フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.drive_edit_folder_own_25x20);
            imgList.Images.Add(img);    // 7
                                        //チームルートフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.team_root_own_25x20);
            imgList.Images.Add(img);    // 8
                                        //独立フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.independent_folder_25x20);
            imgList.Images.Add(img);    // 9
                                        //独立フォルダ
            img = new Bitmap(DrareLio.Properties.Resources.independent_folder_own_25x20);
            imgList.Images.Add(img);    // 10
                                        //チームフォルダ
            img = new Bitmap(DrareLio.Properties.Resources.team_folder_own_25x20);
            imgList.Images.Add(img);    // 11

            listView.View = View.SmallIcon;
            listView.SmallImageList = imgList;
        }


        private void rewriteDriveList()
        {
            driveListView.Items.Clear();
        }

        /// <summary>
        /// Resets to the top list and records the private drive id before drawing. WinForms raises
        /// Shown only the first time a form is displayed, so this reset does not repeat when the
        /// hidden form is shown again; clearSelectedList, run on OK and Cancel, resets the ids and
        /// breadcrumb instead.
        /// </summary>
        private void SelectDrive_Shown(object sender, EventArgs e)
        {
            driveListView.View = View.SmallIcon;
            m_selectedDriveId = "-1";
            m_mode = 0;
            // ドライブ一覧をリストビューに表示
            List<DriveInfo> driveList = sortDriveList(m_account.driveList);
            if (driveList != null)
            {
                foreach (DriveInfo drive in driveList)
                {
                    string id = drive.driveId;
                    string part = drive.part;
                    // Stops at the first drive whose part is "1". If none matches,
                    // m_privateDriveId keeps the value it already had.
                    if (part.Equals("1")) //プライベートドライブ発見
                    {
                        m_privateDriveId = id;
                        break;
                    }
                }
                showDriveListView();
                // showDriveListView in mode 0 does not change m_mode, so on this path buttonUp
                // always ends up disabled.
                if (m_mode == 0)
                {
                    buttonUp.Enabled = false;
                }
                else
                {
                    buttonUp.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Redraws the breadcrumb strip from m_mode, m_selectedDriveId and m_parentFolders. It
        /// enables buttonUp in every mode except 0, and at the end sets OK from LoginForm.isEmpty
        /// on m_selectedDriveId.
        /// </summary>
        private void showSelectedDriveTree()
        {
            selectedDriveList.Items.Clear();
            if (m_mode == 0)
            {
                //選択されていない時
                buttonUp.Enabled = false;
            }
            else if (m_mode == 1)
            {
                buttonUp.Enabled = true;
                //ドライブが選択されている時
                string driveName = m_privateDriveName;
                // In mode 1 an id of "-1" means the shared/team entry was opened, so SA and V7
                // accounts see the share-drive name and others the team-drive name. Any other
                // non-private id takes the name of the last breadcrumb entry.
                if (m_selectedDriveId.Equals("-1"))
                {
                    driveName = (m_account.enableSA || m_account.isV7()) ? m_shareDriveName : MsgUtil.DRIVE_NAME_TEAMDRIVE;
                }
                else if (!m_selectedDriveId.Equals(m_privateDriveId))
                {
                    driveName = m_parentFolders[m_parentFolders.Count - 1][0];
                }

                // For V7 accounts the icon comes from getDriveImageIndexV7. An id that matches
                // neither a team nor a drive yields NONE, which is replaced here by the
                // share-folder root icon.
                int imgIndex = m_account.isV7() ? getDriveImageIndexV7(m_account, m_selectedDriveId, "-1") : DRIVE_IMAGEINDEX_DRIVE;
                if (imgIndex == DRIVE_IMAGEINDEX_NONE)
                {
                    imgIndex = DRIVE_IMAGEINDEX_SDROOT;
                }
                addItemToSelectedDriveList(imgIndex, driveName, m_selectedDriveId);
            }
            else if (m_mode == 2)
            {
                buttonUp.Enabled = true;
                //ドライブ
                string[] pItem = null;
                // Walks the breadcrumb backward to the innermost entry that has an id, which is
                // the drive whose folders are listed, and shows that entry first.
                for (int i = m_parentFolders.Count - 1; i >= 0; i--)
                {
                    if (!LoginForm.isEmpty(m_parentFolders[i][1]))
                    {
                        pItem = m_parentFolders[i];
                        break;
                    }
                }
                if (pItem != null)
                {
                    int imageIndex = m_account.isV7() ? getDriveImageIndexV7(m_account, pItem[1], m_parentFolders[0][1]) : DRIVE_IMAGEINDEX_DRIVE;
                    addItemToSelectedDriveList(imageIndex, pItem[0], pItem[1]);
                }
                //フォルダ
                for (int i = 0; i < m_parentFolders.Count; i++)
                {
                    // Then every tag-folder entry (empty id) follows in breadcrumb order on the
                    // folder background colour. Only an entry at position 0 gets the folder icon;
                    // the others get NONE.
                    if (!LoginForm.isEmpty(m_parentFolders[i][1]))
                    {
                        continue;
                    }
                    int imageIndex = (i == 0) ? DRIVE_IMAGEINDEX_FOLDER : DRIVE_IMAGEINDEX_NONE;
                    ListViewItem item = addItemToSelectedDriveList(imageIndex, m_parentFolders[i][0], m_parentFolders[i][1]);
                    item.BackColor = Color.FromArgb(MsgUtil.FOLDER_ARGB_VALUE);
                }
            }
            else if (m_mode == 3)
            {
                buttonUp.Enabled = true;
                int imgIndex = !m_account.isV7() ? DRIVE_IMAGEINDEX_DRIVE : (m_parentFolders.Count != 1 || LoginForm.isEmpty(m_selectedTeamId)) ? DRIVE_IMAGEINDEX_FOLDER : DRIVE_IMAGEINDEX_TEAM;
                // For V7 the precomputed icon is discarded: only the innermost breadcrumb entry is
                // shown, with the icon getDriveImageIndexV7 gives it relative to the outermost
                // entry. Non-V7 accounts show every entry, the first with the drive icon and later
                // ones with NONE.
                if (m_account.isV7())
                {
                    //選択されたドライブ
                    int dix = m_parentFolders.Count - 1;
                    imgIndex = getDriveImageIndexV7(m_account, m_parentFolders[dix][1], m_parentFolders[0][1]);
                    addItemToSelectedDriveList(imgIndex, m_parentFolders[dix][0], m_parentFolders[dix][1]);
                }
                else
                {
                    //フォルダ
                    for (int i = 0; i < m_parentFolders.Count; i++)
                    {
                        if (i > 0)
                        {
                            imgIndex = DRIVE_IMAGEINDEX_NONE;
                        }
                        addItemToSelectedDriveList(imgIndex, m_parentFolders[i][0], m_parentFolders[i][1]);
                    }
                }
            }
            else if (m_mode == 4)
            {
                //チームルートフォルダが選択されている時
                buttonUp.Enabled = true;
                //ドライブ
                var driveName = m_selectedDriveId.Equals("-1") ? MsgUtil.DRIVE_NAME_TEAM : MsgUtil.DRIVE_NAME_TEAMDRIVE;
                // The team header shows NONE once the breadcrumb has entries and the own-team icon
                // otherwise. Each breadcrumb entry follows it with the folder icon.
                int imageIndex = (m_parentFolders.Count > 0) ? DRIVE_IMAGEINDEX_NONE : DRIVE_IMAGEINDEX_TEAM_OWN;
                addItemToSelectedDriveList(imageIndex, driveName, m_selectedDriveId);

                //フォルダ
                for (int i = 0; i < m_parentFolders.Count; i++)
                {
                    addItemToSelectedDriveList(DRIVE_IMAGEINDEX_FOLDER, m_parentFolders[i][0], m_parentFolders[i][1]);
                }
            }
            buttonOK.Enabled = !LoginForm.isEmpty(m_selectedDriveId);
        }

        /// <summary>
        /// Picks a V7 icon. An id in the team list gives the team icon, or its own variant when
        /// driveUserType is "1" or "2". Otherwise the drive is looked up: part "1" is private;
        /// resourceType "0" under a top parent that is a team gives a team root; anything else is a
        /// folder, independent when independent reads "true" in any case. Each of these has an own
        /// variant on the same driveUserType test. For example, driveUserType "2" with independent
        /// "TRUE" under a non-team parent gives INDEPENDENT_OWN (10). Unknown ids give NONE.
        /// </summary>
        public static int getDriveImageIndexV7(AccountInfo account, string driveId, string topParentId)
        {
            int imgIndex = DRIVE_IMAGEINDEX_NONE;
            var teamInfo = getTeam(account, driveId);
            if (teamInfo != null)
            {
                imgIndex = (teamInfo["driveUserType"] != null && (teamInfo["driveUserType"].Equals("1") || teamInfo["driveUserType"].Equals("2"))) ? DRIVE_IMAGEINDEX_TEAM_OWN : DRIVE_IMAGEINDEX_TEAM;
            }
            else
            {
                DriveInfo dinfo = LoginForm.getDrive(account, driveId);
                if (dinfo != null)
                {
                    if (dinfo.part != null && dinfo.part.Equals("1"))
                    {
                        imgIndex = DRIVE_IMAGEINDEX_PRIVATE;
                    }
                    else
                    {
                        var own = (dinfo.driveUserType != null && (dinfo.driveUserType.Equals("1") || dinfo.driveUserType.Equals("2")));
                        var rType = dinfo.resourceType;
                        if (isTeamId(account, topParentId) && !LoginForm.isEmpty(rType) && rType.Equals("0"))
                        {
                            imgIndex = own ? DRIVE_IMAGEINDEX_TEAMROOT_OWN : DRIVE_IMAGEINDEX_TEAMROOT;
                        }
                        else
                        {
                            var independent = (dinfo.independent != null && dinfo.independent.ToLower().Equals("true"));
                            imgIndex = own ? (independent ? DRIVE_IMAGEINDEX_INDEPENDENT_OWN : DRIVE_IMAGEINDEX_FOLDER_OWN) : (independent ? DRIVE_IMAGEINDEX_INDEPENDENT : DRIVE_IMAGEINDEX_FOLDER);
                        }
                    }
                }
            }
            return imgIndex;
        }


        /// <summary>
        /// Fills the main list for the current m_mode. Mode 2 has no branch of its own and falls to
        /// the last two branches. With a single breadcrumb entry the folder tree is fetched again;
        /// otherwise the cached tree is redrawn.
        /// </summary>
        private void showDriveListView()
        {
            driveListView.Items.Clear();
            if (m_mode == 0)
            {
                // This entry is tagged with m_privateDriveId, which is null if no private drive
                // was found. SetSelectedDriveId deselects null-tagged items and otherwise ignores
                // them.
                addItemToDriveListView(DRIVE_IMAGEINDEX_PRIVATE, m_privateDriveName, m_privateDriveId);
                var sDriveName = m_account.isV7() ? MsgUtil.DRIVE_NAME_SHAREFOLDER : (m_account.enableSA) ? m_shareDriveName : MsgUtil.DRIVE_NAME_TEAMDRIVE;
                //チーム
                if (!m_account.isV7())
                {
                    // The shared entry is tagged "-1" and the team entry "-2". SetSelectedDriveId
                    // maps these tags to modes 1 and 4.
                    addItemToDriveListView(DRIVE_IMAGEINDEX_DRIVE, sDriveName, "-1");
                }
                else
                {
                    //チーム割り当て
                    if (m_account.enableGEMBA || m_account.enableYACHO || m_account.enableDENTAL || m_account.hasTeamFolder())
                    {
                        addItemToDriveListView(DRIVE_IMAGEINDEX_TEAM_OWN, MsgUtil.DRIVE_NAME_TEAM, "-2");
                    }
                    //SHAREフォルダ
                    if (m_account.hasV7ShareFolder())
                    {
                        addItemToDriveListView(DRIVE_IMAGEINDEX_SDROOT, sDriveName, "-1");
                    }
                }
                buttonOK.Enabled = false;
                labelNoSelected.Visible = true;
            }
            else if (m_mode == 1)
            {
                if (m_selectedDriveId.Equals(m_privateDriveId))
                {
                    // The private drive has no drive list of its own, so its folders are fetched
                    // and shown directly. The request finishes later and then switches the form to
                    // mode 2.
                    ShowFolderListAsync(false);
                }
                else
                {
                    List<DriveInfo> driveList = sortDriveList(m_account.driveList);
                    if (driveList != null)
                    {
                        foreach (DriveInfo drive in driveList)
                        {
                            string name = drive.driveName;
                            string id = drive.driveId;
                            string part = drive.part;
                            var parentId = (drive.parentId == null) ? "" : drive.parentId;
                            // A missing treeTeemPart counts as "4". Only drives with part "0", a
                            // tree part of "4" or none, and not hidden are listed.
                            var teamPart = (drive.treeTeemPart == null) ? "4" : drive.treeTeemPart;
                            if (part.Equals("0") && teamPart.Equals("4") && !drive.isHidden())
                            {
                                //ドライブがV7だった時の画像選択
                                var imgIndex = DRIVE_IMAGEINDEX_DRIVE;
                                if (m_account.isV7())
                                {
                                    imgIndex = getDriveImageIndexV7(m_account, id, parentId);
                                }
                                //ドライブアイテム
                                ListViewItem item = addItemToDriveListView(imgIndex, name, id);
                                if (m_selectedDriveId.Equals(id))
                                {
                                    item.Selected = true;
                                }
                            }
                        }

                        // For V7 accounts the selected drive's folders are appended after the
                        // drive items, because merge mode does not clear the list. This runs
                        // asynchronously, and on success _showFolderList sets m_mode to 2.
                        if (m_account.isV7() && !LoginForm.isEmpty(m_selectedDriveId))
                        {
                            ShowFolderListAsync(true);
                        }
                    }
                }
                labelNoSelected.Visible = false;
            }
            else if (m_mode == 3)
            {
                driveListView.Items.Clear();
                // The child list is rebuilt from the full drive tree on every draw, using the
                // current m_selectedDriveId and m_selectedTeamId.
                getSelectedChildList(m_account.driveList);

                List<DriveInfo> driveList = sortDriveList(this.m_childList);
                if (driveList != null)
                {
                    foreach (DriveInfo drive in driveList)
                    {
                        string name = drive.driveName;
                        string id = drive.driveId;
                        string part = drive.part;
                        string parentId = drive.parentId;
                        var imgIndex = DRIVE_IMAGEINDEX_DRIVE;
                        if (m_account.isV7())
                        {
                            imgIndex = getDriveImageIndexV7(m_account, id, parentId);
                        };
                        // Icons are computed for every child, but only non-hidden children with
                        // part "0" are added. Hidden ones can reach this loop because
                        // findTargetChildren copies a match's children unfiltered.
                        if (part.Equals("0") && !drive.isHidden())
                        {
                            addItemToDriveListView(imgIndex, name, id);
                        }
                    }
                    if (m_account.isV7() && !LoginForm.isEmpty(m_selectedDriveId))
                    {
                        ShowFolderListAsync(true);
                    }
                }
                labelNoSelected.Visible = false;
            }
            else if (m_mode == 4)
            {
                //チームリスト
                List<Dictionary<string, object>> teamList = m_account.teamList;
                sortTeamList(m_account.allTeamId, teamList);
                foreach (Dictionary<string, object> teamInfo in teamList)
                {
                    // A team is skipped only when hidden holds the boolean true. Other values,
                    // such as the string "true", keep the team listed.
                    object hidden = teamInfo["hidden"];
                    if (hidden != null && hidden.GetType().Equals(typeof(bool)) && (bool)hidden)
                    {
                        continue;
                    }
                    string id = "";
                    // teamId may be held as a string or a long. Any other type leaves the item's
                    // tag as an empty string.
                    if (teamInfo["teamId"].GetType().Equals(typeof(string)))
                    {
                        id = (string)teamInfo["teamId"];
                    }
                    else if (teamInfo["teamId"].GetType().Equals(typeof(long)))
                    {
                        id = System.Convert.ToString((long)teamInfo["teamId"]);
                    }
                    var own = (teamInfo["driveUserType"] != null && (teamInfo["driveUserType"].Equals("1") || teamInfo["driveUserType"].Equals("2")));
                    addItemToDriveListView(own ? DRIVE_IMAGEINDEX_TEAM_OWN : DRIVE_IMAGEINDEX_TEAM, (string)teamInfo["teamName"], id);

                    // Both ids return to their starting values for each listed team. After the
                    // loop, if any team exists, the team list therefore starts from team "-2" and
                    // drive "-1".
                    m_selectedTeamId = "-2";
                    m_selectedDriveId = "-1";
                }
            }
            else if (m_parentFolders.Count == 1)
            {
                ShowFolderListAsync(false);
                labelNoSelected.Visible = false;
            }
            else
            {
                _showFolderList(false);
                labelNoSelected.Visible = false;
            }
        }

        public static void sortTeamList(string allTeamId, List<Dictionary<string, object>> teamList)
        {
        }

        /// <summary>
        /// Handles SelectedIndexChanged on the main list and moves m_mode forward. In mode 2 a
        /// clicked item with a non-empty tag is a drive merged into a V7 folder list: the mode
        /// becomes 3 and the item is handled like a drive. An empty tag marks a tag folder, whose
        /// name is pushed onto the breadcrumb before the folder list is redrawn one level down.
        /// </summary>
        public void SetSelectedDriveId(object sender, EventArgs e)
        {
            try
            {
                if (driveListView.SelectedItems.Count > 0)
                {
                    string tag = (string)driveListView.SelectedItems[0].Tag;
                    if (m_mode == 2 && !LoginForm.isEmpty(tag))
                    {
                        m_mode = 3;
                    }
                }
                // In mode 2 with nothing selected, nothing is pushed and the current folder level
                // is simply drawn again.
                if (m_mode == 2)
                {
                    if (driveListView.SelectedItems.Count > 0)
                    {
                        string name = driveListView.SelectedItems[0].Text;
                        string id = (string)driveListView.SelectedItems[0].Tag;
                        m_parentFolders.Add(new String[] { name, id });
                    }
                }
                else
                {
                    // Outside mode 2 only the first selected item counts.
                    int selectedFlag = 0;
                    for (int i = 0; i < driveListView.Items.Count; i++)
                    {
                        if (driveListView.Items[i].Selected)
                        {
                            string id = (string)driveListView.Items[i].Tag;
                            if (id == null)
                            {
                                //studioディレクトリが選択されたので選択状態を解除
                                driveListView.Items[i].Selected = false;
                                return;
                            }
                            selectedFlag = 1;
                            string name = driveListView.Items[i].Text;
                            // Picking a team records it in m_selectedTeamId and moves to mode 1
                            // without touching m_selectedDriveId. The drive id therefore keeps the
                            // "-1" set while the team list was drawn.
                            if (m_mode == 4)
                            {
                                m_selectedTeamId = id;
                                m_mode = 1;
                            }
                            else
                            {
                                m_selectedDriveId = id;
                            }
                            labelNoSelected.Visible = false;
                            // In mode 0 a shared or team entry starts a fresh breadcrumb, while
                            // the private drive becomes its first entry. In every other mode the
                            // chosen item is appended.
                            if (m_mode == 0 && !(id.Equals(m_privateDriveId)))
                            {
                                m_parentFolders.Clear();
                            }
                            else
                            {
                                m_parentFolders.Add(new String[] { name, id });
                            }
                            break;
                        }
                    }

                    // Reached when no item is selected, for example when a selection is removed;
                    // the state is left unchanged.
                    if (selectedFlag == 0)
                    {
                        //どれも選択されてない
                        return;
                    }
                }
                // From the top list the tag decides the next mode: "-2" opens the team list, while
                // "-1" and the private id open mode 1.
                if (m_mode == 0)
                {
                    driveListView.Items.Clear();
                    driveListView.View = View.SmallIcon;

                    if (m_selectedDriveId.Equals("-1"))
                    {
                        m_mode = 1;
                    }
                    else if (m_selectedDriveId.Equals("-2"))
                    {
                        m_mode = 4;
                    }
                    else
                    {
                        m_mode = 1;
                    }
                    showDriveListView();
                    showSelectedDriveTree();
                }
                else if (m_mode == 1 || m_mode == 3)
                {
                    // Opening a drive from mode 1 or 3: V7 accounts show its child drives (mode 3)
                    // with its folders merged in, and other accounts fetch its folders.
                    if (m_account.isV7())
                    {
                        _showV7FolderList();
                    }
                    else
                    {
                        ShowFolderListAsync(false);
                    }
                }
                else if (m_mode == 4)
                {
                }
                else
                {
                    _showFolderList(false);
                }
            }
            catch (Exception ex)
            {
                // Any exception during navigation is reported with ERR_NO_SETDRIVE, and the state
                // stays as far as the handler got.
                MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_SETDRIVE);
            }
        }

        /// <summary>
        /// Posts a getFolders command for m_selectedDriveId through LoginForm.postDataWithReLogin
        /// and passes the result to _showFolderList. Because this is async void, callers continue
        /// at the first await, and the list and m_mode change only when the response arrives. OK is
        /// disabled while the request is pending and is re-enabled after success or a reported
        /// failure.
        /// </summary>
        private async void ShowFolderListAsync(bool isV7Merge)
        {
            buttonOK.Enabled = false;
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getFolders"));
                postData.Add(new KeyValuePair<string, string>("driveId", m_selectedDriveId));

                HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, m_account);
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    string response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    FolderListInfo resultInfo = JsonConvert.DeserializeObject<FolderListInfo>(response);
                    if (!resultInfo.result)
                    {
                        string msg = null;
                        // A known error code shows its mapped message; if the box returns OK, this
                        // form is hidden and the parent's login dialog opens. An unknown code
                        // shows the server's errorMessage. In both cases the current list and mode
                        // are kept.
                        if (MsgUtil.errorMessageMap.ContainsKey(resultInfo.errorCode))
                        {
                            msg = MsgUtil.errorMessageMap[resultInfo.errorCode];
                            DialogResult ret = MessageBox.Show(msg);
                            if (DialogResult.OK == ret)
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
                    m_folderList = resultInfo.folderList;
                    // When present, folderListStr is a JSON-encoded folder list that replaces
                    // folderList.
                    if (resultInfo.folderListStr != null)
                    {
                        m_folderList = JsonConvert.DeserializeObject<List<FolderInfo>>(resultInfo.folderListStr);
                    }
                    _showFolderList(isV7Merge);
                    buttonOK.Enabled = true;
                }
                else
                {
                    // Any status other than 200 shows the status code in the failure message.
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
        /// Switches to mode 3 for the drive or team just chosen. m_mode must be 3 before both draw
        /// calls, because each of them branches on it.
        /// </summary>
        private void _showV7FolderList()
        {
            driveListView.Items.Clear();
            getSelectedChildList(m_account.driveList);
            m_mode = 3;
            labelNoSelected.Visible = false;
            showSelectedDriveTree();
            showDriveListView();
        }

        /// <summary>
        /// Collects the drives to show into m_childList. If a team is selected and
        /// m_selectedDriveId is empty per LoginForm.isEmpty, that team's top-level drives with
        /// treeTeemPart "0" are taken directly. Otherwise each non-hidden top-level drive is
        /// searched by findTargetChildren for the selected drive's children.
        /// </summary>
        private void getSelectedChildList(List<DriveInfo> driveList)
        {
            m_childList.Clear();
            foreach (DriveInfo drive in driveList)
            {
                string teamId = drive.teamId;
                string teamPart = drive.treeTeemPart;
                if (drive.isHidden())
                {
                }
                else if (!LoginForm.isEmpty(m_selectedTeamId) && LoginForm.isEmpty(m_selectedDriveId) && !LoginForm.isEmpty(teamId) && teamId.Equals(m_selectedTeamId) && !LoginForm.isEmpty(teamPart) && teamPart.Equals("0"))
                {
                    m_childList.Add(drive);
                }
                else
                    findTargetChildren(drive);
            }
        }

        /// <summary>
        /// Searches depth-first for the drive whose id equals m_selectedDriveId and copies its
        /// children into m_childList. Once m_childList holds anything, every further call returns
        /// at once, so the first match with children wins. A match with no children lets the search
        /// go on through later drives. Hidden subtrees are not entered.
        /// </summary>
        private void findTargetChildren(DriveInfo drive)
        {
            if (m_childList.Count > 0)
            {
                return;
            }
            string id = drive.driveId;
            List<DriveInfo> children = drive.getChildren();
            if (id.Equals(m_selectedDriveId))
            {
                if (children != null)
                {
                    m_childList.AddRange(children);
                }
            }
            else if (children != null && children.Count > 0)
            {
                foreach (DriveInfo child in children)
                {
                    if (child.isHidden())
                    {
                        continue;
                    }
                    findTargetChildren(child);
                }
            }
        }

        // フォルダリストをリストビューに表示
        private void _showFolderList(bool isV7Merge)
        {
            // Shows one level of m_folderList and leaves the form in mode 2. The names of
            // tag-folder breadcrumb entries form the path. For example, ("Docs","d1"), ("A",""),
            // ("B","") gives the path A, B, and getNextFolders returns the children of the folder
            // whose tags join to "A_B". Folder items get an empty tag so SetSelectedDriveId can
            // tell them from drives. V7 accounts draw them with the tag-folder icon.
            int imgIndex = DRIVE_IMAGEINDEX_FOLDER;
            if (m_account.isV7())
            {
                imgIndex = DRIVE_IMAGEINDEX_TAGFOLDER;
            }
            // In merge mode the existing drive items are kept and folders are appended after them.
            // The breadcrumb strip is also left as it is.
            if (!isV7Merge)
            {
                driveListView.Items.Clear();
            }
            string[] parents = null;
            if (m_parentFolders != null && m_parentFolders.Count > 0)
            {
                List<string> tagList = new List<string>();
                for (int i = 0; i < m_parentFolders.Count; i++)
                {
                    if (!(m_parentFolders[i][1].Length > 0))
                    {
                        tagList.Add(m_parentFolders[i][0]);
                    }
                }
                parents = tagList.ToArray();
            }
            List<FolderInfo> targetList = null;
            if (m_folderList != null)
            {
                // The top level is used as it stands when merging into a V7 drive list, in mode 1,
                // or when the breadcrumb holds only the drive itself.
                if (isV7Merge || (m_mode == 1 || m_parentFolders.Count == 1))
                {
                    targetList = m_folderList;
                }
                else
                {
                    // With an empty breadcrumb, parents is null, targetList stays null and no
                    // folders are added.
                    if (parents != null)
                    {
                        targetList = new List<FolderInfo>();
                        getNextFolders(parents, m_folderList, targetList);
                    }
                }
                if (targetList != null && targetList.Count > 0)
                {
                    for (int i = 0; i < targetList.Count; i++)
                    {
                        FolderInfo folder = targetList[i];
                        string name = folder.folderName;
                        string id = "";
                        addItemToDriveListView(imgIndex, name, id);
                    }
                }
            }
            else if (!isV7Merge)
            {
                driveListView.Items.Clear();
            }
            if (!isV7Merge)
            {
                showSelectedDriveTree();
            }
            m_mode = 2;
            labelNoSelected.Visible = false;
        }

        /// <summary>
        /// Searches the folder tree depth-first for the folder whose tag list, joined with "_",
        /// equals the joined parentNames, and appends that folder's children to targetList. A match
        /// ends the scan of its own sibling list, while enclosing levels keep scanning. A null or
        /// empty path copies the given level whole.
        /// </summary>
        internal static void getNextFolders(string[] parentNames, List<FolderInfo> folderList, List<FolderInfo> targetList)
        {
            if (folderList == null)
            {
                return;
            }
            if (parentNames == null || parentNames.Length == 0)
            {
                targetList.AddRange(folderList);
                return;
            }
            foreach (FolderInfo folderInfo in folderList)
            {
                if (folderInfo.tag != null && joinTags(folderInfo.tag.ToArray()).Equals(joinTags(parentNames)))
                {
                    // A folder with no subfolders may come with no children list.
                    if (folderInfo.children != null)
                    {
                        targetList.AddRange(folderInfo.children);
                    }
                    return;
                }
                getNextFolders(parentNames, folderInfo.children, targetList);
            }
        }

        /// <summary>
        /// Joins with "_" and no leading separator: ["A","B","C"] gives "A_B_C", and an empty array
        /// gives an empty string. The result is also written to standard output.
        /// </summary>
        internal static string joinTags(string[] tags)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string tag in tags)
            {
                if (builder.Length > 0)
                {
                    builder.Append("_");
                }
                builder.Append(tag);
            }
            Console.Out.WriteLine(builder.ToString());
            return builder.ToString();
        }

        /// <summary>
        /// Hands the drive id to the parent together with the names of tag-folder entries after the
        /// first breadcrumb entry. For example, ("Docs","d1"), ("A",""), ("B","") gives ["A","B"].
        /// The list is null with at most one entry and empty when no later entry is a tag folder.
        /// Both arguments are evaluated before the first await, so state the caller clears right
        /// afterwards does not change them.
        /// </summary>
        public async void selectDrive_set()
        {
            try
            {
                List<string> tagList = null;
                if (m_parentFolders.Count() > 1)
                {
                    tagList = new List<string>();
                    for (int i = 1; i < m_parentFolders.Count; i++)
                    {
                        string id = m_parentFolders[i][1];
                        if (LoginForm.isEmpty(id))
                        {
                            tagList.Add(m_parentFolders[i][0]);
                        }
                    }
                }
                await m_parent.setSelectDrive(m_selectedDriveId, tagList);
            }
            catch (Exception e)
            {
                MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_SELECTDRIVE);
            }
        }

        /// <summary>
        /// selectDrive_set is async void and returns to this handler at its first await.
        /// Form1.setSelectDrive may still be running after the form is hidden, and its errors are
        /// reported inside selectDrive_set.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            selectDrive_set();
            clearSelectedList();
            this.Hide();
        }

        /// <summary>
        /// Resets both ids to their starting values and empties the breadcrumb and its strip.
        /// m_mode and the main list are left as they are.
        /// </summary>
        private void clearSelectedList()
        {
            m_selectedTeamId = "-2";
            m_selectedDriveId = "-1";
            m_parentFolders.Clear();
            selectedDriveList.Items.Clear();
        }

        private List<DriveInfo> sortDriveList(List<DriveInfo> driveList)
        {
            return driveList;
        }

        /// <summary>
        /// Steps back one level according to m_mode, then redraws both lists. Mode 1 returns to the
        /// top list. Mode 2 drops the last breadcrumb entry. With none left it goes to mode 0 for
        /// the private drive or mode 1 otherwise. If the new last entry is a drive or team, it goes
        /// to mode 0 (private), 3 (that entry becomes the selected drive unless it is a team) or 1.
        /// If the new last entry is still a tag folder, the mode stays 2 and the parent level is
        /// redrawn.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e)
        {
            if (m_mode == 1)
            {
                m_selectedDriveId = "-1";
                m_mode = 0;
                m_parentFolders.Clear();
            }
            else if (m_mode == 2)
            {
                m_parentFolders.RemoveAt(m_parentFolders.Count - 1);
                if (m_parentFolders.Count == 0)
                {
                    if (m_selectedDriveId.Equals(m_privateDriveId))
                    {
                        m_mode = 0;
                    }
                    else
                    {
                        m_mode = 1;
                    }
                    m_selectedDriveId = "-1";
                }
                else if (!LoginForm.isEmpty(m_parentFolders[m_parentFolders.Count - 1][1]))
                {
                    if (m_selectedDriveId.Equals(m_privateDriveId))
                    {
                        m_mode = 0;
                    }
                    else if (!LoginForm.isEmpty(m_selectedDriveId))
                    {
                        if (isTeamId(m_account, m_parentFolders[m_parentFolders.Count - 1][1]))
                        {
                            m_selectedDriveId = "-1";
                        }
                        else
                        {
                            m_selectedDriveId = m_parentFolders[m_parentFolders.Count - 1][1];
                        }
                        m_mode = 3;
                    }
                    else
                    {
                        m_mode = 1;
                    }
                }
            }
            else if (m_mode == 3)
            {
                // Mode 3 drops the last entry and reopens the new last one: as a team if its id is
                // in the team list, otherwise as a drive. With an empty breadcrumb it goes to the
                // team list, the top list or the drive list, depending on which ids are still set.
                m_parentFolders.RemoveAt(m_parentFolders.Count - 1);
                if (m_parentFolders.Count > 0)
                {
                    var id = m_parentFolders[m_parentFolders.Count - 1][1];
                    if (isTeamId(m_account, id))
                    {
                        m_selectedTeamId = id;
                        m_selectedDriveId = "-1";
                    }
                    else
                    {
                        m_selectedDriveId = id;
                    }
                }
                else if (!LoginForm.isEmpty(m_selectedTeamId))
                {
                    // showDriveListView in mode 4 then sets the ids to team "-2" and drive "-1"
                    // for each team it lists.
                    m_mode = 4;
                    m_selectedTeamId = "-1";
                    m_selectedDriveId = "-2";
                }
                else if (m_selectedDriveId.Equals(m_privateDriveId))
                {
                    m_mode = 0;
                }
                else if (!LoginForm.isEmpty(m_selectedDriveId))
                {
                    m_selectedDriveId = "-1";
                    m_selectedTeamId = "-1";
                    m_childList.Clear();
                    m_mode = 1;
                }
            }
            else if (m_mode == 4)
            {
                m_selectedDriveId = "-1";
                m_selectedTeamId = "-1";
                m_mode = 0;
            }
            // showDriveListView can switch to mode 2 itself through _showFolderList, so the strip
            // is drawn afterwards to match the final mode. A pending fetch still redraws both when
            // it completes.
            showDriveListView();
            showSelectedDriveTree();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            clearSelectedList();
            this.Hide();
        }

        private ListViewItem addItemToDriveListView(int imageIndex, string name, string id)
        {
            return addItemToListView(driveListView, imageIndex, name, id);
        }

        private ListViewItem addItemToSelectedDriveList(int imageIndex, string name, string id)
        {
            return addItemToListView(selectedDriveList, imageIndex, name, id);
        }

        /// <summary>
        /// Tag holds the id as a string. SetSelectedDriveId casts it back and treats null tags as
        /// unselectable and empty tags as tag folders.
        /// </summary>
        internal static ListViewItem addItemToListView(ListView listView, int imageIndex, string name, string id)
        {
            ListViewItem item = new ListViewItem(name, imageIndex);
            item.Tag = id;
            listView.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Scans account.teamList in order. A teamId held as a string or Int64 is compared as text.
        /// An entry whose teamId is null or of another type is compared as "-1".
        /// </summary>
        public static bool isTeamId(AccountInfo account, string id)
        {
            var teamList = account.teamList;
            foreach (Dictionary<string, object> teamInfo in teamList)
            {
                string teamId = "-1";
                if (teamInfo["teamId"] != null && teamInfo["teamId"].GetType().Equals(typeof(string)))
                {
                    teamId = (string)teamInfo["teamId"];
                }
                else if (teamInfo["teamId"] != null && teamInfo["teamId"].GetType().Equals(typeof(System.Int64)))
                {
                    teamId = ((System.Int64)teamInfo["teamId"]).ToString();
                }
                if (teamId.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches exactly as isTeamId does and returns the first matching team dictionary, or
        /// null.
        /// </summary>
        public static IDictionary<string, object> getTeam(AccountInfo account, string id)
        {
            var teamList = account.teamList;
            foreach (Dictionary<string, object> teamInfo in teamList)
            {
                string teamId = "-1";
                if (teamInfo["teamId"] != null && teamInfo["teamId"].GetType().Equals(typeof(string)))
                {
                    teamId = (string)teamInfo["teamId"];
                }
                else if (teamInfo["teamId"] != null && teamInfo["teamId"].GetType().Equals(typeof(System.Int64)))
                {
                    teamId = ((System.Int64)teamInfo["teamId"]).ToString();
                }
                if (teamId.Equals(id))
                {
                    return teamInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Form size at the start of a drag; SelectDrive_ResizeEnd compares against it.
        /// </summary>
        int prevH = 0;
        int prevW = 0;

        private void SelectDrive_ResizeBegin(object sender, EventArgs e)
        {
            prevH = Height;
            prevW = Width;
        }

        /// <summary>
        /// Applies one drag's size change to the lists. For example, growing from 600x350 to
        /// 700x400 widens both lists by 100 and makes the main list 50 taller, while the breadcrumb
        /// strip keeps its height.
        /// </summary>
        private void SelectDrive_ResizeEnd(object sender, EventArgs e)
        {
            int height = Height;
            int width = Width;
            int diffHeight = height - prevH;
            int diffWidth = width - prevW;
            selectedDriveList.Width += diffWidth;
            driveListView.Height += diffHeight;
            driveListView.Width += diffWidth;
        }


        /// <summary>
        /// Indices into the ImageLists built by initDriveListView and initDriveListTree; each value
        /// must match the position at which its image is added. NONE (100) lies past the 12 images
        /// in either list.
        /// </summary>
        public static int DRIVE_IMAGEINDEX_PRIVATE = 0;
        public static int DRIVE_IMAGEINDEX_FOLDER = 1;
        public static int DRIVE_IMAGEINDEX_TEAM = 2;
        public static int DRIVE_IMAGEINDEX_TAGFOLDER = 3;
        public static int DRIVE_IMAGEINDEX_SDROOT = 4;
        public static int DRIVE_IMAGEINDEX_DRIVE = 5;
        public static int DRIVE_IMAGEINDEX_TEAMROOT = 6;
        public static int DRIVE_IMAGEINDEX_FOLDER_OWN = 7;
        public static int DRIVE_IMAGEINDEX_TEAMROOT_OWN = 8;
        public static int DRIVE_IMAGEINDEX_INDEPENDENT = 9;
        public static int DRIVE_IMAGEINDEX_INDEPENDENT_OWN = 10;
        public static int DRIVE_IMAGEINDEX_TEAM_OWN = 11;
        public static int DRIVE_IMAGEINDEX_NONE = 100;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer container is disposed only when disposing is true, not during finalization.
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
        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDrive));
            this.driveListView = new System.Windows.Forms.ListView();
            this.selectedDriveList = new System.Windows.Forms.ListView();
            this.labelNoSelected = new System.Windows.Forms.Label();
            this.buttonUp = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // driveListView
            // 
            this.driveListView.BackColor = System.Drawing.SystemColors.Menu;
            this.driveListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.driveListView.Location = new System.Drawing.Point(92, 90);
            this.driveListView.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
            this.driveListView.Name = "driveListView";
            this.driveListView.Size = new System.Drawing.Size(401, 168);
            this.driveListView.TabIndex = 49;
            this.driveListView.UseCompatibleStateImageBehavior = false;
            this.driveListView.SelectedIndexChanged += new System.EventHandler(this.SetSelectedDriveId);
            // 
            // selectedDriveList
            // 
            this.selectedDriveList.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.selectedDriveList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selectedDriveList.Location = new System.Drawing.Point(19, 15);
            this.selectedDriveList.Margin = new System.Windows.Forms.Padding(12, 4, 3, 4);
            this.selectedDriveList.Name = "selectedDriveList";
            this.selectedDriveList.Size = new System.Drawing.Size(500, 51);
            this.selectedDriveList.TabIndex = 53;
            this.selectedDriveList.UseCompatibleStateImageBehavior = false;
            // 
            // labelNoSelected
            // 
            this.labelNoSelected.AutoSize = true;
            this.labelNoSelected.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelNoSelected.Location = new System.Drawing.Point(21, 28);
            this.labelNoSelected.Name = "labelNoSelected";
            this.labelNoSelected.Size = new System.Drawing.Size(0, 15);
            this.labelNoSelected.TabIndex = 55;
            // 
            // buttonUp
            // 
            this.buttonUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonUp.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonUp.Image")));
            this.buttonUp.Location = new System.Drawing.Point(19, 90);
            this.buttonUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(45, 44);
            this.buttonUp.TabIndex = 4;
            this.buttonUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Location = new System.Drawing.Point(168, 257);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 46);
            this.panel1.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Location = new System.Drawing.Point(104, 9);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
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
            this.buttonOK.Location = new System.Drawing.Point(9, 9);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(87, 29);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SelectDrive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 310);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelNoSelected);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.selectedDriveList);
            this.Controls.Add(this.driveListView);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectDrive";
            this.Shown += new System.EventHandler(this.SelectDrive_Shown);
            this.ResizeBegin += new System.EventHandler(this.SelectDrive_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.SelectDrive_ResizeEnd);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ListView driveListView;
        private System.Windows.Forms.ListView selectedDriveList;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Label labelNoSelected;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
    }
}

/*
 * Holds one account's distribution cart (its destinations, data files, options and users), shows
 * it in a window and sends it. The constructor fills in any missing cart parts and showCart copies
 * the cart into the controls. saveControlsToCart copies the controls back, and must run before
 * anything reads the cart to send it. A distribution converts each data file to PDF and uploads it
 * in uploadFile. startDistribution then posts updateCart and roomStart, which gives one convertId
 * for each file set, and waitRoomStatus polls those ids. The static getParams, startDistribution
 * and RoomStartNoDisp serve runs without the window, and a timer repeats RoomStartTest on a folder
 * for automatic distribution.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DrareLio
{
    /// <summary>
    /// The main window: the logged-in account's cart with its destinations, data files, options
    /// and users, and the distribution that sends it.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Height of one destination row, handed out through getDrivePanelHeight.
        /// </summary>
        private static int DRIVE_PANEL_HEIGHT = 26;

        /// <summary>
        /// The object whose cartInfo this window edits. It is also passed to the dialogs, to
        /// uploads and to StatusDlg, so whatever is changed here is what gets sent.
        /// </summary>
        private AccountInfo m_account = null;
        /// <summary>
        /// The rows shown for cart.driveInfoList. addDrive, btnRemoveDrive_Click and showCart each
        /// change the cart and the rows together so the two stay in step.
        /// </summary>
        private DrivePanels m_drivePanels = null;
        // A local path, or null for a file that was uploaded before the window opened.
        private List<String> m_filePaths = new List<String>();
        /// <summary>
        /// Runs parallel to m_filePaths and listFiles.Items, index for index. A non-null entry is
        /// an already uploaded file set that distribute sends as it is; null means the path at the
        /// same index must still be uploaded. Every removal must drop the same index from all
        /// three.
        /// </summary>
        private List<FileSetInfo> m_fileSets = new List<FileSetInfo>();
        /// <summary>
        /// Set before the window is shown; Form1_Shown reads it to decide whether the automatic
        /// distribution dialog opens at once.
        /// </summary>
        private bool m_needAutoExecDialog = false;
        /// <summary>
        /// Kept only to be handed to a new LoginForm in showLoginDialog.
        /// </summary>
        private Dictionary<String, Object> m_paramDic = null;
        /// <summary>
        /// Created by startAutoPublishTimer and dropped by stopAutoExecTimer; it is null while no
        /// automatic run is scheduled.
        /// </summary>
        private Timer m_autoExecTimer = null;
        /// <summary>
        /// Set while RoomStartTest is in progress, so a tick that arrives during the awaited
        /// uploads and polls of an earlier run returns at once.
        /// </summary>
        private bool m_jobRunning = false;
        /// <summary>
        /// Full paths, as Directory.GetFiles returns them, that RoomStartTest leaves out until
        /// restoreFiles clears the set.
        /// </summary>
        private HashSet<String> m_ignoreFiles = new HashSet<String>();
        /// <summary>
        /// Paths whose opening or reading threw IOException in RoomStartTest; they are left out
        /// until clearIoErrorFiles clears the set.
        /// </summary>
        private HashSet<String> m_ioErrorFiles = new HashSet<String>();

        /// <summary>
        /// Filling a null cart and a null user list on the account object itself lets every later
        /// method use cartInfo.userList without null checks. Callers holding the same account see
        /// the new cart.
        /// </summary>
        public Form1(AccountInfo account)
        {
            m_account = account;
            if (m_account.cartInfo == null)
            {
                m_account.cartInfo = new CartInfo();
            }
            if (m_account.cartInfo.userList == null)
            {
                m_account.cartInfo.userList = new List<UserInfo>();
            }
            InitializeComponent();
            m_drivePanels = new DrivePanels(this);
            // The daily page type is index 0 and the free one index 1. showCart and
            // saveControlsToCart depend on this order.
            comboPageType.Items.Add(new ComboItem(MsgUtil.ITEM_PAGETYPE_DAILY, MsgUtil.VAL_PAGETYPE_DAILY));
            comboPageType.Items.Add(new ComboItem(MsgUtil.ITEM_PAGETYPE_FREE, MsgUtil.VAL_PAGETYPE_FREE));
            labelAccount.Text = m_account.userName;
            buttonSelectTeam.Visible = m_account.isV7();
            // V7 takes precedence over the GEMBA and YACHO flags; when none of them holds, the
            // label keeps its designer text.
            if (m_account.isV7())
            {
                labelPermitGuest.Text = MsgUtil.STR_TITLE_PERMITGUEST_V7;
            }
            else if (m_account.enableGEMBA || m_account.enableYACHO)
            {
                labelPermitGuest.Text = MsgUtil.STR_TITLE_PERMITGUEST_YACHOGEMBA;
            }
            // The button opens CommandSettingForm in both cases; only its caption follows
            // enableNewSettings.
            buttonCommandSetting.Text = m_account.enableNewSettings ? MsgUtil.DIALOG_TITLE_NEWSETTINGS : MsgUtil.DIALOG_TITLE_VOICESETTINGS;
            // Runs last because it needs the drive panels and the page type items created above.
            showCart();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.ActiveControl = textTitle;
        }

        public AccountInfo getAccount()
        {
            return m_account;
        }

        /// <summary>
        /// Shows the cart's title only when it came with the start parameters.
        /// </summary>
        public void hasTitleParam(bool hasTitle)
        {
            // Without a title parameter, a title already in the cart is cleared both in the cart
            // and on screen, so it is not distributed again by accident.
            if (!hasTitle)
            {
                m_account.cartInfo.title = null;
                textTitle.Text = "";
            }
        }

        /// <summary>
        /// The cart's file sets were uploaded from the start parameters: they are listed and
        /// distributed as they are.
        /// </summary>
        public void hasFileParams(bool hasFiles)
        {
            // Each uploaded set gets a null path at the same index, keeping the three lists
            // aligned; distribute then sends the set without uploading it again. Calling this
            // twice lists the sets twice.
            if (hasFiles && m_account.cartInfo.fileSetList != null)
            {
                foreach (FileSetInfo fileSet in m_account.cartInfo.fileSetList)
                {
                    m_filePaths.Add(null);
                    m_fileSets.Add(fileSet);
                    listFiles.Items.Add(fileSet.fileSetName);
                }
            }
        }

        public void setInvalidDrives(List<DriveInfo> invalidDrives)
        {
            // Only highlights: a row whose drive is not in invalidDrives keeps whatever look it
            // already has.
            for (int i = 0; i < m_drivePanels.Size(); i++)
            {
                DrivePanel panel = m_drivePanels.get(i);
                if (invalidDrives.Any(d => d.driveId == panel.getDriveId()))
                {
                    panel.setHighlight();
                }
            }
        }

        public void setExpireDate(String expireDate)
        {
            // An empty or null value unchecks the picker through showDate, and the cart then holds
            // that same value.
            m_account.cartInfo.expireDate = expireDate;
            showDate(dateExpire, expireDate);
        }

        /// <summary>
        /// Applies the start parameters to the cart and the window.
        /// </summary>
        public async Task setParams(
            String title,
            List<String> driveName,
            List<String> driveId,
            List<List<String>> tagList,
            List<String> filePath,
            String saveType,
            String openDate,
            String sharePassword,
            String permitGuest,
            String roomType,
            List<String> userList,
            Boolean multiNote,
            String expireDate,
            String autoRecorder,
            String useRecorder,
            String useSend,
            String pageDate)
        {
            // The steps run in this order: cart fields, then drives, then showCart so the controls
            // show the new values, then files. The drive list is replaced only when names or ids
            // are given. addDrive gets askUsers false, so no question is asked, and it skips ids
            // unknown to the account even though drivesOfParams keeps them.
            applyParams(m_account, title, saveType, openDate, sharePassword, permitGuest, roomType, userList, multiNote, expireDate, autoRecorder, useRecorder, useSend, pageDate);
            if ((driveName != null && driveName.Count > 0) || (driveId != null && driveId.Count > 0))
            {
                m_account.cartInfo.driveInfoList = new List<DriveInfo>();
                m_drivePanels.clear();
                foreach (DriveInfo drive in drivesOfParams(m_account, driveName, driveId, tagList))
                {
                    await addDrive(drive.driveId, drive.tagList, false);
                }
            }
            showCart();
            // The files are checked against FILE_MAX_COUNT together with the files already listed;
            // if the total is too high, none of them is added.
            if (filePath != null)
            {
                addFiles(filePath.ToArray());
            }
        }

        /// <summary>
        /// The cart's fields from the start parameters; a parameter that is not given leaves its
        /// field as it is.
        /// </summary>
        internal static void applyParams(AccountInfo account, String title, String saveType, String openDate, String sharePassword,
            String permitGuest, String roomType, List<String> userList, Boolean multiNote, String expireDate,
            String autoRecorder, String useRecorder, String useSend, String pageDate)
        {
            // For every string parameter, null means "not given" and leaves the field alone.
            // multiNote is a plain bool, so coordinateMode is always overwritten: true gives "1"
            // and false gives "0".
            CartInfo cart = account.cartInfo;
            if (title != null) cart.title = title;
            if (saveType != null) cart.saveType = saveType;
            if (sharePassword != null) cart.secureRoomPassword = sharePassword;
            if (permitGuest != null) cart.permitGuest = permitGuest;
            if (roomType != null) cart.roomType = roomType;
            if (autoRecorder != null) cart.presenterAutoRecStr = autoRecorder;
            if (useRecorder != null) cart.useVoiceRecorder = useRecorder;
            if (useSend != null) cart.useSendCommand = useSend;
            if (pageDate != null) cart.pageDate = pageDate;
            cart.coordinateMode = multiNote ? "1" : "0";
            // The raw parameter text is kept next to its millisecond value so getOptionParams can
            // write the text back as given. When the parser yields DateTime.MinValue, toMillis
            // gives null: the date is cleared while the raw text stays.
            if (openDate != null)
            {
                cart.openDateParam = openDate;
                cart.openDate = toMillis(ParamUtil.parseOpenDateParam(openDate));
            }
            if (expireDate != null)
            {
                cart.expireDateParam = expireDate;
                cart.expireDate = toMillis(ParamUtil.parseExpireDateParam(expireDate));
            }
            if (userList != null)
            {
                // Each id becomes a "user" entry only when no entry already has that userId. A
                // repeated id is therefore added once, and entries already in the list are never
                // removed.
                foreach (String userId in userList)
                {
                    if (!cart.userList.Any(u => userId.Equals(u.userId)))
                    {
                        cart.userList.Add(new UserInfo() { userId = userId, userType = "user" });
                    }
                }
            }
        }

        /// <summary>
        /// The drives that the parameters name: by name among the account's top drives, or by id
        /// with the tag folders given beside it.
        /// </summary>
        internal static List<DriveInfo> drivesOfParams(AccountInfo account, List<String> driveName, List<String> driveId, List<List<String>> tagList)
        {
            // Names are matched first, then ids, and the result keeps that order. A drive that is
            // given both by name and by id appears twice.
            List<DriveInfo> drives = new List<DriveInfo>();
            if (driveName != null)
            {
                // Each name is compared with the shown name (the private drive name for part "1")
                // and with the stored name. The first matching drive in account.driveList wins,
                // and a name that matches nothing is dropped without a message.
                foreach (String name in driveName)
                {
                    foreach (DriveInfo drive in account.driveList)
                    {
                        String dispName = drive.part.Equals("1") ? getPrivateDriveName(account) : drive.driveName;
                        if (name.Equals(dispName) || name.Equals(drive.driveName))
                        {
                            drives.Add(new DriveInfo() { driveId = drive.driveId, driveName = dispName, part = drive.part });
                            break;
                        }
                    }
                }
            }
            if (driveId != null)
            {
                for (int i = 0; i < driveId.Count; i++)
                {
                    // Tags are paired with ids by index. With ids [a, b] and tagList [[x, y]], a
                    // gets [x, y]. b gets null because tagList has only one entry, and an empty
                    // entry also gives null.
                    List<String> tags = (tagList != null && tagList.Count > i && tagList[i].Count > 0) ? tagList[i] : null;
                    // An id the account does not know is still returned, using the id as its name
                    // and part "0".
                    DriveInfo drive = LoginForm.getDrive(account, driveId[i]);
                    drives.Add(new DriveInfo()
                    {
                        driveId = driveId[i],
                        driveName = drive == null ? driveId[i] : (drive.part.Equals("1") ? getPrivateDriveName(account) : drive.driveName),
                        part = drive == null ? "0" : drive.part,
                        tagList = tags
                    });
                }
            }
            return drives;
        }

        /// <summary>
        /// Gives milliseconds since the Unix epoch, in UTC, as a decimal string. A value not marked
        /// UTC is taken as local time first; for example, 1970-01-01 00:00:10 UTC gives "10000".
        /// DateTime.MinValue stands for "no date" and gives null.
        /// </summary>
        private static String toMillis(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return null;
            }
            return Convert.ToString((long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
        }

        /// <summary>
        /// The inverse of toMillis, returned in local time; text that is not a number makes
        /// Convert.ToInt64 throw.
        /// </summary>
        private static DateTime fromMillis(String millis)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToInt64(millis)).ToLocalTime();
        }

        private static void showDate(DateTimePicker picker, String millis)
        {
            // The picker's check box doubles as "a date is set". An empty value unchecks it and
            // leaves the old Value in place.
            picker.Checked = !LoginForm.isEmpty(millis);
            if (picker.Checked)
            {
                picker.Value = fromMillis(millis);
            }
        }

        /// <summary>
        /// Fills the window from the cart.
        /// </summary>
        private void showCart()
        {
            // Overwrites every control from the cart and rebuilds the destination rows from
            // cart.driveInfoList. The file list and the command settings are left untouched.
            CartInfo cart = m_account.cartInfo;
            textTitle.Text = cart.title;
            textSaveType.Text = cart.saveType;
            textSharePassword.Text = cart.secureRoomPassword;
            textPermitGuest.Text = cart.permitGuest;
            textRoomType.Text = cart.roomType;
            checkMultiNote.Checked = "1".Equals(cart.coordinateMode);
            // Only the free page value selects index 1; any other value, null included, falls back
            // to daily.
            comboPageType.SelectedIndex = MsgUtil.VAL_PAGETYPE_FREE.Equals(cart.pageDate) ? 1 : 0;
            showDate(dateOpen, cart.openDate);
            showDate(dateExpire, cart.expireDate);

            m_drivePanels.clear();
            foreach (DriveInfo drive in cart.driveInfoList)
            {
                m_drivePanels.add(new DrivePanel(this, drive.driveName, drive.driveId, drive.tagList, m_account.isV7()));
            }
            // False because the placeholder only needs its visibility updated here, with no forced
            // repaint.
            initDriveView(false);
            showUsers();
        }

        /// <summary>
        /// Reads the window's fields into the cart.
        /// </summary>
        private void saveControlsToCart()
        {
            // Edits in the text boxes live only in the controls until this runs, which is why
            // distribute, RoomStartTest and getOptionParams call it first. Text boxes give an
            // empty string, not null, so a cleared field is sent as empty.
            CartInfo cart = m_account.cartInfo;
            cart.title = textTitle.Text;
            cart.saveType = textSaveType.Text;
            cart.secureRoomPassword = textSharePassword.Text;
            cart.permitGuest = textPermitGuest.Text;
            cart.roomType = textRoomType.Text;
            cart.coordinateMode = checkMultiNote.Checked ? "1" : "0";
            // The cast needs a selected ComboItem; showCart always selects index 0 or 1.
            cart.pageDate = ((ComboItem)comboPageType.SelectedItem).GetValue();
            // An unchecked picker means no date, and toMillis turns the picker value into epoch
            // milliseconds.
            cart.openDate = dateOpen.Checked ? toMillis(dateOpen.Value) : null;
            cart.expireDate = dateExpire.Checked ? toMillis(dateExpire.Value) : null;
        }

        // ---- destinations ----

        public GroupBox getGroupBox1()
        {
            return groupBox1;
        }

        public Panel getDriveScrollPanel()
        {
            return driveScrollPanel;
        }

        public Control getTitleView()
        {
            return titleView;
        }

        public Panel getPanel2()
        {
            return panel2;
        }

        public int getDrivePanelHeight()
        {
            return DRIVE_PANEL_HEIGHT;
        }

        public int getScrollBarWidth()
        {
            return SystemInformation.VerticalScrollBarWidth;
        }

        /// <summary>
        /// True once the destination rows fill the space kept for them; more rows scroll.
        /// </summary>
        public bool isUserListMaxSize()
        {
            return driveScrollPanel.Height >= m_drivePanels.getDefaultMaxHeight();
        }

        /// <summary>
        /// Shows the placeholder text while no destination is chosen.
        /// </summary>
        public void initDriveView(bool redraw)
        {
            // The placeholder is visible only while there are no rows. redraw true also repaints
            // the group box at once.
            labelNoDrive.Visible = m_drivePanels.Size() == 0;
            if (redraw)
            {
                groupBox1.Refresh();
            }
        }

        public void btnRemoveDrive_Click(object sender, EventArgs e)
        {
            // The remove button of each row carries its drive id in Tag. The cart entry and the
            // row are removed by that id.
            String driveId = (String)((Control)sender).Tag;
            m_account.cartInfo.driveInfoList.RemoveAll(d => d.driveId.Equals(driveId));
            m_drivePanels.remove(driveId);
        }

        // The dialogs that hide themselves on OK are shown modeless: Mono ends no modal loop on
        // Hide.
        private void buttonSelectDrive_Click(object sender, EventArgs e)
        {
            new SelectDrive(m_account, this).Show(this);
        }

        private void buttonSelectTeam_Click(object sender, EventArgs e)
        {
            new SelectTeam(this).Show(this);
        }

        public Task<bool> setSelectDrive(String driveId, List<String> tagList)
        {
            // Selections from the drive dialog go through addDrive with askUsers true, so a shared
            // drive brings the question about its users. The result is false when the account does
            // not know the id.
            return addDrive(driveId, tagList, true);
        }

        public Task<bool> setSelectTeam(String driveId, List<String> tagList)
        {
            // Same path as setSelectDrive.
            return addDrive(driveId, tagList, true);
        }

        /// <summary>
        /// Adds the drive with its tag folders to the cart and a row for it; a drive already in the
        /// cart is replaced. For a shared drive, its users can be added to the permissions.
        /// </summary>
        private async Task<bool> addDrive(String driveId, List<String> tagList, bool askUsers)
        {
            // An id that is not in the account's drive list changes nothing and gives false.
            DriveInfo drive = LoginForm.getDrive(m_account, driveId);
            if (drive == null)
            {
                return false;
            }
            // A new DriveInfo is built for the cart rather than storing the account's entry. The
            // private drive gets its display name here.
            DriveInfo cartDrive = new DriveInfo()
            {
                driveId = drive.driveId,
                driveName = drive.part.Equals("1") ? getPrivateDriveName(m_account) : drive.driveName,
                part = drive.part,
                teamId = drive.teamId,
                parentId = drive.parentId,
                resourceType = drive.resourceType,
                tagList = (tagList != null && tagList.Count > 0) ? tagList : null
            };
            // A drive already in the cart is removed from both cart and rows before being added
            // again, so it moves to the end of the list with its new tags.
            if (m_account.cartInfo.driveInfoList.Any(d => d.driveId.Equals(driveId)))
            {
                m_account.cartInfo.driveInfoList.RemoveAll(d => d.driveId.Equals(driveId));
                m_drivePanels.remove(driveId);
            }
            m_account.cartInfo.driveInfoList.Add(cartDrive);
            m_drivePanels.add(new DrivePanel(this, cartDrive.driveName, cartDrive.driveId, cartDrive.tagList, m_account.isV7()));
            initDriveView(false);

            // Only part "0" drives are asked about, and only when the caller asked for the
            // question.
            if (askUsers && drive.part.Equals("0"))
            {
                String driveType = m_account.isV7() ? MsgUtil.DRIVE_NAME_FOLDER : MsgUtil.DRIVE_NAME_DRIVE;
                if (MessageBox.Show(String.Format(MsgUtil.FMT_MSG_QUESTION_ADD_DRIVEUSERS, driveType), MsgUtil.STR_CAPTION_CONFIRM, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    await addDriveUsers(driveId, driveType);
                }
            }
            return true;
        }

        private async Task addDriveUsers(String driveId, String driveType)
        {
            DriveUserInfo result = null;
            try
            {
                // Any exception, a status other than OK, a false result or a missing user list all
                // end in the same failure message.
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getDriveUsers"));
                postData.Add(new KeyValuePair<string, string>("driveId", driveId));
                HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, m_account);
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    result = JsonConvert.DeserializeObject<DriveUserInfo>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
                }
            }
            catch (Exception e)
            {
                MsgUtil.printStackTrace(e, "[Form1#addDriveUsers]");
            }
            if (result == null || !result.result || result.userList == null)
            {
                MessageBox.Show(String.Format(MsgUtil.FMT_MSG_FAILED_TO_GET_DRIVEUSERS, driveType));
                return;
            }
            // Users are merged by userId; an entry already present is kept and the fetched one is
            // dropped.
            foreach (UserInfo user in result.userList)
            {
                if (!m_account.cartInfo.userList.Any(u => user.userId.Equals(u.userId)))
                {
                    m_account.cartInfo.userList.Add(user);
                }
            }
            showUsers();
        }

        public static String getPrivateDriveName(AccountInfo account)
        {
            // The wording follows the account kind: folder for V7, drive otherwise.
            return account.isV7() ? MsgUtil.DRIVE_NAME_PRIVATEFOLDER : MsgUtil.DRIVE_NAME_PRIVATEDRIVE;
        }

        // ---- data files ----

        private void buttonAddFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                addFiles(dialog.FileNames);
            }
        }

        private void buttonRemoveFile_Click(object sender, EventArgs e)
        {
            // Indices are removed highest first so each removal leaves the positions still to be
            // removed unchanged. The same index comes out of all three parallel lists.
            List<int> selected = listFiles.SelectedIndices.Cast<int>().OrderByDescending(i => i).ToList();
            foreach (int index in selected)
            {
                m_filePaths.RemoveAt(index);
                m_fileSets.RemoveAt(index);
                listFiles.Items.RemoveAt(index);
            }
        }

        /// <summary>
        /// Adds the files that can be distributed; the others are named in a message.
        /// </summary>
        internal void addFiles(String[] paths)
        {
            // The count check is all or nothing. With a limit of 10, 8 files listed and 3 chosen,
            // the message names 10 and 11 and none of the three is added.
            if (m_filePaths.Count + paths.Length > LoginForm.FILE_MAX_COUNT)
            {
                MessageBox.Show(String.Format(MsgUtil.MSG_FMT_FILE_MAX_COUNT, LoginForm.FILE_MAX_COUNT, m_filePaths.Count + paths.Length));
                return;
            }
            // Each file is checked by itself: a missing or refused file gets its own message and
            // is skipped, the rest are added. No duplicate check is made.
            foreach (String path in paths)
            {
                String message = null;
                if (!File.Exists(path))
                {
                    message = String.Format(MsgUtil.FMT_MSG_FILE_NOT_FOUND, path);
                }
                else
                {
                    String errorKey = getFileErrorKey(path, m_account);
                    if (LoginForm.ERR_KEY_FILE_FORMAT.Equals(errorKey))
                    {
                        message = String.Format(MsgUtil.FMT_MSG_UNSUPPORTED_FILEFORMAT, Path.GetFileName(path));
                    }
                    else if (LoginForm.ERR_KEY_FILE_MAX_SIZE.Equals(errorKey))
                    {
                        message = MsgUtil.MSG_FMT_FILE_MAX_SIZE;
                    }
                }
                if (message != null)
                {
                    MessageBox.Show(message);
                    continue;
                }
                // A null file set marks the path for upload when distribute runs.
                m_filePaths.Add(path);
                m_fileSets.Add(null);
                listFiles.Items.Add(Path.GetFileName(path));
            }
        }

        /// <summary>
        /// ERR_KEY_FILE_FORMAT for a suffix the account cannot distribute, ERR_KEY_FILE_MAX_SIZE
        /// for a file over FILE_MAX_SIZE, else null.
        /// </summary>
        internal static String getFileErrorKey(String path, AccountInfo account)
        {
            // The suffix is taken without its dot and compared case-insensitively with
            // account.suffixList. A null list refuses every file, and a file with no extension is
            // compared as an empty suffix.
            String suffix = Path.GetExtension(path).TrimStart('.').ToLower();
            if (account.suffixList == null || !account.suffixList.Any(s => s.ToLower().Equals(suffix)))
            {
                return LoginForm.ERR_KEY_FILE_FORMAT;
            }
            // Size is only checked once the format is accepted, so a large file of an unsupported
            // type reports the format. System.IO is named because FileInfo also names the cart's
            // file type here.
            if (new System.IO.FileInfo(path).Length > LoginForm.FILE_MAX_SIZE)
            {
                return LoginForm.ERR_KEY_FILE_MAX_SIZE;
            }
            return null;
        }

        /// <summary>
        /// The PDF to upload for a data file: the file itself, or the PDF that Word, Excel or
        /// PowerPoint makes of it in the temporary folder.
        /// </summary>
        internal static String toPdf(String path)
        {
            // The comparison is case-insensitive, so ".PDF" is returned as it is too.
            String suffix = Path.GetExtension(path).ToLower();
            if (suffix.Equals(".pdf"))
            {
                return path;
            }
            // The PDF goes to the temporary folder under the source's base name, so two sources
            // with the same base name write to the same path.
            String pdfPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(path) + ".pdf");
            if (suffix.Equals(".txt"))
            {
                WordSave2.CreateWordTextFile(path, pdfPath);
            }
            else if (suffix.Equals(".doc") || suffix.Equals(".docx"))
            {
                WordSave2.SaveAsPdf(path, pdfPath);
            }
            else if (suffix.Equals(".xls") || suffix.Equals(".xlsx"))
            {
                ExcelSave.SaveAsPdf(path, pdfPath);
            }
            else if (suffix.Equals(".ppt") || suffix.Equals(".pptx"))
            {
                PptSave.SaveAsPdf(path, pdfPath);
            }
            // A suffix none of the branches handle makes no conversion, and the path is refused
            // here unless a PDF with that name already exists. The same check catches a converter
            // that wrote no file.
            if (!File.Exists(pdfPath))
            {
                throw new IOException(String.Format(MsgUtil.FMT_MSG_FILE_NOT_OPEN, path));
            }
            return pdfPath;
        }

        /// <summary>
        /// Uploads one data file, turned into PDF first, and gives its file set; a failure is
        /// shown (or written, when quiet) and gives null.
        /// </summary>
        internal static async Task<FileSetInfo> uploadFile(AccountInfo account, String path, bool quiet)
        {
            String fileName = Path.GetFileName(path);
            String pdfPath = null;
            try
            {
                // Any exception from conversion is caught, logged and reported with the file name.
                // Exceptions from the upload below are not caught and reach the caller.
                pdfPath = toPdf(path);
            }
            catch (Exception e)
            {
                MsgUtil.printStackTrace(e, "[Form1#toPdf]");
                showMessage(String.Format(MsgUtil.FMT_MSG_FAILED_TO_SET_DATAFILE, fileName), quiet);
                return null;
            }
            // The upload is named after the source's base name with ".pdf", while fileSetName
            // below keeps the original name with its own extension.
            String pdfName = Path.GetFileNameWithoutExtension(path) + ".pdf";
            HttpResult httpResult = await LoginForm.postMultiPartWithReLogin(File.ReadAllBytes(pdfPath), pdfName, account);
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                IDictionary<String, String> resultMap = JsonConvert.DeserializeObject<IDictionary<String, String>>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
                // The reply is read as a string map, and "true" is compared case-insensitively.
                if (resultMap["result"].ToLower().Equals("true"))
                {
                    FileSetInfo fileSet = new FileSetInfo();
                    fileSet.fileSetName = fileName;
                    // Each set holds exactly one file, and RoomStartTest and getParams rely on
                    // fileList[0].
                    fileSet.fileList.Add(new FileInfo() { fileId = resultMap["fileId"], fileName = pdfName });
                    return fileSet;
                }
                // A reply whose result is not true shows the server's errorCode with the file
                // name.
                showMessage(String.Format(MsgUtil.FMT_MSG_FAILED_TO_UPLOAD_FILE, resultMap["errorCode"], fileName), quiet);
                return null;
            }
            // A status other than OK gives a message without a file name.
            showMessage(MsgUtil.FMT_MSG_FAILED_TO_UPLOAD_FILE_2, quiet);
            return null;
        }

        private static void showMessage(String message, bool quiet)
        {
            // quiet sends the text to standard output instead of a message box, for runs without a
            // window.
            if (quiet)
            {
                Console.Out.WriteLine(message);
            }
            else
            {
                MessageBox.Show(message);
            }
        }

        // ---- options and users ----

        private void buttonCommandSetting_Click(object sender, EventArgs e)
        {
            new CommandSettingForm(this).Show(this);
        }

        /// <summary>
        /// Stored straight into the cart. These three values have no control in this window, so
        /// saveControlsToCart does not touch them.
        /// </summary>
        public void saveCommandSettings(String useVoiceRecorder, String presenterAutoRecStr, String useSendCommand)
        {
            m_account.cartInfo.useVoiceRecorder = useVoiceRecorder;
            m_account.cartInfo.presenterAutoRecStr = presenterAutoRecStr;
            m_account.cartInfo.useSendCommand = useSendCommand;
        }

        private void buttonAddUser_Click(object sender, EventArgs e)
        {
            new AddUserDialog(this).Show(this);
        }

        private static String getUserKey(UserInfo user)
        {
            // userId first, then groupId, then teamId. The same key names a row's delete button
            // and is matched in deleteUserOne.
            return user.userId ?? user.groupId ?? user.teamId;
        }

        /// <summary>
        /// A row for each user of the cart; every row but the owner's can be removed.
        /// </summary>
        internal void showUsers()
        {
            // Every row is rebuilt on each call, so this must run after any change to
            // cartInfo.userList.
            panelUsers.Controls.Clear();
            foreach (UserInfo user in m_account.cartInfo.userList)
            {
                Panel row = new Panel();
                row.Size = new System.Drawing.Size(panelUsers.Width - 25, 28);
                row.Margin = new Padding(0);
                // The owner's row gets no delete button, so the owner cannot be removed from here.
                if (!user.isOwner(m_account))
                {
                    row.Controls.Add(new UserDeleteButton(getUserKey(user), this));
                }
                Label name = new Label();
                name.AutoSize = true;
                name.Location = new System.Drawing.Point(26, 7);
                // The shown name falls back from userName to loginName to the key.
                name.Text = user.userName ?? user.loginName ?? getUserKey(user);
                row.Controls.Add(name);
                panelUsers.Controls.Add(row);
            }
        }

        public void deleteUserOne(String id)
        {
            // Removes every user whose key equals id, then redraws the rows.
            m_account.cartInfo.userList.RemoveAll(u => id.Equals(getUserKey(u)));
            showUsers();
        }

        // ---- distribution ----

        private async void buttonDistribute_Click(object sender, EventArgs e)
        {
            // The button stays disabled while the awaited distribution runs, so a second click
            // cannot start another. finally enables it again even after an exception, which is
            // shown with ERR_NO_ROOMSTART.
            buttonDistribute.Enabled = false;
            try
            {
                await distribute();
            }
            catch (Exception ex)
            {
                MsgUtil.showErrorMessage(ex, MsgUtil.ERR_NO_ROOMSTART);
            }
            finally
            {
                buttonDistribute.Enabled = true;
            }
        }

        /// <summary>
        /// Checks the cart, uploads the data files, sends the cart, starts the distribution and
        /// shows its status.
        /// </summary>
        internal async Task<String[]> distribute()
        {
            saveControlsToCart();
            CartInfo cart = m_account.cartInfo;
            String message = null;
            // The checks run in order and the first one that fails is the only message shown.
            // Nothing is uploaded or sent in that case; a past opening date stops the run the same
            // way.
            if (cart.driveInfoList.Count == 0)
            {
                message = MsgUtil.MSG_ERR_SELECT_DISTRIBUTE_FOLDER;
            }
            else if (m_filePaths.Count == 0)
            {
                message = MsgUtil.MSG_ERR_SELECT_DATA_FILE;
            }
            else if (LoginForm.isEmpty(cart.title))
            {
                message = MsgUtil.MSG_ERR_INPUT_TITLE;
            }
            else if (cart.title.Contains("/") || cart.title.Contains("\\"))
            {
                message = MsgUtil.MSG_ERR_INVALID_TITLE;
            }
            else if (cart.openDate != null && fromMillis(cart.openDate) < DateTime.Now)
            {
                message = MsgUtil.MSG_CONFIRM_PAST_OPENDATE;
            }
            else if (cart.expireDate != null && fromMillis(cart.expireDate) < DateTime.Now)
            {
                message = MsgUtil.MSG_ERR_INVALID_EXPIREDATE;
            }
            if (message != null)
            {
                MessageBox.Show(message);
                return null;
            }
            // Any expiry date needs an explicit Yes before the run continues.
            if (cart.expireDate != null && MessageBox.Show(MsgUtil.MSG_CONFIRM_DELETEDATE, MsgUtil.STR_CAPTION_CONFIRM, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return null;
            }

            List<String> fileNames = new List<String>();
            // The file set list is rebuilt on each run, and uploads go one after another. Sets
            // uploaded here are not stored back into m_fileSets, so the next distribute uploads
            // those paths again.
            cart.fileSetList = new List<FileSetInfo>();
            for (int i = 0; i < m_filePaths.Count; i++)
            {
                FileSetInfo fileSet = m_fileSets[i];
                if (fileSet == null)
                {
                    fileSet = await uploadFile(m_account, m_filePaths[i], false);
                }
                // A failed upload, already reported by uploadFile, is left out and the rest still
                // go ahead. The run stops only when no set is left.
                if (fileSet != null)
                {
                    cart.fileSetList.Add(fileSet);
                    fileNames.Add(fileSet.fileSetName);
                }
            }
            if (cart.fileSetList.Count == 0)
            {
                MessageBox.Show(MsgUtil.MSG_ERR_INVALID_DATAFILES);
                return null;
            }
            // The convertIds follow the order of cart.fileSetList, so StatusDlg can pair
            // fileNames[i] with convertIds[i].
            String[] convertIds = await startDistribution(m_account, false);
            if (convertIds == null)
            {
                return null;
            }
            new StatusDlg(fileNames.ToArray(), convertIds, m_account).Show();
            return convertIds;
        }

        /// <summary>
        /// Sends the account's cart and starts its distribution: one convertId a file set, or null
        /// after a failure that has been shown (or written, when quiet).
        /// </summary>
        internal static async Task<String[]> startDistribution(AccountInfo account, bool quiet)
        {
            // The two posts are sent in order. updateCart stores the cart on the server as JSON,
            // and roomStart, sent only after updateCart succeeded, starts the distribution of the
            // stored cart.
            CartInfo cart = account.cartInfo;
            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
            postData.Add(new KeyValuePair<string, string>("command", "updateCart"));
            postData.Add(new KeyValuePair<string, string>("cartInfo", JsonConvert.SerializeObject(cart.GetParamMapShort())));
            IDictionary<String, Object> reply = await postForMap(postData, account);
            // A null reply means the HTTP status was not OK; otherwise "result" is read as a bool.
            if (reply == null || !(bool)reply["result"])
            {
                showError("updateCart", MsgUtil.ERR_NO_UPDATECART, quiet);
                return null;
            }
            postData = new List<KeyValuePair<string, string>>();
            postData.Add(new KeyValuePair<string, string>("command", "roomStart"));
            reply = await postForMap(postData, account);
            if (reply == null || !(bool)reply["result"])
            {
                // The server's errorMessage is shown in the message when the reply has one.
                String detail = (reply != null && reply.ContainsKey("errorMessage")) ? (String)reply["errorMessage"] : null;
                showMessage(detail == null ? MsgUtil.MSG_ERR_DISTRIBUTE_NOTE : String.Format(MsgUtil.FMT_MSG_ERR_DISTRIBUTE_NOTE, detail), quiet);
                return null;
            }
            // Json.NET turns a nested array inside an Object-valued dictionary into a JArray,
            // hence the cast before reading each id as a string.
            return ((Newtonsoft.Json.Linq.JArray)reply["convertIdList"]).Select(id => (String)id).ToArray();
        }

        private static async Task<IDictionary<String, Object>> postForMap(List<KeyValuePair<string, string>> postData, AccountInfo account)
        {
            // Gives null for any status other than OK. Otherwise the values are Json.NET's types,
            // for example bool, string or JArray.
            HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, account);
            if (httpResult.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<IDictionary<String, Object>>(await httpResult.httpResponseMessage.Content.ReadAsStringAsync());
        }

        private static void showError(String command, int errorNo, bool quiet)
        {
            // The exception is created only to carry the command name into the same logging and
            // display used for thrown errors.
            Exception e = new InvalidOperationException(command + " failed");
            if (quiet)
            {
                MsgUtil.printStackTrace(e, null);
                // quiet prints the stack trace plus the text stored under key "100", followed by
                // the error number.
                Console.Out.WriteLine(MsgUtil.errorMessageMap["100"] + " : " + errorNo);
            }
            else
            {
                MsgUtil.showErrorMessage(e, errorNo);
            }
        }

        // ---- account ----

        private void labelAccount_Click(object sender, EventArgs e)
        {
            new AccountInfoDialog(m_account, this).Show(this);
        }

        public void showLoginDialog()
        {
            // The new login form gets this window, the account and the kept start parameters.
            LoginForm loginForm = new LoginForm(this, m_account, true);
            loginForm.copyParamDic(m_paramDic);
            loginForm.Show();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the main window ends the application, including any modeless dialog still
            // open.
            Application.Exit();
        }

        // ---- automatic distribution ----

        private void Form1_Shown(object sender, EventArgs e)
        {
            if (m_needAutoExecDialog)
            {
                // Done on Shown rather than Load, so the dialog opens after the main window is
                // visible.
                new AutoExecDialog(this, true).Show();
            }
        }

        private void buttonAutoExec_Click(object sender, EventArgs e)
        {
            new AutoExecDialog(this).Show();
        }

        private void buttonShortcut_Click(object sender, EventArgs e)
        {
            new SettingNameDialog(this, null).Show(this);
        }

        public void setNeedAutoExecDialog(bool need)
        {
            m_needAutoExecDialog = need;
        }

        public void setParamDic(Dictionary<String, Object> paramDic)
        {
            m_paramDic = paramDic;
        }

        /// <summary>
        /// The switches that give this cart again through ParamUtil.parseParams.
        /// </summary>
        public String[] getOptionParams()
        {
            // Reads the controls first, so the switches describe what is on screen. Each value is
            // wrapped in double quotes with nothing inside escaped.
            saveControlsToCart();
            CartInfo cart = m_account.cartInfo;
            List<String> options = new List<String>();
            if (!LoginForm.isEmpty(cart.title)) options.Add("/t " + quote(cart.title));
            foreach (DriveInfo drive in cart.driveInfoList)
            {
                // Tags are joined after an underscore: drive "abc" with tags t1 and t2 gives /id
                // "abc_t1,t2". Only ids are written, never drive names.
                String tags = drive.tagList == null ? "" : "_" + String.Join(",", drive.tagList);
                options.Add("/id " + quote(drive.driveId + tags));
            }
            if (cart.saveType != null) options.Add("/s " + quote(cart.saveType));
            // The raw parameter text is preferred; a date picked in the window is written in
            // DATEFORMAT_EXPDATETIME.
            if (cart.openDate != null) options.Add("/o " + quote(cart.openDateParam ?? fromMillis(cart.openDate).ToString(MsgUtil.DATEFORMAT_EXPDATETIME)));
            if (cart.expireDate != null) options.Add("/exp " + quote(cart.expireDateParam ?? fromMillis(cart.expireDate).ToString(MsgUtil.DATEFORMAT_EXPDATETIME)));
            if (!String.IsNullOrEmpty(cart.secureRoomPassword)) options.Add("/sp " + quote(cart.secureRoomPassword));
            if (cart.permitGuest != null) options.Add("/g " + quote(cart.permitGuest));
            if (cart.roomType != null) options.Add("/rt " + quote(cart.roomType));
            if (cart.pageDate != null) options.Add("/pt " + quote(cart.pageDate));
            // Always written, as "/m True" or "/m False", since Convert.ToString of a bool gives
            // those words.
            options.Add("/m " + Convert.ToString("1".Equals(cart.coordinateMode)));
            if (cart.presenterAutoRecStr != null) options.Add("/ar " + quote(cart.presenterAutoRecStr));
            if (cart.useVoiceRecorder != null) options.Add("/ur " + quote(cart.useVoiceRecorder));
            if (cart.useSendCommand != null) options.Add("/us " + quote(cart.useSendCommand));
            foreach (UserInfo user in cart.userList)
            {
                // Only entries with a userId that are not the owner are written, so group and team
                // entries are not reproduced.
                if (user.userId != null && !user.isOwner(m_account))
                {
                    options.Add("/r " + quote(user.userId));
                }
            }
            return options.ToArray();
        }

        private static String quote(String value)
        {
            return "\"" + value + "\"";
        }

        public bool isTimerEnabled()
        {
            // False when no timer exists as well as when one is stopped.
            return m_autoExecTimer != null && m_autoExecTimer.Enabled;
        }

        public void stopAutoExecTimer()
        {
            // Does nothing when no timer exists; otherwise stops the timer and drops it.
            if (m_autoExecTimer != null)
            {
                m_autoExecTimer.Stop();
                m_autoExecTimer = null;
            }
        }

        /// <summary>
        /// Runs RoomStartTest on the folder every interval, for the automatic distribution dialog
        /// that this window owns.
        /// </summary>
        public void startAutoPublishTimer(String path, int minutes)
        {
            // An earlier timer is stopped first so only one ever runs. The interval is in
            // milliseconds: 5 minutes gives 300000. The first run comes after one full interval,
            // not at once.
            stopAutoExecTimer();
            m_autoExecTimer = new Timer();
            m_autoExecTimer.Interval = minutes * 60 * 1000;
            m_autoExecTimer.Tick += (sender, e) =>
            {
                // The dialog is looked up among this window's owned forms on every tick. Without
                // one the tick does nothing, but the timer keeps running.
                AutoExecDialog dialog = OwnedForms.OfType<AutoExecDialog>().FirstOrDefault();
                if (dialog != null)
                {
                    RoomStartTest(path, dialog);
                }
            };
            m_autoExecTimer.Start();
        }

        public void setJobRunning(bool running)
        {
            m_jobRunning = running;
        }

        public void addToIgnoreFiles(String path)
        {
            // The path must match the full path that Directory.GetFiles returns for the file to be
            // skipped.
            m_ignoreFiles.Add(path);
        }

        /// <summary>
        /// Files that could not be moved out of the folder are taken up again at the next start.
        /// </summary>
        public void restoreFiles()
        {
            m_ignoreFiles.Clear();
        }

        /// <summary>
        /// Files that could not be read are tried again at the next start.
        /// </summary>
        public void clearIoErrorFiles()
        {
            m_ioErrorFiles.Clear();
        }

        /// <summary>
        /// One run of the automatic distribution: the folder's PDFs (and text and Office files when
        /// the dialog says so) are uploaded and distributed with this window's cart, and each
        /// file's result is handed to the dialog, which moves it into success/ or error/.
        /// </summary>
        public async void RoomStartTest(String path, AutoExecDialog dialog)
        {
            // An async void run started from the timer on the UI thread; m_jobRunning makes an
            // overlapping tick return at once.
            if (m_jobRunning)
            {
                return;
            }
            setJobRunning(true);
            try
            {
                String[] suffixes = dialog.IfHandleOffice() ? new[] { ".pdf", ".txt", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx" } : new[] { ".pdf" };
                // The suffix is compared in lower case, skipped paths are left out, and sorting by
                // path keeps the upload order stable between runs.
                List<String> files = Directory.GetFiles(path)
                    .Where(f => suffixes.Contains(Path.GetExtension(f).ToLower()) && !m_ignoreFiles.Contains(f) && !m_ioErrorFiles.Contains(f))
                    .OrderBy(f => f).ToList();
                if (files.Count == 0)
                {
                    dialog.updateStatusLabel(0, 0, -1);
                    setJobRunning(false);
                    return;
                }
                // The job id comes from the hash of the current UTC time. The id setJobId returns
                // is the one compared later in isRightJob.
                String jobId = dialog.setJobId(Convert.ToString(DateTime.UtcNow.GetHashCode()));
                dialog.updateStatusLabel(files.Count, 5, -1);

                saveControlsToCart();
                CartInfo cart = m_account.cartInfo;
                // The cart's file sets are replaced by this run's uploads, so the cart in the
                // window is what gets distributed with them.
                cart.fileSetList = new List<FileSetInfo>();
                List<String[]> fileIdList = new List<String[]>();
                foreach (String file in files)
                {
                    FileSetInfo fileSet = null;
                    try
                    {
                        // Opening with FileShare.None throws IOException while another process
                        // still has the file open. Such a file, or one whose PDF could not be read
                        // for upload, is recorded in m_ioErrorFiles and left out of fileIdList.
                        using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                        }
                        fileSet = await uploadFile(m_account, file, true);
                    }
                    catch (IOException e)
                    {
                        MsgUtil.printStackTrace(e, "[Form1#RoomStartTest]");
                        m_ioErrorFiles.Add(file);
                        continue;
                    }
                    // Every file that could be opened gets an entry {fileId, path}, with a null
                    // fileId when the upload failed, so the dialog receives failed files too.
                    // cart.fileSetList holds only the successful ones.
                    fileIdList.Add(new String[] { fileSet == null ? null : fileSet.fileList[0].fileId, file });
                    if (fileSet != null)
                    {
                        cart.fileSetList.Add(fileSet);
                    }
                }
                dialog.setFileIdList(fileIdList);
                dialog.setAccountInfo(m_account);

                // With no successful upload nothing is sent. Every entry then has a null fileId,
                // so the loop below reports each one with status -1.
                String[] convertIds = cart.fileSetList.Count == 0 ? new String[0] : await startDistribution(m_account, true);
                if (convertIds == null)
                {
                    dialog.updateStatusLabel(-1, 0, -1);
                    setJobRunning(false);
                    return;
                }
                dialog.setConvertIds(convertIds);
                int converted = 0;
                // converted advances only for entries with a fileId, following cart.fileSetList.
                // For entries [id1, null, id2], the first waits on convertIds[0], the second on
                // none, the third on convertIds[1].
                for (int i = 0; i < fileIdList.Count; i++)
                {
                    int status = -1;
                    if (fileIdList[i][0] != null)
                    {
                        // Polling stops early once the dialog has moved on to another job.
                        status = await waitRoomStatus(m_account, convertIds[converted++], () => dialog.isRightJob(jobId));
                    }
                    // If a newer job has taken over, this run ends without further status updates.
                    if (!dialog.isRightJob(jobId))
                    {
                        return;
                    }
                    // Statuses 4 and -1 are passed on as they are; every other status is passed as
                    // -2.
                    dialog.updateStatusLabel(fileIdList.Count, status == 4 || status == -1 ? status : -2, i);
                }
                setJobRunning(false);
            }
            catch (Exception e)
            {
                // Any other exception is logged, reported as a failed run, and clears the running
                // flag.
                MsgUtil.printStackTrace(e, "[Form1#RoomStartTest]");
                dialog.updateStatusLabel(-1, 0, -1);
                setJobRunning(false);
            }
        }

        /// <summary>
        /// Polls the distribution's status until its conversion ends, or until goOn says to stop.
        /// </summary>
        internal static async Task<int> waitRoomStatus(AccountInfo account, String convertId, Func<bool> goOn)
        {
            // The first request goes out at once. After that, polling repeats every 2 seconds
            // while the status is between 0 and 3 and goOn is true. A returned status may
            // therefore still lie in 0 to 3 when goOn stopped the loop.
            int status = await StatusDlg.getRoomStatus(account, convertId, null);
            while (status >= 0 && status <= 3 && goOn())
            {
                await Task.Delay(2000);
                status = await StatusDlg.getRoomStatus(account, convertId, null);
            }
            return status;
        }

        // ---- the unattended run ----

        /// <summary>
        /// Applies the start parameters to the account's cart, checks the data files, turns them
        /// into PDF and uploads them: "fileList" holds {fileId, fileName, path} for each, or
        /// "errorKey" says why the files were refused.
        /// </summary>
        public static async Task<Dictionary<String, Object>> getParams(
            AccountInfo account,
            String title,
            List<String> driveName,
            List<String> driveId,
            List<List<String>> tagList,
            List<String> filePath,
            String saveType,
            String openDate,
            String sharePassword,
            String permitGuest,
            String roomType,
            List<String> userList,
            Boolean multiNote,
            String expireDate,
            String autoRecorder,
            String useRecorder,
            String useSend,
            String pageDate,
            Boolean quiet)
        {
            // Mirrors the constructor and setParams for runs without the window. The cart gets the
            // same null fills, and its drive list is replaced only when names or ids are given.
            Dictionary<String, Object> map = new Dictionary<String, Object>();
            if (account.cartInfo == null)
            {
                account.cartInfo = new CartInfo();
            }
            if (account.cartInfo.userList == null)
            {
                account.cartInfo.userList = new List<UserInfo>();
            }
            applyParams(account, title, saveType, openDate, sharePassword, permitGuest, roomType, userList, multiNote, expireDate, autoRecorder, useRecorder, useSend, pageDate);
            if ((driveName != null && driveName.Count > 0) || (driveId != null && driveId.Count > 0))
            {
                account.cartInfo.driveInfoList = drivesOfParams(account, driveName, driveId, tagList);
            }
            if (filePath == null)
            {
                filePath = new List<String>();
            }
            // Too many paths gives only an errorKey, before any file is checked or uploaded.
            if (filePath.Count > LoginForm.FILE_MAX_COUNT)
            {
                map["errorKey"] = LoginForm.ERR_KEY_FILE_MAX_COUNT;
                return map;
            }
            List<String> files = new List<String>();
            // All files are checked before any upload. A missing or unsupported file is reported
            // and skipped, but one file over the size limit ends the whole call with an errorKey,
            // and nothing is uploaded.
            foreach (String path in filePath)
            {
                if (!File.Exists(path))
                {
                    showMessage(String.Format(MsgUtil.FMT_MSG_FILE_NOT_FOUND, path), quiet);
                    continue;
                }
                String errorKey = getFileErrorKey(path, account);
                if (LoginForm.ERR_KEY_FILE_MAX_SIZE.Equals(errorKey))
                {
                    map["errorKey"] = errorKey;
                    return map;
                }
                if (errorKey != null)
                {
                    showMessage(String.Format(MsgUtil.FMT_MSG_UNSUPPORTED_FILEFORMAT, Path.GetFileName(path)), quiet);
                    continue;
                }
                files.Add(path);
            }
            List<String[]> fileList = new List<String[]>();
            // Uploads go one after another; a failed upload is reported by uploadFile and left out
            // of fileList.
            foreach (String path in files)
            {
                FileSetInfo fileSet = await uploadFile(account, path, quiet);
                if (fileSet != null)
                {
                    // Each entry holds the uploaded id, the PDF name and the original path.
                    fileList.Add(new String[] { fileSet.fileList[0].fileId, fileSet.fileList[0].fileName, path });
                }
            }
            map["fileList"] = fileList;
            return map;
        }

        /// <summary>
        /// The server's version is one that the distribution supports.
        /// </summary>
        public static bool checkServerVersion(AccountInfo account)
        {
            // A strict comparison: companyVersion 4 passes and 3 does not.
            return account.companyVersion > 3;
        }

        /// <summary>
        /// Starts the distribution of the account's cart without the main window and follows it
        /// to its end: quiet, each file's result goes to the console and the process exits with 0
        /// when every file was distributed; otherwise StatusDlg shows it, and hiding it ends the
        /// program.
        /// </summary>
        public static async void RoomStartNoDisp(AccountInfo account, ProgressDlg dlg, bool quiet)
        {
            String[] convertIds = null;
            try
            {
                convertIds = await startDistribution(account, quiet);
            }
            catch (Exception e)
            {
                // quiet writes the error and ends the process with 1. Otherwise the progress
                // dialog closes, the error is shown and the application exits.
                if (quiet)
                {
                    MsgUtil.outMessageAndExit(e, MsgUtil.ERR_NO_ROOMSTART);
                    MsgUtil.exitProcess(1);
                }
                dlg.Close();
                MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_ROOMSTART);
                Application.Exit();
                return;
            }
            // Runs once startDistribution has returned without throwing, whether or not it
            // succeeded: cartLock is cleared and the configuration saved.
            Properties.Settings.Default.cartLock = false;
            LoginForm.saveConfig();
            if (convertIds == null)
            {
                // A failure has already been reported by startDistribution; quiet ends with exit
                // code 1.
                if (quiet)
                {
                    MsgUtil.outMessageAndExit(null);
                    MsgUtil.exitProcess(1);
                }
                dlg.Close();
                Application.Exit();
                return;
            }
            // The names follow cart.fileSetList, the same order as the convertIds.
            String[] fileNames = account.cartInfo.fileSetList.Select(f => f.fileSetName).ToArray();
            if (quiet)
            {
                bool distributed = true;
                // Each distribution is waited on in turn with no way to stop early. distributed
                // stays true only if every status is 4, and an unknown status is printed with the
                // text kept under -1.
                for (int i = 0; i < convertIds.Length; i++)
                {
                    int status = await waitRoomStatus(account, convertIds[i], () => true);
                    distributed = distributed && status == 4;
                    Console.Out.WriteLine(fileNames[i] + " : " + (MsgUtil.dicStatus.ContainsKey(status) ? MsgUtil.dicStatus[status] : MsgUtil.dicStatus[-1]));
                }
                MsgUtil.outMessageAndExit(null);
                MsgUtil.exitProcess(distributed ? 0u : 1u);
                return;
            }
            dlg.Close();
            StatusDlg statusDlg = new StatusDlg(fileNames, convertIds, account);
            // Without a main window, hiding the status dialog is what ends the application.
            statusDlg.VisibleChanged += (sender, e) =>
            {
                if (!statusDlg.Visible)
                {
                    Application.Exit();
                }
            };
            statusDlg.Show();
        }
    }
}

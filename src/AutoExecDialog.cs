/*
 * Runs the settings dialog for an automatic distribution job that watches one folder. Starting
 * checks that the folder and its success and error subfolders accept a file move, then asks the
 * owning Form1 to run a timer at the chosen interval. Form1 reports results back through
 * updateStatusLabel, which counts them, moves the listed source files into success or error, and
 * calls changeMode, which enables or disables the controls for each state. Cancelling posts a
 * roomCancel request, and two-second timers later return the display to waiting or off. Folder,
 * interval and Office option persist as JSON in the autoExecInfo setting.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Net;
using DrareLio.Properties;
using Microsoft.Win32;

namespace DrareLio
{
    public class AutoExecDialog : Form
    {
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnShortCut;
        private System.Windows.Forms.CheckBox chkEnableOffice;
        private System.Windows.Forms.ComboBox pdInterval;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSelectPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTargetPath;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Label labelStatus;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Owning form; it runs the actual timer, so every start, stop and "is the timer on"
        /// question in this class is passed to it.
        /// </summary>
        private Form1 m_parent = null;
        private System.Drawing.Color m_orgFontColor = System.Drawing.SystemColors.ControlText;

        /// <summary>
        /// The five display states, 0 to 4. changeMode maps each one to a set of enabled controls,
        /// and getMode exposes the current one to callers.
        /// </summary>
        public static int MODE_OFF = 0;
        public static int MODE_WAITING = 1;
        public static int MODE_RUNNING = 2;
        public static int MODE_CANCELED = 3;
        public static int MODE_ERROR = 4;

        private AccountInfo m_account = null;
        /// <summary>
        /// Convert ids of the running job, supplied by setConvertIds. They are sent in the cancel
        /// request and cleared once every result of the job has been counted.
        /// </summary>
        private String[] m_convertIds = null;
        private String srcpath = null;
        /// <summary>
        /// These hold the target folder's success and error subfolders. startExec sets them, and
        /// moveFileToSuccess and moveFileToError combine paths with them, so a start must come
        /// before any move.
        /// </summary>
        private String successfolder = null;
        private String errorfolder = null;
        private bool m_enableOfficeFile = false;
        /// <summary>
        /// True only while loadSettings fills the controls, so the Office checkbox handler does not
        /// ask for confirmation during a restore.
        /// </summary>
        private bool bLoading = false;
        /// <summary>
        /// Tag of the current job, taken from the hash of the current UTC time. isRightJob compares
        /// incoming tags with it, and a cancel resets it to null.
        /// </summary>
        private String jobId=null;

        /// <summary>
        /// Index into the interval list built in initDialog; index 4 is the item whose value is
        /// "60".
        /// </summary>
        private static int DEFAULT_VAL_PDINTERVAL = 4;

        /// <summary>
        /// Results counted for the current job. success + error is compared with the total that the
        /// owner reports.
        /// </summary>
        private int success = 0;
        private int error = 0;

        private int mode = MODE_OFF; 

        /// <summary>
        /// Chosen by the constructor and read once the form is shown, to decide whether saved
        /// settings are restored.
        /// </summary>
        private bool needLoadSetting = false;
        /// <summary>
        /// Last autoStart flag read from settings, exposed through getSavedAutoStart.
        /// </summary>
        private bool savedAutoStart = false;
        private string psetName = null;


        /// <summary>
        /// Entries of the current job. Element [1] of each array is used as the full path of the
        /// source file to move after its result arrives.
        /// </summary>
        private List<string[]> m_fileIdList = null;

        /// <summary>
        /// Short timer that clears or stops the progress display two seconds after a job ends,
        /// fails or is cancelled. Each use replaces the field with a new instance.
        /// </summary>
        private System.Windows.Forms.Timer m_resetTimer = null;


        public AutoExecDialog(Form1 form1)
        {
            InitializeComponent();
            m_parent = form1;
            this.Owner = form1;

            success = 0;
            error = 0;

            needLoadSetting = false;
        }


        /// <summary>
        /// With loadSetting true, the Shown handler restores the saved settings after the controls
        /// are reset.
        /// </summary>
        public AutoExecDialog(Form1 form1,bool loadSetting)
        {
            InitializeComponent();
            m_parent = form1;
            this.Owner = form1;

            success = 0;
            error = 0;
            needLoadSetting = loadSetting;
        }

        /// <summary>
        /// initDialog resets every control to its defaults, so loadSettings has to run after it, or
        /// its restored values would be overwritten.
        /// </summary>
        private void AutoExecDialog_Shown(object sender, EventArgs e)
        {
            initDialog();
            if(needLoadSetting)
            {
                loadSettings();
            }
        }

        private void initDialog()
        {
            // Items are added only on the first show, so showing the dialog again does not list
            // the intervals twice.
            if (pdInterval.Items.Count<=0)
            {
                pdInterval.Items.Add(new ComboItem("1分", "1"));
                pdInterval.Items.Add(new ComboItem("5分", "5"));
                pdInterval.Items.Add(new ComboItem("15分", "15"));
                pdInterval.Items.Add(new ComboItem("30分", "30"));
                pdInterval.Items.Add(new ComboItem("60分", "60"));
                pdInterval.Items.Add(new ComboItem("120分", "120"));
            }
            // The selection is reset to the default interval on every show. A restore in
            // loadSettings may change it afterwards.
            pdInterval.SelectedIndex = DEFAULT_VAL_PDINTERVAL;
            pdInterval.Enabled = true;

            labelProgress.Text = MsgUtil.STR_STATUS_OFF;
            mode = MODE_OFF;

            txtTargetPath.Enabled = true;
            txtTargetPath.Text = "";
            chkEnableOffice.Enabled = true;
            chkEnableOffice.Checked = false;

            btnSelectPath.Enabled = true;

        }

        /// <summary>
        /// Builds a new list that holds the same array entries, so later additions or removals on
        /// the caller's list do not affect it.
        /// </summary>
        public void setFileIdList(List<string[]> fileIdList)
        {
            m_fileIdList = new List<string[]>();
            m_fileIdList.AddRange(fileIdList);
        }

        private void btnSelectPath_Click(object sender, EventArgs e)
        {
            // OpenFileDialog is used to pick a folder. With CheckFileExists off, the placeholder
            // name can be accepted inside any folder, and GetDirectoryName of the returned path
            // gives that folder.
            var dialog = new OpenFileDialog();

            dialog.FileName = "(Select Folder)";
            dialog.Filter = "Folder|.";
            dialog.CheckFileExists = false;

            using (dialog)
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtTargetPath.Text=Path.GetDirectoryName(dialog.FileName);
                }
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            bool autoStart = false;
            // Any non-null sender counts as an auto start. That covers a real click and
            // loadSettings passing btnStart. loadSettings passes null when only the running
            // display and the timer should be restored.
            if (sender != null) autoStart = true; 

            startExec(autoStart);
        }

        /// <summary>
        /// The same button both starts and cancels. After checking the folder, this cancels if a
        /// job is waiting or running, and otherwise switches to waiting and starts the timer.
        /// </summary>
        public void startExec(bool autoStart)
        {

            String targetPath = txtTargetPath.Text;
            if (LoginForm.isEmpty(targetPath))
            {
                MessageBox.Show(MsgUtil.MSG_ERR_SELECT_FOLDER);
                txtTargetPath.Focus();
                return;
            }

            if (!Directory.Exists(targetPath))
            {
                MessageBox.Show(MsgUtil.MSG_ERR_INVALID_FOLDER);
                txtTargetPath.Focus();
                return;
            }

            srcpath = targetPath;
            successfolder = Path.Combine(targetPath, "success");
            errorfolder = Path.Combine(targetPath, "error");
            // Both subfolders must accept a file created in the target folder and moved into them.
            // Either failure stops the start.
            if ((!checkFolderAccess(targetPath,successfolder))
               ||(!checkFolderAccess(targetPath, errorfolder)))
            {
                MessageBox.Show(MsgUtil.MSG_ERR_INVALID_FOLDER);
                txtTargetPath.Focus();
                return;
            }

            // A press while waiting or running acts as Cancel. It posts the cancel request with
            // the stored account and ids.
            if ((mode == MODE_WAITING) || (mode == MODE_RUNNING))
            {
                //タイマー停止
                //Let room cancel timer stop the auto execution timer
                requestCancel(m_account, m_convertIds);
            }
            else
            {
                //起動
                //実行状態
                updateStatusLabel(0, 0,-1);

                // updateStatusLabel(0, 0, -1) has just switched to waiting mode. These lines set
                // the same caption and colour again.
                btnStart.Text = MsgUtil.STR_CAPTION_CANCEL;
                btnStart.ForeColor = System.Drawing.Color.Red;


                // Only an auto start gives the job a tag and asks the owner to run RoomStartTest
                // on the folder with this dialog.
                if (autoStart)
                {
                    jobId = Convert.ToString(DateTime.UtcNow.GetHashCode());

                    m_parent.RoomStartTest(targetPath, this);
                }

                string intervalStr = null;
                // The selected item's value string, "60" by default, is parsed to a number. A
                // non-numeric value leaves -1, and the method returns before the owner's timer is
                // started.
                ComboItem ci = (ComboItem)pdInterval.SelectedItem;
                intervalStr = ci.GetValue();
                int interval = -1;
                try
                {
                    interval = Convert.ToInt32(intervalStr);
                }
                catch (Exception)
                {

                }

                if (interval < 0)
                {
                    return;
                }

                m_parent.startAutoPublishTimer(targetPath,interval);
            }
        }

        /// <summary>
        /// Returns true only if a temporary file can be created in path, moved into destpath and
        /// deleted there, which creates destpath first if needed. The local srcpath here is
        /// separate from the field of the same name.
        /// </summary>
        private bool checkFolderAccess(String path,String destpath)
        {
            // The name uses the hash of the current UTC time, for example "test123456.txt", so it
            // is unlikely to clash with a file already in the folder.
            String tmpfilename = "test" + Convert.ToString(DateTime.UtcNow.GetHashCode()) + ".txt";
            String srcpath = Path.Combine(path, tmpfilename);
            String destination = Path.Combine(destpath, tmpfilename);

            try
            {

                if (!Directory.Exists(destpath))
                {
                    //空フォルダは場合によって削除されてしまうので、都度作る
                    Directory.CreateDirectory(destpath);
                }

                using (FileStream fs = File.Create(srcpath))
                {

                }
                // The move followed by the delete checks the same create, move and delete steps
                // that the later result handling needs.
                File.Move(srcpath, destination);
                File.Delete(destination);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The finally block runs after both the true and the false path and removes any
                // leftover test file in either folder. A failure here is ignored, so cleanup
                // cannot change the result.
                if (File.Exists(srcpath))
                {
                    try
                    {
                        File.Delete(srcpath);
                    }
                    catch (Exception)
                    {

                    }
                }
                if (File.Exists(destination))
                {
                    try
                    {
                        File.Delete(destination);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The dialog closes only when no timer is running or the user confirms. Mode is set to
            // off first, so the saved status is 0.
            if (alertAndAbortTimer())
            {
                mode = MODE_OFF;
                saveDialogSettings();
                m_parent.setNeedAutoExecDialog(false);
                this.Close();
            }
            
        }

        /// <summary>
        /// Returns false if the user declines to stop a running timer. Otherwise it posts a cancel
        /// when convert ids exist, stops the owner's timer and puts the start button back to Start.
        /// </summary>
        private bool alertAndAbortTimer()
        {
            if (m_parent.isTimerEnabled())
            {
                if (!MessageBox.Show(this, MsgUtil.MSG_CONFIRM_CANCEL_CLOSE, MsgUtil.STR_CAPTION_ABORT, MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    return false;
                }

                if (m_convertIds != null)
                {
                    requestCancel(m_account, m_convertIds);
                }
            }

            m_parent.stopAutoExecTimer();

            btnStart.Enabled = true;
            btnStart.Text = MsgUtil.STR_CAPTION_START;
            btnStart.ForeColor = m_orgFontColor;

            return true;
        }

        /// <summary>
        /// Status codes used here: total 0 with status 0 means waiting; 5 means a file was just
        /// received; a negative total means failure; 4 counts a success and moves to success; -1
        /// counts an error and moves to error; -2 counts an error without moving anything.
        /// </summary>
        public void updateStatusLabel(int total, int status,int index)
        {

            //Check if it is waiting
            if ((total == 0) && (status == 0))
            {
                changeMode(MODE_WAITING);
                labelProgress.Text = MsgUtil.STR_STATUS_ON_WAITING;
            }
            else if (status == 5)  //5 means it is right after received a file
            {
                changeMode(MODE_WAITING);
                if (total > 0)
                {
                    labelProgress.Text = String.Format(MsgUtil.STR_FMT_UPLOADING_PROGRESS, total);
                }
                else
                {
                    labelProgress.Text = MsgUtil.STR_FMT_UPLOADING;
                }
            }
            else if (total < 0)
            {
                // After a failure the display shows the error state. clearProgress then resets it
                // to waiting or off two seconds later.
                changeMode(MODE_ERROR);
                labelProgress.Text = MsgUtil.MSG_ERR_DISTRIBUTE_NOTE;
                m_resetTimer = new System.Windows.Forms.Timer();
                m_resetTimer.Tick += new EventHandler(clearProgress);
                m_resetTimer.Interval = 2000; //ms
                m_resetTimer.Start();
            }
            else
            {
                changeMode(MODE_RUNNING);

                // An index below zero applies the result to every entry of the job. Otherwise only
                // the entry at that index is moved, and only if it exists.
                List<string[]> tmpFileIdList = m_fileIdList;
                if (status == 4)
                {
                    success++;
                    if (index < 0)
                    {
                        for (int i = 0; i < tmpFileIdList.Count; i++)
                        {
                            string[] aItem = tmpFileIdList[i];
                            moveFileToSuccess(aItem[1]);
                        }
                    }
                    else
                    {
                        if ((tmpFileIdList != null) && (tmpFileIdList.Count > index))
                        {
                            string[] aItem = tmpFileIdList[index];
                            moveFileToSuccess(aItem[1]);
                        }
                    }

                }
                else if (status == -1)
                {
                    error++;
                    if (index < 0)
                    {
                        for (int i = 0; i < tmpFileIdList.Count; i++)
                        {
                            string[] aItem = tmpFileIdList[i];
                            moveFileToError(aItem[1]);
                        }
                    }
                    else
                    {
                        if ((tmpFileIdList != null) && (tmpFileIdList.Count > index))
                        {
                            string[] aItem = tmpFileIdList[index];
                            moveFileToError(aItem[1]);
                        }
                    }
                }
                else if (status == -2)
                {
                    // Counts the error but moves no file.
                    error++;
                }

                // Shows results handled so far against the total, for example 2 of 5.
                labelProgress.Text = String.Format(MsgUtil.STR_FMT_PROGRESS, success + error, total);
                

                // The job ends once every expected result has arrived. For example, with total 3,
                // the third call that increments success or error makes 3 <= 3, starts the reset
                // timer and clears the convert ids.
                if (total <= (success + error))
                {
                    m_resetTimer = new System.Windows.Forms.Timer();
                    m_resetTimer.Tick += new EventHandler(clearProgress);
                    m_resetTimer.Interval = 2000; //ms
                    m_resetTimer.Start();
                    setConvertIds(null);
                }
            }
        }

        /// <summary>
        /// Tick handler of the reset timer. It zeroes the counters, disables and drops the timer so
        /// it fires only once, and goes back to waiting if the owner's timer is still on, or to off
        /// if it is not.
        /// </summary>
        protected void clearProgress(object sender,EventArgs e)
        {
            success = 0;
            error = 0;
            if (m_resetTimer != null)
            {
                m_resetTimer.Enabled = false;
                m_resetTimer = null;
            }

            if (isTimerOn())
            {
                changeMode(AutoExecDialog.MODE_WAITING);
            }
            else
            {
                changeMode(AutoExecDialog.MODE_OFF);
            }
        }

        /**
         * 停止メソッド
         */
        protected void stopTimer(object sender, EventArgs e)
        {
            success = 0;
            error = 0;
            changeMode(AutoExecDialog.MODE_OFF);
            m_parent.stopAutoExecTimer();
            if (m_resetTimer != null)
            {
                m_resetTimer.Enabled = false;
                m_resetTimer.Stop();
                m_resetTimer = null;
            }

            m_parent.setJobRunning(false);
        }

        /// <summary>
        /// async void, so callers go on as soon as the first await is reached. The canceled state
        /// is set first, which disables the start button while the request is in flight.
        /// </summary>
        private async void requestCancel(AccountInfo account, String[] convertIds)
        {
            changeMode(AutoExecDialog.MODE_CANCELED);


            // Without an account or ids there is nothing to post. The display still goes through
            // the canceled state and the timed stop below.
            if ((account == null) || (convertIds == null) || (convertIds.Length == 0))
            {
            }
            else
            {
                // Stops the owner's timer before the request, so no new run starts while the
                // cancel is posted.
                m_parent.stopAutoExecTimer();

                List<KeyValuePair<String, String>> postData = null;
                try {
                    postData = new List<KeyValuePair<String, String>>();
                    postData.Add(new KeyValuePair<String, String>("command", "roomCancel"));
                    postData.Add(new KeyValuePair<String, String>("convertIdList", JsonConvert.SerializeObject(convertIds)));

                    HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, account);

                    if (httpResult.StatusCode == HttpStatusCode.OK)
                    {
                        var response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                        AccountInfo res = JsonConvert.DeserializeObject<AccountInfo>(response);
                        if(res == null)
                        {

                        }
                    }
                } catch(Exception e)
                {
                    // A failed request is logged and shown to the user. The cancel display and the
                    // stop below still run.
                    MsgUtil.printStackTrace(e, MsgUtil.MSG_FAILED_TO_ROOM_CANCEL);
                    MessageBox.Show(MsgUtil.MSG_FAILED_TO_ROOM_CANCEL);
                }
            }


            labelProgress.Text = MsgUtil.STR_STATUS_CANCELED;
            success = 0;
            error = 0;

            // Stops any pending reset timer before the field is replaced, so its tick cannot fire
            // after the cancel.
            if (m_resetTimer != null)
            {
                m_resetTimer.Stop();
            }

            m_resetTimer = new System.Windows.Forms.Timer();
            m_resetTimer.Tick += new EventHandler(stopTimer);
            m_resetTimer.Interval = 2000; //ms
            m_resetTimer.Start();

            m_parent.setJobRunning(false);
            // Clearing the tag makes isRightJob return false for results that arrive late from the
            // cancelled job.
            jobId=null;
        }

        internal void setConvertIds(String[] ids)
        {
            this.m_convertIds= ids;
        }

        internal void setAccountInfo(AccountInfo account)
        {
            m_account = account;
        }

        /// <summary>
        /// Sets the mode and the controls that belong to it. Running leaves labelProgress
        /// unchanged, because updateStatusLabel writes the progress text right after this call.
        /// </summary>
        private void changeMode(int _mode)
        {
            mode = _mode;

            if (mode == MODE_OFF)
            {
                txtTargetPath.Enabled = true;
                btnSelectPath.Enabled = true;
                btnShortCut.Enabled = true;
                pdInterval.Enabled = true;
                chkEnableOffice.Enabled = true;

                labelProgress.Text = MsgUtil.STR_STATUS_OFF;

                btnStart.Text = MsgUtil.STR_CAPTION_START;
                btnStart.ForeColor = m_orgFontColor;
                btnStart.Enabled = true;

            }
            else if (mode == MODE_WAITING)
            {
                txtTargetPath.Enabled = false;
                btnSelectPath.Enabled = false;
                btnShortCut.Enabled = false;
                pdInterval.Enabled = false;
                chkEnableOffice.Enabled = false;

                labelProgress.Text = MsgUtil.STR_STATUS_ON_WAITING;

                btnStart.Text = MsgUtil.STR_CAPTION_CANCEL;
                btnStart.ForeColor = System.Drawing.Color.Red;
                btnStart.Enabled = true;
            }
            else if (mode == MODE_RUNNING)
            {
                txtTargetPath.Enabled = false;
                btnSelectPath.Enabled = false;
                btnShortCut.Enabled = false;
                pdInterval.Enabled = false;
                chkEnableOffice.Enabled = false;

                btnStart.Text = MsgUtil.STR_CAPTION_CANCEL;
                btnStart.ForeColor = System.Drawing.Color.Red;
                btnStart.Enabled = true;
            }
            else if (mode == MODE_CANCELED)
            {
                txtTargetPath.Enabled = false;
                btnSelectPath.Enabled = false;
                btnShortCut.Enabled = false;
                pdInterval.Enabled = false;
                chkEnableOffice.Enabled = false;

                labelProgress.Text = MsgUtil.STR_STATUS_CANCELED;

                btnStart.Text = MsgUtil.STR_CAPTION_CANCEL;
                btnStart.ForeColor = m_orgFontColor;
                // While canceled, the start button stays disabled until stopTimer switches the
                // dialog to off.
                btnStart.Enabled = false;
            }
            else if (mode == MODE_ERROR)
            {
                txtTargetPath.Enabled = true;
                btnSelectPath.Enabled = true;
                btnShortCut.Enabled = true;
                pdInterval.Enabled = true;
                chkEnableOffice.Enabled = true;
                labelProgress.Text = MsgUtil.STR_STATUS_ERROR;

                btnStart.Text = MsgUtil.STR_CAPTION_START;
                btnStart.ForeColor = m_orgFontColor;
                btnStart.Enabled = true;
            }
        }

        public bool isTimerOn()
        {
            return m_parent.isTimerEnabled();
        }




        /// <summary>
        /// Moves a finished source file into the success subfolder. If the move fails or throws,
        /// the path goes to the owner's ignore list.
        /// </summary>
        public void moveFileToSuccess(String fullpath)
        {
            bool moved = false;
            try
            {
                string orgpath = fullpath;
                string filename = Path.GetFileName(fullpath);
                string newpath = Path.Combine(successfolder, filename);
                moved=safeMoveFile(orgpath, newpath);
            }
            catch (Exception)
            {

            }
            if (!moved)
            {
                m_parent.addToIgnoreFiles(fullpath);
            }
        }

        /// <summary>
        /// Same as moveFileToSuccess, but the target is the error subfolder.
        /// </summary>
        public void moveFileToError(String fullpath)
        {
            bool moved = false;
            try
            {
                string orgpath = fullpath;
                string filename = Path.GetFileName(fullpath);
                string newpath = Path.Combine(errorfolder, filename);
                moved = safeMoveFile(orgpath, newpath);
            }
            catch (Exception)
            {

            }
            if (!moved)
            {
                m_parent.addToIgnoreFiles(fullpath);
            }
        }

        //Move a file, numbering the new name if it is already taken
        public static bool safeMoveFile(String orgpath, String newpath)
        {
            try
            {
                string filename = Path.GetFileName(orgpath);
                string ext = Path.GetExtension(filename);
                string tmpnewpath = newpath;
                int i = 1;
                while (File.Exists(tmpnewpath))
                {
                    // The extension is replaced by a numbered one until a free name is found. For
                    // example, if success\a.pdf exists, the file becomes success\a(1).pdf, or
                    // a(2).pdf if that also exists.
                    tmpnewpath = newpath.Replace(ext, "(" + (i++) + ")" + ext);
                }
                File.Move(orgpath, tmpnewpath);

            }
            catch (Exception ex)
            {
                string msg = "Failed to move " + orgpath + " to " + newpath;
                MsgUtil.printStackTrace(ex, msg);
                return false;
            }

            return true;
        }

        private void chkEnableOffice_CheckedChanged(object sender, EventArgs e)
        {
            // Turning the option on by hand asks for confirmation, and a No unchecks it again.
            // During loadSettings, and when turning it off, the flag simply follows the checkbox.
            if (!bLoading && chkEnableOffice.Checked)
            {
                if (!MessageBox.Show(this, MsgUtil.MSG_CONFIRM_ENABLE_OFFICE, MsgUtil.STR_CAPTION_CONFIRM, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation).Equals(DialogResult.Yes))
                {
                    chkEnableOffice.Checked = false;
                    m_enableOfficeFile = false;
                }
                else
                {
                    m_enableOfficeFile = true;
                }
            }
            else
            {
                m_enableOfficeFile = chkEnableOffice.Checked;
            }
        }

        public Boolean IfHandleOffice()
        {
            return m_enableOfficeFile;
        }

        /// <summary>
        /// Stores path, interval value, Office flag and status as JSON. Status is 1 while waiting
        /// or running, otherwise 0. autoStart is always written as false here.
        /// </summary>
        private void saveDialogSettings()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["status"] = (mode == MODE_WAITING || mode == MODE_RUNNING) ? 1 : 0;
            parameters["path"] = txtTargetPath.Text;
            ComboItem ci = (ComboItem)pdInterval.SelectedItem;
            parameters["interval"] = ci.GetValue();
            parameters["enableOffice"] = chkEnableOffice.Checked;
            parameters["autoStart"] = false;
            DrareLio.Properties.Settings.Default.autoExecInfo = JsonConvert.SerializeObject(parameters);
            LoginForm.saveConfig();

        }

        internal static void clearDialogSettings()
        {
            DrareLio.Properties.Settings.Default.autoExecInfo = null;
            LoginForm.saveConfig();
        }

        /// <summary>
        /// Turns parameter values into the same JSON layout used by saveDialogSettings, but only
        /// when autoTargetPath is present. The path is unescaped, as getOptionParams escapes it.
        /// autoInterval must be present. Unreadable Office or autoStart values fall back to false,
        /// and a true autoStart also saves status 1.
        /// </summary>
        public static void saveParamSettings(Dictionary<string, object> paramDic)
        {
            if (paramDic.ContainsKey("autoTargetPath"))
            {
                bool autoEnableOffice = false;
                try
                {
                    autoEnableOffice = Convert.ToBoolean((string)paramDic["autoEnableOffice"]);
                }
                catch
                {

                }
                String autoInterval = (String)paramDic["autoInterval"];
                bool autoStart = false;
                {
                    try
                    {
                        autoStart = Convert.ToBoolean((string)paramDic["autoStart"]);
                    }
                    catch
                    {

                    }
                }


                Dictionary<String, Object> parameters = new Dictionary<string, object>();
                parameters["status"] = autoStart ? 1 : 0; ;
                parameters["path"] = Uri.UnescapeDataString((string)paramDic["autoTargetPath"]);
                parameters["interval"] = autoInterval;
                parameters["enableOffice"] = autoEnableOffice;
                parameters["autoStart"] = autoStart;
                if (paramDic.ContainsKey("pset"))
                {
                    parameters["pset"] = paramDic["pset"];
                }

                DrareLio.Properties.Settings.Default.autoExecInfo = JsonConvert.SerializeObject(parameters);
                LoginForm.saveConfig();
            }

        }

        /// <summary>
        /// Reads the JSON back into the controls. A null setting or null JSON leaves everything
        /// unchanged.
        /// </summary>
        private void loadSettings()
        {
            string autoExecInfo = DrareLio.Properties.Settings.Default.autoExecInfo;
            if (autoExecInfo != null)
            {
                bLoading = true;
                Dictionary<string, object> obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(autoExecInfo);
                if (obj == null)
                {
                    bLoading = false;
                    return;
                }

                Int16 status = 0;
                if (obj.ContainsKey("status"))
                {
                    // Json.NET returns JSON numbers in an object dictionary as long, so Convert is
                    // used here rather than a cast.
                    status = Convert.ToInt16(obj["status"]);
                }
                if (obj.ContainsKey("path"))
                {
                    txtTargetPath.Text = (string)obj["path"];
                }
                if (obj.ContainsKey("interval"))
                {
                    // The saved value is matched against each item's value. If none matches, the
                    // default index 4 is used.
                    string val = (string)obj["interval"];
                    int index = DEFAULT_VAL_PDINTERVAL;
                    for (int i = 0; i < pdInterval.Items.Count; i++)
                    {
                        if (((ComboItem)pdInterval.Items[i]).GetValue() == val)
                        {
                            index = i;
                            break;
                        }
                    }
                    pdInterval.SelectedIndex = index;
                }
                if (obj.ContainsKey("enableOffice"))
                {
                    // JSON booleans come back boxed as bool, so a direct cast works. A false value
                    // leaves the checkbox as initDialog set it.
                    Boolean enableOffice = (Boolean)obj["enableOffice"];
                    if (enableOffice)
                    {
                        chkEnableOffice.Checked = true;
                    }
                }
                if (obj.ContainsKey("autoStart"))
                {
                    savedAutoStart = (Boolean)obj["autoStart"];
                }
                // A restore while the run is waiting or running keeps it going; a start here
                // would cancel it.
                if (status > 0 && mode != MODE_WAITING && mode != MODE_RUNNING)
                {
                    // A saved autoStart passes btnStart as sender, which starts a tagged job
                    // through RoomStartTest. Otherwise a null sender restores only the waiting
                    // display and the timer.
                    if (savedAutoStart)
                    {
                        btnStart_Click(btnStart, null);
                    }else
                    {
                        //UI only
                        btnStart_Click(null, null);
                    }

                }
                if (obj.ContainsKey("pset"))
                {
                    psetName= (string)obj["pset"];
                }
                bLoading = false;
            }
        }

        /// <summary>
        /// Resize is raised before SizeChanged, so m_prevState still holds the state before this
        /// change. Minimising saves the settings and also minimises the owner, and restoring
        /// reloads them.
        /// </summary>
        private void AutoExecDialog_Resize(object sender, EventArgs e)
        {
            if ((m_prevState == FormWindowState.Normal) && (this.WindowState == FormWindowState.Minimized))
            {
                saveDialogSettings();
                m_parent.WindowState=FormWindowState.Minimized;
            }else if ((m_prevState == FormWindowState.Minimized) && (this.WindowState == FormWindowState.Normal))
            {
                loadSettings();
            }
        }

        private FormWindowState m_prevState = FormWindowState.Normal;
        private void AutoExecDialog_SizeChanged(object sender, EventArgs e)
        {
            m_prevState = this.WindowState;
        }

        public int getMode()
        {
            return mode;
        }

        /// <summary>
        /// Closing while minimised skips the prompt. Otherwise a confirmed close restores the
        /// owner's files and clears its I/O error list, and a declined close is cancelled.
        /// </summary>
        private void AutoExecDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                if (alertAndAbortTimer())
                {
                    needLoadSetting = false;
                    m_parent.restoreFiles();
                    m_parent.clearIoErrorFiles();
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        public String getSuccessFolder()
        {
            return successfolder;
        }

        public String getErrorFolder()
        {
            return errorfolder;
        }

        /// <summary>
        /// Replaces the current job tag and returns it.
        /// </summary>
        public String setJobId(String tag)
        {
            jobId = tag;
            return jobId;
        }

        /// <summary>
        /// True only when both tags are set and equal, so a cancelled or untagged job matches
        /// nothing.
        /// </summary>
        public bool isRightJob(String tag)
        {
            if ((tag == null)||(jobId==null))
            {
                return false;
            }
            return (tag.Equals(jobId));
        }
        /// <summary>
        /// Builds switch strings such as "/at &lt;escaped path&gt;", "/ao True" and "/ai 60". The
        /// path is escaped, so spaces or slashes in it stay within one value.
        /// </summary>
        internal String[] getOptionParams()
        {
            List<String> paramList = new List<string>();

            string encpath = Uri.EscapeDataString(txtTargetPath.Text);
            string param="/at "+ encpath;
            paramList.Add(param);

            bool enableOffice = chkEnableOffice.Checked;
            param = "/ao " + Convert.ToString(enableOffice);
            paramList.Add(param);

            ComboItem ci = (ComboItem)pdInterval.SelectedItem;
            string intervalStr = ci.GetValue();
            param = "/ai " + intervalStr;
            paramList.Add(param);

            return paramList.ToArray();
        }

        /// <summary>
        /// Checks the folder the same way as startExec, without the subfolder test, then opens the
        /// naming dialog without blocking this one.
        /// </summary>
        private void btnShortCut_Click(object sender, EventArgs e)
        {
            String targetPath = txtTargetPath.Text;
            if (LoginForm.isEmpty(targetPath))
            {
                MessageBox.Show(MsgUtil.MSG_ERR_SELECT_FOLDER);
                txtTargetPath.Focus();
                return;
            }

            if (!Directory.Exists(targetPath))
            {
                MessageBox.Show(MsgUtil.MSG_ERR_INVALID_FOLDER);
                txtTargetPath.Focus();
                return;
            }

            SettingNameDialog dlg = new SettingNameDialog(m_parent,this);
            dlg.Show();
        }

        public bool getSavedAutoStart()
        {
            return savedAutoStart;
        }

        public String getPsetName()
        {
            return psetName;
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
        /// Creates the controls and subscribes the click, checkbox, Shown, FormClosing, Resize and
        /// SizeChanged handlers that the methods above rely on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoExecDialog));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnShortCut = new System.Windows.Forms.Button();
            this.chkEnableOffice = new System.Windows.Forms.CheckBox();
            this.pdInterval = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSelectPath = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTargetPath = new System.Windows.Forms.TextBox();
            this.labelProgress = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.btnClose.Location = new System.Drawing.Point(315, 264);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(104, 29);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnStart
            // 
            this.btnStart.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStart.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.btnStart.Location = new System.Drawing.Point(183, 264);
            this.btnStart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(104, 29);
            this.btnStart.TabIndex = 6;
            this.btnStart.Text = "開始";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnShortCut);
            this.groupBox1.Controls.Add(this.chkEnableOffice);
            this.groupBox1.Controls.Add(this.pdInterval);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnSelectPath);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtTargetPath);
            this.groupBox1.Location = new System.Drawing.Point(16, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(572, 194);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            // 
            // btnShortCut
            // 
            this.btnShortCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShortCut.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnShortCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShortCut.Font = new System.Drawing.Font("Meiryo UI", 9F);
            this.btnShortCut.Location = new System.Drawing.Point(365, 162);
            this.btnShortCut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnShortCut.Name = "btnShortCut";
            this.btnShortCut.Size = new System.Drawing.Size(205, 29);
            this.btnShortCut.TabIndex = 19;
            this.btnShortCut.Text = "自動配布のショートカットを作成する";
            this.btnShortCut.UseVisualStyleBackColor = true;
            this.btnShortCut.Click += new System.EventHandler(this.btnShortCut_Click);
            // 
            // chkEnableOffice
            // 
            this.chkEnableOffice.AutoSize = true;
            this.chkEnableOffice.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.chkEnableOffice.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.chkEnableOffice.Location = new System.Drawing.Point(93, 71);
            this.chkEnableOffice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkEnableOffice.Name = "chkEnableOffice";
            this.chkEnableOffice.Size = new System.Drawing.Size(325, 19);
            this.chkEnableOffice.TabIndex = 18;
            this.chkEnableOffice.Text = "テキスト/Word/Excel/PowerPoint形式のデータも対象にする";
            this.chkEnableOffice.UseVisualStyleBackColor = true;
            this.chkEnableOffice.CheckedChanged += new System.EventHandler(this.chkEnableOffice_CheckedChanged);
            // 
            // pdInterval
            // 
            this.pdInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pdInterval.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pdInterval.FormattingEnabled = true;
            this.pdInterval.Location = new System.Drawing.Point(93, 130);
            this.pdInterval.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pdInterval.Name = "pdInterval";
            this.pdInterval.Size = new System.Drawing.Size(140, 23);
            this.pdInterval.TabIndex = 15;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 15);
            this.label2.TabIndex = 14;
            this.label2.Text = "実行間隔";
            // 
            // btnSelectPath
            // 
            this.btnSelectPath.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnSelectPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectPath.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSelectPath.Location = new System.Drawing.Point(451, 26);
            this.btnSelectPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSelectPath.Name = "btnSelectPath";
            this.btnSelectPath.Size = new System.Drawing.Size(106, 29);
            this.btnSelectPath.TabIndex = 13;
            this.btnSelectPath.Text = "フォルダ選択";
            this.btnSelectPath.UseVisualStyleBackColor = true;
            this.btnSelectPath.Click += new System.EventHandler(this.btnSelectPath_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(9, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 15);
            this.label1.TabIndex = 12;
            this.label1.Text = "対象フォルダ";
            // 
            // txtTargetPath
            // 
            this.txtTargetPath.Location = new System.Drawing.Point(93, 29);
            this.txtTargetPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTargetPath.Name = "txtTargetPath";
            this.txtTargetPath.Size = new System.Drawing.Size(346, 23);
            this.txtTargetPath.TabIndex = 11;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(110, 218);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(78, 15);
            this.labelProgress.TabIndex = 19;
            this.labelProgress.Text = "自動配布OFF";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(29, 218);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(52, 15);
            this.labelStatus.TabIndex = 18;
            this.labelStatus.Text = "ステータス";
            // 
            // AutoExecDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 307);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "AutoExecDialog";
            this.Text = "自動配布の設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoExecDialog_FormClosing);
            this.Shown += new System.EventHandler(this.AutoExecDialog_Shown);
            this.SizeChanged += new System.EventHandler(this.AutoExecDialog_SizeChanged);
            this.Resize += new System.EventHandler(this.AutoExecDialog_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrareLio
{
    /// <summary>
    /// The main window. Its surface is declared here so that the program builds; the members
    /// throw until the main window is written.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1(AccountInfo account)
        {
            throw new NotImplementedException();
        }

        public AccountInfo getAccount()
        {
            throw new NotImplementedException();
        }

        public void hasTitleParam(bool hasTitle)
        {
            throw new NotImplementedException();
        }

        public void hasFileParams(bool hasFiles)
        {
            throw new NotImplementedException();
        }

        public void setInvalidDrives(List<DriveInfo> invalidDrives)
        {
            throw new NotImplementedException();
        }

        public void setExpireDate(String expireDate)
        {
            throw new NotImplementedException();
        }

        public void setNeedAutoExecDialog(bool need)
        {
            throw new NotImplementedException();
        }

        public void setParamDic(Dictionary<String, Object> paramDic)
        {
            throw new NotImplementedException();
        }

        public Task setParams(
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
            throw new NotImplementedException();
        }

        public GroupBox getGroupBox1()
        {
            throw new NotImplementedException();
        }

        public Panel getDriveScrollPanel()
        {
            throw new NotImplementedException();
        }

        public Control getTitleView()
        {
            throw new NotImplementedException();
        }

        public Panel getPanel2()
        {
            throw new NotImplementedException();
        }

        public int getDrivePanelHeight()
        {
            throw new NotImplementedException();
        }

        public int getScrollBarWidth()
        {
            throw new NotImplementedException();
        }

        public bool isUserListMaxSize()
        {
            throw new NotImplementedException();
        }

        public void initDriveView(bool redraw)
        {
            throw new NotImplementedException();
        }

        public void btnRemoveDrive_Click(object sender, EventArgs e)
        {
            throw new NotImplementedException();
        }

        public Task<bool> setSelectDrive(String driveId, List<String> tagList)
        {
            throw new NotImplementedException();
        }

        public Task<bool> setSelectTeam(String driveId, List<String> tagList)
        {
            throw new NotImplementedException();
        }

        public void saveCommandSettings(String useVoiceRecorder, String presenterAutoRecStr, String useSendCommand)
        {
            throw new NotImplementedException();
        }

        public void showLoginDialog()
        {
            throw new NotImplementedException();
        }

        public void deleteUserOne(String id)
        {
            throw new NotImplementedException();
        }

        public String[] getOptionParams()
        {
            throw new NotImplementedException();
        }

        public bool isTimerEnabled()
        {
            throw new NotImplementedException();
        }

        public void stopAutoExecTimer()
        {
            throw new NotImplementedException();
        }

        public void startAutoPublishTimer(String path, int minutes)
        {
            throw new NotImplementedException();
        }

        public void setJobRunning(bool running)
        {
            throw new NotImplementedException();
        }

        public void RoomStartTest(String path, AutoExecDialog dialog)
        {
            throw new NotImplementedException();
        }

        public void addToIgnoreFiles(String path)
        {
            throw new NotImplementedException();
        }

        public void restoreFiles()
        {
            throw new NotImplementedException();
        }

        public void clearIoErrorFiles()
        {
            throw new NotImplementedException();
        }

        public static Task<Dictionary<String, Object>> getParams(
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
            throw new NotImplementedException();
        }

        public static bool checkServerVersion(AccountInfo account)
        {
            throw new NotImplementedException();
        }

        public static void RoomStartNoDisp(AccountInfo account, ProgressDlg dlg, bool quiet)
        {
            throw new NotImplementedException();
        }

        public static String getPrivateDriveName(AccountInfo account)
        {
            throw new NotImplementedException();
        }
    }
}

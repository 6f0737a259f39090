/*
 * Covers the runs that need no user at the keyboard. These are the auto-exec dialog that sends a
 * watched folder's PDFs, the round trip of a parameter set through getOptionParams and ParamUtil,
 * and Form1.getParams with RoomStartNoDisp used without a main window. Each test logs in to the
 * fixture's server. Files are placed in a fresh folder from newFolder, so files left by earlier
 * runs never count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace DrareLio.Tests
{
    public class AutoExecTests : IClassFixture<ServerFixture>
    {
        public AutoExecTests(ServerFixture fixture)
        {
        }

        /// <summary>
        /// Takes the credentials as arguments because these tests log in as two different users.
        /// </summary>
        private static Task<AccountInfo> login(string loginName, string password)
        {
            return LoginForm.InnerLoginAsync("school7", loginName, password, null, null, "device-1", MsgUtil.LOGIN_TYPE_PASSWORD);
        }

        private static string newFolder()
        {
            // The "N" format gives 32 hex digits with no dashes, so each call yields a new folder
            // name.
            string dir = Path.Combine(Path.GetTempPath(), "drarelio-auto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void theWatchedFolderSendsItsPdfsIntoSuccess()
        {
            string folder = newFolder();
            File.WriteAllText(Path.Combine(folder, "a.pdf"), "%PDF-1.4\n");
            File.WriteAllText(Path.Combine(folder, "b.pdf"), "%PDF-1.4\n");
            // Only the two PDFs should be sent. The text file is expected to stay in the folder
            // (checked after Ui.Run returns).
            File.WriteAllText(Path.Combine(folder, "c.txt"), "text");
            Ui.Run(async ui =>
            {
                Form1 form = new Form1(await login("tanaka", "Tanaka#2026"));
                await form.setSelectDrive("td-all", null);
                // As LoginForm does for a parameter set with /at.
                Dictionary<string, object> paramDic = new Dictionary<string, object>
                {
                    ["autoTargetPath"] = Uri.EscapeDataString(folder),
                    ["autoInterval"] = "60",
                    ["autoEnableOffice"] = "False",
                    ["autoStart"] = "True"
                };
                // The settings are saved and also handed to the form before Show, so the auto-exec
                // dialog opens with them when the form appears. autoTargetPath is URL-escaped, as
                // these settings keep the path.
                AutoExecDialog.saveParamSettings(paramDic);
                form.setNeedAutoExecDialog(true);
                form.setParamDic(paramDic);
                form.Show();

                // Waits until both PDFs have been moved into the success subfolder that the run
                // creates.
                await Ui.until(() => Task.FromResult(Directory.Exists(Path.Combine(folder, "success")) &&
                    Directory.GetFiles(Path.Combine(folder, "success")).Length == 2));
                // The timer is still on after the first pass, so the folder keeps being watched
                // every autoInterval seconds.
                Assert.True(form.isTimerEnabled());
                // Minimizing and restoring the dialog keeps the run going. Mono raises the size
                // events of a state change late or not at all, so the test raises them as Windows does.
                AutoExecDialog dialog = Application.OpenForms.OfType<AutoExecDialog>().Single();
                // OnSizeChanged is protected on Form, so it is reached through reflection with
                // NonPublic | Instance.
                MethodInfo sizeChanged = typeof(Form).GetMethod("OnSizeChanged", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (FormWindowState state in new[] { FormWindowState.Minimized, FormWindowState.Normal })
                {
                    dialog.WindowState = state;
                    // The new state is awaited before the event is raised, so the handler sees the
                    // state it would see on Windows.
                    await Ui.until(() => Task.FromResult(dialog.WindowState == state));
                    sizeChanged.Invoke(dialog, new object[] { EventArgs.Empty });
                }
                Assert.True(form.isTimerEnabled());
                Assert.Contains(dialog.getMode(), new[] { AutoExecDialog.MODE_WAITING, AutoExecDialog.MODE_RUNNING });
                // Stopping the timer and hiding the form ends the run before the folder is checked
                // after Ui.Run.
                form.stopAutoExecTimer();
                form.Hide();
            });
            Assert.Equal(new[] { "c.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            // GetFiles would throw if the error folder were missing, so this also checks that the
            // run created it, and that it stays empty.
            Assert.Empty(Directory.GetFiles(Path.Combine(folder, "error")));
        }

        [Fact]
        public void theShortcutOptionsGiveTheSameCart()
        {
            Ui.Run(async ui =>
            {
                Form1 form = new Form1(await login("yamada", "Yamada#2026"));
                // The arguments follow the order that the ParamUtil keys below show: title,
                // driveName, driveId, tagList, filepath, saveType, openDate, sharePassword and so
                // on. The title and the password contain spaces, and the second drive gets an
                // empty tag list, to test the round trip on these values.
                await form.setParams("週次 会議", null, new List<string> { "s-71", "p-u701" }, new List<List<string>> { new List<string> { "国語", "第2回" }, new List<string>() }, null,
                    "4", "2030/01/02 03:04", "pa ss", "1", "2", new List<string> { "u703" }, true, "2030/02/03 04:05", "true", "SPEAKER", "ALL", MsgUtil.VAL_PAGETYPE_FREE);
                // The options are joined with spaces, so the spaces inside values must survive the
                // save, load and split for the comparison at the end to hold.
                string options = string.Join(" ", form.getOptionParams());

                ParamUtil.saveParamSet("週次", options);
                Dictionary<string, object> dic = new Dictionary<string, object>();
                ParamUtil.loadParamSet("週次", dic);
                // A second window on a fresh login, so nothing is shared with the first form
                // except what came through the saved set.
                Form1 again = new Form1(await login("yamada", "Yamada#2026"));
                await again.setParams(ParamUtil.getString(dic, "title"), ParamUtil.getStringList(dic, "driveName"), ParamUtil.getStringList(dic, "driveId"),
                    ParamUtil.getStringArrayList(dic, "tagList"), ParamUtil.getStringList(dic, "filepath"), ParamUtil.getString(dic, "saveType"),
                    ParamUtil.getString(dic, "openDate"), ParamUtil.getString(dic, "sharePassword"), ParamUtil.getString(dic, "permitGuest"),
                    ParamUtil.getString(dic, "roomType"), ParamUtil.getStringList(dic, "userList"), ParamUtil.getBoolean(dic, "multiNote", false),
                    ParamUtil.getString(dic, "expireDate"), ParamUtil.getString(dic, "presenterAutoRecStr"), ParamUtil.getString(dic, "useVoiceRecorder"),
                    ParamUtil.getString(dic, "useSend"), ParamUtil.getString(dic, "pageDate"));

                string[] expected = form.getOptionParams();
                Assert.Equal(expected, again.getOptionParams());
                CartInfo cart = again.getAccount().cartInfo;
                Assert.Equal("週次 会議", cart.title);
                Assert.Equal(new List<string> { "国語", "第2回" }, cart.driveInfoList[0].tagList);
                // The empty tag list of the second drive comes back as null rather than as an
                // empty list.
                Assert.Null(cart.driveInfoList[1].tagList);
                // The text "2030/01/02 03:04" is stored in a converted form, so the two carts are
                // compared on the stored value.
                Assert.Equal(form.getAccount().cartInfo.openDate, cart.openDate);
                Assert.Equal("pa ss", cart.secureRoomPassword);
                Assert.Contains(cart.userList, u => u.userId == "u703");
            });
        }

        [Fact]
        public async Task theUnattendedRunRefusesTooManyFiles()
        {
            AccountInfo account = await login("yamada", "Yamada#2026");
            string pdf = Path.Combine(newFolder(), "a.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n");
            // FILE_MAX_COUNT + 1 copies of one path. The count alone is too many, whatever the
            // files hold.
            Dictionary<string, object> map = await Form1.getParams(account, "t", null, new List<string> { "s-71" }, null,
                Enumerable.Repeat(pdf, LoginForm.FILE_MAX_COUNT + 1).ToList(), null, null, null, null, null, null, false, null, null, null, null, null, true);
            // The refusal comes back as an errorKey in the map, and no fileList is built.
            Assert.Equal(LoginForm.ERR_KEY_FILE_MAX_COUNT, map["errorKey"]);
            Assert.False(map.ContainsKey("fileList"));
        }

        [Fact]
        public void theUnattendedRunDistributesAPdf()
        {
            string pdf = Path.Combine(newFolder(), "議事録.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n");
            Ui.Run(async ui =>
            {
                AccountInfo account = await login("yamada", "Yamada#2026");
                // The server's version must pass this check before the unattended start.
                Assert.True(Form1.checkServerVersion(account));
                Dictionary<string, object> map = await Form1.getParams(account, "議事録", null, new List<string> { "td-11" }, new List<List<string>> { new List<string> { "宿題" } },
                    new List<string> { pdf }, null, null, null, null, null, null, false, null, null, null, null, null, false);
                // As LoginForm turns the file list into the cart's file sets.
                List<string[]> fileList = (List<string[]>)map["fileList"];
                // Each fileList entry is a string array: [0] file id, [1] file name, [2] the path
                // whose file name names the file set.
                account.cartInfo.fileSetList = fileList.Select(items =>
                {
                    FileSetInfo fileSet = new FileSetInfo() { fileSetName = Path.GetFileName(items[2]) };
                    fileSet.fileList.Add(new FileInfo() { fileId = items[0], fileName = items[1] });
                    return fileSet;
                }).ToList();

                Form1.RoomStartNoDisp(account, new ProgressDlg(), false);
                // Waits for a StatusDlg that shows both the file name and the text of
                // dicStatus[4]. Code 4 is the status that Form1Tests waits for on the well-formed
                // PDF.
                await Ui.until(() => Task.FromResult(Application.OpenForms.OfType<StatusDlg>().Any(dlg =>
                    labels(dlg).Contains("議事録.pdf") && labels(dlg).Contains(MsgUtil.dicStatus[4]))));
            });
        }

        private static List<string> labels(Control control)
        {
            // Walks the control tree depth first and collects the text of every Label, including
            // those nested in panels.
            List<string> texts = new List<string>();
            foreach (Control child in control.Controls)
            {
                if (child is Label)
                {
                    texts.Add(child.Text);
                }
                texts.AddRange(labels(child));
            }
            return texts;
        }
    }
}

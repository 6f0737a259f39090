/*
 * Tests how the main window builds its cart. Destinations are added with setSelectDrive and
 * removed with their close label, and a folder with no children list is opened. The tests also
 * check the layout of the destination rows, the users a shared drive adds, and the files that
 * addFiles refuses. The rest covers what distribute rejects or converts and how setParams finds
 * drives by name or by id. The Ui harness records each message shown in ui.Messages and answers
 * questions with ui.Answer, so the asserts read the messages in the order they appeared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;

namespace DrareLio.Tests
{
    public class Form1Tests : IClassFixture<ServerFixture>
    {
        public Form1Tests(ServerFixture fixture)
        {
        }

        private static async Task<Form1> openMainWindow(string coid, string loginName, string password)
        {
            AccountInfo account = await LoginForm.InnerLoginAsync(coid, loginName, password, null, null, "device-1", MsgUtil.LOGIN_TYPE_PASSWORD);
            return new Form1(account);
        }

        private static List<DrivePanel> rows(Form1 form)
        {
            // Rows are the DrivePanel children of the scroll panel. The asserts expect them in the
            // same order as the cart's driveInfoList.
            return form.getDriveScrollPanel().Controls.OfType<DrivePanel>().ToList();
        }

        private static string tempFile(string name, string text)
        {
            // All files share one temp folder, and a file of the same name is overwritten on each
            // call.
            string dir = Path.Combine(Path.GetTempPath(), "drarelio-tests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void aDestinationIsAddedAndRemovedByItsCloseLabel()
        {
            Ui.Run(async ui =>
            {
                Form1 form = await openMainWindow("office6", "sato", "Sato#2026");
                // An unknown drive id gives false and leaves the cart unchanged.
                Assert.False(await form.setSelectDrive("no-such-drive", null));
                Assert.True(await form.setSelectDrive("p-u601", null));
                // The tags become the folder list of the second row.
                Assert.True(await form.setSelectDrive("s-61", new List<string> { "2026年度", "上期" }));

                Assert.Equal(new[] { "p-u601", "s-61" }, form.getAccount().cartInfo.driveInfoList.Select(d => d.driveId));
                Assert.Equal(MsgUtil.DRIVE_NAME_PRIVATEDRIVE, form.getAccount().cartInfo.driveInfoList[0].driveName);
                Assert.Equal(new List<string> { "2026年度", "上期" }, rows(form)[1].getFolderList());
                // The shared drive asked whether to add its users; the answer was no.
                Assert.Equal(new[] { string.Format(MsgUtil.FMT_MSG_QUESTION_ADD_DRIVEUSERS, MsgUtil.DRIVE_NAME_DRIVE) }, ui.Messages);

                Label close = rows(form)[0].getRemoveButton();
                // The close label itself is passed as the sender, which is how the handler finds
                // the row to remove.
                form.btnRemoveDrive_Click(close, EventArgs.Empty);
                Assert.Equal(new[] { "s-61" }, form.getAccount().cartInfo.driveInfoList.Select(d => d.driveId));
                // The drive has to leave both the cart and the panel.
                Assert.Equal(new[] { "s-61" }, rows(form).Select(r => r.getDriveId()));
            });
        }

        [Fact]
        public void aFolderWithNoSubfoldersOpensEmpty()
        {
            // The server may send no children list for a folder with no subfolders.
            FolderListInfo reply = JsonConvert.DeserializeObject<FolderListInfo>("{\"result\":true,\"folderList\":[{\"folderName\":\"数学\",\"tag\":[\"数学\"],\"children\":null}]}");
            List<FolderInfo> opened = new List<FolderInfo>();
            // A matching folder whose children are null must give no folders rather than throw.
            SelectDrive.getNextFolders(new[] { "数学" }, reply.folderList, opened);
            Assert.Empty(opened);
        }

        [Fact]
        public void threeDestinationRowsShowWholeAndAFourthScrolls()
        {
            Ui.Run(async ui =>
            {
                Form1 form = await openMainWindow("school7", "yamada", "Yamada#2026");
                Panel list = form.getDriveScrollPanel();
                // DisplayRectangle is the group box's inner area, below its caption. The list
                // panel must end inside it.
                Rectangle box = form.getGroupBox1().DisplayRectangle;
                await form.setSelectDrive("s-71", new List<string> { "国語", "第1回" });
                await form.setSelectDrive("p-u701", null);
                await form.setSelectDrive("td-11", new List<string> { "宿題" });
                // Every one of the three rows ends within the visible height of the list.
                Assert.All(rows(form), r => Assert.True(r.Bottom <= list.Height));
                Assert.True(list.Bottom <= box.Bottom);

                await form.setSelectDrive("td-all", null);
                // The fourth row ends below the visible height, so it has to be scrolled to, while
                // the panel itself still fits in the box.
                Assert.True(rows(form)[3].Bottom > list.Height);
                Assert.True(list.Bottom <= box.Bottom);
            });
        }

        [Fact]
        public void theUsersOfASharedDriveAreAddedAndOneIsRemoved()
        {
            Ui.Run(async ui =>
            {
                // Answering yes to the question about adding the drive's users makes their users
                // join the cart.
                ui.Answer = DialogResult.Yes;
                Form1 form = await openMainWindow("school7", "suzuki", "Suzuki#2026");
                Assert.True(await form.setSelectDrive("s-71", null));
                // The users of s-71, in the order the cart keeps them.
                Assert.Equal(new[] { "u701", "u702" }, form.getAccount().cartInfo.userList.Select(u => u.userId));

                form.deleteUserOne("u701");
                Assert.Equal(new[] { "u702" }, form.getAccount().cartInfo.userList.Select(u => u.userId));
            });
        }

        [Fact]
        public void filesPastTheLimitsAreRefused()
        {
            Ui.Run(async ui =>
            {
                Form1 form = await openMainWindow("office6", "sato", "Sato#2026");
                string pdf = tempFile("limit.pdf", "%PDF-1.4");
                // The count message is filled with the limit and the count given, for example
                // FILE_MAX_COUNT and FILE_MAX_COUNT + 1.
                form.addFiles(Enumerable.Repeat(pdf, LoginForm.FILE_MAX_COUNT + 1).ToArray());

                string large = tempFile("large.pdf", "%PDF-1.4");
                using (FileStream stream = new FileStream(large, FileMode.Open))
                {
                    // SetLength grows the file to one byte over the limit without writing data.
                    // The using block closes the stream before addFiles opens the file.
                    stream.SetLength(LoginForm.FILE_MAX_SIZE + 1);
                }
                string exe = tempFile("tool.exe", "MZ");
                // Each file fails a different check: its size, its type, or not being there. The
                // messages come in that order, and the size message is shown without formatting.
                form.addFiles(new[] { large, exe, pdf + ".missing" });

                Assert.Equal(new[]
                {
                    string.Format(MsgUtil.MSG_FMT_FILE_MAX_COUNT, LoginForm.FILE_MAX_COUNT, LoginForm.FILE_MAX_COUNT + 1),
                    MsgUtil.MSG_FMT_FILE_MAX_SIZE,
                    string.Format(MsgUtil.FMT_MSG_UNSUPPORTED_FILEFORMAT, "tool.exe"),
                    string.Format(MsgUtil.FMT_MSG_FILE_NOT_FOUND, pdf + ".missing")
                }, ui.Messages);

                // Without a data file there is nothing to distribute.
                await form.setSelectDrive("p-u601", null);
                // None of the files was taken, so distribute refuses even with a destination.
                Assert.Null(await form.distribute());
                Assert.Equal(MsgUtil.MSG_ERR_SELECT_DATA_FILE, ui.Messages.Last());
            });
        }

        [Fact]
        public void aPdfIsDistributedAndATextRenamedPdfFails()
        {
            Ui.Run(async ui =>
            {
                Form1 form = await openMainWindow("school7", "yamada", "Yamada#2026");
                form.addFiles(new[] { tempFile("配布資料.pdf", "%PDF-1.4\n%%EOF\n"), tempFile("memo.pdf", "not a pdf") });
                // With files but no destination, the missing folder is the first thing reported.
                Assert.Null(await form.distribute());
                Assert.Equal(MsgUtil.MSG_ERR_SELECT_DISTRIBUTE_FOLDER, ui.Messages.Last());

                await form.setSelectDrive("td-11", new List<string> { "宿題" });
                // The "/" in this title gets it rejected. The same title without it is accepted
                // below.
                await form.setParams("第1回 / 国語", null, null, null, null, null, null, null, null, null, null, false, null, null, null, null, null);
                Assert.Null(await form.distribute());
                Assert.Equal(MsgUtil.MSG_ERR_INVALID_TITLE, ui.Messages.Last());

                await form.setParams("第1回 国語", null, null, null, null, null, null, null, null, null, null, false, null, null, null, null, null);
                // One convert id per file: the real PDF first, then the text file named .pdf.
                string[] convertIds = await form.distribute();
                Assert.Equal(2, convertIds.Length);
                AccountInfo account = form.getAccount();
                // Polls the server's status for each id until the well-formed PDF reaches 4 and
                // the text file reaches -1.
                await Ui.until(async () => await StatusDlg.getRoomStatus(account, convertIds[0], null) == 4);
                await Ui.until(async () => await StatusDlg.getRoomStatus(account, convertIds[1], null) == -1);
            });
        }

        [Fact]
        public void setParamsTakesADriveByNameOrByIdWithTags()
        {
            Ui.Run(async ui =>
            {
                Form1 form = await openMainWindow("office6", "sato", "Sato#2026");
                // Drives are given here by name, and MsgUtil.DRIVE_NAME_PRIVATEDRIVE stands for
                // the user's private drive. openDate comes back as epoch milliseconds. Converted
                // to local time, "+1 09:00" is expected to land on a Monday at 09:00.
                await form.setParams("定例会", new List<string> { "営業資料", MsgUtil.DRIVE_NAME_PRIVATEDRIVE }, null, null, null,
                    "4", "+1 09:00", "pass", null, null, new List<string> { "u602" }, true, "+7 18:00", null, null, null, MsgUtil.VAL_PAGETYPE_FREE);
                CartInfo cart = form.getAccount().cartInfo;
                Assert.Equal(new[] { "s-61", "p-u601" }, cart.driveInfoList.Select(d => d.driveId));
                Assert.Equal("定例会", cart.title);
                Assert.Equal("4", cart.saveType);
                Assert.Equal("1", cart.coordinateMode);
                Assert.Equal(MsgUtil.VAL_PAGETYPE_FREE, cart.pageDate);
                Assert.Contains(cart.userList, u => u.userId == "u602");
                DateTime open = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToInt64(cart.openDate)).ToLocalTime();
                Assert.Equal(DayOfWeek.Monday, open.DayOfWeek);
                Assert.Equal(9, open.Hour);

                // cart was read before this call and still shows its effect, so setParams changes
                // the same CartInfo. Passing driveId replaces the drive list with just s-61.
                await form.setParams(null, null, new List<string> { "s-61" }, new List<List<string>> { new List<string> { "2026年度" } }, null,
                    null, null, null, null, null, null, false, null, null, null, null, null);
                DriveInfo drive = Assert.Single(cart.driveInfoList);
                // The drive's name is looked up from its id.
                Assert.Equal("営業資料", drive.driveName);
                Assert.Equal(new List<string> { "2026年度" }, drive.tagList);
                Assert.Equal(new List<string> { "2026年度" }, Assert.Single(rows(form)).getFolderList());
            });
        }
    }
}

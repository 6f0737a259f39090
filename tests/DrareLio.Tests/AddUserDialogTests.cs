/*
 * Checks the user picker that fills the distribution cart, against the server that ServerFixture
 * starts for the class. The first test loads the school's users, narrows them by group and then by
 * attribute tag, ticks the rest into the Form1 cart, drops one, distributes a PDF and logs in
 * again to read the cart back from the server. The second test starts its own StubServer with 250
 * extra groups and points rootUri at it. It then drives the search boxes of the group and
 * attribute pickers, and its finally block restores rootUri and stops that server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DrareLio.Tests
{
    public class AddUserDialogTests : IClassFixture<ServerFixture>
    {
        public AddUserDialogTests(ServerFixture fixture)
        {
        }

        /// <summary>
        /// Password login with a fixed device id. The first test calls it a second time after
        /// distributing, so that the cart it checks is the one the server returns.
        /// </summary>
        private static Task<AccountInfo> login()
        {
            return LoginForm.InnerLoginAsync("school7", "yamada", "Yamada#2026", null, null, "device-1", MsgUtil.LOGIN_TYPE_PASSWORD);
        }

        private static List<Control> rows(Form picker)
        {
            // Both pickers keep their rows in a control named groupListTable, found at any depth.
            // Find(...)[0] throws if the picker has no such control.
            return picker.Controls.Find("groupListTable", true)[0].Controls.Cast<Control>().ToList();
        }

        private static void type(Form picker, string text)
        {
            // Only the search box text is set. The picker reacts on its own, so callers poll with
            // Ui.until instead of reading the rows at once.
            picker.Controls.Find("textSearchGroup", true)[0].Text = text;
        }

        private static string[] listed(AddUserDialog dialog)
        {
            // Ids come in the order getTargetList returns them, so each Assert.Equal checks the
            // order as well as the members.
            return dialog.getTargetList().Select(u => u.getUserId()).ToArray();
        }

        [Fact]
        public void theTickedUsersGoWithTheDistribution()
        {
            Ui.Run(async ui =>
            {
                Form1 form = new Form1(await login());
                AddUserDialog dialog = new AddUserDialog(form);
                Assert.True(await dialog.loadUsers());
                Assert.Equal(new[] { "u701", "u702", "u703" }, listed(dialog));

                // The school's group takes in the classes below it.
                dialog.setTargetGroup("g72");
                Assert.Equal(new[] { "u702" }, listed(dialog));
                // g70 is the top-level group (panel_g70 in the second test), so choosing it lists
                // all three users again.
                dialog.setTargetGroup("g70");
                Assert.Equal(new[] { "u701", "u702", "u703" }, listed(dialog));
                // A null group clears the group filter before the attribute filter is tried. The
                // tag list then holds the two attributes in this order.
                dialog.setTargetGroup(null);
                Assert.Equal(new[] { "教員", "生徒" }, dialog.getGroupTagList());
                dialog.setTargetAttribute("生徒");
                // Only u702 and u703 carry the 生徒 tag, so u701 drops out.
                Assert.Equal(new[] { "u702", "u703" }, listed(dialog));

                foreach (UserData user in dialog.getTargetList())
                {
                    user.setCheck(true);
                }
                // The handler is called directly with a null sender and null args, as the test
                // does not need the click.
                dialog.buttonOK_Click(null, null);
                // The owner stays in the cart with the two ticked users.
                Assert.Equal(new[] { "u701", "u702", "u703" }, form.getAccount().cartInfo.userList.Select(u => u.userId));

                // u702 is removed from the cart before distributing, so the server's copy should
                // keep only the owner u701 and u703.
                form.deleteUserOne("u702");
                string pdf = Path.Combine(Path.GetTempPath(), "users-test.pdf");
                // A bare PDF header is enough for addFiles to take the file.
                File.WriteAllText(pdf, "%PDF-1.4\n");
                form.addFiles(new[] { pdf });
                await form.setSelectDrive("p-u701", null);
                await form.setParams("権限テスト", null, null, null, null, null, null, null, null, null, null, false, null, null, null, null, null);
                // distribute returns null when it refuses, so a non-null result means the
                // distribution went out.
                Assert.NotNull(await form.distribute());

                // The server keeps the cart that came with the distribution.
                AccountInfo next = await login();
                Assert.Equal(new[] { "u701", "u703" }, next.cartInfo.userList.Select(u => u.userId));
            });
        }

        [Fact]
        public void thePickersFollowTheSearchTextAndShowGroupsPastTheFirst200()
        {
            // A school whose staff group holds 250 groups, so that a second top-level group comes
            // after the first 200 groups of the list.
            JObject seed = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json")));
            // The groups of the first company in the seed.json copied next to the test assembly.
            JArray groups = (JArray)seed["companies"][0]["groups"];
            // Adds ids g80 through g8249 under g71. With these in front of it, g79 sits past the
            // 200th entry of the list.
            for (int i = 0; i < 250; i++)
            {
                groups.Add(new JObject { ["groupId"] = "g8" + i, ["groupName"] = "教員" + i, ["parentId"] = "g71" });
            }
            groups.Add(new JObject { ["groupId"] = "g79", ["groupName"] = "事務局", ["parentId"] = null });
            // Binding to port 0 makes the system pick a free loopback port. The probe is stopped
            // so that the StubServer can take the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            StubServer.Server server = new StubServer.Server(port, seed.ToString(), Path.GetTempPath());
            server.Start();
            // The old rootUri is kept so the finally block can point the settings back at the
            // fixture's server for the other tests.
            string rootUri = Properties.Settings.Default.rootUri;
            Properties.Settings.Default.rootUri = server.BaseUrl;
            try
            {
                Ui.Run(async ui =>
                {
                    AddUserDialog dialog = new AddUserDialog(new Form1(await login()));
                    Assert.True(await dialog.loadUsers());

                    GroupListDialog groupPicker = new GroupListDialog(dialog);
                    type(groupPicker, "事務局");
                    await Ui.until(() => Task.FromResult(rows(groupPicker).Count == 1));
                    // Assert.Single fails unless exactly one row is left and returns it, so the
                    // test can later check that it was disposed.
                    Control office = Assert.Single(rows(groupPicker));
                    Assert.Equal("panel_g79", office.Name);
                    // Cleared right after the search was applied, the list shows every top-level
                    // group again, and the old rows are disposed.
                    type(groupPicker, "");
                    // Two rows: the top-level groups g70 and g79. The 250 groups under g71 are not
                    // top-level.
                    await Ui.until(() => Task.FromResult(rows(groupPicker).Count == 2));
                    Assert.Equal(new[] { "panel_g70", "panel_g79" }, rows(groupPicker).Select(r => r.Name));
                    Assert.True(office.IsDisposed);

                    AttrListDialog attrPicker = new AttrListDialog(dialog);
                    // "生" matches only one of the two attribute tags, so one row is expected.
                    type(attrPicker, "生");
                    await Ui.until(() => Task.FromResult(rows(attrPicker).Count == 1));
                    Control pupils = rows(attrPicker)[0];
                    type(attrPicker, "");
                    await Ui.until(() => Task.FromResult(rows(attrPicker).Count == 2));
                    Assert.True(pupils.IsDisposed);
                });
            }
            finally
            {
                // Restored even when an assertion fails, since rootUri is a saved setting shared
                // by every test.
                Properties.Settings.Default.rootUri = rootUri;
                server.Stop();
            }
        }
    }
}

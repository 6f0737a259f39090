using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace DrareLio.Tests
{
    public class AddUserDialogTests : IClassFixture<ServerFixture>
    {
        public AddUserDialogTests(ServerFixture fixture)
        {
        }

        private static Task<AccountInfo> login()
        {
            return LoginForm.InnerLoginAsync("school7", "yamada", "Yamada#2026", null, null, "device-1", MsgUtil.LOGIN_TYPE_PASSWORD);
        }

        private static string[] listed(AddUserDialog dialog)
        {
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
                dialog.setTargetGroup("g70");
                Assert.Equal(new[] { "u701", "u702", "u703" }, listed(dialog));
                dialog.setTargetGroup(null);
                Assert.Equal(new[] { "教員", "生徒" }, dialog.getGroupTagList());
                dialog.setTargetAttribute("生徒");
                Assert.Equal(new[] { "u702", "u703" }, listed(dialog));

                foreach (UserData user in dialog.getTargetList())
                {
                    user.setCheck(true);
                }
                dialog.buttonOK_Click(null, null);
                // The owner stays in the cart with the two ticked users.
                Assert.Equal(new[] { "u701", "u702", "u703" }, form.getAccount().cartInfo.userList.Select(u => u.userId));

                form.deleteUserOne("u702");
                string pdf = Path.Combine(Path.GetTempPath(), "users-test.pdf");
                File.WriteAllText(pdf, "%PDF-1.4\n");
                form.addFiles(new[] { pdf });
                await form.setSelectDrive("p-u701", null);
                await form.setParams("権限テスト", null, null, null, null, null, null, null, null, null, null, false, null, null, null, null, null);
                Assert.NotNull(await form.distribute());

                // The server keeps the cart that came with the distribution.
                AccountInfo next = await login();
                Assert.Equal(new[] { "u701", "u703" }, next.cartInfo.userList.Select(u => u.userId));
            });
        }
    }
}

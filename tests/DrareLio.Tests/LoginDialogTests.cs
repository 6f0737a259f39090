/*
 * Tests the dialogs around login. They cover the reset mail, the password change and forced
 * change, and sign-in through another service with a one-use key. They also cover a password login
 * that opens a modeless main window, a start with parameters for an unknown company, switching
 * accounts, and saving proxy credentials. Several tests set Properties.Settings values back at the
 * end, because these settings persist across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;

namespace DrareLio.Tests
{
    public class LoginDialogTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Kept for MailDir, the folder where the fixture's server writes each mail it sends.
        /// </summary>
        private readonly ServerFixture m_fixture;

        public LoginDialogTests(ServerFixture fixture)
        {
            m_fixture = fixture;
        }

        private static Task<AccountInfo> login(string coid, string loginName, string password)
        {
            return LoginForm.InnerLoginAsync(coid, loginName, password, null, null, "device-1", MsgUtil.LOGIN_TYPE_PASSWORD);
        }

        /// <summary>The login form as the program opens it with no saved login.</summary>
        private static LoginForm loginForm()
        {
            // Cleared first, so a login saved by an earlier test does not fill in the form.
            LoginForm.clearLoginInfo();
            return new LoginForm(new Dictionary<string, object>());
        }

        private static void type(Form form, string name, string text)
        {
            // Sets the text of the named control, found at any depth of the form.
            form.Controls.Find(name, true)[0].Text = text;
        }

        [Fact]
        public void theResetMailIsWrittenForTheRegisteredAddressOnly()
        {
            Ui.Run(async ui =>
            {
                AccountInfo account = await login("school7", "tanaka", "Tanaka#2026");
                ResetPasswordForm form = new ResetPasswordForm(account, loginForm());
                // An empty address is refused with the input error.
                Assert.Equal(MsgUtil.MSG_ERR_INPUT_MAILADDRESS, await form.sendMail());

                type(form, "mailAddress", "someone@example.com");
                // An address the account does not have gets the server's error 240, and no mail
                // folder is made.
                Assert.Equal(MsgUtil.errorMessageMap["240"], await form.sendMail());
                Assert.False(Directory.Exists(m_fixture.MailDir));

                type(form, "mailAddress", "tanaka@school7.example");
                Assert.Equal(MsgUtil.MSG_SENDMAIL_SUCCESS, await form.sendMail());
                // Exactly one mail file, addressed to the registered address.
                string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(m_fixture.MailDir)));
                Assert.Contains("To: tanaka@school7.example", mail);
            });
        }

        [Fact]
        public void aChangedPasswordIsTheOneTheNextLoginNeeds()
        {
            Ui.Run(async ui =>
            {
                AccountInfo account = await login("office6", "ito", "Ito#2026");
                ChangePwdDialog dialog = new ChangePwdDialog(account, null);
                type(dialog, "passwd", "Ito#2026");
                type(dialog, "newPasswd", "Ito#27");
                type(dialog, "confirmPasswd", "Ito#27");
                // "Ito#27" is refused as too short. The confirm box is filled in first on the
                // retry, and both boxes match before changePassword runs.
                Assert.Equal(MsgUtil.MSG_ERR_PASSWORD_TOO_SHORT, await dialog.changePassword());
                type(dialog, "confirmPasswd", "Ito#2027-new");
                type(dialog, "newPasswd", "Ito#2027-new");
                Assert.Equal(MsgUtil.MSG_HANGE_PASSWORD_SUCCESS, await dialog.changePassword());

                // The old password now fails with error 201, and the new one logs in.
                Assert.Equal("201", (await login("office6", "ito", "Ito#2026")).errorCode);
                Assert.Equal("u602", (await login("office6", "ito", "Ito#2027-new")).userId);

                // A forced change cannot be put off.
                AccountInfo forced = await login("office6", "kato", "Kato#2026");
                // This account must change its password, and the dialog reports it as not yet
                // satisfied.
                Assert.True(new PasswordExpiredDiglog(forced, loginForm()).isUnsatisfied());
            });
        }

        [Fact]
        public void signingInWithAnotherService()
        {
            Ui.Run(async ui =>
            {
                LoginForm login = loginForm();
                SSOLoginDialog dialog = new SSOLoginDialog(login);
                type(dialog, "companyId", "office6");
                // This company has no sign-in service and gets error 271.
                Assert.Equal(MsgUtil.errorMessageMap["271"], await dialog.openSignIn());

                type(dialog, "companyId", "school7");
                // Null means the dialog found no error.
                Assert.Null(await dialog.openSignIn());
                // Reads the same provider info the dialog uses, to get the sign-in URL and the
                // service URL.
                IdpInfo idp = JsonConvert.DeserializeObject<IdpInfo>(await (await HttpUtil.getIdpInfoAsync("school7")).httpResponseMessage.Content.ReadAsStringAsync());
                // The stand-in sign-in page redirects with a key.
                HttpClient client = new HttpClient(new HttpClientHandler() { AllowAutoRedirect = false });
                HttpResponseMessage signIn = await client.PostAsync(idp.idpURL, new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["loginName"] = "suzuki",
                    ["password"] = "Suzuki#2026"
                }));
                Uri redirect = signIn.Headers.Location;
                Assert.StartsWith(idp.serviceServerURL, redirect.ToString());

                // Finishing from the redirect logs in, saves the login type and shows one main
                // window for the account.
                AccountInfo account = await dialog.redirected(redirect);
                Assert.Equal("u702", account.userId);
                Assert.Equal(MsgUtil.LOGIN_TYPE_SSO_AZ, Properties.Settings.Default.loginType);
                Form1 main = Assert.Single(Application.OpenForms.OfType<Form1>(), f => f.Visible);
                Assert.Same(account, main.getAccount());
                main.Hide();

                // The key is good for one login.
                AccountInfo again = await LoginForm.InnerLoginAsync("school7", null, null, null, null, "device-1", LoginForm.getServerUri(), redirect.Query.Substring(5), MsgUtil.LOGIN_TYPE_SSO_AZ);
                Assert.Equal("166", again.errorCode);
                // Set back so that later tests log in with a password.
                Properties.Settings.Default.loginType = MsgUtil.LOGIN_TYPE_PASSWORD;
            });
        }

        [Fact]
        public void aPasswordLoginOpensTheMainWindowModeless()
        {
            Ui.Run(async ui =>
            {
                LoginForm login = loginForm();
                login.Show();
                type(login, "companyId", "school7");
                type(login, "loginName", "tanaka");
                type(login, "passwd", "Tanaka#2026");
                ((Button)login.Controls.Find("btnLogin", true)[0]).PerformClick();
                await Ui.until(() => Task.FromResult(Application.OpenForms.OfType<Form1>().Any(f => f.Visible)));
                Form1 main = Application.OpenForms.OfType<Form1>().Single(f => f.Visible);
                // Under a modal main window, Mono gives a window opened after a message box no keys.
                Assert.False(main.Modal);
                Assert.False(login.Visible);
                // The saved password is kept encrypted, and the next start reads it back.
                Assert.NotEqual(MsgUtil.toBase64("Tanaka#2026"), Properties.Settings.Default.pwd);
                Assert.Equal("Tanaka#2026", LoginForm.loadLoginInfo()["passwd"]);
                main.Hide();
            });
        }

        [Fact]
        public void aStartWithParametersForAnUnknownCompanyOpensTheLoginForm()
        {
            Ui.Run(async ui =>
            {
                LoginForm.clearLoginInfo();
                LoginForm form = new LoginForm(new Dictionary<string, object>
                {
                    ["companyId"] = "no-such-company",
                    ["userId"] = "yamada",
                    ["password"] = "Yamada#2026",
                    ["driveId"] = new List<string> { "s-71" },
                    ["filepath"] = new List<string> { "a.pdf" }
                });
                // Waits until the form has built its controls, then checks that the company id was
                // put in the box.
                await Ui.until(() => Task.FromResult(form.Controls.Find("companyId", true).Length > 0));
                Assert.Equal("no-such-company", form.Controls.Find("companyId", true)[0].Text);
                // No message is shown, and the cart is not locked.
                Assert.Empty(ui.Messages);
                Assert.False(Properties.Settings.Default.cartLock);
            });
        }

        [Fact]
        public void changingTheAccountKeepsTheProgramRunningWithTheNewMainWindow()
        {
            Ui.Run(async ui =>
            {
                Form1 main = new Form1(await login("school7", "yamada", "Yamada#2026"));
                main.Show();
                AccountInfoDialog info = new AccountInfoDialog(main.getAccount(), main);
                info.Show(main);
                Button change = (Button)info.Controls.Find("btnChangeAccount", true)[0];
                // Posted, so that a login form shown modally does not hold up this test.
                info.BeginInvoke((Action)change.PerformClick);
                await Ui.until(() => Task.FromResult(Application.OpenForms.OfType<LoginForm>().Any(f => f.Visible)));
                LoginForm form = Application.OpenForms.OfType<LoginForm>().Single(f => f.Visible);
                type(form, "loginName", "suzuki");
                type(form, "passwd", "Suzuki#2026");
                ((Button)form.Controls.Find("btnLogin", true)[0]).PerformClick();
                // The login form hides once the new login has finished.
                await Ui.until(() => Task.FromResult(!form.Visible));
                // Application.Exit would have closed every form.
                Assert.False(main.IsDisposed);
                // The new main window belongs to the account that just logged in.
                Form1 next = Assert.Single(Application.OpenForms.OfType<Form1>(), f => f.Visible);
                Assert.Equal("u702", next.getAccount().userId);
                next.Hide();
            });
        }

        [Fact]
        public void theProxyCredentialsAreKeptAsHttpUtilReadsThem()
        {
            Ui.Run(ui =>
            {
                ProxyAuthSettingForm form = new ProxyAuthSettingForm(loginForm());
                type(form, "proxyUserName", "proxy-user");
                type(form, "proxyPassword", "秘密");
                // Called directly with null arguments, as the handler does not need them.
                form.btnSetting_Click(null, null);
                IDictionary<string, string> info = LoginForm.loadLoginInfo();
                Assert.Equal("proxy-user", info["proxyAccount"]);
                Assert.Equal("秘密", info["proxyPassword"]);
                // The proxy password is kept as the Base64 of its text, unlike the login password
                // above.
                Assert.Equal("秘密", MsgUtil.fromBase64(Properties.Settings.Default.proxyPassword));
                // Cleared so that later tests do not send proxy credentials.
                Properties.Settings.Default.proxyUserName = "";
                Properties.Settings.Default.proxyPassword = "";
                // Ui.Run takes a function returning a Task, so this synchronous body returns a
                // completed one.
                return Task.CompletedTask;
            });
        }
    }
}

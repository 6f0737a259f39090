/*
 * Tests logging in through LoginForm.InnerLoginAsync against the server that ServerFixture starts,
 * which every test in the class shares. The cases cover a password login and its failures, a later
 * start that logs in from the saved tokens, the drive check, and a new login when the session has
 * expired. Tests shorten the server's token and session lifetimes to zero to force expiry, so each
 * test must begin with these lifetimes reset.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;

namespace DrareLio.Tests
{
    public class LoginTests : IClassFixture<ServerFixture>
    {
        private readonly StubServer.Server m_server;

        public LoginTests(ServerFixture fixture)
        {
            m_server = fixture.Server;
            // xUnit builds a new instance for each test, so this constructor sets both lifetimes
            // back to one hour after any test that set them to zero.
            m_server.AccessTokenLifetime = TimeSpan.FromHours(1);
            m_server.SessionLifetime = TimeSpan.FromHours(1);
        }

        /// <summary>
        /// Fixes the device id and the password login type, so each test changes only the company,
        /// user, password and the two tokens.
        /// </summary>
        private static Task<AccountInfo> login(string coid, string loginName, string password, string accessToken, string refreshToken)
        {
            return LoginForm.InnerLoginAsync(coid, loginName, password, accessToken, refreshToken, "device-1", MsgUtil.LOGIN_TYPE_PASSWORD);
        }

        [Fact]
        public async Task loginWithPasswordAndAWrongOne()
        {
            AccountInfo account = await login("school7", "yamada", "Yamada#2026", null, null);
            Assert.Equal("u701", account.userId);
            Assert.True(account.isV7());
            Assert.Contains(account.driveList, d => d.driveId == "s-71");
            Assert.NotEmpty(account.getCookies());
            // The licence check has nothing to pass.
            Assert.False(account.enableSA || account.classRoom || account.hasLicense("NA"));

            // A wrong password still returns an AccountInfo, with no accountId and error code
            // "201". An unknown company returns null instead.
            AccountInfo wrong = await login("school7", "suzuki", "wrong", null, null);
            Assert.Null(wrong.accountId);
            Assert.Equal("201", wrong.errorCode);

            Assert.Null(await login("no-such-company", "yamada", "Yamada#2026", null, null));

            // A server that cannot be reached leaves the login lock free for the next login.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port, and stopping the listener at once leaves
            // the port closed, so the address has no server behind it.
            probe.Start();
            string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            // This overload also takes the server address explicitly, so only this call goes to
            // the closed port.
            await Assert.ThrowsAnyAsync<Exception>(() => LoginForm.InnerLoginAsync("school7", "yamada", "Yamada#2026", null, null, "device-1", closed, null, MsgUtil.LOGIN_TYPE_PASSWORD));
            Assert.False(Properties.Settings.Default.loginLock);
        }

        [Fact]
        public async Task theNextStartLogsInWithTheSavedRefreshToken()
        {
            // With a zero lifetime the access token expires as soon as it is issued, so the token
            // saved by this login is already invalid at the next login.
            m_server.AccessTokenLifetime = TimeSpan.Zero;
            AccountInfo first = await login("office6", "sato", "Sato#2026", null, null);
            Assert.NotNull(first.accountId);

            // The next start reads what the login saved: the access token is no longer valid
            // (165), so the refresh token logs in, with no password.
            IDictionary<string, string> saved = LoginForm.loadLoginInfo();
            Assert.Equal("sato", saved["loginName"]);
            AccountInfo next = await login(saved["companyId"], saved["loginName"], null, saved["accessToken"], saved["refreshToken"]);
            Assert.Equal("u601", next.userId);
            // A login with the refresh token issues a new refresh token, so the two must differ.
            Assert.NotEqual(first.refreshToken, next.refreshToken);

            // With both tokens invalid and no password, the login does not throw but returns error
            // code "166".
            AccountInfo refused = await login("office6", "sato", null, "stale", "stale");
            Assert.Equal("166", refused.errorCode);
        }

        [Fact]
        public async Task checkDriveInfoNamesTheFolderThatDoesNotExist()
        {
            AccountInfo account = await login("school7", "yamada", "Yamada#2026", null, null);
            List<DriveInfo> cart = new List<DriveInfo>
            {
                new DriveInfo { driveId = "s-71", driveName = "教材共有", tagList = new List<string> { "国語", "第1回" } },
                new DriveInfo { driveId = "td-11", driveName = "1年1組", tagList = new List<string> { "宿題", "第9回" } },
                new DriveInfo { driveId = "td-all", driveName = "全校" }
            };
            // The result holds only the drives that fail the check, with their tag lists kept.
            // Here "td-11" fails for this account, and the list with it removed gives null rather
            // than an empty list.
            List<DriveInfo> invalid = await LoginForm.checkDriveInfo(cart, account);
            DriveInfo missing = Assert.Single(invalid);
            Assert.Equal("td-11", missing.driveId);
            Assert.Equal(new List<string> { "宿題", "第9回" }, missing.tagList);

            cart.RemoveAt(1);
            Assert.Null(await LoginForm.checkDriveInfo(cart, account));
        }

        [Fact]
        public async Task anExpiredSessionLogsInAgain()
        {
            // The session from this login expires at once. The lifetime is restored before
            // postDataWithReLogin, so the session from its new login lasts.
            m_server.SessionLifetime = TimeSpan.Zero;
            AccountInfo account = await login("school7", "suzuki", "Suzuki#2026", null, null);
            m_server.SessionLifetime = TimeSpan.FromHours(1);

            List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("command", "getAccountInfo")
            };
            HttpResult result = await LoginForm.postDataWithReLogin(postData, account);
            Assert.Equal(HttpStatusCode.OK, result.StatusCode);
            IDictionary<string, object> reply = JsonConvert.DeserializeObject<IDictionary<string, object>>(await result.httpResponseMessage.Content.ReadAsStringAsync());
            Assert.Equal(true, reply["result"]);
            Assert.Equal("鈴木 一郎", reply["userName"]);

            // An upload after the session expired logs in again too.
            m_server.SessionLifetime = TimeSpan.Zero;
            account = await login("school7", "suzuki", "Suzuki#2026", null, null);
            m_server.SessionLifetime = TimeSpan.FromHours(1);
            result = await LoginForm.postMultiPartWithReLogin(System.Text.Encoding.ASCII.GetBytes("%PDF-1.4"), "a.pdf", account);
            IDictionary<string, string> upload = JsonConvert.DeserializeObject<IDictionary<string, string>>(await result.httpResponseMessage.Content.ReadAsStringAsync());
            // The upload reply is read as a string dictionary, so a JSON boolean arrives as
            // "True". ToLower accepts either spelling.
            Assert.Equal("true", upload["result"].ToLower());
        }
    }
}

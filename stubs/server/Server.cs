// Stand-in for the service's server, which cannot be had here. An HTTP server on 127.0.0.1 that
// answers what DrareLio sends, in the shapes DrareLio reads. It is seeded from a JSON file,
// keeps its state (sessions, tokens, uploaded files, carts, distributions) in memory and
// computes every reply from that state. No account it serves holds a licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServer
{
    public class Server
    {
        private const int LOCK_AFTER_FAILURES = 5;

        private readonly HttpListener m_listener = new HttpListener();
        private readonly JArray m_companies;
        private readonly object m_lock = new object();
        private readonly Dictionary<string, Session> m_sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, Token> m_accessTokens = new Dictionary<string, Token>();
        private readonly Dictionary<string, Token> m_refreshTokens = new Dictionary<string, Token>();
        private readonly Dictionary<string, int> m_failures = new Dictionary<string, int>();
        private readonly Dictionary<string, Upload> m_uploads = new Dictionary<string, Upload>();
        private readonly Dictionary<string, Room> m_rooms = new Dictionary<string, Room>();
        private readonly Dictionary<string, Token> m_signInKeys = new Dictionary<string, Token>();
        private readonly string m_mailDir;
        private int m_nextId = 1;

        public string BaseUrl { get; private set; }

        /// <summary>How long a session cookie stays valid.</summary>
        public TimeSpan SessionLifetime { get; set; } = TimeSpan.FromHours(1);

        /// <summary>How long an access token stays valid; a refresh token lasts 30 days.</summary>
        public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        /// mailDir is where the server "sends" mail: each mail is written there as a file.
        /// </summary>
        public Server(int port, string seedJson, string mailDir)
        {
            m_mailDir = mailDir;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            m_companies = (JArray)JObject.Parse(seedJson)["companies"];
            m_listener.Prefixes.Add(BaseUrl);
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(acceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        private void acceptLoop()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => handle(context));
            }
        }

        private void handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                JObject reply;
                lock (m_lock)
                {
                    if (path.EndsWith("/sso/signin"))
                    {
                        signIn(context);
                        return;
                    }
                    if (path.EndsWith("/mpsroot/RequestServlet"))
                    {
                        reply = rootRequest(context.Request.QueryString["coLoginId"]);
                    }
                    else if (path.EndsWith("/sso/idpinfo"))
                    {
                        reply = idpInfo(get(readForm(context.Request), "coLoginId"));
                    }
                    else if (path.EndsWith("/brasaroCloudWeb/Account/exec"))
                    {
                        reply = exec(readForm(context.Request), context);
                    }
                    else if (path.EndsWith("/brasaroCloudWeb/Account/uploadDirect"))
                    {
                        reply = upload(context.Request);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        return;
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        }

        private JObject rootRequest(string coLoginId)
        {
            JObject reply = new JObject();
            if (findCompany(coLoginId) != null)
            {
                reply["serverURL"] = BaseUrl;
            }
            return reply;
        }

        private JObject exec(Dictionary<string, string> form, HttpListenerContext context)
        {
            string command = get(form, "command");
            if (command == "loginNative")
            {
                return login(form, context.Response);
            }
            if (command == "getCompanyInfoDirect")
            {
                return companyInfo(get(form, "coLoginId"));
            }
            if (command == "sendResetPasswordMail")
            {
                return sendResetPasswordMail(get(form, "coLoginId"), get(form, "loginName"), get(form, "mailAddress"));
            }
            Session session = findSession(context.Request);
            if (session == null)
            {
                return new JObject { ["result"] = false, ["errorCode"] = 205 };
            }
            switch (command)
            {
                case "changePassword":
                    return changePassword(session.User, get(form, "currentPassword"), get(form, "newPassword"));
                case "getAccountInfo":
                    return new JObject { ["result"] = true, ["userName"] = session.User["userName"] };
                case "checkDriveFolders":
                    return checkDriveFolders(session, JArray.Parse(get(form, "driveInfoList") ?? "[]"));
                case "getFolders":
                    return getFolders(session, get(form, "driveId"));
                case "getDriveInfoTree":
                    return new JObject
                    {
                        ["result"] = true,
                        ["teamInfoList"] = teamList(session.Company, session.User),
                        ["treeNodeList"] = teamDrives(session.Company, session.User).ToString(Formatting.None)
                    };
                case "getDriveUsers":
                    return driveUsers(session, get(form, "driveId"));
                case "getUserAndGroupList":
                    return userAndGroupList(session.Company);
                case "updateCart":
                    return updateCart(session, JObject.Parse(get(form, "cartInfo")));
                case "roomStart":
                    return roomStart(session);
                case "roomStatus":
                    return roomStatus(get(form, "convertId"));
                case "roomCancel":
                    return roomCancel(JArray.Parse(get(form, "convertIdList") ?? "[]"));
                default:
                    return new JObject { ["result"] = false, ["errorCode"] = "101" };
            }
        }

        // ---- login ----

        private JObject login(Dictionary<string, string> form, HttpListenerResponse response)
        {
            JObject company = findCompany(get(form, "coLoginId"));
            if (company == null)
            {
                return error("203");
            }
            JObject user;
            string refreshToken = get(form, "refreshToken");
            string accessToken = get(form, "accessToken");
            string key = get(form, "key");
            if (key != null)
            {
                // A sign-in key is good for one login.
                user = tokenUser(m_signInKeys, key, company);
                m_signInKeys.Remove(key);
                if (user == null)
                {
                    return error("166");
                }
            }
            else if (refreshToken != null)
            {
                user = tokenUser(m_refreshTokens, refreshToken, company);
                if (user == null)
                {
                    return error("166");
                }
            }
            else if (accessToken != null)
            {
                user = tokenUser(m_accessTokens, accessToken, company);
                if (user == null)
                {
                    return error("165");
                }
            }
            else
            {
                user = findUser(company, get(form, "loginName"));
                if (user == null)
                {
                    return error("201");
                }
                string failureKey = (string)company["coLoginId"] + "/" + (string)user["loginName"];
                int failures;
                m_failures.TryGetValue(failureKey, out failures);
                if (failures >= LOCK_AFTER_FAILURES)
                {
                    return error("241");
                }
                if (get(form, "password") != (string)user["password"])
                {
                    m_failures[failureKey] = failures + 1;
                    return error(failures + 1 >= LOCK_AFTER_FAILURES ? "241" : "201");
                }
                m_failures.Remove(failureKey);
            }
            return loggedIn(company, user, response);
        }

        private JObject loggedIn(JObject company, JObject user, HttpListenerResponse response)
        {
            string sessionId = Guid.NewGuid().ToString("N");
            m_sessions[sessionId] = new Session { Company = company, User = user, Expires = DateTime.UtcNow + SessionLifetime };
            Cookie cookie = new Cookie("JSESSIONID", sessionId, "/brasaroCloudWeb");
            response.Cookies.Add(cookie);

            string access = Guid.NewGuid().ToString("N");
            string refresh = Guid.NewGuid().ToString("N");
            m_accessTokens[access] = new Token { Company = company, User = user, Expires = DateTime.UtcNow + AccessTokenLifetime };
            m_refreshTokens[refresh] = new Token { Company = company, User = user, Expires = DateTime.UtcNow.AddDays(30) };

            if (user["cartInfo"] == null)
            {
                user["cartInfo"] = new JObject
                {
                    ["saveType"] = "2",
                    ["title"] = "",
                    ["permitGuest"] = "0",
                    ["roomType"] = "0",
                    ["coordinateMode"] = "0",
                    ["pageDate"] = "-1",
                    ["userList"] = new JArray(),
                    ["driveInfoList"] = new JArray(),
                    ["fileSetList"] = new JArray()
                };
            }
            return new JObject
            {
                ["result"] = true,
                ["accountId"] = (string)company["coLoginId"] + ":" + (string)user["userId"],
                ["userId"] = user["userId"],
                ["userName"] = user["userName"],
                ["coLoginId"] = company["coLoginId"],
                ["loginName"] = user["loginName"],
                ["accessToken"] = access,
                ["refreshToken"] = refresh,
                ["driveListJson"] = userDrives(company, user).ToString(Formatting.None),
                ["teamList"] = teamList(company, user),
                ["cartInfo"] = user["cartInfo"].DeepClone(),
                ["companyVersion"] = company["companyVersion"],
                ["allTeamId"] = company["allTeamId"],
                ["suffixList"] = company["suffixList"],
                ["canChangePass"] = user["canChangePass"] ?? true,
                ["isPassExpired"] = user["isPassExpired"] ?? false,
                ["forcePasswordChange"] = user["forcePasswordChange"] ?? false,
                ["isTeacher"] = user["isTeacher"] ?? true,
                ["enableNewSettings"] = company["enableNewSettings"] ?? false,
                // No licence is granted to any account.
                ["classRoom"] = false,
                ["enableSA"] = false,
                ["enableGEMBA"] = false,
                ["enableYACHO"] = false,
                ["enableDENTAL"] = false,
                ["licenseInfo"] = new JArray()
            };
        }

        private JObject tokenUser(Dictionary<string, Token> tokens, string value, JObject company)
        {
            Token token;
            if (tokens.TryGetValue(value, out token) && token.Company == company && token.Expires > DateTime.UtcNow)
            {
                return token.User;
            }
            return null;
        }

        private JObject companyInfo(string coLoginId)
        {
            JObject company = findCompany(coLoginId);
            if (company == null)
            {
                return error("203");
            }
            return new JObject
            {
                ["result"] = true,
                ["coLoginId"] = company["coLoginId"],
                ["companyName"] = company["companyName"],
                ["companyVersion"] = company["companyVersion"]
            };
        }

        // ---- passwords and sign-in ----

        private JObject sendResetPasswordMail(string coLoginId, string loginName, string mailAddress)
        {
            JObject company = findCompany(coLoginId);
            if (company == null)
            {
                return error("203");
            }
            JObject user = findUser(company, loginName);
            if (user == null)
            {
                return error("223");
            }
            if (string.IsNullOrEmpty((string)user["email"]))
            {
                return error("238");
            }
            if (!string.Equals((string)user["email"], mailAddress, StringComparison.OrdinalIgnoreCase))
            {
                return error("240");
            }
            try
            {
                Directory.CreateDirectory(m_mailDir);
                string resetKey = Guid.NewGuid().ToString("N");
                File.WriteAllText(Path.Combine(m_mailDir, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + (string)user["loginName"] + ".eml"),
                    "To: " + (string)user["email"] + "\r\nSubject: パスワード変更の手続き\r\n\r\n" +
                    (string)user["userName"] + " 様\r\n\r\n24時間以内に次のURLからパスワードを変更してください。\r\n" +
                    BaseUrl + "resetPassword?key=" + resetKey + "\r\n", Encoding.UTF8);
            }
            catch (IOException)
            {
                return error("239");
            }
            return new JObject { ["result"] = true };
        }

        /// <summary>
        /// A password of 8 to 64 characters with three of upper case, lower case, digits and
        /// symbols, other than the current one.
        /// </summary>
        private JObject changePassword(JObject user, string currentPassword, string newPassword)
        {
            if (currentPassword != (string)user["password"])
            {
                return error("213");
            }
            string password = newPassword ?? "";
            int kinds = new[] { password.Any(char.IsUpper), password.Any(char.IsLower), password.Any(char.IsDigit), password.Any(c => !char.IsLetterOrDigit(c)) }.Count(k => k);
            if (password.Length < 8 || password.Length > 64 || kinds < 3)
            {
                return error("256");
            }
            if (password == currentPassword)
            {
                return error("258");
            }
            user["password"] = password;
            user["isPassExpired"] = false;
            user["forcePasswordChange"] = false;
            return new JObject { ["result"] = true };
        }

        /// <summary>
        /// Where a company that signs in with another service sends its users, and where that
        /// service sends them back with a key.
        /// </summary>
        private JObject idpInfo(string coLoginId)
        {
            JObject company = findCompany(coLoginId);
            if (company == null)
            {
                return new JObject { ["errorCode"] = 270 };
            }
            if (!(bool)(company["sso"] ?? false))
            {
                return new JObject { ["errorCode"] = 271 };
            }
            return new JObject
            {
                ["errorCode"] = 0,
                ["idpURL"] = BaseUrl + "sso/signin?coLoginId=" + Uri.EscapeDataString(coLoginId),
                ["brasaro_service_server_url"] = BaseUrl + "sso/callback"
            };
        }

        /// <summary>
        /// A plain stand-in for the other service's sign-in page: a form for the login name and
        /// password that, when they are right, redirects to the service URL with a one-time key.
        /// </summary>
        private void signIn(HttpListenerContext context)
        {
            string coLoginId = context.Request.QueryString["coLoginId"];
            JObject company = findCompany(coLoginId);
            string message = "";
            if (company != null && context.Request.HttpMethod == "POST")
            {
                Dictionary<string, string> form = readForm(context.Request);
                JObject user = findUser(company, get(form, "loginName"));
                if (user != null && get(form, "password") == (string)user["password"])
                {
                    string key = Guid.NewGuid().ToString("N");
                    m_signInKeys[key] = new Token { Company = company, User = user, Expires = DateTime.UtcNow.AddMinutes(5) };
                    context.Response.Redirect(BaseUrl + "sso/callback?key=" + key);
                    context.Response.Close();
                    return;
                }
                message = "<p>ログイン名またはパスワードが違います。</p>";
            }
            string page = "<html><body><form method=\"post\">" + message +
                "<input name=\"loginName\"><input name=\"password\" type=\"password\"><button>Sign in</button></form></body></html>";
            byte[] body = Encoding.UTF8.GetBytes(page);
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.StatusCode = company == null ? 404 : 200;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // ---- drives and folders ----

        /// <summary>The drives the user sees, with the server-side fields left out.</summary>
        private JArray userDrives(JObject company, JObject user)
        {
            JArray list = new JArray();
            foreach (JObject drive in company["drives"])
            {
                if (canSee(drive, user))
                {
                    list.Add(publicDrive(drive));
                }
            }
            return list;
        }

        private bool canSee(JObject drive, JObject user)
        {
            if ((string)drive["part"] == "1")
            {
                return (string)drive["owner"] == (string)user["userId"];
            }
            JArray members = (JArray)drive["members"];
            return members == null || members.Any(m => (string)m == (string)user["userId"]);
        }

        private static JObject publicDrive(JObject drive)
        {
            JObject copy = (JObject)drive.DeepClone();
            foreach (JObject node in copy.DescendantsAndSelf().OfType<JObject>().ToList())
            {
                node.Remove("members");
                node.Remove("owner");
                node.Remove("folders");
            }
            return copy;
        }

        private JArray teamList(JObject company, JObject user)
        {
            JArray list = new JArray();
            foreach (JObject team in company["teams"] ?? new JArray())
            {
                if (((JArray)team["members"]).Any(m => (string)m == (string)user["userId"]))
                {
                    list.Add(new JObject
                    {
                        ["teamId"] = team["teamId"],
                        ["teamName"] = team["teamName"],
                        ["hidden"] = false,
                        ["driveUserType"] = (string)team["owner"] == (string)user["userId"] ? "1" : "0"
                    });
                }
            }
            return list;
        }

        /// <summary>The team folders of the user's teams, each top node under its team.</summary>
        private JArray teamDrives(JObject company, JObject user)
        {
            HashSet<string> teams = new HashSet<string>(teamList(company, user).Select(t => (string)t["teamId"]));
            JArray list = new JArray();
            foreach (JObject drive in company["drives"])
            {
                if (drive["teamId"] != null && teams.Contains((string)drive["teamId"]))
                {
                    JObject node = publicDrive(drive);
                    node["parentId"] = drive["teamId"];
                    list.Add(node);
                }
            }
            return list;
        }

        private static JObject findDrive(JToken drives, string driveId)
        {
            if (drives == null)
            {
                return null;
            }
            foreach (JObject drive in drives)
            {
                if ((string)drive["id"] == driveId)
                {
                    return drive;
                }
                JObject found = findDrive(drive["childNode"], driveId) ?? findDrive(drive["children"], driveId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private JObject getFolders(Session session, string driveId)
        {
            JObject drive = findDrive(session.Company["drives"], driveId);
            if (drive == null)
            {
                return new JObject { ["result"] = false, ["errorCode"] = "404", ["errorMessage"] = "drive not found: " + driveId };
            }
            return new JObject { ["result"] = true, ["folderList"] = folderInfos(drive["folders"], new List<string>()) };
        }

        /// <summary>The seed's folder tree as FolderInfo: each folder with its tag path.</summary>
        private static JArray folderInfos(JToken folders, List<string> parentTags)
        {
            JArray list = new JArray();
            foreach (JObject folder in folders ?? new JArray())
            {
                List<string> tags = new List<string>(parentTags) { (string)folder["name"] };
                list.Add(new JObject
                {
                    ["folderName"] = folder["name"],
                    ["tag"] = new JArray(tags),
                    ["children"] = folderInfos(folder["children"], tags)
                });
            }
            return list;
        }

        private static bool hasFolder(JToken folders, List<string> tags)
        {
            JToken level = folders;
            foreach (string tag in tags)
            {
                JObject folder = (level ?? new JArray()).OfType<JObject>().FirstOrDefault(f => (string)f["name"] == tag);
                if (folder == null)
                {
                    return false;
                }
                level = folder["children"];
            }
            return true;
        }

        private JObject checkDriveFolders(Session session, JArray driveInfoList)
        {
            JArray invalid = new JArray();
            foreach (JObject item in driveInfoList)
            {
                string driveId = (string)item["driveId"];
                JObject drive = findDrive(session.Company["drives"], driveId);
                List<string> tags = item["tagList"] is JArray ? item["tagList"].Select(t => (string)t).ToList() : new List<string>();
                if (drive == null)
                {
                    invalid.Add(new JObject { ["id"] = driveId, ["driveName"] = item["driveName"], ["tagList"] = null });
                }
                else if (tags.Count > 0 && !hasFolder(drive["folders"], tags))
                {
                    invalid.Add(new JObject { ["id"] = driveId, ["driveName"] = drive["driveName"], ["tagList"] = new JArray(tags) });
                }
            }
            return new JObject { ["result"] = true, ["driveInfoList"] = invalid };
        }

        /// <summary>The users of a drive: its members, its team's, or the whole company's.</summary>
        private JObject driveUsers(Session session, string driveId)
        {
            JObject drive = findDrive(session.Company["drives"], driveId);
            if (drive == null)
            {
                return new JObject { ["result"] = false, ["errorCode"] = "404" };
            }
            JToken members = drive["members"];
            if (members == null && drive["teamId"] != null)
            {
                members = session.Company["teams"].FirstOrDefault(t => (string)t["teamId"] == (string)drive["teamId"])?["members"];
            }
            JArray users = new JArray();
            foreach (JObject user in session.Company["users"])
            {
                if (members == null || members.Any(m => (string)m == (string)user["userId"]))
                {
                    users.Add(new JObject
                    {
                        ["userId"] = user["userId"],
                        ["userName"] = user["userName"],
                        ["loginName"] = user["loginName"],
                        ["userType"] = "user",
                        ["driveId"] = driveId
                    });
                }
            }
            return new JObject { ["result"] = true, ["userList"] = users };
        }

        /// <summary>The company's users, with their group's name and tag, and its group tree.</summary>
        private JObject userAndGroupList(JObject company)
        {
            JArray users = new JArray();
            foreach (JObject user in company["users"])
            {
                JObject group = company["groups"].OfType<JObject>().FirstOrDefault(g => (string)g["groupId"] == (string)user["groupId"]);
                users.Add(new JObject
                {
                    ["userId"] = user["userId"],
                    ["userName"] = user["userName"],
                    ["loginName"] = user["loginName"],
                    ["email"] = user["email"],
                    ["userType"] = "user",
                    ["groupId"] = user["groupId"],
                    ["groupStr"] = group?["groupName"],
                    ["groupTag"] = user["groupTag"]
                });
            }
            return new JObject { ["result"] = true, ["groupList"] = groupTree(company, null), ["userList"] = users };
        }

        private static JArray groupTree(JObject company, string parentId)
        {
            JArray list = new JArray();
            foreach (JObject group in company["groups"].OfType<JObject>().Where(g => (string)g["parentId"] == parentId))
            {
                list.Add(new JObject
                {
                    ["groupId"] = group["groupId"],
                    ["groupName"] = group["groupName"],
                    ["children"] = groupTree(company, (string)group["groupId"])
                });
            }
            return list;
        }

        // ---- files and distributions ----

        private JObject upload(HttpListenerRequest request)
        {
            Session session = findSession(request);
            if (session == null)
            {
                return new JObject { ["result"] = false, ["errorCode"] = "205", ["fileId"] = "" };
            }
            Upload file = readUpload(request);
            string fileId = "f" + (m_nextId++);
            m_uploads[fileId] = file;
            return new JObject { ["result"] = true, ["errorCode"] = "0", ["fileId"] = fileId };
        }

        /// <summary>
        /// Registers a distribution of uploaded files and gives its convertId. A PDF is converted
        /// over the following status polls; any other file fails.
        /// </summary>
        private string startRoom(string fileId)
        {
            Upload file;
            m_uploads.TryGetValue(fileId, out file);
            string convertId = "c" + (m_nextId++);
            m_rooms[convertId] = new Room { IsPdf = file != null && isPdf(file.Bytes), Status = 0 };
            return convertId;
        }

        /// <summary>
        /// Keeps the cart as the user's, for the next login. Its drives come as the client's
        /// maps, with "driveId", and are kept in its drive shape, with "id".
        /// </summary>
        private JObject updateCart(Session session, JObject cart)
        {
            foreach (JObject drive in cart["driveInfoList"] ?? new JArray())
            {
                drive["id"] = drive["driveId"];
                drive.Remove("driveId");
            }
            session.User["cartInfo"] = cart;
            return new JObject { ["result"] = true };
        }

        /// <summary>Starts the distribution of the user's cart: a convertId for each file set.</summary>
        private JObject roomStart(Session session)
        {
            JObject cart = (JObject)session.User["cartInfo"];
            if (cart == null || !(cart["driveInfoList"] is JArray drives) || drives.Count == 0)
            {
                return new JObject { ["result"] = false, ["errorMessage"] = "配布先がありません" };
            }
            if (!(cart["fileSetList"] is JArray fileSets) || fileSets.Count == 0)
            {
                return new JObject { ["result"] = false, ["errorMessage"] = "データファイルがありません" };
            }
            JArray convertIds = new JArray();
            foreach (JObject fileSet in fileSets)
            {
                convertIds.Add(startRoom((string)fileSet["fileList"][0]["fileId"]));
            }
            return new JObject { ["result"] = true, ["convertIdList"] = convertIds };
        }

        private static bool isPdf(byte[] bytes)
        {
            return bytes.Length >= 5 && Encoding.ASCII.GetString(bytes, 0, 5) == "%PDF-";
        }

        private JObject roomStatus(string convertId)
        {
            Room room;
            if (convertId == null || !m_rooms.TryGetValue(convertId, out room))
            {
                return new JObject { ["result"] = false, ["errorCode"] = 1 };
            }
            int status = room.Status;
            if (status >= 0 && status < 4)
            {
                // Each poll moves the conversion one step on: registered, waiting, converting, done.
                room.Status = room.IsPdf ? (status == 0 ? 2 : status + 1) : -1;
            }
            return new JObject { ["result"] = true, ["errorCode"] = 0, ["status"] = status };
        }

        private JObject roomCancel(JArray convertIds)
        {
            foreach (JToken id in convertIds)
            {
                Room room;
                if (m_rooms.TryGetValue((string)id, out room))
                {
                    room.Status = 9;
                }
            }
            return new JObject { ["result"] = true };
        }

        // ---- helpers ----

        private JObject findCompany(string coLoginId)
        {
            return m_companies.OfType<JObject>().FirstOrDefault(c => (string)c["coLoginId"] == coLoginId);
        }

        private static JObject findUser(JObject company, string loginName)
        {
            return company["users"].OfType<JObject>().FirstOrDefault(u => (string)u["loginName"] == loginName);
        }

        private Session findSession(HttpListenerRequest request)
        {
            Cookie cookie = request.Cookies["JSESSIONID"];
            Session session;
            if (cookie != null && m_sessions.TryGetValue(cookie.Value, out session) && session.Expires > DateTime.UtcNow)
            {
                return session;
            }
            return null;
        }

        private static JObject error(string code)
        {
            return new JObject { ["result"] = false, ["errorCode"] = code };
        }

        private static string get(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) && value.Length > 0 ? value : null;
        }

        private static Dictionary<string, string> readForm(HttpListenerRequest request)
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        /// <summary>Reads the first part of a multipart body: its file name and bytes.</summary>
        private static Upload readUpload(HttpListenerRequest request)
        {
            byte[] body;
            using (MemoryStream buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            string boundary = "--" + request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            int start = text.IndexOf(boundary) + boundary.Length + 2;
            int headerEnd = text.IndexOf("\r\n\r\n", start);
            int end = text.IndexOf("\r\n" + boundary, headerEnd);
            string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
            Upload upload = new Upload();
            upload.Bytes = new byte[end - headerEnd - 4];
            Array.Copy(body, headerEnd + 4, upload.Bytes, 0, upload.Bytes.Length);
            System.Text.RegularExpressions.Match name = System.Text.RegularExpressions.Regex.Match(headers, "filename\\*=utf-8''([^;\\r\\n]+)");
            upload.FileName = name.Success ? Uri.UnescapeDataString(name.Groups[1].Value)
                : System.Text.RegularExpressions.Regex.Match(headers, "filename=\"?([^\";\\r\\n]*)").Groups[1].Value;
            return upload;
        }

        private class Session
        {
            public JObject Company;
            public JObject User;
            public DateTime Expires;
        }

        private class Token
        {
            public JObject Company;
            public JObject User;
            public DateTime Expires;
        }

        private class Upload
        {
            public string FileName;
            public byte[] Bytes;
        }

        private class Room
        {
            public bool IsPdf;
            public int Status;
        }
    }
}

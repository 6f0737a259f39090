/*
 * Signs a user in to the server and then either opens the main Form1 window or, when enough
 * parameters were supplied up front, validates a prepared cart and passes it to
 * Form1.RoomStartNoDisp without showing the login UI. Constructors gather parameters, and then
 * init or the login button choose a path. Every path goes through _LoginAsync and InnerLoginAsync,
 * which post a "loginNative" command and may resend it depending on the returned error code.
 * Credentials, tokens, the device id and two lock flags (loginLock around the login request,
 * cartLock around the no-display flow) live in Properties.Settings and are written back with
 * saveConfig after each change. Controls exist only once InitializeComponent has run, so several
 * methods check btnLogin or companyId for null before touching the UI. Static helpers resend
 * requests after an automatic re-login, check cart drives with the server and search the account's
 * drive tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;
using Newtonsoft.Json;
using System.IO;
using System.Net.Http.Headers;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using log4net;

namespace DrareLio
{
    public partial class LoginForm : Form
    {
        // バイト数
        public static long FILE_MAX_SIZE = 100 * 1024 * 1024;
        /// <summary>
        /// Upper bound on the number of files. It is formatted into the too-many-files message
        /// together with the number of paths actually passed, for example a limit of 100 next to
        /// 120 given paths.
        /// </summary>
        public static int FILE_MAX_COUNT = 100;
        /// <summary>
        /// These values are compared with the "errorKey" entry of the map that Form1.getParams
        /// returns in __LoginNoDisplayAsync. Only the count key and the per-file size key are
        /// checked in this class.
        /// </summary>
        public static String ERR_KEY_FILE_MAX_COUNT = "fileCountExceed";
        public static String ERR_KEY_FILE_MAX_SIZE = "fileSizeExceed";
        public static String ERR_KEY_FILE_TOTAL_MAX_SIZE = "fileTotalSizeExceed";
        public static String ERR_KEY_FILE_FORMAT = "invalidFileFormat";
        /// <summary>
        /// This is a long because Json.NET reads integer JSON numbers into a Dictionary&lt;String,
        /// Object&gt; as boxed Int64, and postDataWithReLogin compares them with Equals, which
        /// needs the same boxed type. 205L.Equals((object)205L) is true, but a JSON string "205"
        /// would not match.
        /// </summary>
        private static long sessionErr = 205;


        /// <summary>
        /// Upload parameters that init captures and replays later. LoginAsync passes them to
        /// Form1.setParams, and a deferred no-display login passes them to __LoginNoDisplayAsync
        /// once it succeeds.
        /// </summary>
        private String title = null;
        private List<String> driveName = null;
        private List<String> driveId = null;
        private List<List<String>> tagList = null;
        private List<String> filePath = null;
        private String saveType = null;
        private String openDate = null;
        private String sharePassword = null;
        private String permitGuest = null;
        private String roomType = null;
        private Boolean multiNote = false;
        private List<String> userList = null;
        private String expireDate = null;
        private String autoRecorder = null;
        private String useRecorder = null;
        private String useSend = null;
        /// <summary>
        /// The default "-1" counts as empty for isEmpty, the same unset marker the other optional
        /// values use.
        /// </summary>
        private String pageDate = "-1";
        /// <summary>
        /// Login state that init or the constructors load from settings. accessToken and
        /// refreshToken stay null when nothing is stored.
        /// </summary>
        private String localDeviceId = null;
        private String accessToken = null;
        private String refreshToken = null;
        private String loginType = null;
        /// <summary>
        /// Account of the current session. The re-login constructors set it, and so does a visible
        /// successful login. The instance saveLoginInfo reads its tokens, so it must be set before
        /// that call.
        /// </summary>
        private AccountInfo m_account = null;
        private Form1 m_form1 = null;
        /// <summary>
        /// Raw parameter dictionary from the first constructor. Its "quiet" and "autoTargetPath"
        /// keys steer later behavior.
        /// </summary>
        private Dictionary<String, Object> m_paramDic = null;
        /// <summary>
        /// When true, no progress dialog or message box is shown. Errors end the process through
        /// MsgUtil.outMessageAndExit instead.
        /// </summary>
        private Boolean m_quietMode = false;
        private Boolean m_bAttach = false;
        /// <summary>
        /// Only the three-argument constructor sets this. It stops the login from hiding the Form1
        /// that is already open, and stops it from showing a new one afterwards.
        /// </summary>
        private Boolean reLoginMode = false;
        /// <summary>
        /// __LoginNoDisplayAsync sets this when the silent login fails with code 165 or 166. The
        /// next successful login from the dialog then resumes the no-display flow with the stored
        /// parameters instead of opening Form1.
        /// </summary>
        private Boolean bNoDisplay = false;

        /// <summary>
        /// Builds the form from a parameter dictionary and then calls init at once, which decides
        /// whether to log in silently, log in minimized or show the dialog.
        /// </summary>
        public LoginForm(Dictionary<String, Object> paramDic)
        {
            // Both lock flags are reset and saved on construction, so a flag left true earlier
            // does not stall waitLoginLock or the cartLock wait in LoginNoDisplayAsync.
            Properties.Settings.Default.cartLock = false;
            Properties.Settings.Default.loginLock = false;
            saveConfig();
            m_paramDic = paramDic;
            // A missing "quiet" key means interactive mode. A present value must be a Boolean, or
            // the cast throws.
            m_quietMode = m_paramDic.ContainsKey("quiet") ? (Boolean)m_paramDic["quiet"] : false;
            m_bAttach = !(m_paramDic.ContainsKey("stdout") ? (Boolean)m_paramDic["stdout"] : false);

            // The fixed date key wins. The "Dynamic" key is read only when the fixed key yields
            // null, and expireDate below follows the same rule.
            String openDate = ParamUtil.getString(paramDic, "openDate");
            if (openDate == null)
            {
                openDate = ParamUtil.getString(paramDic, "openDateDynamic");
            }
            String expireDate = ParamUtil.getString(paramDic, "expireDate");
            if (expireDate == null)
            {
                expireDate = ParamUtil.getString(paramDic, "expireDateDynamic");
            }
            // forceGUI is passed as false, so init may skip the dialog entirely when enough values
            // are present.
            init(
                ParamUtil.getString(paramDic, "companyId"),
                ParamUtil.getString(paramDic, "userId"),
                ParamUtil.getString(paramDic, "password"),
                ParamUtil.getString(paramDic, "title"),
                ParamUtil.getStringList(paramDic, "driveName"),
                ParamUtil.getStringList(paramDic, "driveId"),
                ParamUtil.getStringArrayList(paramDic, "tagList"),
                ParamUtil.getStringList(paramDic, "filepath"),
                ParamUtil.getString(paramDic, "saveType"),
                openDate,
                ParamUtil.getString(paramDic, "sharePassword"),
                ParamUtil.getString(paramDic, "permitGuest"),
                ParamUtil.getString(paramDic, "roomType"),
                ParamUtil.getBoolean(paramDic, "multiNote", false),
                expireDate,
                ParamUtil.getString(paramDic, "presenterAutoRecStr"),
                ParamUtil.getString(paramDic, "useVoiceRecorder"),
                ParamUtil.getString(paramDic, "useSend"),
                ParamUtil.getStringList(paramDic, "userList"),
                false,
                ParamUtil.getString(paramDic, "pageDate")
                );
        }

        public Dictionary<String, Object> getParamDic()
        {
            return m_paramDic;
        }

        /// <summary>
        /// Re-login constructor. The controls are created at once and filled with the account's
        /// ids, the stored password, the server root URL and the device id.
        /// </summary>
        public LoginForm(Form1 parent, AccountInfo account)
        {
            Properties.Settings.Default.cartLock = false;
            Properties.Settings.Default.loginLock = false;
            saveConfig();
            m_form1 = parent;
            m_account = account;
            InitializeComponent();
            IDictionary<String, String> info = loadLoginInfo();
            companyId.Text = m_account.coLoginId;
            loginName.Text = m_account.loginName;
            passwd.Text = info["passwd"];
            // This also writes the value just read back into the rootUri setting. It needs the
            // controls to exist, because it updates labelServerName.
            setServerName(info["rootUri"]);
            localDeviceId = info["localDeviceId"];
        }

        /// <summary>
        /// Same as the two-argument constructor, but it also sets reLoginMode so that the Form1
        /// already open stays as it is.
        /// </summary>
        public LoginForm(Form1 parent, AccountInfo account, Boolean reLoginMode)
        {
            Properties.Settings.Default.cartLock = false;
            Properties.Settings.Default.loginLock = false;
            saveConfig();
            m_form1 = parent;
            m_account = account;
            InitializeComponent();
            IDictionary<String, String> info = loadLoginInfo();
            companyId.Text = m_account.coLoginId;
            loginName.Text = m_account.loginName;
            passwd.Text = info["passwd"];
            setServerName(info["rootUri"]);
            localDeviceId = info["localDeviceId"];
            this.reLoginMode = reLoginMode; 
        }

        /// <summary>
        /// Persists the root URL before showing it, so a later loadLoginInfo or showLoginDialog
        /// sees the new value. labelServerName must already exist when this is called.
        /// </summary>
        public void setServerName(String server)
        {
            Properties.Settings.Default.rootUri = server;
            saveConfig();
            labelServerName.Text = server;
        }

        /// <summary>
        /// Merges the explicit arguments with the stored login, keeps the upload parameters in
        /// fields and then takes one of three paths: a silent upload login, a minimized plain
        /// login, or the visible dialog.
        /// </summary>
        public void init(
            String coId, 
            String userId, 
            String pwd, 
            String title, 
            List<String> driveName, 
            List<String> driveId, 
            List<List<String>> tagList, 
            List<String> fileList, 
            String saveType, 
            String openDate, 
            String sharePassword, 
            String permitGuest, 
            String roomType, 
            Boolean multiNote, 
            String expireDate, 
            String autoRecorder, 
            String useRecorder, 
            String useSend, 
            List<String> userList, 
            Boolean forceGUI,
            String pageDate)
        {
            IDictionary<String, String> info = loadLoginInfo();
            // The stored login is discarded when a given company id or user id differs from a
            // non-empty stored one. For example, coId "A" with stored "B" clears it, while coId
            // "A" with nothing stored, or an empty coId, keeps it.
            if (!(isEmpty(coId) || !info.ContainsKey("companyId") || isEmpty(info["companyId"]) || info["companyId"].Equals(coId) )
                || !( isEmpty(userId) || !info.ContainsKey("loginName") || isEmpty(info["loginName"]) || info["loginName"].Equals(userId) ))
            {
                clearLoginInfo();
                info = loadLoginInfo();
            }
            // Any value not supplied falls back to the stored one. Tokens, the device id and the
            // login type come only from storage.
            if (isEmpty(coId) && info.ContainsKey("companyId"))
            {
                coId = info["companyId"];
            }
            if (isEmpty(userId) && info.ContainsKey("loginName"))
            {
                userId = info["loginName"];
            }
            if (isEmpty(pwd) && info.ContainsKey("passwd"))
            {
                pwd = info["passwd"];
            }
            if (info.ContainsKey("accessToken"))
            {
                accessToken = info["accessToken"];
            }
            if (info.ContainsKey("refreshToken"))
            {
                refreshToken = info["refreshToken"];
            }
            if (info.ContainsKey("localDeviceId"))
            {
                localDeviceId = info["localDeviceId"];
            }
            if (info.ContainsKey("loginType"))
            {
                loginType = info["loginType"];
            }
            String rootUri = info["rootUri"];

            this.title = title;
            this.driveName = driveName;
            this.driveId = driveId;
            this.tagList = tagList;
            // filePath gets its own list, so later changes to the caller's list do not reach it. A
            // null fileList gives an empty list.
            this.filePath = new List<string>();
            if (fileList != null) this.filePath.AddRange(fileList);
            this.saveType = saveType;
            this.openDate = openDate;
            this.sharePassword = sharePassword;
            this.permitGuest = permitGuest;
            this.roomType = roomType;
            this.multiNote = multiNote;
            this.expireDate = expireDate;
            this.autoRecorder = autoRecorder;
            this.useRecorder = useRecorder;
            this.useSend = useSend;
            this.pageDate = pageDate;
            this.userList = userList;

            // Silent path. It is always taken in quiet mode. Otherwise it needs a company id, a
            // user id, a password or refresh token, at least one drive name or id, and at least
            // one file. The window is minimized and kept off the taskbar, and InitializeComponent
            // is not called, so the controls stay null.
            if (m_quietMode ||
                (!forceGUI &&
                !isEmpty(coId) &&
                !isEmpty(userId) &&
                (!isEmpty(pwd) || !isEmpty(refreshToken)) &&
                (
                    (driveName != null && driveName.Count > 0) ||
                    (driveId != null && driveId.Count > 0)
                ) &&
                (fileList != null && fileList.Count() > 0)))
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                this.ShowInTaskbar = false;
                LoginNoDisplayAsync(
                    coId,
                    userId,
                    pwd,
                    accessToken,
                    refreshToken,
                    localDeviceId,
                    title,
                    driveName,
                    driveId,
                    tagList,
                    fileList,
                    saveType,
                    openDate,
                    sharePassword,
                    permitGuest,
                    roomType,
                    multiNote,
                    expireDate,
                    autoRecorder,
                    useRecorder,
                    useSend,
                    loginType,
                    userList,
                    pageDate);
            }
            else if (!forceGUI &&
                !isEmpty(coId) &&
                !isEmpty(userId) &&
                (!isEmpty(pwd) || !isEmpty(refreshToken)))
            {
                // Credentials are present but there is no full upload request, so the login runs
                // minimized, again without creating the controls. LoginAsync keeps the stored
                // tokens here because btnLogin is null.
                this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                this.ShowInTaskbar = false;
                LoginAsync(coId, userId, pwd, accessToken, refreshToken, localDeviceId, loginType);
            }
            else
            {
                // Either there is not enough to log in automatically or forceGUI is set. The
                // dialog is built and prefilled, and rootUri is the stored server root URL.
                InitializeComponent();
                companyId.Text = coId;
                loginName.Text = userId;
                passwd.Text = pwd;
                labelServerName.Text = rootUri;
            }
        }

        /// <summary>
        /// An interactive login always uses the password typed in the dialog. The stored password
        /// is cleared and the login type set to password before the request, and no tokens are
        /// passed.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            // The main window is hidden during a normal login but left alone when re-logging in.
            if (!reLoginMode && m_form1 != null && !m_form1.IsDisposed)
            {
                m_form1.Visible = false;
            }

            Properties.Settings.Default.pwd = null;
            Properties.Settings.Default.loginType = MsgUtil.LOGIN_TYPE_PASSWORD;
            saveConfig();

            LoginAsync(companyId.Text, loginName.Text, passwd.Text, null, null, localDeviceId, MsgUtil.LOGIN_TYPE_PASSWORD);
        }

        /// <summary>
        /// Writes the dialog's values and m_account's tokens. Ids and the device id are Base64
        /// encoded, and the password goes through MsgUtil.toProtectedBase64. m_account must be set.
        /// </summary>
        public void saveLoginInfo()
        {
            Properties.Settings.Default.companyId = MsgUtil.toBase64(companyId.Text);
            Properties.Settings.Default.loginId = MsgUtil.toBase64(loginName.Text);
            Properties.Settings.Default.pwd = MsgUtil.toProtectedBase64(passwd.Text);
            Properties.Settings.Default.accessToken = m_account.accessToken;
            Properties.Settings.Default.refreshToken = m_account.refreshToken;
            Properties.Settings.Default.localDeviceId = MsgUtil.toBase64(localDeviceId);
            Properties.Settings.Default.saveLogin = "1";
            saveConfig();
        }

        /// <summary>
        /// Static variant called by InnerLoginAsync after a successful login. It keeps whatever
        /// password is already stored and saves only the ids, tokens and device id.
        /// </summary>
        public static void saveLoginInfo(AccountInfo account)
        {
            Properties.Settings.Default.companyId = MsgUtil.toBase64(account.coLoginId);
            Properties.Settings.Default.loginId = MsgUtil.toBase64(account.loginName);
            Properties.Settings.Default.accessToken = account.accessToken;
            Properties.Settings.Default.refreshToken = account.refreshToken;
            Properties.Settings.Default.localDeviceId = MsgUtil.toBase64(account.localDeviceId);
            Properties.Settings.Default.saveLogin = "1";
            saveConfig();
        }

        /// <summary>
        /// Wipes the credentials, tokens, resolved serverUri and device id. rootUri is left in
        /// place, so the chosen server survives. loadLoginInfo creates a fresh device id on its
        /// next call.
        /// </summary>
        public static void clearLoginInfo()
        {
            Properties.Settings.Default.companyId = null;
            Properties.Settings.Default.loginId = null;
            Properties.Settings.Default.pwd = null;
            Properties.Settings.Default.serverUri = null;
            Properties.Settings.Default.accessToken = null;
            Properties.Settings.Default.refreshToken = null;
            Properties.Settings.Default.localDeviceId = null;
            Properties.Settings.Default.saveLogin = "1";
            saveConfig();
        }
        
        /// <summary>
        /// Polls the loginLock setting every 500 ms. After 100 checks (99 sleeps, about 49.5
        /// seconds) it clears the flag itself and returns, so a flag that stays set delays a login
        /// but never blocks it for good. A read that throws counts as still locked.
        /// </summary>
        private static void waitLoginLock()
        {
            Boolean locked = true;
            int cnt = 0;
            while (true)
            {
                try
                {
                    locked = Properties.Settings.Default.loginLock;
                }
                catch (Exception)
                {
                    // ignore 
                }
                if (!locked)
                {
                    break;
                }
                cnt++;
                if (cnt >= 100)
                {
                    Properties.Settings.Default.loginLock = false;
                    saveConfig();
                    break;
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Returns only the keys whose settings are present. passwd is the exception: it is always
        /// there, and is "" when nothing is stored. Proxy entries are added only for non-empty
        /// values.
        /// </summary>
        public static IDictionary<String, String> loadLoginInfo()
        {
            IDictionary<String, String> arg = new Dictionary<String, String>();
            String text = Properties.Settings.Default.companyId;
            if (text != null)
            {
                arg["companyId"] = MsgUtil.fromBase64(text);
            }
            text = Properties.Settings.Default.loginId;
            if (text != null)
            {
                arg["loginName"] = MsgUtil.fromBase64(text);
            }
            text = Properties.Settings.Default.pwd;
            if (text != null)
            {
                arg["passwd"] = MsgUtil.fromProtectedBase64(text);
            }
            else
            {
                arg["passwd"] = "";
            }
            text = Properties.Settings.Default.rootUri;
            if (text != null)
            {
                arg["rootUri"] = text;
            }
            text = Properties.Settings.Default.serverUri;
            if (text != null)
            {
                arg["serverUri"] = text;
            }

            text = Properties.Settings.Default.proxyUserName;
            if (text != null && text.Length > 0)
            {
                arg["proxyAccount"] = MsgUtil.fromBase64(text);
            }

            text = Properties.Settings.Default.proxyPassword;
            if (text != null && text.Length > 0)
            {
                arg["proxyPassword"] = MsgUtil.fromBase64(text);
            }

            text = Properties.Settings.Default.accessToken;
            if (text != null)
            {
                arg["accessToken"] = text;
            }

            text = Properties.Settings.Default.refreshToken;
            if (text != null)
            {
                arg["refreshToken"] = text;
            }

            text = Properties.Settings.Default.localDeviceId;
            // A missing device id, or one that isEmpty treats as empty ("-1" or "-2"), is replaced
            // by a new GUID, which is stored Base64 encoded.
            if (isEmpty(text))
            {
                text = createDeviceId();
                Properties.Settings.Default.localDeviceId = MsgUtil.toBase64(text);
                saveConfig();
            }
            if (text != null)
            {
                arg["localDeviceId"] = MsgUtil.fromBase64(text);
            }

            text = Properties.Settings.Default.loginType;
            if (text != null)
            {
                arg["loginType"] = text;
            }
  
            return arg;
        }

        /// <summary>
        /// Retries Settings.Save up to 101 times, pausing 500 ms after each failure, which is about
        /// 50 seconds at worst. It returns false if every attempt threw, but no caller here checks
        /// the result.
        /// </summary>
        public static Boolean saveConfig()
        {
            Boolean ret = false;
            for (int i = 0; i <= 100; i++)
            {
                try
                {
                    Properties.Settings.Default.Save();
                    ret = true;
                    break;
                }
                catch (Exception)
                {
                    //ignore
                }
                Thread.Sleep(500);
            }
            return ret;
        }

        /// <summary>
        /// Returns a new random GUID in its 36-character 8-4-4-4-12 text form.
        /// </summary>
        private static String createDeviceId()
        {
            return Guid.NewGuid().ToString();
        }


        /// <summary>
        /// The link labels depend on the account. With companyVersion above 3, the SSO label shows,
        /// and the reset link shows only if the account may change its password. Otherwise both are
        /// hidden. Without an account the designer defaults remain: SSO shown, reset hidden.
        /// </summary>
        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.ActiveControl = companyId;
            if (m_account != null)
            {
                if (m_account.companyVersion > 3)
                {
                    if (m_account.canChangePass)
                    {
                        labelForgetPassword.Visible = true;
                    }
                    else
                    {
                        labelForgetPassword.Visible = false;
                    }
                    labelSSOLogin.Visible = true;
                }
                else
                {
                    labelForgetPassword.Visible = false;
                    labelSSOLogin.Visible = false;
                }
            }
            // Probes connectivity with an empty company id, so that a proxy asking for
            // authentication opens the proxy settings form before the user logs in.
            proxyCheck("");
        }

        /// <summary>
        /// Core login request. It takes loginLock, posts "loginNative" to serverUri, and may post
        /// up to two more times depending on the error code. It returns the parsed account, or null
        /// if the first response status is not OK. The static HttpUtil.serverUri is overwritten
        /// here and stays set for later requests by other methods.
        /// </summary>
        public static async Task<AccountInfo> InnerLoginAsync(String coid, String loginname, String password, String accessToken, String refreshToken, String localDeviceId, String serverUri, String ssoKey, String loginType)
        {
            // The lock is taken and saved before the try. It is released on the success branch, on
            // the failure branch, or in the finally.
            waitLoginLock();
            Properties.Settings.Default.loginLock = true;
            saveConfig();

            // Released in the finally too, so a failed request does not leave the next login
            // waiting for the lock.
            try
            {
                // The ProductVersion of the running assembly is sent as "ver", and omitted when
                // null.
                FileVersionInfo ver = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String version = ver.ProductVersion;

                AccountInfo account = null;
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "loginNative"));
                postData.Add(new KeyValuePair<string, string>("coLoginId", coid));
                // An SSO key replaces the login name and password. The password is added only when
                // isEmpty does not treat it as empty, so "", "-1" and "-2" are never sent.
                if (!isEmpty(ssoKey))
                {
                    postData.Add(new KeyValuePair<string, string>("key", ssoKey));
                }
                else
                {
                    postData.Add(new KeyValuePair<string, string>("loginName", loginname));
                    if (!isEmpty(password))
                    {
                        postData.Add(new KeyValuePair<string, string>("password", password));
                    }
                }
                if (accessToken != null)
                {
                    postData.Add(new KeyValuePair<string, string>("accessToken", accessToken));
                }
                if (localDeviceId != null)
                {
                    postData.Add(new KeyValuePair<string, string>("localDeviceId", localDeviceId));
                }
                if (loginType != null)
                {
                    postData.Add(new KeyValuePair<string, string>("loginType", loginType));
                }
                if (version != null)
                {
                    postData.Add(new KeyValuePair<string, string>("ver", version));
                }
                // Only the whole hours of the base offset count, and the sign is reversed as
                // Etc/GMT names require. +9 h gives "Etc/GMT-9", -5 h gives "Etc/GMT+5", 0 gives
                // "Etc/GMT", and +5:30 gives "Etc/GMT-5". Daylight saving does not enter, because
                // BaseUtcOffset excludes it.
                TimeZoneInfo tzi = TimeZoneInfo.Local;
                TimeSpan ts = tzi.BaseUtcOffset;
                int th = ts.Hours;
                String tzid = "Etc/GMT";
                if (th < 0)
                {
                    tzid = tzid + "+" + Convert.ToString(-th);
                }
                else if (th > 0)
                {
                    tzid = tzid + "-" + Convert.ToString(th);
                }
                postData.Add(new KeyValuePair<string, string>("timezone", tzid));
                postData.Add(new KeyValuePair<string, string>("locale", System.Globalization.CultureInfo.CurrentCulture.Name));
                HttpUtil.serverUri = serverUri;
                HttpResult httpResult = await HttpUtil.postDataAsync(postData);
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    String response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    account = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountInfo>(response);
                
                    // On code 165 the same form is resent with refreshToken added, but only when a
                    // refresh token was given. A non-OK reply leaves the 165 account in place.
                    if (account != null && account.errorCode == "165")
                    {
                        if (refreshToken != null)
                        {
                            postData.Add(new KeyValuePair<string, string>("refreshToken", refreshToken));
                            httpResult = await HttpUtil.postDataAsync(postData);
                            if (httpResult.StatusCode == HttpStatusCode.OK)
                            {
                                response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                                account = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountInfo>(response);
                            }
                        }
                    }

                    // On code 166 the form is resent without accessToken and refreshToken, keeping
                    // the ids and the password. This resend needs a non-null password argument.
                    if (account != null && account.errorCode == "166")
                    {
                        if (password != null)
                        {
                            List<KeyValuePair<string, string>> postData2 = new List<KeyValuePair<string, string>>();
                            foreach(KeyValuePair<string, string> keyvalue in postData)
                            {
                                if (keyvalue.Key.Equals("refreshToken") || keyvalue.Key.Equals("accessToken"))
                                {
                                    continue;
                                }
                                postData2.Add(keyvalue);
                            }
                            httpResult = await HttpUtil.postDataAsync(postData2);
                            if (httpResult.StatusCode == HttpStatusCode.OK)
                            {
                                response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                                account = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountInfo>(response);
                            }
                        }
                    }

                    // A non-null accountId is the success test. The cookies come from whichever
                    // request produced the final account.
                    if (account != null && account.accountId != null)
                    {
                        account.setCookies(httpResult.cookies);
                        account.localDeviceId = localDeviceId;
                        Properties.Settings.Default.serverUri = serverUri;
                        // Keeps the previous refresh token when the server returned none, so the
                        // next automatic login can still use it.
                        if (isEmpty(account.refreshToken) && !isEmpty(refreshToken))
                        {
                            account.refreshToken = refreshToken;
                        }

                        // The flag is cleared before saveLoginInfo, so the same save persists both
                        // the release and the new login data.
                        Properties.Settings.Default.loginLock = false;
                        saveLoginInfo(account);
                        // driveList is filled from the JSON text only when the server sent a
                        // non-empty driveListJson. Otherwise it stays as deserialized.
                        if (account.driveListJson != null && account.driveListJson.Length > 0)
                        {
                            account.driveList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DriveInfo>>(account.driveListJson);
                        }
                    }
                    else
                    {
                        Properties.Settings.Default.loginLock = false;
                        saveConfig();
                    }
                }
                return account;
            }
            finally
            {
                // Covers exceptions and the non-OK status path, where neither branch above
                // released the lock.
                if (Properties.Settings.Default.loginLock)
                {
                    Properties.Settings.Default.loginLock = false;
                    saveConfig();
                }
            }
        }


        /// <summary>
        /// Resolves the company's server URL first. If that yields null, it returns null without
        /// sending the login form.
        /// </summary>
        public static async Task<AccountInfo> InnerLoginAsync(String coid, String loginname, String password, String accessToken, String refreshToken, String localDeviceId, String loginType)
        {
            String serverUri = await getServerUri(coid);
            if (serverUri == null)
            {
                return null;
            }
            return await InnerLoginAsync(coid, loginname, password, accessToken, refreshToken, localDeviceId, serverUri, null, loginType);
        }

        /// <summary>
        /// Wraps InnerLoginAsync so that callers get an AccountInfo or null instead of exceptions.
        /// On success it stores the password in the account and sets the cart's coordinateMode from
        /// multiNote: true gives "1", false gives "0".
        /// </summary>
        private async Task<AccountInfo> _LoginAsync(String coid, String loginname, String password, String accessToken, String refreshToken, String localDeviceId, String loginType)
        {
            AccountInfo accountInfo = null;
            try
            {
                accountInfo = await InnerLoginAsync(coid, loginname, password, accessToken, refreshToken, localDeviceId, loginType);
                if (accountInfo != null && accountInfo.accountId != null)
                {
                    accountInfo.savePwd(password);
                    accountInfo.cartInfo.coordinateMode = multiNote ? "1" : "0";
                }
            }
            catch (HttpRequestException e)
            {
                // A proxy that demands authentication is turned into an account with errorCode
                // "-2", so the caller can show the mapped message. Any other failure, including
                // other request errors, returns null.
                Boolean retry = false;
                Exception inner = e.InnerException;
                if (inner.GetType() == typeof(WebException))
                {
                    if (((WebException)inner).Response != null && ((WebException)inner).Response.Headers != null)
                    {
                        WebHeaderCollection headers = ((WebException)inner).Response.Headers;
                        String authhdr = headers["Proxy-Authenticate"];
                        if (authhdr != null && authhdr.Length > 0)
                        {
                            // 認証要求の場合、リトライ
                            retry = true;
                        }
                    }
                }
                if (retry)
                {
                    accountInfo = new AccountInfo();
                    accountInfo.errorCode = "-2";
                }
            }
            catch (Exception)
            {
            }

            return accountInfo;
        }

        /// <summary>
        /// async void login used by the button and by init's minimized path. After one possible
        /// retry for code 166, it continues to the main window or the deferred no-display flow, or
        /// else reports the failure and restores the dialog.
        /// </summary>
        private async void LoginAsync(String coid, String loginname, String password, String accessToken, String refreshToken, String localDeviceId, String loginType)
        {
            // When the dialog exists, the button is disabled and the passed tokens are dropped, so
            // an interactive login relies on the typed password. On init's minimized path btnLogin
            // is null and the stored tokens are used.
            if (!this.IsDisposed && btnLogin != null)
            {
                btnLogin.Enabled = false;
                accessToken = null;
                refreshToken = null;
            }
            AccountInfo accountInfo = await _LoginAsync(coid, loginname, password, accessToken, refreshToken, localDeviceId, loginType);
            // The retry without tokens happens only when reLoginPeriod is zero or less.
            if (accountInfo != null && !isEmpty(accountInfo.errorCode) && accountInfo.errorCode.Equals("166"))//ssoKeyExpired
            {
                if (accountInfo.reLoginPeriod <= 0)
                {
                    accountInfo = await _LoginAsync(coid, loginname, password, null, null, localDeviceId, loginType);
                }
            }
            if (accountInfo != null && accountInfo.accountId != null)
            {
                // The dialog's fields are saved only when the dialog was built and is visible. On
                // the minimized path there are no controls to save from.
                if (companyId != null && Visible)
                {
                    m_account = accountInfo;
                    this.saveLoginInfo();
                }
                // A silent login that failed earlier left its parameters in the fields, and they
                // are replayed now with the fresh account. The progress dialog is shown unless in
                // quiet mode, and this form hides.
                if (bNoDisplay)
                {
                    ProgressDlg dlg = new ProgressDlg();
                    try
                    {
                        Hide();
                        if (!m_quietMode)
                        {
                            dlg.Show();
                        }
                        // This call is not awaited. It is async void, and this method returns
                        // right after starting it.
                        __LoginNoDisplayAsync(
                            coid,
                            loginname,
                            password,
                            title,
                            driveName,
                            driveId,
                            tagList,
                            filePath,
                            saveType,
                            openDate,
                            sharePassword,
                            permitGuest,
                            roomType,
                            multiNote,
                            expireDate,
                            autoRecorder,
                            useRecorder,
                            useSend,
                            userList,
                            pageDate,
                            accountInfo,
                            loginType,
                            dlg);
                        return;
                    }
                    catch (Exception e)
                    {
                        if (dlg != null && !dlg.IsDisposed)
                        {
                            dlg.Close();
                        }
                        MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_LOGINNODISP);
                        return;
                    }


                }

                // A new main window replaces any earlier m_form1. If the parameters hold
                // "autoTargetPath", they are saved and Form1 is told to open its auto-execution
                // dialog. Otherwise the saved dialog settings are cleared.
                m_form1 = new Form1(accountInfo);
                if (m_paramDic != null && m_paramDic.ContainsKey("autoTargetPath"))
                {
                    AutoExecDialog.saveParamSettings(m_paramDic);
                    m_form1.setNeedAutoExecDialog(true);
                    m_form1.setParamDic(m_paramDic);
                }
                else
                {
                    AutoExecDialog.clearDialogSettings();
                }
                // Form1 receives the upload parameters, and this call completes before this form
                // hides.
                await m_form1.setParams(
                    title,
                    driveName,
                    driveId,
                    tagList,
                    filePath,
                    saveType,
                    openDate,
                    sharePassword,
                    permitGuest,
                    roomType,
                    userList,
                    multiNote,
                    expireDate,
                    autoRecorder,
                    useRecorder,
                    useSend,
                    pageDate);

                //これ以降でLoginFormに対する操作を行うのはNG
                //LoginForm消えたあと（ここ）でForm1に対して操作を行うのが一番良い
                this.Hide();
                // In re-login mode the new Form1 is built and configured but not shown.
                if (!reLoginMode)
                {
                    m_form1.Show();
                }

            }
            else
            {
                // Failed login: the current account's tokens are cleared and saved, so the next
                // attempt cannot reuse them.
                if(m_account != null)
                {
                    m_account.accessToken = null;
                    m_account.refreshToken = null;
                    this.saveLoginInfo();

                }
                // エラーメッセージの表示
                Boolean msgflg = false;
                // A mapped error code shows its own text. The generic failure message appears only
                // when nothing mapped was shown and the result is either null or carries a
                // non-empty code other than 165 and 166.
                if (accountInfo != null && MsgUtil.errorMessageMap.ContainsKey(accountInfo.errorCode))
                {
                    msgflg = true;
                    MessageBox.Show(MsgUtil.errorMessageMap[accountInfo.errorCode]);
                }

                // If the dialog exists, the button is enabled again for another try. Otherwise the
                // login came from the minimized path, and the dialog is built now.
                if (!this.IsDisposed && btnLogin != null)
                {
                    if (!msgflg && (
                        accountInfo == null ||
                        (accountInfo != null &&
                        !isEmpty(accountInfo.errorCode) &&
                        !(accountInfo.errorCode.Equals("165") || accountInfo.errorCode.Equals("166"))
                        )
                        ))
                    {
                        MessageBox.Show(MsgUtil.MSG_LOGIN_FAILED);
                    }
                    btnLogin.Enabled = true;
                }
                else
                {
                    showLoginDialog(coid, loginname, password);
                }
            }
        }

        /// <summary>
        /// Builds the controls on a form that was started minimized without them. The ids are
        /// prefilled but the password is left empty. It then restores the window and its taskbar
        /// entry and checks the proxy again.
        /// </summary>
        private void showLoginDialog(String coid, String loginname, String password)
        {
            this.InitializeComponent();
            this.companyId.Text = coid;
            this.loginName.Text = loginname;
            this.passwd.Text = "";
            this.labelServerName.Text = Properties.Settings.Default.rootUri;
            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.ShowInTaskbar = true;
            proxyCheck("");
        }

        /// <summary>
        /// Checks a freshly logged-in account and its cart before passing them to
        /// Form1.RoomStartNoDisp. Every failure releases cartLock and then, depending on quiet
        /// mode, either shows a message and a fallback window or prints the message and exits. Each
        /// check returns on failure, so later steps can rely on the earlier ones having passed.
        /// </summary>
        private async void __LoginNoDisplayAsync(
            String coid, 
            String loginname, 
            String password, 
            String title, 
            List<String> driveName, 
            List<String> driveId, 
            List<List<string>> tagList, 
            List<String> filePath, 
            String saveType, 
            String openDate, 
            String sharePassword, 
            String permitGuest, 
            String roomType, 
            Boolean multiNote, 
            String expireDate, 
            String autoRecorder, 
            String useRecorder, 
            String useSend,
            List<String> userList,
            String pageDate, 
            AccountInfo accountInfo,
            String loginType,
            ProgressDlg dlg)
        {
            if (accountInfo != null && accountInfo.accountId != null)
            {
                // A license failure sends the user back to the login dialog.
                if (!checkLicense(accountInfo))
                {
                    Properties.Settings.Default.cartLock = false;
                    saveConfig();
                    if (!m_quietMode)
                    {
                        MessageBox.Show(MsgUtil.MSG_INVALID_LICENSE);
                        dlg.Hide();
                        showLoginDialog(coid, loginname, password);
                    }
                    else
                    {
                        MsgUtil.outMessageAndExit(MsgUtil.MSG_INVALID_LICENSE);
                    }
                    return;
                }

                // A classroom account that is not a teacher is refused in the same way.
                if (accountInfo.classRoom && !accountInfo.isTeacher)
                {
                    Properties.Settings.Default.cartLock = false;
                    saveConfig();
                    if (!m_quietMode)
                    {
                        MessageBox.Show(MsgUtil.MSG_TEACHER_ONLY);
                        dlg.Hide();
                        showLoginDialog(coid, loginname, password);
                    }
                    else
                    {
                        MsgUtil.outMessageAndExit(MsgUtil.MSG_TEACHER_ONLY);
                    }
                    return;
                }

                // Form1.getParams builds the cart from the raw parameters and returns a map. This
                // method reads its "fileList" and "errorKey" entries.
                Dictionary<String, object> map = await Form1.getParams(
                    accountInfo,
                    title,
                    driveName,
                    driveId,
                    tagList,
                    filePath,
                    saveType,
                    openDate,
                    sharePassword,
                    permitGuest,
                    roomType,
                    userList,
                    multiNote,
                    expireDate,
                    autoRecorder,
                    useRecorder,
                    useSend,
                    pageDate,
                    m_quietMode);

                // An unsupported server version also sends the user back to the login dialog.
                if (!Form1.checkServerVersion(accountInfo))
                {
                    Properties.Settings.Default.cartLock = false;
                    saveConfig();
                    if (!m_quietMode)
                    {
                        MessageBox.Show(MsgUtil.MSG_INVALID_SERVER_VERSION);
                        dlg.Hide();
                        showLoginDialog(coid, loginname, password);
                    }
                    else
                    {
                        MsgUtil.outMessageAndExit(MsgUtil.MSG_INVALID_SERVER_VERSION);
                    }
                    return;
                }
                // The cart's file sets are rebuilt from scratch.
                if (accountInfo.cartInfo.fileSetList != null)
                {
                    accountInfo.cartInfo.fileSetList.Clear();
                }
                List<String[]> fileList = null;
                // Each entry is [fileId, fileName, path], and every file becomes its own set named
                // after the last part of the path. For example, ["f1", "a.pdf", "C:\\docs\\a.pdf"]
                // gives a set "a.pdf" holding one file.
                if (map.ContainsKey("fileList"))
                {
                    fileList = (List<String[]>)map["fileList"];
                    for (int i = 0; i < fileList.Count(); i++)
                    {
                        if (accountInfo.cartInfo.fileSetList == null)
                        {
                            accountInfo.cartInfo.fileSetList = new List<FileSetInfo>();
                        }
                        String[] items = fileList[i];
                        FileInfo file = new FileInfo();
                        file.fileId = items[0];
                        file.fileName = items[1];
                        FileSetInfo fileSet = new FileSetInfo();
                        fileSet.fileSetName = Path.GetFileName(items[2]);
                        fileSet.fileList.Add(file);
                        accountInfo.cartInfo.fileSetList.Add(fileSet);
                    }
                }
                Boolean openForm = false;
                String errMsg = null;
                // A count or size error key stops the flow with a message. Without an error key,
                // an empty or missing file list also stops it. From here on, failures open Form1
                // instead of the login dialog, because the login itself succeeded.
                if (map.ContainsKey("errorKey"))
                {
                    if (map["errorKey"].Equals(ERR_KEY_FILE_MAX_COUNT))
                    {
                        // For example, a limit of 100 with 120 paths puts 100 and 120 into the
                        // message.
                        errMsg = String.Format(MsgUtil.MSG_FMT_FILE_MAX_COUNT, FILE_MAX_COUNT, filePath.Count);
                        openForm = true;
                    }
                    else if(map["errorKey"].Equals(ERR_KEY_FILE_MAX_SIZE))
                    {
                        errMsg = MsgUtil.MSG_FMT_FILE_MAX_SIZE;
                        openForm = true;
                    }
                }
                else if(fileList == null || fileList.Count <= 0)
                {
                    errMsg = MsgUtil.MSG_ERR_INVALID_DATAFILES;
                    openForm = true;
                }
                if (openForm)
                {
                    Properties.Settings.Default.cartLock = false;
                    saveConfig();
                    if (!m_quietMode)
                    {
                        MessageBox.Show(errMsg);
                        Form1 form1 = new Form1(accountInfo);
                        dlg.Hide();
                        form1.Show();
                    }
                    else
                    {
                        MsgUtil.outMessageAndExit(errMsg);
                    }
                    return;
                }
                // checkDriveInfo returns null both when every target is valid and when the check
                // itself failed. In either case nothing is removed.
                List<DriveInfo> invalidDrives  = await checkDriveInfo(accountInfo.cartInfo.driveInfoList, accountInfo);
                if (invalidDrives != null)
                {
                    List<String> strs = new List<String>();
                    foreach (DriveInfo idrive in invalidDrives)
                    {
                        // Only entries with folder tags are listed. Each is the drive name
                        // followed by " [tag] " per tag, so drive "Team" with tags a and b gives
                        // "Team [a]  [b] ".
                        if (idrive.tagList != null && idrive.tagList.Count > 0)
                        {
                            String tags = idrive.driveName;
                            foreach(String tag in idrive.tagList)
                            {
                                tags = tags + " [" + tag + "] ";
                            }
                            strs.Add(tags);
                        }
                    }
                    if (!m_quietMode)
                    {
                        if (strs.Count > 0)
                        {
                            String folders = "";
                            foreach (String str in strs)
                            {
                                folders = folders + str + "\n";
                            }
                            // The word used for the target in the message depends on whether the
                            // account is V7.
                            String message = String.Format(MsgUtil.FMT_MSG_NOT_FOUND_FOLDER, folders, accountInfo.isV7() ? "フォルダ" : "ドライブ");
                            // If the user answers anything but Yes, Form1 opens with the invalid
                            // drives marked. Accepting, quiet mode, or a list with no tagged
                            // entries all go straight to removal.
                            if (MessageBox.Show(message, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                            {
                                Properties.Settings.Default.cartLock = false;
                                saveConfig();
                                Form1 form1 = new Form1(accountInfo);
                                form1.setInvalidDrives(invalidDrives);
                                form1.hasFileParams(true);
                                form1.hasTitleParam(!isEmpty(title));
                                dlg.Hide();
                                form1.Show();
                                return;
                            }
                        }
                    }
                    // Tagged entries lose only their folder tags and keep their drive. Untagged
                    // entries remove the whole drive from the cart.
                    foreach (DriveInfo idrive in invalidDrives)
                    {
                        if (idrive.tagList != null && idrive.tagList.Count > 0)
                        {
                            deleteFolderFromCart(accountInfo.cartInfo.driveInfoList, idrive);
                        }
                        else
                        {
                            deleteDriveFromCart(accountInfo.cartInfo.driveInfoList, idrive.driveId);
                        }
                    }
                }
                // Nothing is left to upload to, either after the removals or from the start.
                if (accountInfo.cartInfo.driveInfoList == null || accountInfo.cartInfo.driveInfoList.Count == 0)
                {
                    Properties.Settings.Default.cartLock = false;
                    saveConfig();
                    if (!m_quietMode)
                    {
                        MessageBox.Show(MsgUtil.MSG_ERR_INVALID_FOLDERS);
                        Form1 form1 = new Form1(accountInfo);
                        form1.hasFileParams(true);
                        form1.hasTitleParam(!isEmpty(title));
                        dlg.Hide();
                        form1.Show();
                    }
                    else
                    {
                        MsgUtil.outMessageAndExit(MsgUtil.MSG_ERR_INVALID_FOLDERS);
                    }
                    return;
                }

                // Each cart drive takes its display name and part from the account's drive tree.
                // Part "1" uses Form1.getPrivateDriveName instead of the tree's name. Drives not
                // found in the tree keep their values.
                foreach (DriveInfo drive in accountInfo.cartInfo.driveInfoList)
                {
                    DriveInfo dMap = getDrive(accountInfo, drive.driveId);
                    if (dMap != null)
                    {
                        if (dMap.part.Equals("1"))
                        {
                            drive.driveName = Form1.getPrivateDriveName(accountInfo);
                        }
                        else
                        {
                            drive.driveName = dMap.driveName;
                        }
                        drive.part = dMap.part;
                    }
                }

                // Save types 0 and 4 expect userList to exist already, while types 2, 6 and 8
                // create it when null. In both groups an empty list gets the account's user as
                // owner, with driveId "-1".
                if (accountInfo.cartInfo.saveType.Equals("0") || accountInfo.cartInfo.saveType.Equals("4"))
                {
                    if (accountInfo.cartInfo.userList.Count == 0)
                    {
                        UserInfo user = new UserInfo();
                        user.role = "owner";
                        user.userType = "user";
                        user.driveId = "-1";
                        user.userId = accountInfo.userId;

                        accountInfo.cartInfo.userList.Add(user);
                    }

                }
                else if (accountInfo.cartInfo.saveType.Equals("2") || accountInfo.cartInfo.saveType.Equals("6") || accountInfo.cartInfo.saveType.Equals("8"))
                {
                    if (accountInfo.cartInfo.userList == null)
                    {
                        accountInfo.cartInfo.userList = new List<UserInfo>();
                    }
                    if (accountInfo.cartInfo.userList.Count == 0)
                    {
                        UserInfo user = new UserInfo();
                        user.role = "owner";
                        user.userType = "user";
                        user.driveId = "-1";
                        user.userId = accountInfo.userId;

                        accountInfo.cartInfo.userList.Add(user);
                    }

                }
                // For these save types on a V7 account, an expiry date that is given must lie in
                // the future.
                if (accountInfo.cartInfo.saveType.Equals("0") ||
                    accountInfo.cartInfo.saveType.Equals("2") || 
                    accountInfo.cartInfo.saveType.Equals("4") || 
                    accountInfo.cartInfo.saveType.Equals("6") ||
                    accountInfo.cartInfo.saveType.Equals("8"))
                {
                    if (accountInfo.isV7())
                    {
                        if (accountInfo.cartInfo.expireDate != null)
                        {
                            long expdate = -1;
                            // expireDate is milliseconds since the Unix epoch in UTC. An empty
                            // value, or one isEmpty treats as empty such as "-1", leaves -1 and
                            // skips the check. For example, "0" is 1970-01-01T00:00Z, which is
                            // already past, so the flow stops and Form1 opens with that date set.
                            if (!isEmpty(accountInfo.cartInfo.expireDate))
                            {
                                expdate = Convert.ToInt64(accountInfo.cartInfo.expireDate);
                            }
                            if (expdate >= 0)
                            {
                                DateTime defdate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(expdate);
                                if (defdate < DateTime.UtcNow)
                                {
                                    Properties.Settings.Default.cartLock = false;
                                    saveConfig();
                                    if (!m_quietMode)
                                    {
                                        MessageBox.Show(MsgUtil.MSG_ERR_INVALID_EXPIREDATE);
                                        Form1 form1 = new Form1(accountInfo);
                                        form1.hasFileParams(true);
                                        form1.hasTitleParam(!isEmpty(title));
                                        dlg.Hide();
                                        form1.Show();
                                        form1.setExpireDate(accountInfo.cartInfo.expireDate);
                                    }
                                    else
                                    {
                                        MsgUtil.outMessageAndExit(MsgUtil.MSG_ERR_INVALID_EXPIREDATE);
                                    }
                                    return;
                                }
                            }
                        }
                        else if (!isEmpty(accountInfo.allTeamId))
                        {
                            // Without an expiry date, the cart may not target the account's
                            // all-team drive. That drive is the first non-private drive with
                            // resourceType "0" whose teamId equals allTeamId. If it is in the
                            // cart, the user is told an expiry date is needed.
                            String allTeamDriveName = null;
                            String allTeamDriveId = null;
                            foreach (DriveInfo drive in accountInfo.driveList)
                            {
                                if (!drive.part.Equals("1") && drive.teamId != null && !isEmpty(drive.resourceType) && drive.resourceType.Equals("0") && drive.teamId.Equals(accountInfo.allTeamId))
                                {
                                    allTeamDriveId = drive.driveId;
                                    allTeamDriveName = drive.driveName;
                                    break;
                                }
                            }
                            if (!isEmpty(allTeamDriveId))
                            {
                                foreach (DriveInfo drive in accountInfo.cartInfo.driveInfoList)
                                {
                                    if (drive.driveId.Equals(allTeamDriveId))
                                    {
                                        Properties.Settings.Default.cartLock = false;
                                        saveConfig();
                                        errMsg = String.Format(MsgUtil.MSG_CONFIRM_NEED_EXPIREDATE, allTeamDriveName);
                                        if (!m_quietMode)
                                        {
                                            MessageBox.Show(errMsg);
                                            Form1 form1 = new Form1(accountInfo);
                                            form1.hasFileParams(true);
                                            form1.hasTitleParam(!isEmpty(title));
                                            dlg.Hide();
                                            form1.Show();
                                        }
                                        else
                                        {
                                            MsgUtil.outMessageAndExit(errMsg);
                                        }
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }

                // All checks passed. cartLock is not released on this path.
                Form1.RoomStartNoDisp(accountInfo, dlg, m_quietMode);
            }
            else
            {
                // The login did not yield an account id, so cartLock is released, the progress
                // dialog is closed and a message is chosen.
                Properties.Settings.Default.cartLock = false;
                saveConfig();
                if (dlg != null && !dlg.IsDisposed)
                {
                    dlg.Close();
                }
                String errMsg = null;
                // Code 201 on a non-password login shows no message and goes straight to the
                // dialog. Codes 165 and 166 also show no message, but they set bNoDisplay so that
                // LoginAsync resumes this flow after the user logs in.
                if (accountInfo != null && !isEmpty(accountInfo.errorCode) && loginType != null && !loginType.Equals(MsgUtil.LOGIN_TYPE_PASSWORD) && accountInfo.errorCode.Equals("201"))
                {
                    errMsg = null;
                }
                else if (accountInfo != null && MsgUtil.errorMessageMap.ContainsKey(accountInfo.errorCode))
                {
                    errMsg = MsgUtil.errorMessageMap[accountInfo.errorCode];
                }
                else if(accountInfo != null && !isEmpty(accountInfo.errorCode) && !(accountInfo.errorCode.Equals("165") || accountInfo.errorCode.Equals("166")))
                {
                    errMsg = MsgUtil.MSG_LOGIN_FAILED;
                }
                else if (accountInfo != null && !isEmpty(accountInfo.errorCode) && (accountInfo.errorCode.Equals("165") || accountInfo.errorCode.Equals("166")))
                {
                    bNoDisplay = true;
                }
                if(errMsg == null)
                {
                    showLoginDialog(coid, loginname, password);
                }
                else if (m_quietMode)
                {
                    MsgUtil.outMessageAndExit(errMsg);
                }
                else
                {
                    MessageBox.Show(errMsg);
                    showLoginDialog(coid, loginname, password);
                }
            }
        }

        /// <summary>
        /// Entry point for the silent path that init chooses. It shows a progress dialog unless in
        /// quiet mode, waits for and takes cartLock, and logs in. It then handles an expired
        /// password and passes everything to __LoginNoDisplayAsync.
        /// </summary>
        public async void LoginNoDisplayAsync(
            String coid, 
            String loginname, 
            String password, 
            String accessToken,
            String refreshToken,
            String localDeviceId,
            String title, 
            List<String> driveName, 
            List<String> driveId, 
            List<List<string>> tagList, 
            List<String> filePath, 
            String saveType, 
            String openDate, 
            String sharePassword, 
            String permitGuest, 
            String roomType, 
            Boolean multiNote, 
            String expireDate, 
            String autoRecorder, 
            String useRecorder, 
            String useSend,
            String loginType,
            List<String> userList,
            String pageDate)
        {
            ProgressDlg dlg = new ProgressDlg();
            try
            {
                if (!m_quietMode)
                {
                    dlg.Show();
                }
                // Waits while cartLock is set, checking every 500 ms. After 99 sleeps (about 49.5
                // seconds) it takes the lock anyway, so a flag that stays set only delays this
                // run.
                int cnt = 0;
                Boolean locked = Properties.Settings.Default.cartLock;
                while(locked)
                {
                    cnt++;
                    if (cnt < 100)
                    {
                        Thread.Sleep(500);
                        locked = Properties.Settings.Default.cartLock;
                    }
                    else
                    {
                        break;
                    }
                }
                Properties.Settings.Default.cartLock = true;
                saveConfig();
                AccountInfo accountInfo = await _LoginAsync(coid, loginname, password, accessToken, refreshToken, localDeviceId, loginType);

                // Code 166 with reLoginPeriod zero or less is retried without tokens, but only for
                // password logins.
                if (accountInfo != null && !isEmpty(accountInfo.errorCode) && accountInfo.errorCode.Equals("166"))//ssoKeyExpired
                {
                    if (accountInfo.reLoginPeriod <= 0)
                    {
                        if (loginType.Equals(MsgUtil.LOGIN_TYPE_PASSWORD))
                        {
                            accountInfo = await _LoginAsync(coid, loginname, password, null, null, localDeviceId, loginType);
                        }

                    }
                }
                // For an expired or forced password change, the change dialog is shown only for
                // the "password" login type. If the dialog still reports the requirement unmet,
                // the application exits; in quiet mode a message is printed first.
                if (accountInfo != null && (accountInfo.isPassExpired || accountInfo.forcePasswordChange))
                {
                    PasswordExpiredDiglog expPassDlg = new PasswordExpiredDiglog(accountInfo, this);
                    if (!isEmpty(loginType) && (loginType.Equals("password")))
                    {
                        expPassDlg.ShowDialog();
                    }
                    if (expPassDlg.isUnsatisfied())
                    {
                        Properties.Settings.Default.cartLock = false;
                        saveConfig();
                        if (!m_quietMode)
                        {
                            dlg.Hide();
                            Application.Exit();
                            return;
                        }
                        else
                        {
                            MsgUtil.outMessageAndExit(MsgUtil.MSG_NEED_PASSWORD_CHANGE);

                            return;
                        }
                    }
                }
                // This call is not awaited. Its own failure branches release cartLock and report
                // the error.
                __LoginNoDisplayAsync(
                    coid,
                    loginname,
                    password,
                    title,
                    driveName,
                    driveId,
                    tagList,
                    filePath,
                    saveType,
                    openDate,
                    sharePassword,
                    permitGuest,
                    roomType,
                    multiNote,
                    expireDate,
                    autoRecorder,
                    useRecorder,
                    useSend,
                    userList,
                    pageDate,
                    accountInfo,
                    loginType,
                    dlg);
            }
            catch(Exception e)
            {
                // An exception here releases cartLock, so the next run does not have to wait out
                // the lock.
                Properties.Settings.Default.cartLock = false;
                saveConfig();
                if (!m_quietMode)
                { 
                    if (dlg != null && !dlg.IsDisposed)
                    {
                        dlg.Close();
                    }
                    MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_LOGINNODISP);
                }
                else
                {
                    MsgUtil.outMessageAndExit(e, MsgUtil.ERR_NO_LOGINNODISP);
                }
                return;
            }

       }

        /// <summary>
        /// Passes when any one of classRoom, enableSA, enableGEMBA, enableYACHO, enableDENTAL or
        /// hasLicense("NA") holds. The numbers assigned only make the result non-negative, and -1
        /// remains when none matched.
        /// </summary>
        private Boolean checkLicense(AccountInfo accountInfo)
        {
            int hasValidLicense = -1;
            if (accountInfo.classRoom)
            {
                hasValidLicense = 10;
            }
            else if (accountInfo.enableSA)
            {
                hasValidLicense = 0;
            }
            else if (accountInfo.enableGEMBA || accountInfo.enableYACHO || accountInfo.enableDENTAL)
            {
                hasValidLicense = 2;
            }
            else if (accountInfo.hasLicense("NA"))
            {
                hasValidLicense = 1;
            }
            return hasValidLicense >= 0;
        }

        /// <summary>
        /// Finds the first cart drive with the same id and drops its folder tags, leaving the drive
        /// in the cart. Nothing changes if no drive has that id.
        /// </summary>
        private void deleteFolderFromCart(List<DriveInfo> driveInfoList, DriveInfo idrive)
        {
            for (int i = 0; i < driveInfoList.Count; i++)
            {
                DriveInfo ds = driveInfoList[i];
                if (ds.driveId.Equals(idrive.driveId))
                {
                    ds.tagList = null;
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the first cart drive with this id. Nothing changes if no drive has that id.
        /// </summary>
        private void deleteDriveFromCart(List<DriveInfo> driveInfoList, String driveId)
        {
            int index = -1;
            for (int i = 0; i < driveInfoList.Count; i++)
            {
                DriveInfo ds = driveInfoList[i];
                if (ds.driveId.Equals(driveId))
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                driveInfoList.RemoveAt(index);
            }
        }

        /// <summary>
        /// "-1" and "-2" count as empty, like null and "". isEmpty("-1") is true and isEmpty("0")
        /// is false, so the "-1" default of pageDate counts as unset.
        /// </summary>
        public static Boolean isEmpty(String val)
        {
            if (val == null || val.Length == 0)
            {
                return true;
            }
            if( val.Equals("-1"))
            {
                return true;
            }
            if (val.Equals("-2")){
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Opens the server settings form without blocking, and passes it this form.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            new ServerSettingForm(this).Show();
        }

        /// <summary>
        /// Asks the root service for the company's server. It returns the "serverURL" string from
        /// the JSON reply, or null on a non-OK status or a missing key. Exceptions from the request
        /// propagate, which proxyCheck depends on.
        /// </summary>
        public static async Task<String> getServerUri(String companyId)
        {
            HttpResult httpResult = await HttpUtil.rootRequestAsync(companyId);
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                string response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                var ret = JsonConvert.DeserializeObject<Dictionary<String, Object>>(response);
                if (ret != null)
                {
                    if (ret.ContainsKey("serverURL"))
                    {
                        return (String)ret["serverURL"];
                    }
                }
            }
            return null;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Logs in again from stored settings alone. It uses the stored server URI without
        /// resolving it again, and no SSO key.
        /// </summary>
        private static async Task<AccountInfo> autoReLogin()
        {
            IDictionary<String, String> info = loadLoginInfo();
            String accessToken = null;
            if (info.ContainsKey("accessToken"))
            {
                accessToken = info["accessToken"];
            }
            String refreshToken = null;
            if (info.ContainsKey("refreshToken"))
            {
                refreshToken = info["refreshToken"];
            }
            AccountInfo account = await InnerLoginAsync(info["companyId"], info["loginName"], info["passwd"], accessToken, refreshToken, info["localDeviceId"], info["serverUri"], null, info["loginType"]);
            return account;
        }

        /// <summary>
        /// Posts with the account's cookies and secure token. When the reply has result false and
        /// errorCode 205, it logs in again from storage, copies the new session into the passed
        /// account (so the caller's object changes) and resends once. The second reply is returned
        /// as it is.
        /// </summary>
        internal static async Task<HttpResult> postDataWithReLogin(List<KeyValuePair<string, string>> postData, AccountInfo account)
        {
            HttpResult httpResult = await HttpUtil.postDataAsync(postData, account.getCookies(), account.getSecureToken());
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                String response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                var resultMap = JsonConvert.DeserializeObject<IDictionary<String, Object>>(response);
                if (((Boolean)resultMap["result"]).Equals(false) && sessionErr.Equals(resultMap["errorCode"]))
                {
                    AccountInfo _account = await autoReLogin();
                    if (_account != null)
                    {
                        account.copyAccount(_account);
                        httpResult = await HttpUtil.postDataAsync(postData, account.getCookies(), account.getSecureToken());
                    }
                }
            }
            return httpResult;
        }

        /// <summary>
        /// Multipart counterpart. Its reply is read as strings, so result is compared as
        /// lower-cased text and errorCode as the string "205". The resend happens only when the new
        /// login reported no error code.
        /// </summary>
        internal static async Task<HttpResult> postMultiPartWithReLogin(byte[] fileBytes, String filename, AccountInfo account)
        {
            HttpResult httpResult = await HttpUtil.postMultiPart(fileBytes, filename, account.getCookies(), account.getSecureToken());
            if (httpResult.StatusCode == HttpStatusCode.OK)
            {
                String response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                var resultMap = JsonConvert.DeserializeObject<IDictionary<String, String>>(response);
                if (!resultMap["result"].ToLower().Equals("true") && resultMap["errorCode"].Equals("205"))
                {
                    AccountInfo _account = await autoReLogin();
                    if (_account != null && isEmpty(_account.errorCode))
                    {
                        account.copyAccount(_account);
                        httpResult = await HttpUtil.postMultiPart(fileBytes, filename, account.getCookies(), account.getSecureToken());
                    }
                }
            }
            return httpResult;
        }

        /// <summary>
        /// Asks the server which cart drives or folders no longer exist. It returns the invalid
        /// ones, or null when none are invalid, when the reply is not OK or not successful, or when
        /// anything throws.
        /// </summary>
        public static async Task<List<DriveInfo>> checkDriveInfo(List<DriveInfo> driveInfoList, AccountInfo accountInfo)
        {
            try
            {
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "checkDriveFolders"));
                postData.Add(new KeyValuePair<string, string>("driveInfoList", JsonConvert.SerializeObject(DriveInfo.makeMapList(driveInfoList))));
                HttpResult httpResult = await LoginForm.postDataWithReLogin(postData, accountInfo);
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    String response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    DriveListInfo res = JsonConvert.DeserializeObject<DriveListInfo>(response);
                    if (res != null && res.result)
                    {
                        List<DriveInfo> invalidDriveList = res.driveInfoList;
                        if (invalidDriveList == null || invalidDriveList.Count == 0)
                        {
                            return null;
                        }
                        else
                        {
                            return invalidDriveList;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Depth-first search of the drive tree for targetId that appends matches to hitList. A
        /// null driveId ends the scan of that level. A child list whose first entry has no id also
        /// ends it, without descending. A match stops the scan of its own level, but outer levels
        /// keep scanning after the recursion returns, so more than one hit is possible.
        /// </summary>
        public static void getTargetDrive(String targetId, List<DriveInfo> driveList, List<DriveInfo> hitList)
        {
            foreach (DriveInfo drive in driveList)
            {
                String driveId = drive.driveId;
                if (driveId == null)
                {
                    break;
                }
                if (driveId.Equals(targetId))
                {
                    hitList.Add(drive);
                    break;
                }
                else
                {
                    if (drive.getChildren() != null)
                    {
                        if (drive == null || targetId == null)
                        {
                            break;
                        }
                        if (drive.getChildren() != null && drive.getChildren().Count > 0 && drive.getChildren()[0].driveId == null)
                        {
                            break;
                        }
                        getTargetDrive(targetId, drive.getChildren(), hitList);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first hit in depth-first order, or null when there is none.
        /// </summary>
        public static DriveInfo getDrive(AccountInfo accountInfo, String driveId)
        {
            List<DriveInfo> hitList = new List<DriveInfo>();
            getTargetDrive(driveId, accountInfo.driveList, hitList);
            if (hitList.Count > 0)
            {
                return hitList[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the dialog's company id field, so the controls must exist.
        /// </summary>
        internal String getCompanyId()
        {
            return companyId.Text;
        }

        /// <summary>
        /// Hides the main window if one is set and not yet disposed.
        /// </summary>
        public void hideForm1IfVisible()
        {
            if (m_form1 != null && !m_form1.IsDisposed)
            {
                m_form1.Hide();
            }
        }

        /// <summary>
        /// Fetches company info straight from the given server, with no cookies or token. It also
        /// sets the static HttpUtil.serverUri. On a non-OK status or an exception it returns null,
        /// logging the stack trace in the exception case.
        /// </summary>
        public static async Task<IDictionary<string, Object>> getCompanyInfo(String serverUri, String coid)
        {
            try {

                String response = null;
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getCompanyInfoDirect"));
                postData.Add(new KeyValuePair<string, string>("coLoginId", coid));
                HttpUtil.serverUri = serverUri;
                HttpResult httpResult = await HttpUtil.postDataAsync(postData, null, null);
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    var resultMap = JsonConvert.DeserializeObject<IDictionary<String, Object>>(response);
                    return resultMap;
                }
            }
            catch (Exception e)
            {
                MsgUtil.getLogger().Error("[getCompanyInfo] " + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Returns userName only when the reply's result is true. Otherwise it returns null,
        /// including on exceptions, which are logged.
        /// </summary>
        public static async Task<String> getUserName(IEnumerable<Cookie> cookies)
        {
            String userName = null;
            try {
                String response = null;
                List<KeyValuePair<string, string>> postData = new List<KeyValuePair<string, string>>();
                postData.Add(new KeyValuePair<string, string>("command", "getAccountInfo"));
                HttpResult httpResult = await HttpUtil.postDataAsync(postData, cookies, null);
                if (httpResult.StatusCode == HttpStatusCode.OK)
                {
                    response = await httpResult.httpResponseMessage.Content.ReadAsStringAsync();
                    var resultMap = JsonConvert.DeserializeObject<IDictionary<String, Object>>(response);
                    if (((Boolean)resultMap["result"]).Equals(true))
                    {
                        userName = (String)resultMap["userName"];
                    }
                }
            }
            catch (Exception e)
            {
                MsgUtil.getLogger().Error("[getAccountInfo] " + e.StackTrace);
            }
            return userName;
        }

        /// <summary>
        /// The URI last set on HttpUtil, for example by InnerLoginAsync or getCompanyInfo.
        /// </summary>
        public static String getServerUri()
        {
            return HttpUtil.serverUri;
        }

        /// <summary>
        /// Calls getServerUri only to see whether a request gets through, and discards the result.
        /// A proxy demanding authentication opens the proxy settings form. In quiet mode, any
        /// request error exits with the "-2" message. Other exceptions are either shown in a
        /// message box or end the process.
        /// </summary>
        public async void proxyCheck(String coid)
        {
            try
            {
                String uri = await getServerUri(coid);
            }
            catch (HttpRequestException e)
            {
                if (!m_quietMode)
                {
                    Exception inner = e.InnerException;
                    if (inner.GetType() == typeof(WebException))
                    {
                        if (((WebException)inner).Response != null && ((WebException)inner).Response.Headers != null)
                        {
                            WebHeaderCollection headers = ((WebException)inner).Response.Headers;
                            String authhdr = headers["Proxy-Authenticate"];
                            if (authhdr != null && authhdr.Length > 0)
                            {
                                // 認証要求の場合、リトライ
                                new ProxyAuthSettingForm(this).Show();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    MsgUtil.outMessageAndExit(MsgUtil.errorMessageMap["-2"]);
                    return;
                }
            }
            catch (Exception e)
            {
                if (!m_quietMode)
                {
                    MessageBox.Show(e.ToString());
                }
                else
                {
                    MsgUtil.outMessageAndExit(e, MsgUtil.ERR_NO_PROXYCHECK);
                    return;
                }
            }
        }

        private void checkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            Boolean showpass = checkShowPassword.Checked;
            if (showpass)
            {
                // '\0' turns masking off, so the password is shown in clear text.
                passwd.PasswordChar = '\0';
            }
            else
            {
                passwd.PasswordChar = '*';
            }

        }

        private void labelSSOLogin_Click(object sender, EventArgs e)
        {
            new SSOLoginDialog(this).ShowDialog();
        }

        /// <summary>
        /// Zero-based position of the first element equal to target, or -1 when there is none.
        /// </summary>
        public static int getIndexOf(String[] strList, String target)
        {
            int ret = 0;
            foreach(String item in strList)
            {
                if (item.Equals(target))
                {
                    return ret;
                }
                ret++;
            }
            return -1;
        }

        /// <summary>
        /// The reset form receives m_account. Only the constructors that take an account set it,
        /// and only LoginForm_Load makes this link visible for such an account.
        /// </summary>
        private void labelForgetPassword_Click(object sender, EventArgs e)
        {
            new ResetPasswordForm(m_account, this).ShowDialog();
        }

        private void label_Hover(object sender, EventArgs e)
        {
            label_Hover_Blue(sender, e);
        }

        private void label_HoverEnd(object sender, EventArgs e)
        {
            label_HoverEnd_Blue(sender, e);
        }
        /// <summary>
        /// Hover colors for link-like labels: Cyan while hovered, and back to DodgerBlue, the
        /// designer's color, on leave. The exact type check means only plain Label instances
        /// change, not controls derived from Label.
        /// </summary>
        public static void label_Hover_Blue(object sender, EventArgs e)
        {
            if (sender.GetType().Equals(typeof(System.Windows.Forms.Label)))
            {
                System.Windows.Forms.Label target = (System.Windows.Forms.Label)sender;
                target.ForeColor = System.Drawing.Color.Cyan;
            }
        }

        public static void label_HoverEnd_Blue(object sender, EventArgs e)
        {
            if (sender.GetType().Equals(typeof(System.Windows.Forms.Label)))
            {
                System.Windows.Forms.Label target = (System.Windows.Forms.Label)sender;
                target.ForeColor = System.Drawing.Color.DodgerBlue;
            }
        }

        /// <summary>
        /// Closing this form ends the application, so the success paths hide it instead of closing
        /// it. The Cancel button exits through here.
        /// </summary>
        private void LoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.Exit();
        }
        /// <summary>
        /// Replaces m_paramDic with a shallow copy, so later changes to the caller's dictionary do
        /// not affect it, while the values themselves are shared. Passing null clears it.
        /// </summary>
        public void copyParamDic(Dictionary<string, object> paramDic)
        {
            if(paramDic == null)
            {
                m_paramDic = null;
                return;
            }
            m_paramDic = new Dictionary<string, object>();
            foreach(KeyValuePair<string, object> item in paramDic)
            {
                m_paramDic.Add(item.Key, item.Value);
            }
        }
    }
}

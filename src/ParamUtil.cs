/*
 * Stores and restores named parameter sets in the application settings and turns command-line
 * style arguments into a string-keyed dictionary that the rest of the program reads through typed
 * getters. saveParamSet writes one settings entry per name, and loadParamSet finds it, splits it
 * into tokens with splitArgs and feeds them to parseParams, which fills the same dictionary a
 * caller passes in. The getters return a value only when its runtime type matches exactly, so
 * callers see null or their default instead of a cast error. Two date helpers turn relative "+N
 * time" values or absolute dates into DateTime values.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading;

namespace DrareLio
{
    /// <summary>
    /// Static helpers only; nothing here keeps its own state, and the only shared store touched is
    /// Properties.Settings.Default (entries in pset and rootUri).
    /// </summary>
    class ParamUtil
    {
        /// <summary>
        /// Each saved entry has the form key + ":" + encoded parameters, so one StringCollection
        /// holds every named set and a name is found by prefix match.
        /// </summary>
        public static void saveParamSet(string pset, String paramstr)
        {
            // Colons in the name become full-width colons so the first ASCII colon always ends the
            // name; e.g. "a:b" is stored as "a：b:<encoded>" and cannot collide with a set named
            // "a".
            String key = pset.Replace(':', '：');
            StringCollection savedData = DrareLio.Properties.Settings.Default.pset;
            if (savedData != null)
            {
                // The entries are copied to an array first because entries are removed from
                // savedData inside the loop; every earlier entry with the same name is dropped, so
                // at most one remains after the Add below.
                String[] savedDataStr = savedData.Cast<String>().ToArray();
                for (int j = 0; j < savedDataStr.Length; j++)
                {
                    if (savedDataStr[j].StartsWith(key + ":"))
                    {
                        savedData.Remove(savedDataStr[j]);
                    }
                }
            }
            else
            {
                // A first save finds no collection yet, so a new one is created before the Add.
                DrareLio.Properties.Settings.Default.pset = new System.Collections.Specialized.StringCollection();
            }
            // The parameter string is stored through MsgUtil.toBase64, and loadParamSet reads it
            // back through MsgUtil.fromBase64; saveConfig then persists the change.
            DrareLio.Properties.Settings.Default.pset.Add(key + ":" + MsgUtil.toBase64(paramstr));
            LoginForm.saveConfig();
        }
        /// <summary>
        /// Returns the stored parameter string, or null when no set of that name exists, after
        /// merging its parsed values into paramDic; a null paramDic returns null before settings
        /// are read.
        /// </summary>
        public static string loadParamSet(string pset, Dictionary<string, Object> paramDic)
        {
            if (paramDic == null) return null;
            String key = pset.Replace(':', '：');
            String paramstr = null;
            StringCollection savedData = null;
            // Reading the settings is tried up to 101 times with a 500 ms pause after each
            // exception, so it can block for about 50 seconds; if every try fails savedData stays
            // null and no stored parameters are used.
            for (int i = 0; i <= 100; i++)
            {
                try
                {
                    savedData = DrareLio.Properties.Settings.Default.pset;
                    break;
                }
                catch (Exception)
                {
                    Thread.Sleep(500);
                }
            }
            if (savedData != null && savedData.Count > 0)
            {
                foreach (string loadedStr in savedData)
                {
                    // The same full-width colon replacement as in saveParamSet keeps the prefix
                    // match consistent, and the first matching entry wins.
                    if (loadedStr.StartsWith(key + ":"))
                    {
                        int headerLen = (key + ":").Length;
                        String paramBase64 = loadedStr.Substring(headerLen);

                        paramstr = MsgUtil.fromBase64(paramBase64);
                        break;
                    }
                }
            }
            if (paramstr != null)
            {
                string[] paramsingle = splitArgs(paramstr);
                parseParams(paramsingle, paramDic);
            }
            // Dictionary.Add throws if "pset" is already present, so paramDic must not hold that
            // key yet; the name is recorded even when nothing was found.
            paramDic.Add("pset", pset);
            return paramstr;
        }
        /// <summary>
        /// Splits on spaces outside double quotes and drops the quote characters, so `/t "a b" x`
        /// yields ["/t", "a b", "x"]. Runs of spaces give no empty tokens, an empty quoted `""`
        /// gives nothing, and an unclosed quote joins the rest of the string into one token.
        /// </summary>
        static string[] splitArgs(string paramstr)
        {
            List<string> list = new List<string>();
            int i = 0;
            bool inWrapped = false;
            StringBuilder buf = new StringBuilder();
            while (i < paramstr.Length)
            {
                string chr = paramstr.Substring(i, 1);
                if (chr.Equals("\""))
                {
                    inWrapped = !inWrapped;
                }
                else
                if (chr.Equals(" ") && !inWrapped)
                {
                    if (buf.Length > 0)
                    {
                        list.Add(buf.ToString());
                        buf.Clear();
                    }
                }
                else
                {
                    buf.Append(chr);
                }
                i++;
            }
            if (buf.Length > 0) {
                list.Add(buf.ToString());
            }
            return list.ToArray();
        }
        /// <summary>
        /// Returns the value only when it is exactly a string; a missing key, a null dictionary or
        /// any other type gives null.
        /// </summary>
        public static string getString(IDictionary<string, object> dic, String key)
        {
            if (dic == null) return null;
            object obj = null;
            dic.TryGetValue(key, out obj);
            if (obj != null && obj.GetType().Equals(typeof(string)))
            {
                return (string)dic[key];
            }
            return null;
        }
        /// <summary>
        /// Gives def instead of null, so a boxed bool is required; a string "true" stored under the
        /// key still returns def.
        /// </summary>
        public static bool getBoolean(IDictionary<string, object> dic, String key, bool def)
        {
            if (dic == null) return def;
            object obj = null;
            dic.TryGetValue(key, out obj);
            if (obj != null && obj.GetType().Equals(typeof(bool)))
            {
                return (bool)dic[key];
            }
            return def;
        }
        /// <summary>
        /// The type check is an exact match on List&lt;string&gt;, so any other list or collection
        /// type returns null.
        /// </summary>
        public static List<string> getStringList(IDictionary<string, object> dic, String key)
        {
            if (dic == null) return null;
            object obj = null;
            dic.TryGetValue(key, out obj);
            if (obj != null && obj.GetType().Equals(typeof(List<string>)))
            {
                return (List<string>)dic[key];
            }
            return null;
        }
        /// <summary>
        /// Reads values such as tagList, which parseParams stores as
        /// List&lt;List&lt;string&gt;&gt;.
        /// </summary>
        public static List<List<string>> getStringArrayList(IDictionary<string, object> dic, String key)
        {
            if (dic == null) return null;
            object obj = null;
            dic.TryGetValue(key, out obj);
            if (obj != null && obj.GetType().Equals(typeof(List<List<string>>)))
            {
                return (List<List<string>>)dic[key];
            }
            return null;
        }
        /// <summary>
        /// Strips only spaces, CR and LF from both ends; tabs and other whitespace are kept, and
        /// null or empty input is returned as is.
        /// </summary>
        public static String trim(String str)
        {
            if (str == null || str.Length == 0)
            {
                return str;
            }
            else return str.Trim(' ', '\n', '\r');
        }
        /// <summary>
        /// Walks the tokens once; an option that takes a value consumes the next token (i++), later
        /// occurrences overwrite earlier scalar values, and any token not recognised as an option
        /// is collected as a file path.
        /// </summary>
        public static void parseParams(string[] args, Dictionary<string, Object> paramDic)
        {
            // Drive names, ids and tags start as null and are created on first use, while users
            // and paths start empty; either way a list is written to paramDic only if it ends
            // non-empty.
            List<string> _driveName = null;
            List<string> _driveId = null;
            List<List<string>> _tagList = null;
            List<string> _userList = new List<string>();
            List<string> _filepath = new List<string>();
            try
            {
                int i = 0;
                for (i = 0; i < args.Length; i++)
                {
                    string arg = args[i];
                    arg = trim(arg);
                    if (LoginForm.isEmpty(arg)) continue;
                    // These options check that a value follows; when one is the last token, every
                    // test fails and the option text itself ends up in _filepath.
                    if (arg.Equals("/c") && args.Length > (i + 1))
                    {
                        paramDic["companyId"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/p") && args.Length > (i + 1))
                    {
                        paramDic["password"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/u") && args.Length > (i + 1))
                    {
                        paramDic["userId"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/lt") && args.Length > (i + 1))
                    {
                        paramDic["loginType"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/t") && args.Length > (i + 1))
                    {
                        paramDic["title"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/pt") && args.Length > (i + 1))
                    {
                        paramDic["pageDate"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/d") && args.Length > (i + 1))
                    {
                        if (_driveName == null)
                        {
                            _driveName = new List<string>();
                        }
                        _driveName.Add(trim(args[i + 1]));
                        i++;
                        continue;
                    }
                    // Splits "id_tag1,tag2" at the first underscore: "abc_x,y" gives id "abc" and
                    // tags ["x","y"], "abc_" gives "abc" with no tags, and "_x" (underscore at
                    // index 0) keeps "_x" whole. A tag list, possibly empty, is added for every
                    // id, so driveId and tagList stay index-aligned.
                    if (arg.Equals("/id") && args.Length > (i + 1))
                    {
                        if (_driveId == null)
                        {
                            _driveId = new List<string>();
                        }
                        if (_tagList == null)
                        {
                            _tagList = new List<List<string>>();
                        }
                        string strdriveId = trim(args[i + 1]);
                        List<string> tag = new List<string>();
                        int idx = strdriveId.IndexOf("_");
                        if (idx > 0 && strdriveId.Length > (idx + 1))
                        {
                            //有tag
                            string tagstr = strdriveId.Substring(idx + 1);
                            string[] tags = tagstr.Split(',');
                            if (tags != null && tags.Length != 0)
                            {
                                tag.AddRange(tags);
                            }
                        }
                        int len = strdriveId.Length;
                        if (idx > 0)
                        {
                            len = idx;
                        }
                        _driveId.Add(strdriveId.Substring(0, len));
                        _tagList.Add(tag);
                        i++;
                        continue;
                    }
                    // The value of /tag is skipped and not stored.
                    if (arg.Equals("/tag") && args.Length > (i + 1))
                    {
                        i++;
                        continue;
                    }
                    if (arg.Equals("/s") && args.Length > (i + 1))
                    {
                        paramDic["saveType"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/o") && args.Length > (i + 1))
                    {
                        paramDic["openDate"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/od") && args.Length > (i + 1))
                    {
                        paramDic["openDateDynamic"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/sp") && args.Length > (i + 1))
                    {
                        paramDic["sharePassword"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/g") && args.Length > (i + 1))
                    {
                        paramDic["permitGuest"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    if (arg.Equals("/rt") && args.Length > (i + 1))
                    {
                        paramDic["roomType"] = trim(args[i + 1]);
                        i++;
                        continue;
                    }
                    // This option writes straight to the settings' rootUri and leaves paramDic
                    // unchanged.
                    if (arg.Equals("/server"))
                    {
                        String server = trim(args[i + 1]);
                        DrareLio.Properties.Settings.Default.rootUri = server;
                        i++;
                        continue;
                    }
                    if (arg.Equals("/m"))
                    {
                        String strMultiNote = trim(args[i + 1]);
                        try
                        {
                            // Convert.ToBoolean accepts "true" or "false" in any case; any other
                            // text throws, the catch swallows it, and multiNote is simply not set.
                            paramDic["multiNote"] = Convert.ToBoolean(strMultiNote);
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/mt"))
                    {
                        String strmanualTitle = trim(args[i + 1]);
                        try
                        {
                            paramDic["manualTitle"] = Convert.ToBoolean(strmanualTitle);
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/r"))
                    {
                        string user = trim(args[i + 1]);
                        _userList.Add(user);
                        i++;
                        continue;
                    }
                    // The set name is skipped here, since loadParamSet records it in paramDic
                    // itself.
                    if (arg.Equals("/pset"))
                    {
                        i++;
                        continue;
                    }
                    //早期之前终了
                    if (arg.Equals("/exp"))
                    {
                        String strexp = trim(args[i + 1]);
                        try
                        {
                            paramDic["expireDate"] = strexp;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    //自動終了
                    if (arg.Equals("/expd"))
                    {
                        String strexpd = trim(args[i + 1]);
                        try
                        {
                            paramDic["expireDateDynamic"] = strexpd;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/ur"))
                    {
                        String useVoiceRecorder = trim(args[i + 1]);
                        try
                        {
                            paramDic["useVoiceRecorder"] = useVoiceRecorder;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/us"))
                    {
                        String useTarget = trim(args[i + 1]);
                        try
                        {
                            paramDic["useSend"] = useTarget;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/ar"))
                    {
                        String autoRec = trim(args[i + 1]);
                        try
                        {
                            paramDic["presenterAutoRecStr"] = autoRec;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/at"))
                    {
                        String autoTarget = trim(args[i + 1]);
                        try
                        {
                            paramDic["autoTargetPath"] = autoTarget;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/ao"))
                    {
                        String strAutoOffice = trim(args[i + 1]);
                        try
                        {
                            paramDic["autoEnableOffice"] = strAutoOffice;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/ai"))
                    {
                        String strAutoInterval = trim(args[i + 1]);
                        try
                        {
                            paramDic["autoInterval"] = strAutoInterval;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    if (arg.Equals("/as"))
                    {
                        String strAutoStart = trim(args[i + 1]);
                        try
                        {
                            paramDic["autoStart"] = strAutoStart;
                        }
                        catch
                        {
                        }
                        i++;
                        continue;
                    }
                    // Flag with no value, so i is not advanced.
                    if (arg.Equals("/Q"))
                    {
                        paramDic["quiet"] = true;
                        continue;
                    }
                    if (arg.Equals("/O"))
                    {
                        // Takes no value; the console setup result is kept in MsgUtil.hasParent.
                        MsgUtil.hasParent = MsgUtil.initConsole(true);
                        continue;
                    }
                    _filepath.Add(arg);
                }
                if (_driveName != null && _driveName.Count > 0)
                {
                    paramDic["driveName"] = _driveName;
                }
                if (_driveId != null && _driveId.Count > 0)
                {
                    paramDic["driveId"] = _driveId;
                }
                if (_tagList != null && _tagList.Count > 0)
                {
                    paramDic["tagList"] = _tagList;
                }
                if (_userList != null && _userList.Count > 0)
                {
                    paramDic["userList"] = _userList;
                }
                if (_filepath != null && _filepath.Count > 0)
                {
                    paramDic["filepath"] = _filepath;
                }
            }
            catch (Exception e)
            {
                // The exception is logged with a tag and then thrown again, so entries already
                // written to paramDic stay.
                MsgUtil.printStackTrace(e, "[ParamUtil#parseParams]");
                throw e;
            }
        }
        /// <summary>
        /// "+W HH:mm" picks the next day whose DayOfWeek number equals W (0 is Sunday) at that
        /// time. On a Wednesday (3), "+1 09:00" gives marg -2 + 7 = 5, the coming Monday; "+3" with
        /// a time already past today moves on 7 days. A non-numeric W or a missing time part
        /// returns DateTime.MinValue, and text without "+" goes to DateTime.Parse, which throws on
        /// bad input.
        /// </summary>
        public static DateTime parseOpenDateParam(string dateparam)
        {
            DateTime opdate = DateTime.MinValue;
            if (dateparam.StartsWith("+"))
            {
                //週指定
                int w = -1;
                string t = "00:00";
                string[] arr = dateparam.Split(' ');
                if (arr.Length >= 2)
                {
                    try
                    {
                        // Convert.ToInt32 accepts the leading plus sign, so "+1" becomes 1; a
                        // value that cannot be read leaves w at -1.
                        w = Convert.ToInt32(arr[0]);
                    }
                    catch (Exception)
                    {
                    }
                    t = arr[1];
                }
                if (w >= 0)
                {
                    DateTime now = DateTime.Now;
                    int marg = w - (int)now.DayOfWeek;
                    if (marg < 0)
                    {
                        marg += 7;
                    }
                    DateTime margdate = now.AddDays(marg);
                    // The date is turned into text with MsgUtil.DATEFORMAT_EXPDATE and parsed
                    // again with the time appended, which keeps the chosen day and replaces the
                    // clock time.
                    string strnow = margdate.ToString(MsgUtil.DATEFORMAT_EXPDATE);
                    opdate = DateTime.Parse(strnow + " " + t);
                    if (opdate.CompareTo(now) < 0)
                    {
                        opdate = opdate.AddDays(7);
                    }
                }
            }
            else
            {
                //日付の指定
                opdate = DateTime.Parse(dateparam);
            }
            return opdate;
        }

        /// <summary>
        /// "+D HH:mm" means D days from today at that time; at 15:00, "+2 09:00" gives 09:00 two
        /// days later. Missing or unreadable parts return DateTime.MinValue, and other text is
        /// parsed as an absolute date.
        /// </summary>
        public static DateTime parseExpireDateParam(string dateparam)
        {
            DateTime exdate = DateTime.MinValue;
            if (dateparam.StartsWith("+"))
            {
                int d = -1;
                string t = "00:00";
                string[] arr = dateparam.Split(' ');
                if (arr.Length >= 2)
                {
                    try
                    {
                        d = Convert.ToInt32(arr[0]);
                    }
                    catch (Exception)
                    {
                    }
                    t = arr[1];
                }
                if (d >= 0)
                {
                    DateTime now = DateTime.Now;
                    DateTime expdate = now.AddDays(d);
                    string strnow = expdate.ToString(MsgUtil.DATEFORMAT_EXPDATE);
                    exdate = DateTime.Parse(strnow + " " + t);
                    // A result earlier than now is only possible with D = 0 and a time already
                    // gone, e.g. "+0 09:00" at 15:00, which becomes 09:00 tomorrow.
                    if (exdate.CompareTo(now) < 0)
                    {
                        exdate = exdate.AddDays(1);
                    }
                }
            }
            else
            {
                //日付の指定 
                exdate = DateTime.Parse(dateparam);
            }
            return exdate;
        }
    }
}

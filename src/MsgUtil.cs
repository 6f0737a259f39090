/*
 * Holds the application's Japanese message texts, error-code tables and format strings, along with
 * static helpers for logging, error dialogs, plain and per-user encrypted Base64 conversion, and
 * console handling. initLogger has to run first, because it fills the shared static logger that
 * printMessage, printStackTrace and showErrorMessage fetch through getLogger. Errors are reported
 * by pairing an exception with one of the ERR_NO codes, shown either in a MessageBox or on the
 * console before the application exits. The console helpers wrap kernel32 calls: initConsole
 * attaches to the parent's console, and outMessageAndExit writes to it and then frees it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;

namespace DrareLio
{
    /// <summary>
    /// Every member is static, so the class is used without instances and its state (logger,
    /// hasParent) is shared across the whole process.
    /// </summary>
    class MsgUtil
    {
        /// <summary>
        /// Stays null until initLogger runs. The logging helpers read it through getLogger and call
        /// it without a null check, so initLogger must come before any of them.
        /// </summary>
        private static ILog logger = null;

        /// <summary>
        /// Only the two outMessageAndExit overloads read this flag; when it is true they send an
        /// Enter keystroke after freeing the console. It defaults to false.
        /// </summary>
        public static bool hasParent = false;

        /// <summary>
        /// These numbers are passed as errorNo and appended to the generic text. For example,
        /// ERR_NO_GETSERVER produces the "100" entry of errorMessageMap followed by " : 8".
        /// ERR_NO_ETC equals 100, but it is an int and has no link to the string key "100".
        /// </summary>
        public static int ERR_NO_UPDATECART = 1;
        public static int ERR_NO_ROOMSTART = 2;
        public static int ERR_NO_GETFOLDERS = 3;
        public static int ERR_NO_FILEUPLOAD = 4;
        public static int ERR_NO_FILESTATUS = 5;
        public static int ERR_NO_NEWCART = 6;
        public static int ERR_NO_UPDATECART_2 = 7;
        public static int ERR_NO_GETSERVER = 8;
        public static int ERR_NO_SELECTDRIVE = 9;
        public static int ERR_NO_SETDRIVE = 10;
        public static int ERR_NO_GETTEAMLIST = 11;
        public static int ERR_NO_LOGINNODISP = 12;
        public static int ERR_NO_PROXYCHECK = 13;
        public static int ERR_NO_ETC = 100;

        public static String LOGIN_TYPE_PASSWORD = "password";
        public static String LOGIN_TYPE_SSO_AZ = "sso_az";

        /// <summary>
        /// Composite-format templates for String.Format: {0} takes the file limit and {1} is
        /// printed after the colon.
        /// </summary>
        public static String MSG_FMT_FILE_MAX_COUNT = "追加できるファイル数は{0}個までです。: {1}";
        public static String MSG_FMT_FILE_MAX_SIZE = "追加できるファイルサイズの上限を超えるため、指定されたファイルを追加できません。";
        public static String FMT_MSG_DRIVE_DELETED = "指定された{0}が削除されています。";
        public static String FMT_MSG_QUESTION_ADD_DRIVEUSERS = "共有{0}の参加者を権限の設定に追加しますか？";
        public static String FMT_MSG_FAILED_TO_GET_DRIVEUSERS = "共有{0}参加者の取得に失敗しました。";
        /// <summary>
        /// The embedded \n splits the text over two lines, and it is phrased as a question, so it
        /// fits a Yes/No dialog where No leads to the settings screen.
        /// </summary>
        public static String FMT_MSG_NOT_FOUND_FOLDER = "{0}が見つかりません。{1}直下に配布しますか？\nいいえを選ぶと設定画面を開きます。";
        public static String FMT_MSG_SELECT_DRIVE = "{0}を選択してください";
        public static String FMT_MSG_SELECT_DRIVE_BTN_CAPTION = "{0}";

        public static String MSG_FAILED_TO_GET_GROUPUSERS = "グループユーザーの取得に失敗しました。";
        public static String MSG_FAILED_TO_GET_USERS = "ユーザーリストの取得に失敗しました";

        public static String MSG_CONFIRM_DELETEDATE = "削除日時を過ぎるとシェアノートは自動的に削除され、参照できなくなります。復元することはできません。よろしいですか？";
        public static String MSG_CONFIRM_PAST_OPENDATE = "過去の日時が指定されています。再設定してください。";
        public static String MSG_CONFIRM_NEED_EXPIREDATE = "{0} に配布するには削除日時の設定が必要です。";

        public static String DRIVE_NAME_PRIVATEDRIVE = "個人ドライブ";
        public static String DRIVE_NAME_MYBOX = "マイボックス";
        public static String DRIVE_NAME_SHAREDRIVE = "共有ドライブ";
        public static String DRIVE_NAME_TEAMDRIVE = "チームのドライブ";
        public static String DRIVE_NAME_PRIVATEFOLDER = "個人フォルダ";
        public static String DRIVE_NAME_SHAREFOLDER = "共有フォルダ";
        public static String DRIVE_NAME_TEAM = "チームフォルダ";
        public static String DRIVE_NAME_FOLDER = "フォルダ";
        public static String DRIVE_NAME_DRIVE = "ドライブ";

        public static String DIALOG_TITLE_SELECT_SHAREDRIVE = "共有ドライブの選択";
        public static String DIALOG_TITLE_SELECT_TEAM = "共有するチームの選択";
        public static String DIALOG_TITLE_SELECT_FOLDER = "フォルダの選択";

        public static String LOADING_MESSAGE = "取得中";
        public static String SELECT_MESSAGE = "配布先を指定してください";

        /// <summary>
        /// {0} takes the remaining size and {1} the total, both in MB. For example, 120 and 500
        /// give "あと 120MB / 500MB 利用可能".
        /// </summary>
        public static String FMT_FILESIZE_TOTAL_DISP = "あと {0}MB / {1}MB 利用可能";

        /// <summary>
        /// Each display label pairs with a value string of the same kind: DAILY with "-1" and FREE
        /// with "-2". The values are strings, so comparing them against ints will not match.
        /// </summary>
        public static String ITEM_PAGETYPE_DAILY = "デイリー";
        public static String ITEM_PAGETYPE_FREE = "自由";
        public static String VAL_PAGETYPE_DAILY = "-1";
        public static String VAL_PAGETYPE_FREE = "-2";
        public static String DIALOG_TITLE_NEWSETTINGS = "機能の利用設定";
        public static String DIALOG_TITLE_VOICESETTINGS = "録音の設定";

        public static String MSG_LOGIN_FAILED = "ログインに失敗しました。入力内容を確認してください。";
        public static String MSG_INVALID_LICENSE = "アプリの利用権がありません。";

        public static String MSG_CLOUD_NOUSE = "現在のご契約ではGallaVikアシスタントを利用できません。";
        public static String MSG_TEACHER_ONLY = "GallaVikアシスタントを利用できるのは先生だけです。";
        public static String MSG_INVALID_SERVER_VERSION = "対応していないサーバーバージョンです。";

        public static String FMT_MSG_FAILED_TO_GET_FOLDER = "フォルダの取得に失敗しました : {0}";
        public static String FMT_MSG_FAILD_TO_GET_TEAM = "チーム情報の取得に失敗しました : {0}";
        public static String MSG_FAILD_TO_ACCESS_FILE = "ファイルにアクセスできませんでした。";
        public static String MSG_FAILD_TO_ACCESS_FILE_2 = "ファイルにアクセスする権限がありません。";

        public static String MSG_INPUT_SETTING_NAME = "設定名を入力してください。";
        public static String MSG_INVALID_SETTING_NAME = "設定名に使用できない文字が含まれています。";
        public static String MSG_DUPLICATE_SETTING_NAME = "同名のショートカットが存在します。上書きしますか？";
        public static String MSG_CREATED_SHORTCUT = "デスクトップにショートカットを作成しました。";

        public static String MSG_NEED_PASSWORD_CHANGE = "管理者によりパスワード変更が要求されています。";

        public static String FMT_MSG_SSO_FAILED = "他のサービスでログインできませんでした。: {0}";
        public static String FMT_MSG_SSO_FAILED_NOERRORCODE = "他のサービスでログインできませんでした。";

        /// <summary>
        /// Maps error codes, stored as strings, to display texts. The indexer throws
        /// KeyNotFoundException for a missing key, so an int code must be converted with ToString
        /// and checked before lookup. The helpers here read only "-2" (used for
        /// HttpRequestException) and "100" (the generic text), and both are present.
        /// </summary>
        public static IDictionary<string, string> errorMessageMap = new Dictionary<string, string>()
        {
            {"100", "エラーが発生しました。" },
            {
              "205",
              "セッションがタイムアウトしました。もう一度ログインし直してください。"
            },
            {
              "206",
              "お使いの環境ではGallaVikアシスタントをご利用いただけません。"
            },
            {
              "241",
              "正しくないパスワードの入力が規定回数を超えました。"
            },
            {
              "245",
              "不正なIPアドレスからアクセスされました。"
            },
            {
              "246",
              "GallaVikアシスタントの利用権限がありません。"
            },
            { "-2", "サーバーにアクセスできませんでした。" },
            {
              "270",
              "法人IDが不正です。"
            },
            {
              "271",
              "他のサービスでログインに対応していない法人です。"
            },
            {
              "272",
              "認証要求URL生成中にエラーが発生しました。"
            },
            {
              "273",
              "認証応答エラー"
            },
            {
              "274",
              "ログインに失敗しました。しばらくしてから再度実行してください。"
            },
            {
              "275",
              "ログインに失敗しました。登録されていないユーザーアカウントです。"
            },
            {
              "276",
              "他のサービスでログインが許可されていないユーザーアカウントです。"
            },
            {
              "277",
              "通常のログインが許可されていません。「他のサービスでログイン」からログインしてください。"
            },
            {
              "203",
              "法人／学校IDが存在しません。"
            },
            {
              "223",
              "ユーザーが見つかりません。"
            },
            {
              "238",
              "メールアドレスが登録されていません。"
            },
            {
              "240",
              "登録されているメールアドレスと異なるため、送信できません。"
            },
            {
              "239",
              "メール送信に失敗しました。"
            },
            {
              "101",
              "この機能は利用できません。"
            },
            {
              "117",
              "削除されたユーザーです。"
            },
            {
              "213",
              "パスワードが一致しません。"
            },
            {
              "256",
              "登録できないパスワードです。パスワードは8〜64文字で、半角「英大文字／英小文字／数字／記号」のうち3種を含めるようにしてください。"
            },
            {
              "258",
              "入力されたパスワードは利用できません。過去に使った可能性があります。"
            },
            {
              "259",
              "サーバー移行中のためログインできません。"
            },
            {
              "260",
              "サーバーが移行しています。もう一度ログインし直してください。"
            }
        };

        /// <summary>
        /// Maps a numeric status to its display text. Keys 0 and 1 share the same text. Any value
        /// other than -1, 0, 1, 2, 3, 4 or 9 is missing, so an indexer lookup throws for it.
        /// </summary>
        public static IDictionary<int, string> dicStatus = new Dictionary<int, string>()
        {
            {-1, "エラー"},
            {0, "登録処理中"},
            {1, "登録処理中"},
            {2, "待機中"},
            {3, "変換処理中"},
            {4, "配布完了"},
            {9, "削除済み"}
        };

        public static String STR_STATUS_UNISSUED = "未発行";
        public static String STR_CHOICE_ALLUSERS = "（すべてのユーザー）";
        /// <summary>
        /// {0} takes the user count, so 12 produces "[12]名".
        /// </summary>
        public static String STR_FMT_USERCOUNT = "[{0}]名";
        public static String STR_FOLDER = "フォルダ";
        public static String STR_DRIVE_OR_FOLDER = "ドライブまたはフォルダ";

        public static String STR_TITLE_PERMITGUEST_V7 = "上記以外のユーザー";
        public static String STR_TITLE_PERMITGUEST_YACHOGEMBA = "詳細";
        public static String STR_TITLE_PERMITGUEST_SHARE = "未登録ユーザーの権限";

        /// <summary>
        /// {0} is the item being processed and {1} the total, so 3 and 10 produce "自動配布処理中(3 /
        /// 10)".
        /// </summary>
        public static String STR_FMT_PROGRESS = "自動配布処理中({0} / {1})";
        public static String STR_FMT_UPLOADING = "アップロードしています...";
        public static String STR_FMT_UPLOADING_PROGRESS = "アップロードしています...({0})";
        public static String STR_STATUS_OFF = "自動配布OFF";
        public static String STR_STATUS_ON_WAITING = "自動配布ON(待機中)";
        public static String STR_STATUS_CANCELED = "キャンセル";
        public static String STR_STATUS_ERROR = "エラー";
        public static String STR_CAPTION_ABORT = "自動配布の中止";
        public static String STR_CAPTION_START = "開始";
        public static String STR_CAPTION_CANCEL = "キャンセル";
        public static String STR_CAPTION_CONFIRM = "確認";
        public static String STR_CAPTION_LATER = "後で";
        public static String STR_CAPTION_LASTLOGIN = "前回ログイン日時";
        /// <summary>
        /// Begins with a full-width space so that it reads as a suffix when appended to other text.
        /// </summary>
        public static String STR_INFO_FAILED = "　失敗";
        public static String STR_CAPTION_CHANGE_PASSWORD = "パスワードの変更";
        public static String STR_CAPTION_SHORTCUTNAME_AUTOEXEC = "GallaVikアシスタント(自動配布)";

        public static String DEFAULT_FILE_DISPNAME = "白紙（A4・横）";
        /// <summary>
        /// Patterns for DateTime.ToString. M and d drop leading zeros, while MM and dd always print
        /// two digits and HH uses the 24-hour clock.
        /// </summary>
        public static String DATEFORMAT_DATEPICKER = "yyyy年M月d日";
        public static String DATEFORMAT_EXPDATE = "yyyy/MM/dd";
        public static String DATEFORMAT_EXPDATETIME = "yyyy/MM/dd HH:mm";
        public static String[] useRecorderList = {"OWNER", "SPEAKER", "WRITER"};
        public static String[] useSendList = {"DENAY", "OWNER", "SPEAKER", "WRITER", "ALL"};

        public static String FMT_MSG_UNSUPPORTED_FILEFORMAT = "{0} : 対応していないファイル形式です。";
        public static String FMT_MSG_FAILED_TO_SET_DATAFILE = "データファイルの設定に失敗しました : {0}";
        public static String FMT_MSG_FAILED_TO_UPLOAD_FILE = "ファイルアップロードに失敗しました({0}) : {1}";
        public static String FMT_MSG_FAILED_TO_UPLOAD_FILE_2 = "ファイルアップロードに失敗しました";
        public static String FMT_MSG_FILE_NOT_FOUND = "ファイルが見つかりません : {0}";
        public static String FMT_MSG_FILE_NOT_OPEN = "ファイルを開くことができません : {0}";


        public static String MSG_FAILED_TO_SAVE_CART = "保存に失敗しました";
        public static String MSG_SUCCEED_TO_SAVE_CART = "保存しました";

        public static String MSG_ERR_SELECT_DISTRIBUTE_FOLDER = "配布先を指定してください。";
        public static String MSG_ERR_SELECT_DATA_FILE = "データファイルを指定してください。";
        public static String MSG_ERR_INPUT_TITLE = "タイトルを入力してください。";
        /// <summary>
        /// The doubled backslash is a C# escape, so the text itself contains a single backslash.
        /// </summary>
        public static String MSG_ERR_INVALID_TITLE = "タイトルに使用できない文字 「/」「\\」 が含まれています。";
        public static String MSG_ERR_INPUT_PASSWORD = "パスワードを入力してください。";
        public static String MSG_ERR_INPUT_NEW_PASSWORD = "新しいパスワードを入力してください。";
        public static String MSG_ERR_INPUT_CONFIRM_PASSWORD = "確認用のパスワードを入力してください。";
        public static String MSG_ERR_PASSWORD_TOO_SHORT = "８文字以上のパスワードを設定してください。";
        public static String MSG_ERR_PASSWORD_NOT_MATCH = "確認用のパスワードが一致しません。";
        public static String MSG_ERR_CREATE_NOTE = "ノートを作成できませんでした。";
        public static String FMT_MSG_ERR_DISTRIBUTE_NOTE = "ノートの配布に失敗しました。: {0}";
        public static String MSG_ERR_DISTRIBUTE_NOTE = "ノートの配布に失敗しました。";
        /// <summary>
        /// The embedded \n characters split the text into three lines in the message box.
        /// </summary>
        public static String MSG_SENDMAIL_SUCCESS = "メールを送信しました。\nしばらくしてもメールを受信できない場合は、メールアドレスが間違っている可能性があります。管理者にアカウントの登録内容を確認してください。\n24時間以内にメール本文に書かれているURLをクリックして、パスワード変更の手続きを行ってください。";
        public static String MSG_ERR_INPUT_COMPANYID = "法人IDを入力してください。";
        public static String MSG_ERR_INPUT_LOGINNAME = "ログイン名を入力してください。";
        public static String MSG_ERR_INPUT_MAILADDRESS = "メールアドレスを入力してください。";
        public static String MSG_ERR_FAILED_TO_CHANGE_PASSWORD = "パスワードを変更できませんでした。";
        public static String MSG_HANGE_PASSWORD_SUCCESS = "パスワードを変更しました。";
        public static String MSG_ERR_INVALID_DATAFILES = "有効なデータファイルを指定してください。";
        public static String MSG_ERR_INVALID_FOLDERS =  "有効な配布先を指定してください。";
        public static String MSG_ERR_INVALID_EXPIREDATE = "削除日時に過去の日時が指定されています。変更してください。";
        public static String MSG_ERR_INVALID_OPENDATE = "開始日時に過去の日時が指定されています。変更してください。";
        /// <summary>
        /// Begins with \n, so on the console an empty line appears before the notice, after
        /// whatever message was written.
        /// </summary>
        public static String MSG_EXIT_APPLICATION = "\nアプリケーションを終了します。";
        public static String MSG_ERR_SELECT_FOLDER = "フォルダを選択してください。";
        public static String MSG_ERR_INVALID_FOLDER = "フォルダにアクセスできません。または書き込み権限がありません。";

        public static String MSG_FAILED_TO_ROOM_CANCEL = "キャンセルに失敗しました";
        public static String MSG_ROOM_CANCEL = "キャンセルされました";

        public static String MSG_CONFIRM_CANCEL_CLOSE = "自動配布を中止してダイアログを閉じます。配布処理が始まっている場合、中断できない可能性があります。";
        public static String MSG_CONFIRM_ENABLE_OFFICE = "配布処理の工程でWord/Excel/PowerPointを利用します。\nWord/Excel/PowerPointが起動してしている場合はすべて終了してください。";

        public static String MSG_PASSWORD_EXPIRED = "パスワードの有効期間が過ぎました。パスワードを変更してください。";
        public static String MSG_PASSWORD_FORCE_CHANGE = "管理者によりパスワードの変更が求められています。";

        
        /// <summary>
        /// The Win32 value that makes AttachConsole use the console of the parent process instead
        /// of a specific process id.
        /// </summary>
        private const Int32 ATTACH_PARENT_PROCESS = -1;

        /// <summary>
        /// Returns false on failure, for example when the parent process has no console.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool AttachConsole(Int32 processId);

        [DllImport("Kernel32.dll")]
        private static extern bool AllocConsole();

        [DllImport("Kernel32.dll")]
        private static extern bool FreeConsole();

        [DllImport("kernel32.dll")]
        private static extern void ExitProcess(uint uExitCode);

        /// <summary>
        /// Reads log4net.Config.xml through a relative path, which resolves against the current
        /// working directory rather than the executable's folder. It then takes a logger named
        /// after the MsgUtil type. Calling it again reconfigures log4net and replaces the shared
        /// logger.
        /// </summary>
        public static void initLogger()
        {
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo("log4net.Config.xml"));
            logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Logs the text at Error level and skips a null message silently.
        /// </summary>
        public static void printMessage(String message)
        {
            ILog logger = getLogger();
            if (message != null)
            {
                logger.Error(message);
            }
        }

        /// <summary>
        /// Builds a single Error entry from the header in square brackets, a newline, then
        /// e.ToString(), which includes type, message and stack trace. With header "upload" the
        /// entry begins "[upload]" and the exception follows on the next line. With a null header
        /// only the exception text is logged. e must not be null.
        /// </summary>
        public static void printStackTrace(Exception e, String header)
        {
            ILog logger = getLogger();

            String msg = "";
            if (header != null) msg = "[" + header + "]";
            if (e.ToString() != null)
            {
                if (msg.Length > 0) { msg += "\n"; }
                msg += e.ToString();
            }
            logger.Error(msg);
        }

        
        /// <summary>
        /// Logs the full exception, then shows a blocking message box. The type test is exact, so
        /// only HttpRequestException itself gets the "-2" text. Subclasses and all other exceptions
        /// get the generic "100" text plus errorNo; errorNo 4, for example, shows that text
        /// followed by " : 4".
        /// </summary>
        public static void showErrorMessage(Exception e, int errorNo)
        {
            ILog logger = getLogger();
            logger.Error(e.ToString());

            if (e.GetType() == typeof(HttpRequestException))
            {
                MessageBox.Show(errorMessageMap["-2"]);
            } else { 
                MessageBox.Show(errorMessageMap["100"] + " : " + errorNo);
            }

            return;
           
        }

        /// <summary>
        /// Returns the shared field, which is null until initLogger has run.
        /// </summary>
        public static ILog getLogger()
        {
            return logger;
        }


        /// <summary>
        /// Decodes Base64 into UTF-8 text, so "YWJj" gives "abc". Null or malformed input makes
        /// Convert throw, and the catch turns that into "". A caller therefore cannot tell a
        /// failure from an encoded empty string.
        /// </summary>
        public static String fromBase64(String text)
        {
            try
            {
                byte[] bin = Convert.FromBase64String(text);
                return System.Text.Encoding.UTF8.GetString(bin);
            }
            catch (Exception e)
            {
                ;
            }
            return "";
        }

        /// <summary>
        /// Does the reverse of fromBase64, so "abc" gives "YWJj". A null argument makes GetBytes
        /// throw and returns "", the same result as encoding an empty string.
        /// </summary>
        public static String toBase64(String text)
        {
            try
            {
                byte[] bin = System.Text.Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(bin);
            }
            catch (Exception e)
            {
                ;
            }
            return "";
        }

        /// <summary>
        /// Encrypts for the current user (DPAPI) before the Base64, so a password kept in the
        /// settings cannot be read back from the file by another user. Gives "" for null input.
        /// </summary>
        public static String toProtectedBase64(String text)
        {
            try
            {
                // Uses no extra entropy (null) and CurrentUser scope. fromProtectedBase64 passes
                // the same two arguments, so both sides must change together or stored values stop
                // decrypting.
                byte[] bin = ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
                return Convert.ToBase64String(bin);
            }
            catch (Exception e)
            {
                ;
            }
            return "";
        }

        /// <summary>
        /// The reverse of toProtectedBase64; "" for a value that it did not write.
        /// </summary>
        public static String fromProtectedBase64(String text)
        {
            try
            {
                // Either malformed Base64 or a failed Unprotect ends in the catch. No failure is
                // logged, so a caller cannot tell a value from another account apart from a
                // corrupted one.
                byte[] bin = ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser);
                return System.Text.Encoding.UTF8.GetString(bin);
            }
            catch (Exception e)
            {
                ;
            }
            return "";
        }

        /// <summary>
        /// Writes a blank line, the message when it is not null, and the exit notice, then frees
        /// the console and asks the application to exit. Output must come before FreeConsole,
        /// because after that Console writes have no console to reach. Application.Exit returns to
        /// the caller and only ends the message loops, so code after this call still runs.
        /// </summary>
        internal static void outMessageAndExit(String msg)
        {

            Console.Out.WriteLine("");
            if ( msg != null)
            {
                Console.Out.WriteLine(msg);
            }

            Console.Out.WriteLine(MsgUtil.MSG_EXIT_APPLICATION);

            FreeConsole();
            if (hasParent)
            {
                // SendKeys sends the keystroke to whichever window is active, not to a particular
                // console.
                SendKeys.SendWait("{ENTER}");
            }
            Application.Exit();
        }

        /// <summary>
        /// Follows the same exit path as the string overload but picks the text from the exception.
        /// A null e, or any type other than exactly HttpRequestException, gives the "100" text with
        /// errorNo, so null and 13 print that text followed by " : 13". Only the stack trace,
        /// without the exception message, is written to standard error first.
        /// </summary>
        internal static void outMessageAndExit(Exception e, int errorNo)
        {

            if (e != null)
            {
                Console.Error.WriteLine(e.StackTrace);
            }

            Console.Out.WriteLine("");
            String msg = null;
            if (e != null && e.GetType() == typeof(HttpRequestException))
            {
                msg = errorMessageMap["-2"];
            }
            else
            {
                msg = errorMessageMap["100"] + " : " + errorNo;
            }

            if (msg != null)
            {
                Console.Out.WriteLine(msg);
            }

            Console.Out.WriteLine(MsgUtil.MSG_EXIT_APPLICATION);

            FreeConsole();
            if (hasParent) {

                SendKeys.SendWait("{ENTER}");
            }
            Application.Exit();
        }

        /// <summary>
        /// Attaches to the parent's console only when bAttach is true and returns whether that
        /// worked. With false it makes no call and returns false, so "not requested" and "failed"
        /// look the same to the caller.
        /// </summary>
        internal static bool initConsole(bool bAttach)
        {
            bool bRes = false;
            if (bAttach)
            {
                bRes = AttachConsole(ATTACH_PARENT_PROCESS);
  
            }
            return bRes;
        }

        /// <summary>
        /// Detaches from the console the process holds. Both outMessageAndExit overloads already
        /// call FreeConsole directly.
        /// </summary>
        internal static void freeConsole()
        {
            FreeConsole();
        }

        /// <summary>
        /// Ends the process immediately with the given exit code. Unlike Application.Exit it never
        /// returns, so forms do not close and managed cleanup does not run.
        /// </summary>
        internal static void exitProcess(uint code)
        {
            ExitProcess(code);
        }

        public static int FOLDER_ARGB_VALUE = 0xffe6e6;


        /// <summary>
        /// Three int fields declared in one statement. Like every field here they are static but
        /// neither const nor readonly, so an assignment anywhere would change them for every
        /// reader.
        /// </summary>
        public static int
            REGDB_E_CLASSNOTREG = -2147221164,
            REGDB_E_IIDNOTREG = -2147221163,
            EXCEL_ERROR = -2146827284;



    }

}

/*
 * Entry point of a Windows Forms tool: it reads the command line, optionally loads a named
 * parameter set, and then opens the login form with the collected parameters. Help is printed to a
 * console and the program ends when help is requested, when a /pset name cannot be loaded, or when
 * arguments are given without a usable /pset. Any exception is shown as an error message and the
 * raw arguments are logged, and Application.Exit runs in every case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DrareLio
{
    static class Program
    {
        /// <summary>
        /// Win32 call that marks the process as DPI-aware, so that Windows does not bitmap-scale
        /// its windows.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        private static extern bool SetProcessDPIAware();

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The logger is set up before the try block so the catch below can log a failure in
            // argument handling.
            DrareLio.MsgUtil.initLogger();
            Dictionary<string, object> param = new Dictionary<string, object>();
            try
            {
                if (args.Length != 0)
                {
                    String paramsetName = null;
                    // Scanning stops at the first /pset, so help switches after it are not seen
                    // here; /? and /pset must match exactly, while /help matches in any case.
                    for (int i = 0; i < args.Length; i++)
                    {
                        string arg = ParamUtil.trim(args[i]);
                        if (arg.Equals("/?") || (arg.ToLower().Equals("/help")))
                        {
                            outHelpAndExit();
                            return;
                        }
                        if (arg.Equals("/pset"))
                        {
                            // If /pset is the last argument, the name stays null, which leads to
                            // the help exit below.
                            paramsetName = (i + 1 < args.Length) ? ParamUtil.trim(args[i + 1]) : null;
                            break;
                        }
                    }
                    // Example: /pset 会議1 /Q a.pdf names the set 会議1; once it loads, parseParams
                    // still receives the whole argument array.
                    if (paramsetName != null)
                    {
                        // A null result from loadParamSet means the named set was not found.
                        if (ParamUtil.loadParamSet(paramsetName, param) == null)
                        {
                            // 指定されたパラメータセットが見つからない場合は、終了
                            outHelpAndExit();
                            return;
                        }
                        else
                        {
                            // 指定されたパラメータセットを読み込んだ場合は、
                            // コマンドライン引数は無くてもファイルのパスが無いかもしれないので、後続の処理へ
                        }
                    }
                    else
                    {
                        // パラメータが指定されたがパラメータセットが指定されていない場合は、終了
                        if (args.Length > 0)
                        {
                            // Inside this block args is never empty, so any arguments without a
                            // usable /pset end in help.
                            outHelpAndExit();
                            return;
                        }
                    }
                    
                    // コマンドラインの引数を処理
                    ParamUtil.parseParams(args, param);
                }

                // アプリケーションのスタイルを有効にする
                System.Windows.Forms.Application.EnableVisualStyles();
                // GDIを使用してレンダリングさせる
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                // Run blocks until the login form closes; param is empty when no arguments were
                // given.
                System.Windows.Forms.Application.Run(new LoginForm(param));
            }
            catch (Exception e)
            {
                MsgUtil.showErrorMessage(e, MsgUtil.ERR_NO_ETC);
                // The arguments are rejoined with spaces only for the log, so any quoting from the
                // original command line is not preserved.
                MsgUtil.getLogger().Error(join(args, " "));
            }
            finally
            {
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// ヘルプメッセージを出力して、終了します。
        /// </summary>
        private static void outHelpAndExit()
        {
            // The result of initConsole decides below whether an Enter keystroke is sent after the
            // help text is written.
            bool autoclose = MsgUtil.initConsole(true);

            Console.Out.WriteLine(
                "\n\n" +
               "必須項目を設定済みのショートカットを指定して、GallaVikアシスタントを実行します。\n" +
               "\n" +
               "使い方：\n" +
               "\u3000" + "DrareLio.exe [/pset ショートカット名] [/Q] [/O] ファイルパス\n" +
               "\n" +
               "説明：\n" +
               "\u3000" + "[/pset]"  + "\t" + "ショートカット名を指定します。必要に応じて引用符 \" \" で囲んでください。\n" +
               "\u3000" + "[/Q]"     + "\t\t" + "進捗状況等のダイアログを表示しません（Quietモード）\n" +
               "\u3000" + "[/O]"     + "\t\t" + "エラーメッセージをコンソールに出力します。このオプションを指定しない場合は、'> stdout.txt' のようにファイルへのリダイレクトを指定することができます。Quietモードのみ有効です。\n" +
               "\u3000" + "ファイルパス"   + "\t" + "データファイルのアクセス可能なパスを指定します。必要に応じて引用符 \" \" で囲んでください。（複数指定可）\n" +
               "\n" +
               "例：\n" +
               "\u3000" + "DrareLio.exe /pset \"会議1\" /Q /O \"C:\\mydata\\ファイル1.pdf\" \"C:\\mydata\\ファイル2.pdf\" \"C:\\mydata\\ファイル3.pdf\"\n"
               );
            MsgUtil.freeConsole();

            // SendWait sends Enter to the active window and waits until it has been processed,
            // after the console has been freed.
            if (autoclose) {
                // アイドル状態にして、KEY IN 要求にして、エンターキーを送信する。
                System.Windows.Forms.SendKeys.SendWait("{ENTER}");
            }
            // No message loop is running yet at this point; each caller returns from Main right
            // after this call.
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// 文字列の配列を結合する
        /// </summary>
        /// <param name="strs">結合させる文字列の配列</param>
        /// <param name="delimiter">セパレータ</param>
        /// <returns>結合した文字列</returns>
        private static string join(string[] strs, string delimiter)
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (string str in strs)
            {
                // The delimiter is added only once the builder holds text, so empty leading
                // strings add no separator: "", "a", "b" joined with " " gives "a b", and an empty
                // array gives an empty string.
                if (strBuilder.Length > 0)
                {
                    strBuilder.Append(delimiter);
                }
                strBuilder.Append(str);
            }
            return strBuilder.ToString();
        }
    }
}

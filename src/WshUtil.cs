/*
 * Creates a Windows shortcut that starts the running executable. The option values from the form
 * and, when given, the auto-exec dialog are joined into one space-separated string and stored
 * through ParamUtil.saveParamSet under the shortcut name; the shortcut itself carries only a /pset
 * argument naming that stored set. The result tells whether the shortcut file was saved, and the
 * shell and shortcut COM objects are released either way.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom;

namespace DrareLio
{
    class WshUtil
    {
        /// <summary>
        /// ショートカット作成
        /// </summary>
        public static bool makeDesktopShortCut(Form1 form, string shortcutPath, string shortcutName)
        {
            // Without a dialog, no dialog options and no /as flag are added.
            return makeDesktopShortCut(form, shortcutPath, shortcutName, null, false);
        }

        /// <summary>
        /// ショートカット作成２
        /// </summary>
        public static bool makeDesktopShortCut(Form1 form, string shortcutPath, string shortcutName, AutoExecDialog autoexec, bool autoStart)
        {

            //ショートカットの実行ファイル
            string targetPath = System.Windows.Forms.Application.ExecutablePath;

            //ショートカットファイル
            var shell = new IWshRuntimeLibrary.WshShell();
            var shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutPath);
            shortcut.TargetPath = targetPath;

            //起動パラメータ
            string[] avals = form.getOptionParams();
            string arg = "";
            // Joins values with single spaces, so {"/a", "1"} becomes "/a 1".
            for (int i = 0; i < avals.Length; i++)
            {
                if (arg.Length > 0) { arg += " "; }
                arg += avals[i];
            }

            if (autoexec != null)
            {
                string[] bvals = autoexec.getOptionParams();
                for (int i = 0; i < bvals.Length; i++)
                {
                    if (arg.Length > 0) { arg += " "; }
                    arg += bvals[i];
                }

                if (arg.Length > 0) { arg += " "; }
                // Convert.ToString on a bool gives "True" or "False", so the stored string ends
                // like "/a 1 /x /as True".
                arg += "/as " + Convert.ToString(autoStart);
            }

            //起動パラメータの登録
            ParamUtil.saveParamSet(shortcutName, arg);

            // The quotes keep a name containing spaces as one argument. The parameter set is
            // already stored at this point, even if Save fails later.
            shortcut.Arguments = "/pset \"" + shortcutName + "\"";

            //ショートカットの作業フォルダ
            shortcut.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
            //ショートカットウインドウズサイズ種類(1：普通、3：最大、7：最小)
            shortcut.WindowStyle = 1;
            //ショートカットコメント
            shortcut.Description = "";
            //アイコンファイルを指定するコード
            shortcut.IconLocation = System.Windows.Forms.Application.ExecutablePath + ",0";

            bool result = false;
            try
            {
                // Writes the shortcut file to shortcutPath; any failure is swallowed and reported
                // only as a false result.
                shortcut.Save();
                result = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Released in finally so both COM wrappers are freed whether or not Save
                // succeeded.
                Marshal.FinalReleaseComObject(shortcut);
                Marshal.FinalReleaseComObject(shell);
            }

            return result;
        }
    }
}

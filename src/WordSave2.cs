/*
 * Converts text files and Word files to PDF by driving Word through COM automation.
 * CreateWordTextFile reads a text file's bytes, lets CharCode.DetectOne pick an encoding name, and
 * decodes the text with it. It then appends that text in black to a new hidden document through
 * addText and saves the result as PDF. SaveAsPdf opens an existing Word file late-bound and saves
 * it as PDF; SaveAsPdfOld does the same with the typed interop classes and ExportAsFixedFormat,
 * then releases those COM objects explicitly. Each converter closes its document without saving
 * and quits Word in a finally block, ignoring errors there.
 */
using log4net;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Windows;
using System.Windows.Forms;

namespace DrareLio
{
    class WordSave2
    {
        /// <summary>
        /// Resolved once, when the class is first used; it is null when no Word.Application ProgID
        /// is registered, and both late-bound converters check that before starting Word.
        /// </summary>
        private static Type wordType = Type.GetTypeFromProgID("Word.Application");

        public static void CreateWordTextFile(String textFilePathName, String saveAsPathName)
        {
            if (wordType == null)
            {
                throw new Exception("no type for Word.Application");
            }
            // The raw bytes serve only encoding detection; the file is then read a second time as
            // text with the detected encoding.
            byte[] buff = readBytes(textFilePathName);
            String enc = CharCode.DetectOne(buff);
            String s = readTextFile(textFilePathName, enc);
          
            // readTextFile returns an empty string when reading fails, so an unreadable or empty
            // file returns here without starting Word, and no PDF is written.
            if (s == null || s.Length == 0)
            {
                return;
            }
            dynamic objWord = null;
            dynamic document = null;
            object missing = Type.Missing;
            try
            {
                objWord = Activator.CreateInstance(wordType);
                objWord.Visible = false;
                // 文書を開く
                document = objWord.Documents.Add();
                document.Content.Paragraphs.Add();

                addText(ref document, Microsoft.Office.Interop.Word.WdColorIndex.wdBlack, s);

                // WordファイルをPDFにして保存
                document.SaveAs(saveAsPathName, Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF);

                // A SaveChanges value of 0 closes the document without saving; the PDF was already
                // written by SaveAs.
                object saveChanges = 0;
                // 文書を閉じる
                document.Close(ref saveChanges);
                // Clearing the reference tells the finally block the document is already closed,
                // so it is not closed a second time.
                document = null;
            }
            finally
            {
                // The document is still set here only when an exception interrupted the try block;
                // any error from Close is ignored so that Quit still runs.
                if (document != null)
                {
                    try
                    {
                        //文書が開いていれば閉じる
                        object saveChanges = 0;
                        document.Close(ref saveChanges);
                    }
                    catch { }
                }
                if (objWord != null)
                {
                    try
                    {
                        //プロセスの終了
                        objWord.Quit();
                    }
                    catch { }
                }
                // The forced collection is the only cleanup of the late-bound COM wrappers in this
                // method; unlike SaveAsPdfOld, it makes no explicit release call.
                GC.Collect();
            }
        }

        private static int getLastPosition(ref dynamic document) {
            // Content.End includes the document's final paragraph mark, so subtracting one gives
            // the position just before it, where new text is inserted; for example, an End of 10
            // yields 9.
            return document.Content.End - 1;
        }

        /// <summary>
        /// Records the insertion point, inserts the text at a collapsed range just before the last
        /// paragraph mark, then reads the new end and colours the span between the two positions;
        /// inserting 5 characters at 9 moves the end to 14, so 9..14 is coloured.
        /// </summary>
        private static void addText(ref dynamic document, Microsoft.Office.Interop.Word.WdColorIndex color, String text) {
            int startPos = getLastPosition(ref document);
            Microsoft.Office.Interop.Word.Range range = document.Range(document.Content.End - 1, document.Content.End - 1);
            range.Text += ("" + text);
            int endPos = getLastPosition(ref document);
            // Only the span added by this call is coloured, so text already in the document keeps
            // its colour.
            document.Range(startPos, endPos).Font.ColorIndex = color;
        }

        /// <summary>
        /// Word FileをPDFに変換して保存する
        /// </summary>
        /// <param name="wordFilePathName">base wordFile</param>
        /// <param name="saveAsPathName">saveAs PDFFile</param>
        public static void SaveAsPdf(String wordFilePathName, String saveAsPathName) {
            if (wordType == null)
            {
                throw new Exception("no type for Word.Application");
            }
            dynamic file = null;
            dynamic documents = null;
            dynamic document = null;
            object missing = Type.Missing;
            try
            {
                file = Activator.CreateInstance(wordType);
                documents = file.Documents;
                // Late binding lets every optional Open argument be omitted, so only the path is
                // passed.
                document = documents.Open(wordFilePathName);
                document.SaveAs(saveAsPathName, Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF);
                object saveChanges = 0;
                document.Close(ref saveChanges);
                document = null;
            }
            finally
            {
                if (document != null)
                {
                    try
                    {
                        //文書が開いていれば閉じる
                        object saveChanges = 0;
                        document.Close(ref saveChanges);
                    }
                    catch { }
                }
                if (file != null)
                {
                    try
                    {
                        //プロセスの終了
                        file.Quit();
                        // Cleared only after Quit succeeds.
                        file = null;
                    }
                    catch { }
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// 操作しない場合はこちらを呼ぶ
        /// </summary>
        /// <param name="wordFilePathName">base wordFile</param>
        public static void SaveAsPdfOld(String wordFilePathName, String saveAsPathName) {
            Microsoft.Office.Interop.Word.Application file = null;
            Microsoft.Office.Interop.Word.Documents document = null;
            Microsoft.Office.Interop.Word.Document d = null;
            
            object missing = Type.Missing;
            try
            {
                file = new Microsoft.Office.Interop.Word.Application();
                document = file.Documents;
                object path = wordFilePathName;
                // The typed Open takes each argument by ref as object, so the path is boxed and
                // every optional argument receives Type.Missing.
                d = document.Open(ref path, ref missing,
                                                             ref missing, ref missing, ref missing, ref missing,
                                                             ref missing, ref missing, ref missing, ref missing,
                                                             ref missing, ref missing, ref missing, ref missing,
                                                             ref missing, ref missing);
                // Exports the whole document to PDF for print, including markup, document
                // properties and IRM, with Word bookmarks and structure tags, without opening the
                // PDF afterwards; From and To of 0 do not matter for the whole-document range.
                d.ExportAsFixedFormat(saveAsPathName,                                                             
                                                             Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF,
                                                             false,
                                        Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
                                        Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument,
                                        0, 0,
                                        Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentWithMarkup,
                                        true,
                                        true,
                                        Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks,
                                        true,
                                        true,
                                        false, ref missing);
            }
            finally
            {
                if (d != null)
                {
                    try
                    {
                        //文書が開いていれば閉じる
                        d.Close(ref missing, ref missing, ref missing);
                    }
                    catch { }
                }
                if (file != null)
                {
                    try
                    {
                        //プロセスの終了
                        file.Quit(ref missing, ref missing, ref missing);
                    }
                    catch { }
                }
                // Releases the document, the Documents collection and the application in reverse
                // order of creation, after the close and quit above.
                Com.ComRelease.FinalReleaseComObjects(d, document, file);
            }
        }

        /// <summary>
        /// テキストファイルを読み込む
        /// </summary>
        /// <param name="path">ファイル</param>
        /// <param name="encoding">文字コード</param>
        /// <returns></returns>
        public static string readTextFile(String path, String encoding)
        {
            // Stays empty when reading fails, and the caller treats empty as nothing to convert.
            string sRet = "";
            try
            {
                // GetEncoding throws for an unknown encoding name, and that is caught below like
                // any other read failure.
                using (StreamReader sr = new StreamReader(path, System.Text.Encoding.GetEncoding(encoding)))
                {
                    sRet = sr.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                // The failure is shown in a dialog and not rethrown, so the caller only sees an
                // empty string.
                MessageBox.Show("テキストファイルの読み込みに失敗しました : " + e.Message);
            }

            return sRet;
        }

        /// <summary>
        /// バイナリファイルを読み込む
        /// </summary>
        /// <param name="path">ファイル</param>
        /// <returns></returns>
        public static Byte[] readBytes(String path)
        {
            // FileMode.Open requires the file to exist; unlike readTextFile, exceptions here reach
            // the caller.
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            Byte[] buf = new Byte[fs.Length];
            fs.Read(buf, 0, buf.Length);
            fs.Close();
            return buf;
        }
    }
}

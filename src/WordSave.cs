/*
 * Turns text into PDF through Word automation. CreateWordTextFile reads a text file's bytes,
 * passes them to CharCode.DetectOne, decodes the text with the returned encoding name, puts it
 * into a new hidden Word document in black, and exports that as PDF. SaveAsPdf opens an existing
 * Word file and exports it the same way. Both close the document and quit Word in a finally block,
 * swallowing errors from those calls, while errors from creating, opening or exporting reach the
 * caller.
 */
using System;
using System.IO;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using Com;

namespace DrareLio
{
    class WordSave
    {
        public static void CreateWordTextFile(string textFilePathName, string saveAsPathName)
        {
            //-- 文字コードを検出
            Byte[] bytes = readBytes(textFilePathName);
            // The returned name goes to Encoding.GetEncoding in readTextFile, so it must be a name
            // that method accepts, or the read fails and yields an empty string.
            string charCode = CharCode.DetectOne(bytes);


            //-- テキストの読み出し
            string text = readTextFile(textFilePathName, charCode);
            // readTextFile returns "" after showing a message on failure, so an unreadable or
            // empty file stops here before Word is started and no PDF is written.
            if (text == null || text.Length == 0 ) return;


            Microsoft.Office.Interop.Word.Application wordApp = null;
            Microsoft.Office.Interop.Word.Document currentDocument = null;
            // Type.Missing passed by ref fills each optional COM argument that is left to Word's
            // default.
            object missing = System.Type.Missing;
            // There is no catch, so an export failure still reaches the caller after the cleanup
            // below has run.
            try
            {
                wordApp = new Microsoft.Office.Interop.Word.Application();
                wordApp.Visible = false;

                Microsoft.Office.Interop.Word.Documents documents = wordApp.Documents;
                currentDocument = documents.Add(ref missing, ref missing, ref missing, ref missing);

                Microsoft.Office.Interop.Word.Paragraphs tParagraphs = currentDocument.Content.Paragraphs;
                // Appends a paragraph mark; addText then inserts the text just before the
                // document's last mark.
                tParagraphs.Add(ref missing);
                addText(ref currentDocument, Microsoft.Office.Interop.Word.WdColorIndex.wdBlack, text);


                // Only the PDF is written; the Word document itself is never saved and is
                // discarded on close.
                currentDocument.ExportAsFixedFormat(saveAsPathName
                    , Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF
                    , false
                    , Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint
                    , Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument
                    , 0
                    , 0
                    , Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentWithMarkup
                    , true, true
                    , Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks
                    , true, true, false
                    , ref missing);

            }
            finally
            {
                if (currentDocument != null)
                {
                    // Passing false for SaveChanges closes without saving or prompting; each
                    // cleanup call has its own catch so Quit still runs if Close fails.
                    try { currentDocument.Close(false, ref missing, ref missing); }
                    catch { }
                }
                if (wordApp != null)
                {
                    try { wordApp.Quit(ref missing, ref missing, ref missing); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Content.End minus one is the spot just before the final paragraph mark, so text inserted
        /// there stays inside the body. If Content.End is 2, this returns 1.
        /// </summary>
        static int getLastPosition(ref Microsoft.Office.Interop.Word.Document document)
        {
            return document.Content.End - 1;
        }

        /// <summary>
        /// テキストを指定したWordファイルに追加
        /// </summary>
        /// <param name="document">Wordドキュメント</param>
        /// <param name="color">テキストの色</param>
        /// <param name="text">テキスト</param>
        static void addText(ref Microsoft.Office.Interop.Word.Document document, Microsoft.Office.Interop.Word.WdColorIndex color, string text)
        {
            int startCount = getLastPosition(ref document);

            // A collapsed range at the insert point has empty text, so += sets it to exactly the
            // new text.
            Microsoft.Office.Interop.Word.Range tempRange = document.Range(document.Content.End - 1, document.Content.End - 1);
            tempRange.Text += text;

            // Continuing the example: inserting 3 characters at 1 moves Content.End from 2 to 5,
            // so endCount is 4 and the range 1..4 covers just those characters.
            int endCount = getLastPosition(ref document);

            Microsoft.Office.Interop.Word.Range setRange = document.Range(startCount, endCount);
            // Only the inserted span is recoloured; earlier text keeps its colour.
            setRange.Font.ColorIndex = color;

        }

        public static void SaveAsPdf(string wordFilePathName, string saveAsPathName)
        {
            Microsoft.Office.Interop.Word.Application wordApp = null;
            Microsoft.Office.Interop.Word.Documents documents = null;
            Microsoft.Office.Interop.Word.Document document = null;

            object missing = System.Type.Missing;
            try
            {
                wordApp = new Microsoft.Office.Interop.Word.Application();
                documents = wordApp.Documents;

                Object wordFile = wordFilePathName;

                // Only the file name is given; every other Open option stays at Word's default.
                document = documents.Open(ref wordFile, ref missing
                    , ref missing, ref missing, ref missing, ref missing
                    , ref missing, ref missing, ref missing, ref missing
                    , ref missing, ref missing, ref missing, ref missing
                    , ref missing, ref missing);

                document.ExportAsFixedFormat(saveAsPathName
                    , Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF
                    , false
                    , Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint
                    , Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument
                    , 0
                    , 0
                    , Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentWithMarkup
                    , true, true
                    , Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks
                    , true, true, false
                    , ref missing);

            }
            finally
            {
                if (document != null)
                {
                    try { document.Close(ref missing, ref missing, ref missing); }
                    catch { }
                }
                if (wordApp != null)
                {
                    try { wordApp.Quit(ref missing, ref missing, ref missing); }
                    catch { }
                }

                // Runs after Quit; document and documents may still be null here if Open or the
                // Documents call threw.
                ComRelease.FinalReleaseComObjects(document, documents, wordApp);
            }
        }

        /// <summary>
        /// 全テキスト読み込み
        /// </summary>
        /// <param name="path">パス</param>
        /// <param name="encoding">文字コード</param>
        /// <returns>ファイルの中身</returns>
        public static string readTextFile(string path, string encoding)
        {
            // Starting at "" means callers get an empty string, not null, when reading fails.
            string text = "";
            try
            {
                // GetEncoding throws for an unknown name, which the catch below handles like any
                // I/O error.
                using (StreamReader sr = new StreamReader(path, System.Text.Encoding.GetEncoding(encoding)))
                {
                    text = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user in a message box instead of being thrown.
                MessageBox.Show("テキストファイルの読み込みに失敗しました : " + ex.Message);
            }
            return text;
        }

        /// <summary>
        /// バイト配列として読み込み
        /// </summary>
        /// <param name="path">パス</param>
        /// <returns>バイト配列</returns>
        public static byte[] readBytes(string path)
        {
            // A missing or locked file throws here; CreateWordTextFile does not catch it, so it
            // reaches that method's caller before Word is started.
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
            return bytes;
        }

    }
}

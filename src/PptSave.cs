/*
 * Converts a PowerPoint file to PDF by driving PowerPoint through COM automation, using two
 * independent static routines. SaveAsPdf binds late through dynamic, reuses a PowerPoint instance
 * that is already running when one can be found, and quits only an instance it created itself.
 * SaveAsPdfOld binds early to the interop types, creates an instance, exports with
 * ExportAsFixedFormat and explicitly releases each COM object it took. Both clean up in finally
 * blocks, so a failed open or save still closes the presentation and quits PowerPoint where that
 * routine owns it.
 */
using System;

namespace DrareLio
{
    class PptSave
    {
        /// <summary>
        /// PowerPoint PPT PPTX ファイルをPDF形式に変換して保存する
        /// </summary>
        /// <param name="pptFilePathName">変換する元となるPowerPointファイルの完全なファイル名を指定</param>
        /// <param name="saveAsPathName">変換後のPDFファイルの完全なファイル名を指定</param>
        public static void SaveAsPdf(string pptFilePathName, string saveAsPathName)
        {
            Type dynType;

            // PPTアプリケーションのインスタンスを作成
            // https://www.ipentec.com/document/microsoft-powerpoint-export-pdf-file-by-visual-csharp
            dynType = Type.GetTypeFromProgID("PowerPoint.Application");
            // A null type means PowerPoint is not registered on this machine, so the conversion
            // cannot run at all.
            if (dynType == null)
            {
                throw new Exception("no type for PowerPoint.Application");
            }
            dynamic app       = null;
            dynamic presset   = null;
            dynamic pptFile   = null;
            // appIsNew stays true unless attaching to a running PowerPoint succeeds; the finally
            // block checks it so that an instance this method did not create is never quit.
            bool    appIsNew  = true;
            try
            {
                // This throws when no PowerPoint is running; the empty catch then leaves app null,
                // so a new instance is created below.
                app      = System.Runtime.InteropServices.Marshal.GetActiveObject("PowerPoint.Application");
                appIsNew = false;
            }
            catch(Exception ex)
            {
                // PowerPoint未起動
            }
            try
            {
                // app が null であれば、 PPT未起動。
                if (app==null)
                {
                    app      = Activator.CreateInstance(dynType);
                    // Alerts are switched off only on an instance created here, so dialogs cannot
                    // block the unattended save; an attached instance keeps its existing setting.
                    app.DisplayAlerts = Microsoft.Office.Interop.PowerPoint.PpAlertLevel.ppAlertsNone;
                }
                // PPTファイルを開く
                presset = app.Presentations;
                // The three msoFalse values are ReadOnly, Untitled and WithWindow, so the file
                // opens writable, keeps its title and shows no window; SaveAs then writes the PDF,
                // and its last argument asks for TrueType fonts to be embedded.
                pptFile = presset.Open(pptFilePathName, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);

                // PDFファイルに 名前をつけて保存
                pptFile.SaveAs(saveAsPathName, Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsPDF, Microsoft.Office.Core.MsoTriState.msoCTrue);

            }
            finally
            {
                // Each cleanup call has its own empty catch, so a failure while closing does not
                // skip quitting PowerPoint or replace an exception already thrown from the try
                // block.
                if (pptFile != null)
                {
                    try
                    {
                        pptFile.close();
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // If CreateInstance itself failed, app is still null and nothing is quit.
                if (appIsNew && app != null)
                {
                    try
                    {
                        app.Quit();
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // Forces a collection so the runtime wrappers around the COM objects are finalized
                // and PowerPoint can be released without waiting for a later collection.
                System.GC.Collect();
            }
        }

        /// <summary>
        /// PowerPoint PPT PPTX ファイルをPDF形式に変換して保存する
        /// </summary>
        /// <param name="pptFilePathName">変換する元となるPowerPointファイルの完全なファイル名を指定</param>
        /// <param name="saveAsPathName">変換後のPDFファイルの完全なファイル名を指定</param>
        public static void SaveAsPdfOld(string pptFilePathName, string saveAsPathName)
        {
            // Typed references are declared outside the try so the finally block can close, quit
            // and release whichever of them were actually obtained.
            Microsoft.Office.Interop.PowerPoint.Application   App  = null;
            Microsoft.Office.Interop.PowerPoint.Presentations Pres = null;
            Microsoft.Office.Interop.PowerPoint.Presentation  Ppt  = null;
            try
            {
                // PPTアプリケーションを起動
                App = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(
                    System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(
                        new Guid("91493441-5A91-11CF-8700-00AA0060263B")));

                // PPTファイルを開く
                Pres = App.Presentations;
                // The file is opened read-only and untitled without a window; the export then uses
                // print intent, includes hidden slides and document properties, and outputs one
                // slide per page across all slides.
                Ppt = Pres.Open(
                    pptFilePathName,
                    Microsoft.Office.Core.MsoTriState.msoTrue,     //ReadOnly
                    Microsoft.Office.Core.MsoTriState.msoTrue,     //Untitled
                    Microsoft.Office.Core.MsoTriState.msoFalse);   //WithWindow

                // PDFファイルに 名前をつけて保存
                Ppt.ExportAsFixedFormat(
                    saveAsPathName,
                    Microsoft.Office.Interop.PowerPoint.PpFixedFormatType.ppFixedFormatTypePDF,
                    Microsoft.Office.Interop.PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentPrint,
                    Microsoft.Office.Core.MsoTriState.msoFalse,
                    Microsoft.Office.Interop.PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
                    Microsoft.Office.Interop.PowerPoint.PpPrintOutputType.ppPrintOutputSlides,
                    Microsoft.Office.Core.MsoTriState.msoFalse,
                    null,
                    Microsoft.Office.Interop.PowerPoint.PpPrintRangeType.ppPrintAll,
                    string.Empty,
                    true, // PrintHiddenSlides
                    true, // IncludeDocProperties
                    true, // KeepIRMSettings
                    true, // DocStructureTags
                    false, // BitmapMissingFonts
                    Type.Missing);

            }
            finally
            {
                if (Ppt != null)
                {
                    try
                    {
                        Ppt.Close();
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // App is quit whenever it was obtained, since this routine keeps no flag like
                // appIsNew; afterwards the presentation, the collection and the application are
                // released in that order, children before their parent.
                if (App != null)
                {
                    try
                    {
                        App.Quit();
                    }
                    catch (Exception ex)
                    {
                    }
                }

                // PowerPoint アプリケーションをメモリから解放
                Com.ComRelease.FinalReleaseComObjects(Ppt, Pres, App);
            }
        }
    }
}

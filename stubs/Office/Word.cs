// Stand-in for Microsoft Word's type library (Microsoft.Office.Interop.Word), a host program
// that is not rebuilt here: only the types, members and enum values that WordSave and
// WordSave2 name. Mono cannot create a COM class, so the Word paths stop where Word would start.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        bool Visible { get; set; }

        Documents Documents { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>
    /// Unlike Word's interop ApplicationClass, which implements Application and its event
    /// interfaces, this stub class declares no members and implements no interface.
    /// </summary>
    [ComImport]
    [Guid("000209FF-0000-0000-C000-000000000046")]
    public class ApplicationClass
    {
    }

    [ComImport]
    [Guid("0002096C-0000-0000-C000-000000000046")]
    public interface Documents
    {
        Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible);

        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform);
    }

    [ComImport]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    public interface Document
    {
        Range Content { get; }

        Range Range(ref object Start, ref object End);

        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
            WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item,
            bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags,
            bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr);

        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    [ComImport]
    [Guid("00020958-0000-0000-C000-000000000046")]
    public interface Paragraphs
    {
        /// <summary>
        /// Returns object here, where Word's Paragraphs.Add returns a Paragraph.
        /// </summary>
        object Add(ref object Range);
    }

    [ComImport]
    [Guid("0002095E-0000-0000-C000-000000000046")]
    public interface Range
    {
        string Text { get; set; }

        int End { get; }

        Paragraphs Paragraphs { get; }

        Font Font { get; }
    }

    [ComImport]
    [Guid("00020952-0000-0000-C000-000000000046")]
    public interface Font
    {
        WdColorIndex ColorIndex { get; set; }
    }

    public enum WdColorIndex
    {
        wdBlack = 1
    }

    public enum WdExportFormat
    {
        wdExportFormatPDF = 17
    }

    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0
    }

    public enum WdExportRange
    {
        wdExportAllDocument = 0
    }

    public enum WdExportItem
    {
        wdExportDocumentWithMarkup = 7
    }

    public enum WdExportCreateBookmarks
    {
        wdExportCreateWordBookmarks = 2
    }
}

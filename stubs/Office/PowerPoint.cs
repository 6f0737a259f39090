// Stand-in for Microsoft PowerPoint's type library (Microsoft.Office.Interop.PowerPoint), a host
// program that is not rebuilt here: only the types, members and enum values that PptSave names.
// Mono cannot create a COM class, so the PowerPoint paths stop where PowerPoint would start.
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport]
    [Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    public interface Application
    {
        Presentations Presentations { get; }

        void Quit();
    }

    [ComImport]
    [Guid("91493462-5A91-11CF-8700-00AA0060263B")]
    public interface Presentations
    {
        Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow);
    }

    [ComImport]
    [Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    public interface Presentation
    {
        void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent,
            MsoTriState FrameSlides, PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType,
            MsoTriState PrintHiddenSlides, object PrintRange, PpPrintRangeType RangeType, string SlideShowName,
            bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags, bool BitmapMissingFonts,
            bool UseISO19005_1, [Optional] object ExternalExporter);

        void Close();
    }

    public enum PpAlertLevel
    {
        ppAlertsNone = 1
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsPDF = 32
    }

    public enum PpFixedFormatType
    {
        ppFixedFormatTypePDF = 2
    }

    public enum PpFixedFormatIntent
    {
        ppFixedFormatIntentPrint = 2
    }

    public enum PpPrintHandoutOrder
    {
        ppPrintHandoutVerticalFirst = 1
    }

    public enum PpPrintOutputType
    {
        ppPrintOutputSlides = 1
    }

    public enum PpPrintRangeType
    {
        ppPrintAll = 1
    }
}

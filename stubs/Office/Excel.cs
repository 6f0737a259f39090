// Stand-in for Microsoft Excel's type library (Microsoft.Office.Interop.Excel), a host program
// that is not rebuilt here: only the types, members and enum values that ExcelSave names.
// Mono cannot create a COM class, so the Excel paths stop where Excel would start.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport]
    [Guid("000208D5-0000-0000-C000-000000000046")]
    public interface Application
    {
        bool Visible { get; set; }

        Workbooks Workbooks { get; }

        void Quit();
    }

    [ComImport]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    public interface Workbooks
    {
        Workbook Open(string Filename, [Optional] object UpdateLinks, [Optional] object ReadOnly, [Optional] object Format,
            [Optional] object Password, [Optional] object WriteResPassword, [Optional] object IgnoreReadOnlyRecommended,
            [Optional] object Origin, [Optional] object Delimiter, [Optional] object Editable, [Optional] object Notify,
            [Optional] object Converter, [Optional] object AddToMru, [Optional] object Local, [Optional] object CorruptLoad);
    }

    [ComImport]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    public interface Workbook
    {
        void ExportAsFixedFormat(XlFixedFormatType Type, [Optional] object Filename, [Optional] object Quality,
            [Optional] object IncludeDocProperties, [Optional] object IgnorePrintAreas, [Optional] object From,
            [Optional] object To, [Optional] object OpenAfterPublish, [Optional] object FixedFormatExtClassPtr);

        void Close([Optional] object SaveChanges, [Optional] object Filename, [Optional] object RouteWorkbook);
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }

    public enum XlFixedFormatQuality
    {
        xlQualityStandard = 0
    }
}

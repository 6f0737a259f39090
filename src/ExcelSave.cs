/*
 * Converts an Excel workbook to a PDF by driving a hidden Excel instance over COM. SaveAsPdf
 * late-binds through the ProgID and dynamic calls, opens the workbook, points Excel's active
 * printer at the XPS writer via setActivePrinter, then exports. SaveAsPdfOld does the same export
 * through the typed interop interfaces. Both methods hold the COM objects in locals declared
 * before the try, so the finally block can close the workbook, quit Excel and drop references even
 * when opening or exporting throws.
 */
using System;
using System.Runtime.InteropServices;

namespace DrareLio
{
  class ExcelSave
  {
    #region Excelの操作
    //------------------------------------------
    // Excelの操作
    //   作成日時：2019/06/12
    //------------------------------------------

    public static void SaveAsPdf(string excelFilePathName, string saveAsPathName)
    {
      // GetTypeFromProgID returns null when the ProgID is not registered, and the next check turns
      // that into an exception before any COM object is created.
      Type t = Type.GetTypeFromProgID("Excel.Application");
      if (t == null)
      {
        throw new Exception("no type for Excel.Application");
      }

      // Excel.Applicationの実態化
      dynamic excelApp = null;
      // Declared outside the try so the finally block can reach whatever was created before a
      // failure.
      dynamic workbooks = null;
      dynamic workbook = null;
      try
      {
        // Excelを起動
        excelApp = Activator.CreateInstance(t);
        // Suppressing alerts keeps the hidden Excel from waiting on a dialog that no user can see.
        excelApp.DisplayAlerts = false;
        excelApp.Visible = false;

        // Workbooksの取得
        workbooks = excelApp.Workbooks;
        // Workbookの取得
        workbook = workbooks.Open(excelFilePathName);

        // Runs before the export, and every failure inside it is swallowed, so the export still
        // goes ahead with the current printer.
        setActivePrinter(excelApp, workbook);

        // PDFに変換
        workbook.ExportAsFixedFormat(
                      Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF,
                      saveAsPathName,
                      Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityStandard,
                      true,
                      false, Type.Missing, Type.Missing, false, Type.Missing
                  );
      }
      finally
      {
        // workbookを閉じる
        if (workbook != null)
        {
          // Errors from Close are ignored so that the Workbooks release and the Quit below still
          // run.
          try
          {
            workbook.Close();
            workbook = null;
          }
          catch { }
        }
        // Workbooksを解放
        if (workbooks != null)
        {
          // The Workbooks collection was obtained as a separate COM reference, so it is released
          // on its own here.
          Marshal.ReleaseComObject(workbooks);
          workbooks = null;
        }
        // Excelを閉じる
        if (excelApp != null)
        {
          try
          {
            // Quit sits in its own try because an exception thrown in a finally block would
            // replace the one that came from opening or exporting.
            excelApp.Quit();

            excelApp.DisplayAlerts = true;
            excelApp = null;
          }
          catch { }
        }
        // C#側の参照開放
        GC.Collect();
      }
    }

    //---------------------------
    // PDFで出力するプリンタを変更
    //---------------------------
    static void setActivePrinter(dynamic excelApp, dynamic workbook)
    {
      // XPSエミュレーションするプリンタ名
      string printerName = "Microsoft XPS Document Writer";
      // XPSエミュレーションのデバイス情報
      string printerDeviceInfo = "";
      // --------------------------
      // XPSのデバイス情報を取得
      // --------------------------
      try
      {
        // プリンタドライバ情報が保存されているレジストリ
        string rkeyName = @"Software\Microsoft\Windows NT\CurrentVersion\Devices";

        // レジストリから取得
        using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(rkeyName))
        {
          // OpenSubKey gives null when the key is absent; the device info then stays empty and the
          // active printer is left unchanged.
          if (rk != null)
          {
            // レジストリからプリンタドライバ情報を取得
            dynamic val = rk.GetValue(printerName);
            if (val != null)
            {
              // デバイス情報を分離
              var devInfos = val.ToString().Split(',');
              // The value is split on commas and the second field is kept. For example,
              // "winspool,Ne01:" yields "Ne01:", which gives the printer name "Microsoft XPS
              // Document Writer on Ne01:".
              if (devInfos.Length >= 2)
              {
                // デバイス情報を退避
                printerDeviceInfo = devInfos[1];
              }
            }
          }
        }

        // Excel reports the printer as "name on port", so the StartsWith check matches the XPS
        // printer whatever its port.
        dynamic printer_old = excelApp.ActivePrinter;

        // 現在のプリンタが、XPS書出用プリンタで無い時、XPSで処理するように変更
        if (!printer_old.StartsWith(printerName) && printerDeviceInfo != "")
        {
          // PDF書出用のプリンタ名に変更
          excelApp.ActivePrinter = printerName + " on " + printerDeviceInfo;
        }
      }
      catch (Exception)
      {
        ///*処理なし*/
      }
    }

    //---------------------------------
    // PDFで保存
    //---------------------------------
    public static void SaveAsPdfOld(string excelFilePathName, string saveAsPathName)
    {
      // Typed interop counterpart of SaveAsPdf that opens and exports without changing the active
      // printer.
      Microsoft.Office.Interop.Excel.Application excelApp = null;
      Microsoft.Office.Interop.Excel.Workbooks workbooks = null;
      Microsoft.Office.Interop.Excel.Workbook workbook = null;
      try
      {
        // Excelを起動
        excelApp = (Microsoft.Office.Interop.Excel.Application)System.Activator.CreateInstance
                      (System.Runtime.InteropServices.Marshal.GetTypeFromCLSID
                      (new Guid("00024500-0000-0000-C000-000000000046")));
        // A failure to hide the window is ignored so that the conversion still proceeds.
        try
        { excelApp.Visible = false; }
        catch { }

        // Workbooksの取得
        workbooks = excelApp.Workbooks;

        // Workbookの取得
        workbook = workbooks.Open(excelFilePathName,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                    Type.Missing, Type.Missing
                                    );

        // PDFに変換
        workbook.ExportAsFixedFormat(
                      Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF,
                      saveAsPathName,
                      Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityStandard,
                      true,
                      false, Type.Missing, Type.Missing, false, Type.Missing
                  );
      }
      finally
      {
        // workbookを閉じる
        if (workbook != null)
        {
          try
          {
            // Passes false for SaveChanges, so the source file is only read.
            workbook.Close(false);
          }
          catch { }
        }
        // Excelを閉じる
        if (excelApp != null)
        {
          try { excelApp.Quit(); }
          catch { }
        }

        // The three references are handed to this helper only after Close and Quit have run on
        // them.
        Com.ComRelease.FinalReleaseComObjects(workbook, workbooks, excelApp);
      }
    }
    #endregion
  }
}

/*
 * Fully releases COM objects passed as arguments. Each non-null argument that is a COM object goes
 * to Marshal.FinalReleaseComObject; any other value is skipped.
 */
using System;
using System.Runtime.InteropServices;

namespace Com
{
    public static class ComRelease
    {
        /// <summary>
        ///  COMオブジェクトを開放する
        /// </summary>
        /// <param name="objects">ここに入れるのはコンポーネント的なやつ</param>
        public static void FinalReleaseComObjects(params object[] objects)
        {
            foreach (object obj in objects) {
                // An exception for one object is swallowed, so the rest are still released.
                try
                {
                    if (obj == null)
                    {
                        continue;
                    }
                    if (!Marshal.IsComObject(obj))
                    {
                        continue; //COMオブジェクトでない場合はスルー
                    }
                    Marshal.FinalReleaseComObject(obj);
                }
                catch (Exception)
                {
                   
                }
            }
        }
    }
}

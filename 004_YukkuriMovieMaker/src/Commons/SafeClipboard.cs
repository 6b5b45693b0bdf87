/*
 * Reads the clipboard contents and logs any exception, so callers get null instead of a thrown
 * error.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace YukkuriMovieMaker.Commons
{
    public class SafeClipboard
    {
        /// <summary>
        /// 環境により COMException (0x800401D0) が発生する場合があります。
        /// </summary>
        /// <returns></returns>
        public static IDataObject GetDataObject()
        {
            try
            {
                return Clipboard.GetDataObject();
            }
            catch (Exception e)
            {
                Log.Default.Write("クリップボードのデータ取得に失敗しました。", e);
                // Callers must check for null even though the declared return type is not
                // nullable.
                return null;
            }
        }
    }
}

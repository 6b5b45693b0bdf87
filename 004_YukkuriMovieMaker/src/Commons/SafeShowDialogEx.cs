/*
 * Shows file and folder dialogs and retries after clearing preset paths that may have made the
 * first attempt throw. File dialogs try up to three times, clearing InitialDirectory and then
 * FileName; the folder dialog tries twice, clearing SelectedPath. The cleared properties stay
 * cleared on the caller's dialog object afterward.
 */
using Microsoft.Win32;
using System.Windows;

namespace YukkuriMovieMaker.Commons
{
    public static class SafeShowDialogEx
    {
        public static bool? SafeShowDialog(this OpenFileDialog dialog,Window? owner = null)
        {
            try
            {
                return dialog.ShowDialog(owner);
            }
            catch
            {
                try
                {
                    // Retries keep the earlier clearing, so the third attempt runs with both
                    // InitialDirectory and FileName cleared.
                    dialog.InitialDirectory = null;
                    return dialog.ShowDialog(owner);
                }
                catch
                {
                    try
                    {
                        dialog.FileName = null;
                        return dialog.ShowDialog(owner);
                    }
                    catch
                    {
                        // Null here means every attempt threw, which differs from the false a
                        // cancelled dialog returns.
                        return null;
                    }
                }
            }
        }

        public static bool? SafeShowDialog(this SaveFileDialog dialog, Window? owner = null)
        {
            try
            {
                return dialog.ShowDialog(owner);
            }
            catch
            {
                try
                {
                    // Same retry sequence as the OpenFileDialog overload.
                    dialog.InitialDirectory = null;
                    return dialog.ShowDialog(owner);
                }
                catch
                {
                    try
                    {
                        dialog.FileName = null;
                        return dialog.ShowDialog(owner);
                    }
                    catch
                    {
                        // As with the open dialog, null signals that all three attempts threw.
                        return null;
                    }
                }
            }
        }

        public static System.Windows.Forms.DialogResult SafeShowDialog(this System.Windows.Forms.FolderBrowserDialog dialog)
        {
            try
            {
                return dialog.ShowDialog();
            }
            catch
            {
                try
                {
                    dialog.SelectedPath = string.Empty;
                    return dialog.ShowDialog();
                }
                catch
                {
                    // Abort signals that both attempts threw, since this return type has no null.
                    return System.Windows.Forms.DialogResult.Abort;
                }
            }
        }
    }
}

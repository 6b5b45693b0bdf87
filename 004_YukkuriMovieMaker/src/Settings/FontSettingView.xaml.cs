/*
 * Code-behind for the font settings view, where one click handler serves six buttons. Each
 * button's CommandParameter is a number: 0–2 target SystemFontDataGrid, 3–5 target
 * CustomFontDataGrid, and the number modulo 3 picks the action. The actions toggle enabled, toggle
 * favorite, or set a group name, and each applies to every Font selected in that grid.
 */
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// FontSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class FontSettingView : UserControl
    {
        public FontSettingView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button button)
            {
                return;
            }
            // A missing or non-numeric parameter does nothing.
            if (!int.TryParse(button.CommandParameter as string, out var id))
            {
                return;
            }
            // For example, id 4 gives command 1 (favorite) on CustomFontDataGrid; ids outside 0–5
            // fall to null and return.
            var command = id % 3;
            var dataGrid = id switch
            {
                >= 0 and < 3 => FindName("SystemFontDataGrid") as DataGrid,
                >= 3 and < 6 => FindName("CustomFontDataGrid") as DataGrid,
                _ => null,
            };
            if (dataGrid is null)
            {
                return;
            }
            // Lazy query over the selection; items that are not Font are skipped.
            var fonts = dataGrid.SelectedItems.OfType<Font>();

            if (command is 0)
            {
                // The new state is the inverse of the first selected font's state, so a mixed
                // selection becomes uniform. An empty selection reads false and the loop changes
                // nothing.
                var isEnabled = fonts.Select(x => x.IsEnabled).FirstOrDefault();
                foreach (var font in fonts)
                {
                    font.IsEnabled = !isEnabled;
                }
            }
            else if (command is 1)
            {
                var isFavorite = fonts.Select(x => x.IsFavorite).FirstOrDefault();
                foreach (var font in fonts)
                {
                    font.IsFavorite = !isFavorite;
                }
            }
            else if (command is 2)
            {
                var groupName = fonts.Select(x => x.GroupName).FirstOrDefault();
                // Prefilled with the first selected font's group, or "" when nothing is selected.
                // Only an OK result writes the value to every selected font.
                var dialog = new InputDialog(Texts.GroupNameWindowTitle, Texts.GroupNameWindowMessage, groupName ?? "");
                if (dialog.ShowDialog() == true)
                {
                    var value = dialog.Value;
                    foreach (var font in fonts)
                    {
                        font.GroupName = value;
                    }
                }
            }
        }
    }
}

/*
 * Code-behind for the manager control that picks a character folder through a dialog or takes
 * dropped paths, and passes either to the AnimationTachieManagerViewModel in the DataContext. It
 * does nothing when the DataContext is some other type.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Tachie.AnimationTachie;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// AnimationTachieManager.xaml の相互作用ロジック
    /// </summary>
    public partial class AnimationTachieManager : UserControl
    {
        public AnimationTachieManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the character folder chosen in the folder dialog.
        /// </summary>
        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as AnimationTachieManagerViewModel;
            var dialog = new OpenFolderDialog() { InitialDirectory = viewModel?.Directory ?? "" };
            // ShowDialog returns a nullable bool, so only a confirmed choice calls Open, and
            // cancel or close skips it.
            if (dialog.ShowDialog() == true)
                viewModel?.Open(dialog.FolderName);
        }

        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            // Only file-drop data comes as a string array, so other dragged formats fail the
            // pattern and are ignored.
            if (e.Data.GetData(DataFormats.FileDrop) is string[] files)
                (DataContext as AnimationTachieManagerViewModel)?.Drop(files);
        }
    }
}

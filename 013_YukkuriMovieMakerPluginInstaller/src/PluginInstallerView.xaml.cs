/*
 * Hosts the install dialog for the PluginInstallerViewModel set as DataContext: the window refuses
 * to close while an install runs, and the install button acts only when the consent checkbox is
 * checked.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace YukkuriMovieMaker.Plugin.Installer
{
    /// <summary>
    /// PluginInstallerView.xaml の相互作用ロジック
    /// </summary>
    public partial class PluginInstallerView : Window
    {
        public PluginInstallerView()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var viewModel = (DataContext as PluginInstallerViewModel)!;
            // Cancels any close request, for example from the title bar, while InstallAsync is
            // still writing files.
            if (viewModel.IsInstalling)
            {
                e.Cancel = true;
                return;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (checkbox.IsChecked == true)
            {
                try
                {
                    var viewModel = (DataContext as PluginInstallerViewModel)!;
                    await viewModel.InstallAsync();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                // InstallAsync clears IsInstalling in its finally block before this await returns,
                // so Window_Closing does not cancel this Close, whether the install succeeded or
                // failed.
                Close();
            }
        }
    }
}

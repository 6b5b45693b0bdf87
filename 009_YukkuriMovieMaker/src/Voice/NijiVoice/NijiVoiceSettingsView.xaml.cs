/*
 * Settings panel bound to the Default NijiVoice settings object, with a button that reloads the
 * voice-actor list from the API and reports any failure in an error dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    /// <summary>
    /// NijiVoiceSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class NijiVoiceSettingsView : UserControl
    {
        public NijiVoiceSettingsView()
        {
            InitializeComponent();
            DataContext = NijiVoiceVoiceSettings.Default;
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                try
                {
                    // Disabling the button while the refresh is awaited stops repeated clicks from
                    // starting overlapping refreshes. The finally block re-enables it even after a
                    // failure.
                    button.IsEnabled = false;

                    await NijiVoiceVoiceSettings.Default.RefreshVoiceActorsAsync();
                }
                catch (Exception ex)
                {
                    // The handler is async void, so failures are caught and shown here rather than
                    // left to propagate out of it.
                    MessageBox.Show(ex.Message, Texts.ErrorDialogTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    button.IsEnabled = true;
                }
            }
        }
    }
}

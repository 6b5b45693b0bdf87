/*
 * Code-behind for the view the plugin returns as SettingsView; the constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace YukkuriMovieMaker.Plugin.TextCompletion.OpenAI
{
    /// <summary>
    /// OpenAIChatTextCompletionPluginSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class OpenAIChatTextCompletionPluginSettingsView : UserControl
    {
        public OpenAIChatTextCompletionPluginSettingsView()
        {
            InitializeComponent();
        }
    }
}

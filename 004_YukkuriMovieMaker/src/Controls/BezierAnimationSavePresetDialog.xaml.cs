/*
 * Code-behind for a dialog that asks for a preset name, prefilled from the constructor argument;
 * the button copies the text into Result and closes with DialogResult true.
 */
using System.Windows;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// BezierAnimationSavePresetDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class BezierAnimationSavePresetDialog : Window
    {
        public string Result { get; private set; } = string.Empty;

        public BezierAnimationSavePresetDialog(string name)
        {
            InitializeComponent();
            this.textbox.Text = name;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Result = this.textbox.Text;
            DialogResult = true;
            Close();
        }
    }
}

/*
 * Modal text-input window: the button reads Cancel while the box is blank or whitespace and
 * Register otherwise, and pressing Enter in the box acts like a click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    public partial class InputDialog : Window
    {
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(nameof(Result), typeof(string), typeof(InputDialog), new PropertyMetadata(null));

        public string Result
        {
            get => (string)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        public InputDialog()
        {
            InitializeComponent();
        }

        private void Input_TextChanged(object sender, TextChangedEventArgs e)
        {
            button.Content = string.IsNullOrWhiteSpace(input.Text) ? Texts.CancelButtonContent : Texts.RegisterButtonContent;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true only for non-blank text, but Result is set either way, so after
            // a cancel it still holds the raw text, whitespace included.
            DialogResult = !string.IsNullOrWhiteSpace(input.Text);
            Result = input.Text;
            Close();
        }

        private void Input_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Button_Click(this, e);
            }
        }
    }
}

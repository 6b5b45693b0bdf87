/*
 * Modal prompt showing a message and one text field whose text is held in Value. The OK button and
 * the Enter key both close it with DialogResult set to true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// InputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class InputDialog : Window
    {

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(nameof(Message), typeof(string), typeof(InputDialog), new PropertyMetadata());

        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(string), typeof(InputDialog), new PropertyMetadata());

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public InputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Title, message and initial text are set after the chained constructor has loaded the
        /// XAML.
        /// </summary>
        public InputDialog(string title, string message, string defaultValue):this()
        {
            this.Title = title;
            this.Message = message;
            this.Value = defaultValue;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Submit();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Submit();
                // Marking Enter as handled stops it from being processed further once the dialog
                // has closed.
                e.Handled = true;
            }
        }

        private void Submit()
        {
            // Setting DialogResult makes ShowDialog return true; closing by any other route leaves
            // it unset.
            DialogResult = true;
            Close();
        }

        private void InputTextBox_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Selecting all on focus lets the user replace the default value just by typing.
            if (InputTextBox.IsKeyboardFocused)
            {
                InputTextBox.SelectAll();
            }
        }
    }
}

/*
 * Shows a dialog for picking a font and a text color that reports each edit as it happens. The
 * constructor fills both controls and Result, then subscribes to value changes on the font combo
 * box and the color picker. After that, each edit rebuilds Result and raises ValueChanged before
 * the user confirms. The OK handler sets DialogResult and closes, the other button restores the
 * default color, and OnClosed removes both subscriptions.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// FontAndColorDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class FontAndColorDialog : Window
    {
        public record FontAndColor(string Font, Color Foreground);

        private Color defaultColor;
        public FontAndColor Result { get; private set; }
        public event EventHandler<ValueChangedEventArg>? ValueChanged;

        public FontAndColorDialog(string font, Color foreground, Color defaultColor)
        {
            InitializeComponent();

            fontComboBox.Font = font;
            colorPicker.Value = foreground;
            this.defaultColor = defaultColor;

            // Result holds the passed values until the first edit. Edits replace it even when the
            // dialog is closed without OK, so only DialogResult tells a confirmed choice apart.
            Result = new FontAndColor(font, foreground);

            // AddValueChanged keeps a strong reference from the descriptor to the dialog's
            // handler. The matching removals in OnClosed stop a closed dialog from staying
            // reachable.
            var descriptor1 = DependencyPropertyDescriptor.FromProperty(FontComboBox.FontProperty, typeof(FontComboBox));
            descriptor1.AddValueChanged(fontComboBox, OnValueChanged);
            var descriptor2 = DependencyPropertyDescriptor.FromProperty(ColorPicker.ValueProperty, typeof(ColorPicker));
            descriptor2.AddValueChanged(colorPicker, OnValueChanged);
        }

        protected override void OnClosed(EventArgs e)
        {
            var descriptor1 = DependencyPropertyDescriptor.FromProperty(FontComboBox.FontProperty, typeof(FontComboBox));
            descriptor1.RemoveValueChanged(fontComboBox, OnValueChanged);
            var descriptor2 = DependencyPropertyDescriptor.FromProperty(ColorPicker.ValueProperty, typeof(ColorPicker));
            descriptor2.RemoveValueChanged(colorPicker, OnValueChanged);
            base.OnClosed(e);
        }

        private void OnValueChanged(object? sender, EventArgs e)
        {
            Result = new FontAndColor(fontComboBox.Font, colorPicker.Value);
            ValueChanged?.Invoke(this, new ValueChangedEventArg(Result));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Result = new FontAndColor(fontComboBox.Font, colorPicker.Value);
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Setting the picker value fires OnValueChanged, so restoring the default color also
            // updates Result and notifies listeners.
            colorPicker.Value = defaultColor;
        }

        public class ValueChangedEventArg(FontAndColor result) : EventArgs
        {
            public FontAndColor Result { get; } = result;
        }
    }
}

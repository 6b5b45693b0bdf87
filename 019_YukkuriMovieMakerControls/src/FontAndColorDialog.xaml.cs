/*
 * Dialog window for choosing a font and a foreground color, where Result always holds the latest
 * pick and ValueChanged reports each change while the window is open. The OK handler sets
 * DialogResult to true and closes the window, and the second button restores the default color.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Language;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// FontAndColorDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class FontAndColorDialog : Window
    {
        public event EventHandler<ValueChangedEventArg>? ValueChanged;

        public FontAndColor Result { get; private set; }

        private readonly Color defaultColor;

        public FontAndColorDialog(string font, Color foreground, Color defaultColor)
        {
            InitializeComponent();

            fontComboBox.Font = font;
            colorPicker.Value = foreground;
            this.defaultColor = defaultColor;

            // Result starts from the passed-in values, so it is valid even if the user changes
            // nothing.
            Result = new(font, foreground);

            // The change hooks are added only after the controls are seeded, so the initial
            // assignments raise no ValueChanged.
            DependencyPropertyDescriptor.FromProperty(FontComboBox.FontProperty, typeof(FontComboBox)).AddValueChanged(fontComboBox, OnValueChanged);
            DependencyPropertyDescriptor.FromProperty(ColorPicker.ValueProperty, typeof(ColorPicker)).AddValueChanged(colorPicker, OnValueChanged);
        }

        private void OnValueChanged(object? sender, EventArgs e)
        {
            Result = new(fontComboBox.Font, colorPicker.Value);
            ValueChanged?.Invoke(this, new(Result));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;

            Result = new(fontComboBox.Font, colorPicker.Value);

            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // This assignment goes through the color picker's Value property, so the hook updates
            // Result and raises ValueChanged as well.
            colorPicker.Value = defaultColor;
        }

        public record FontAndColor(string Font, Color Foreground);

        public class ValueChangedEventArg(FontAndColorDialog.FontAndColor result) : EventArgs
        {
            public FontAndColorDialog.FontAndColor Result { get; } = result;
        }
    }
}

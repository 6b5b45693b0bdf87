/*
 * Provides a searchable font picker built on an editable ComboBox template. The list holds each
 * enabled system and custom font, narrowed by a search text that the user's typing updates.
 * Template parts are looked up in OnApplyTemplate, but the inner text box is found only once the
 * combo box has loaded, and old handlers are detached before new ones are attached. Choosing an
 * item writes Font between BeginEdit and EndEdit. Closing the drop-down falls back to a listed
 * font when the typed name is unknown, and the reload button reloads system fonts on a worker
 * thread.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls
{
    public class FontComboBox : Control, IPropertyEditorControl, INotifyPropertyChanged
    {
        static FontComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FontComboBox), new FrameworkPropertyMetadata(typeof(FontComboBox)));
        }

        /// <summary>
        /// Rebuilt from the settings on every read. The order is the favorites group first, then
        /// named groups before unnamed ones, then by group name, then favorites first, then by font
        /// name. For example, a favorite font in an unnamed group sorts after every font that has a
        /// group name.
        /// </summary>
        private static IEnumerable<Font> AllFonts => SettingsBase<FontSettings>.Default.SystemFonts.Concat(SettingsBase<FontSettings>.Default.CustomFonts)
            .Where(x => x.IsEnabled)
            .OrderByDescending(x => x.IsFavoriteGroup)
            .ThenBy(x => string.IsNullOrWhiteSpace(x.GroupName))
            .ThenBy(x => x.GroupName)
            .ThenByDescending(x => x.IsFavorite)
            .ThenBy(x => x.FontName);
        /// <summary>
        /// Fonts is computed rather than stored, so PropertyChanged for it is raised by hand
        /// wherever searchText or the list of items changes.
        /// </summary>
        public IEnumerable<Font> Fonts => AllFonts.Where(x => IsMatch(x, searchText));

        private ComboBox? combobox;
        private TextBox? textBox;
        private Button? reloadButton;
        /// <summary>
        /// The part of the typed text that is used as the filter. An empty value shows every font.
        /// </summary>
        private string searchText = string.Empty;
        private bool isReloading = false;
        /// <summary>
        /// The font at the moment the drop-down opened, kept as a late fallback when it closes.
        /// </summary>
        private string? beforeFont;
        /// <summary>
        /// Matching ignores case, hiragana versus katakana, and full versus half width, so a
        /// full-width ＡＲＩＡＬ still matches Arial.
        /// </summary>
        private static readonly CompareOptions compareOptions = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers on the old template parts are removed before the new parts are looked up.
            // This avoids double subscriptions when the template is applied again.
            RemoveEvent();
            GetControls();
            AddEvent();
        }

        private void AddEvent()
        {
            // Handlers are attached only when both parts exist. A template that lacks either part
            // leaves the control inert.
            if (combobox == null || reloadButton == null) return;
            combobox.SelectionChanged += Combobox_SelectionChanged;
            combobox.DropDownOpened += Combobox_DropDownOpened;
            combobox.DropDownClosed += Combobox_DropDownClosed;
            combobox.Loaded += Combobox_Loaded;
            reloadButton.Click += ReloadButton_Click;
        }

        private void RemoveEvent()
        {
            if (combobox == null || reloadButton == null) return;
            combobox.SelectionChanged -= Combobox_SelectionChanged;
            combobox.DropDownOpened -= Combobox_DropDownOpened;
            combobox.DropDownClosed -= Combobox_DropDownClosed;
            combobox.Loaded -= Combobox_Loaded;
            reloadButton.Click -= ReloadButton_Click;
            RemoveTextBoxEvent();
        }

        private void RemoveTextBoxEvent()
        {
            if (textBox == null) return;
            textBox.GotFocus -= TextBox_GotFocus;
            textBox.TextChanged -= TextBox_TextChanged;
            textBox.PreviewMouseWheel -= TextBox_PreviewMouseWheel;
            textBox.SelectionChanged -= TextBox_SelectionChanged;
            // Clearing the field makes the next Loaded lookup start afresh.
            textBox = null;
        }

        private void GetControls()
        {
            combobox = GetTemplateChild("PART_ComboBox") as ComboBox;
            reloadButton = GetTemplateChild("PART_ReloadButton") as Button;
        }

        /// <summary>
        /// The default value is メイリオ. The property binds two-way by default, so a binding without
        /// an explicit Mode writes selections back to its source.
        /// </summary>
        public static readonly DependencyProperty FontProperty =
            DependencyProperty.Register(nameof(Font), typeof(string), typeof(FontComboBox), new FrameworkPropertyMetadata("メイリオ", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public string Font
        {
            get { return (string)GetValue(FontProperty); }
            set { SetValue(FontProperty, value); }
        }

        /// <summary>
        /// PART_EditableTextBox is inside the ComboBox's own template, so it is looked up at
        /// Loaded. Because Loaded can fire more than once, the old handlers are removed first.
        /// </summary>
        private void Combobox_Loaded(object sender, RoutedEventArgs e)
        {
            RemoveTextBoxEvent();
            textBox = combobox?.Template.FindName("PART_EditableTextBox", combobox) as TextBox;
            if (textBox is null)
            {
                return;
            }

            textBox.GotFocus += TextBox_GotFocus;
            textBox.TextChanged += TextBox_TextChanged;
            textBox.PreviewMouseWheel += TextBox_PreviewMouseWheel;
            textBox.SelectionChanged += TextBox_SelectionChanged;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // When the text is exactly an enabled font's name, such as after an item is picked,
            // the filter is left unchanged.
            if (AllFonts.Where(x => x.FontName == combobox?.Text).Any())
            {
                return;
            }

            // Text changes made while the box is unfocused do not touch the filter.
            if (textBox?.IsFocused == false) return;

            var oldFonts = Fonts.ToList();

            var fontName = combobox?.Text!;
            int caretIndex = textBox!.CaretIndex;

            // The new search text starts where the old one is found in the typed text, or covers
            // the whole text when it is not found. For example, search Me with text Mei gives
            // index 0 and search Mei. Search xyz with text Arial gives -1, clamped to 0, so the
            // search becomes Arial. An empty search is found at 0.
            var lastIndex = CultureInfo.CurrentCulture.CompareInfo.IndexOf(fontName ?? string.Empty, searchText ?? string.Empty, compareOptions);
            searchText = fontName[Math.Max(0, lastIndex)..];
            var newFonts = Fonts.ToList();
            // Notifies only when the filtered list really differs, so that keystrokes which keep
            // the same list don't rebuild it.
            if (!oldFonts.SequenceEqual(newFonts))
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Fonts)));

            // When the text box no longer shows the text captured before the refresh, that text is
            // put back and the caret is restored, clamped to the text length.
            if (textBox!.Text != fontName)
            {
                textBox.Text = fontName;
                textBox.CaretIndex = Math.Min(fontName!.Length, caretIndex);
            }

            // With no item selected, the first filtered font is selected, which fills in its name.
            // The text after the search match is then selected, so further typing replaces the
            // suggestion. For example, search Ari and item Arial give 0+3=3, selecting "al". The
            // TextChanged that this causes sees a known font name and returns early.
            if (combobox?.SelectedValue == null)
            {
                combobox!.SelectedIndex = 0;

                var autoCompleteIndex = CultureInfo.CurrentCulture.CompareInfo.IndexOf(textBox.Text, searchText, compareOptions);
                if (autoCompleteIndex >= 0)
                {
                    autoCompleteIndex += searchText.Length;
                    autoCompleteIndex = Math.Min(autoCompleteIndex, textBox.Text.Length);
                    var length = textBox.Text.Length - autoCompleteIndex;
                    if (textBox.SelectionStart != autoCompleteIndex || textBox.SelectionLength != length)
                    {
                        textBox.Select(autoCompleteIndex, length);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for a tail selection, one that ends at the text end, starts at the caret and
        /// does not start at the end, such as an autocompleted suggestion. The unselected head
        /// becomes the new search from where the old search occurs in it. For example, search A
        /// with text Arial and "ial" selected gives head Ar, so the search becomes Ar.
        /// </summary>
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (textBox!.SelectionStart + textBox!.SelectionLength != textBox!.Text.Length
                || textBox!.SelectionStart != textBox.CaretIndex
                || textBox!.CaretIndex == textBox.Text.Length)
            {
                return;
            }
            var text = textBox!.Text[..textBox!.SelectionStart];

            var length = CultureInfo.CurrentCulture.CompareInfo.IndexOf(text, searchText, compareOptions);
            if (length < 0) return;

            var oldFonts = Fonts.ToList();

            searchText = text[length..];
            var newFonts = Fonts.ToList();
            if (!oldFonts.SequenceEqual(newFonts))
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Fonts)));

            if (combobox?.SelectedValue == null)
            {
                combobox!.SelectedIndex = 0;

                // Same autocomplete selection as in TextChanged, using the updated search text.
                length = CultureInfo.CurrentCulture.CompareInfo.IndexOf(textBox.Text, searchText, compareOptions);
                if (length >= 0)
                {
                    length += searchText.Length;
                    length = Math.Min(length, textBox!.Text.Length);
                    var selectionLength = textBox.Text.Length - length;
                    if (textBox.SelectionStart != length || textBox.SelectionLength != selectionLength)
                    {
                        textBox.Select(length, selectionLength);
                    }
                }
            }
        }

        private void TextBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (textBox?.IsFocused == false) return;

            // Wheel down moves to the next item and wheel up to the previous one, clamped to the
            // list bounds. For example, wheel up at index 0 stays at 0.
            if (e.Delta < 0)
            {
                combobox!.SelectedIndex = Math.Min(combobox.SelectedIndex + 1, combobox.ItemsSource.Cast<object>().Count() - 1);
            }
            else
            {
                combobox!.SelectedIndex = Math.Max(0, combobox.SelectedIndex - 1);
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (combobox is null) return;
            // Opening the drop-down on focus keeps the filtered list visible while typing.
            combobox.IsDropDownOpen = true;
        }

        private void Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection that already equals Font raises no BeginEdit and EndEdit pair, so
            // selections driven by Font itself are not recorded as edits.
            if ((string?)combobox?.SelectedValue == Font) return;

            BeginEdit?.Invoke(this, EventArgs.Empty);
            Font = (string)combobox?.SelectedValue!;
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The list is refreshed before it shows. Font is saved and written back because rebuilding
        /// the items can change the selection, which SelectionChanged would copy into Font.
        /// </summary>
        private void Combobox_DropDownOpened(object? sender, EventArgs e)
        {
            var font = Font;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Fonts)));
            Font = font;
            beforeFont = Font;
        }

        private void Combobox_DropDownClosed(object? sender, EventArgs e)
        {
            // When the text left no valid font (empty, or not an enabled font's name), Font falls
            // back in this order, as one edit: the first filtered font, the first enabled font,
            // the font at open, then the current value.
            if (string.IsNullOrEmpty(Font) || !AllFonts.Any(font => font.FontName == Font))
            {
                BeginEdit?.Invoke(this, EventArgs.Empty);
                Font = Fonts.FirstOrDefault()?.FontName ?? AllFonts.FirstOrDefault()?.FontName ?? beforeFont ?? Font;
                EndEdit?.Invoke(this, EventArgs.Empty);
            }
            // Clears the filter and shows the full list again, restoring Font for the same reason
            // as when the drop-down opens.
            var font = Font;
            searchText = string.Empty;

            Commons.FocusHelper.FocusWindowContent(this);

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Fonts)));
            Font = font;
        }

        private async void ReloadButton_Click(object? sender, RoutedEventArgs e)
        {
            // The isReloading flag ignores clicks while a reload runs, and the button shows a
            // loading icon during that time.
            if (isReloading)
            {
                return;
            }
            isReloading = true;
            reloadButton!.Content = Application.Current.FindResource("MDI_LoadingAnimation");
            // The reload runs off the UI thread. After the await, WPF's synchronization context
            // brings the code back to the UI thread to restore the icon. The reload raises no
            // notification for Fonts here; other handlers raise it, for example when the drop-down
            // opens.
            await Task.Run(SettingsBase<FontSettings>.Default.ReloadSystemFonts);
            reloadButton.Content = Application.Current.FindResource("MDI_Refresh");
            isReloading = false;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// A null font never matches and an empty keyword matches every font. Otherwise the font
        /// matches when the keyword occurs anywhere in its name under compareOptions.
        /// </summary>
        private static bool IsMatch(Font font, string keyword)
        {
            if (font is null) return false;
            if (string.IsNullOrEmpty(keyword)) return true;
            return CultureInfo.CurrentCulture.CompareInfo.IndexOf(font.FontName, keyword, compareOptions) >= 0;
        }
    }
}

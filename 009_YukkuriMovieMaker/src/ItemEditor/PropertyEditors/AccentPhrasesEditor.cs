using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Shows accent phrases side by side, each as a grid of its moras (one row per mora, one
    /// column per mora property). Each cell edit is one edit. When phraseAccentPath is given, the
    /// phrase's accent position is a text box above its grid.
    /// </summary>
    public class AccentPhrasesEditor : ItemsControl, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public AccentPhrasesEditor(string? phraseAccentPath)
        {
            var panel = new FrameworkElementFactory(typeof(WrapPanel));
            panel.SetValue(WrapPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);

            var phrase = new FrameworkElementFactory(typeof(StackPanel));
            phrase.SetValue(MarginProperty, new Thickness(0, 0, 4, 4));
            if (phraseAccentPath is not null)
            {
                var accent = new FrameworkElementFactory(typeof(TextBox));
                accent.SetBinding(TextBox.TextProperty, new Binding(phraseAccentPath) { Mode = BindingMode.TwoWay });
                accent.AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler((s, e) => BeginEdit?.Invoke(this, EventArgs.Empty)));
                accent.AddHandler(LostKeyboardFocusEvent, new RoutedEventHandler((s, e) => EndEdit?.Invoke(this, EventArgs.Empty)));
                phrase.AppendChild(accent);
            }
            var grid = new FrameworkElementFactory(typeof(MoraGrid));
            grid.SetBinding(ItemsSourceProperty, new Binding("Moras"));
            grid.SetValue(DataGrid.AutoGenerateColumnsProperty, true);
            grid.SetValue(DataGrid.CanUserAddRowsProperty, false);
            grid.SetValue(DataGrid.CanUserDeleteRowsProperty, false);
            phrase.AppendChild(grid);
            ItemTemplate = new DataTemplate { VisualTree = phrase };
        }

        /// <summary>
        /// Binds the phrases one way: the collection itself is kept, only its contents are edited.
        /// </summary>
        public void SetPhrases(ItemProperty[] itemProperties, string path)
        {
            SetBinding(ItemsSourceProperty, new Binding(path) { Source = itemProperties[0].PropertyOwner, Mode = BindingMode.OneWay });
        }

        public void ClearPhrases()
        {
            BindingOperations.ClearBinding(this, ItemsSourceProperty);
        }

        /// <summary>
        /// The grid of one phrase; a cell edit is reported to the editor holding it, its end after
        /// the value is committed.
        /// </summary>
        class MoraGrid : DataGrid
        {
            AccentPhrasesEditor? Owner
            {
                get
                {
                    DependencyObject? d = this;
                    while (d is not null and not AccentPhrasesEditor)
                        d = System.Windows.Media.VisualTreeHelper.GetParent(d);
                    return d as AccentPhrasesEditor;
                }
            }

            protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
            {
                base.OnBeginningEdit(e);
                if (Owner is { } owner)
                    owner.BeginEdit?.Invoke(owner, EventArgs.Empty);
            }

            protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
            {
                base.OnCellEditEnding(e);
                if (Owner is { } owner)
                    Dispatcher.BeginInvoke(() => owner.EndEdit?.Invoke(owner, EventArgs.Empty));
            }
        }
    }
}

/*
 * Wraps a WPF ComboBox taken from the control's template as PART_ComboBox, and builds its item
 * template in code from member-path properties: display text, an optional favorite toggle and an
 * optional YMM4-only icon. OrderedItemsSource is rebuilt on every read. It puts favorites first,
 * or, when a group-name path is set, orders the items through PluginTypeGrouping and wraps them in
 * a grouped ListCollectionView. PropertyChanged for it fires when ItemsSource, the group path or
 * the sort path changes, and on every drop-down open. A selection change is copied into Value
 * between BeginEdit and EndEdit. Group expand and collapse states are saved through
 * IsGroupExpandedSetter and read back through GroupExpandedConverter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public class CommonComboBox : Control, IPropertyEditorControl, INotifyPropertyChanged
    {
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Registered as two-way by default, so a plain binding writes the user's selection back to
        /// its source without setting Mode.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(CommonComboBox), new FrameworkPropertyMetadata(default) { BindsTwoWayByDefault = true });

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Changing the items only raises PropertyChanged for OrderedItemsSource, so anything bound
        /// to that property re-reads the list and rebuilds the ordering.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(CommonComboBox), new PropertyMetadata(default, (s, a) => ((CommonComboBox)s).PropertyChanged?.Invoke(s, new PropertyChangedEventArgs(nameof(OrderedItemsSource)))));
        // WPFのRelativeSource TemplatedParent がデフォルトテンプレートResources内DataTriggerで機能しない問題の回避策
        public static IMultiValueConverter GroupExpandedConverter { get; } = new GroupExpandedConverterImpl();

        /// <summary>
        /// Reads a bool property by reflection on each item's runtime type at call time. An empty
        /// path gives an always-false getter, which means no item counts as a favorite. If an item
        /// lacks the property or holds null there, the getter throws.
        /// </summary>
        private static Func<object, bool> CreateBoolGetter(string memberPath)
        {
            if (string.IsNullOrEmpty(memberPath))
            {
                return _ => false;
            }

            return x => (bool)x.GetType().GetProperty(memberPath)!.GetValue(x)!;
        }

        /// <summary>
        /// Has no empty-path guard and is only called once GroupNameMemberPath is known to be
        /// non-empty. A value that is not a string becomes null through the as cast.
        /// </summary>
        private static Func<object, string?> CreateStringGetter(string memberPath)
        {
            return x => x.GetType().GetProperty(memberPath)!.GetValue(x) as string;
        }

        /// <summary>
        /// Returns null for an empty path, and that null is passed on to PluginTypeGrouping.Order
        /// as is. The unboxing cast needs the property to hold an actual double; a boxed int, for
        /// example, throws InvalidCastException.
        /// </summary>
        private static Func<object, double>? CreateDoubleGetter(string memberPath)
        {
            if (string.IsNullOrEmpty(memberPath))
            {
                return null;
            }

            return x => (double)x.GetType().GetProperty(memberPath)!.GetValue(x)!;
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }
        /// <summary>
        /// Each of the display, favorite and YMM4-only paths rebuilds the item template when it
        /// changes, because the template's bindings take the path when the template is built.
        /// Before OnApplyTemplate the rebuild does nothing.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyProperty.Register(nameof(DisplayMemberPath), typeof(string), typeof(CommonComboBox), new PropertyMetadata(default, ApplyItemTemplate));

        public string IsYMM4OnlyMemberPath
        {
            get { return (string)GetValue(IsYMM4OnlyMemberPathProperty); }
            set { SetValue(IsYMM4OnlyMemberPathProperty, value); }
        }
        public static readonly DependencyProperty IsYMM4OnlyMemberPathProperty =
            DependencyProperty.Register(nameof(IsYMM4OnlyMemberPath), typeof(string), typeof(CommonComboBox), new PropertyMetadata(default, ApplyItemTemplate));

        public string IsFavoriteMemberPath
        {
            get { return (string)GetValue(IsFavoriteMemberPathProperty); }
            set { SetValue(IsFavoriteMemberPathProperty, value); }
        }
        public static readonly DependencyProperty IsFavoriteMemberPathProperty =
            DependencyProperty.Register(nameof(IsFavoriteMemberPath), typeof(string), typeof(CommonComboBox), new PropertyMetadata(default, ApplyItemTemplate));

        public string GroupNameMemberPath
        {
            get { return (string)GetValue(GroupNameMemberPathProperty); }
            set { SetValue(GroupNameMemberPathProperty, value); }
        }
        public static readonly DependencyProperty GroupNameMemberPathProperty =
            DependencyProperty.Register(nameof(GroupNameMemberPath), typeof(string), typeof(CommonComboBox), new PropertyMetadata(default, (s, a) => ((CommonComboBox)s).PropertyChanged?.Invoke(s, new PropertyChangedEventArgs(nameof(OrderedItemsSource)))));

        public string SortKeyMemberPath
        {
            get { return (string)GetValue(SortKeyMemberPathProperty); }
            set { SetValue(SortKeyMemberPathProperty, value); }
        }
        public static readonly DependencyProperty SortKeyMemberPathProperty =
            DependencyProperty.Register(nameof(SortKeyMemberPath), typeof(string), typeof(CommonComboBox), new PropertyMetadata(default, (s, a) => ((CommonComboBox)s).PropertyChanged?.Invoke(s, new PropertyChangedEventArgs(nameof(OrderedItemsSource)))));

        /// <summary>
        /// Asked again on every read of OrderedItemsSource; while unset, the GroupHeader mode is
        /// used.
        /// </summary>
        public Func<FavoriteDisplayMode>? FavoriteDisplayModeGetter { get; set; }

        /// <summary>
        /// グループの展開状態を取得する関数（引数: グループ名）
        /// </summary>
        public Func<string, bool>? IsGroupExpandedGetter { get; set; }
        /// <summary>
        /// グループの展開状態を保存する関数（引数: グループ名, 展開状態）
        /// </summary>
        public Action<string, bool>? IsGroupExpandedSetter { get; set; }

        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyProperty.Register(nameof(SelectedValuePath), typeof(string), typeof(CommonComboBox), new PropertyMetadata());

        /// <summary>
        /// Stays null until OnApplyTemplate finds the part, so every helper that touches it returns
        /// early while it is null.
        /// </summary>
        private ComboBox combobox;

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;
        public event EventHandler? ValueChanged;
        public event EventHandler? DropDownOpened;

        /// <summary>
        /// <see cref="ItemsSource"/> をグループ（お気に入り / 上から順）で整列したビュー
        /// </summary>
        public IEnumerable OrderedItemsSource
        {
            get
            {
                // Takes a snapshot of the items; a null ItemsSource gives an empty list rather
                // than an error.
                var items = ItemsSource?.OfType<object>().ToList() ?? new List<object>();
                var isFavorite = CreateBoolGetter(IsFavoriteMemberPath);
                if (string.IsNullOrEmpty(GroupNameMemberPath))
                {
                    // Without a group path, the stable descending sort only moves favorites up and
                    // keeps the original order inside each side: A, B (favorite), C becomes B, A,
                    // C.
                    return items.OrderByDescending(x => isFavorite(x) ? 1 : 0);
                }

                var getGroupName = CreateStringGetter(GroupNameMemberPath);
                var sortKeyGetter = CreateDoubleGetter(SortKeyMemberPath);
                // The mode is read once here and the same value goes to the ordering and to the
                // group-name converter, so the two agree.
                var mode = FavoriteDisplayModeGetter?.Invoke() ?? FavoriteDisplayMode.GroupHeader;
                var ordered = PluginTypeGrouping.Order(items, isFavorite, getGroupName, sortKeyGetter, mode).ToList();
                // グループ名がすべて空ならグループ化しない
                if (ordered.All(x => string.IsNullOrEmpty(PluginTypeGrouping.GetDisplayGroupName(isFavorite(x), getGroupName(x), mode))))
                {
                    return ordered;
                }

                // PropertyGroupDescription with a null property name passes each item itself to
                // the converter, so every group is keyed by its display group name.
                var view = new ListCollectionView(ordered);
                view.GroupDescriptions.Add(new PropertyGroupDescription(null, new DisplayGroupNameConverter(isFavorite, getGroupName, mode)));
                return view;
            }
        }

        /// <summary>
        /// Maps an item to its display group name for grouping. A null item lands in the
        /// empty-named group. ConvertBack is unsupported because grouping only reads values.
        /// </summary>
        private sealed class DisplayGroupNameConverter : IValueConverter
        {
            private readonly Func<object, bool> isFavorite;
            private readonly Func<object, string?> getGroupName;
            private readonly FavoriteDisplayMode favoriteDisplayMode;

            public DisplayGroupNameConverter(Func<object, bool> isFavorite, Func<object, string?> getGroupName, FavoriteDisplayMode favoriteDisplayMode)
            {
                this.isFavorite = isFavorite;
                this.getGroupName = getGroupName;
                this.favoriteDisplayMode = favoriteDisplayMode;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null)
                {
                    return string.Empty;
                }
                return PluginTypeGrouping.GetDisplayGroupName(isFavorite(value), getGroupName(value), favoriteDisplayMode);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Expects the group name in values[0] and the owning control in values[1]. It returns the
        /// saved expanded state for the group name's string. If there are fewer than two values,
        /// the second is not a CommonComboBox, or no getter is set, groups show expanded.
        /// </summary>
        private sealed class GroupExpandedConverterImpl : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                if (values is { Length: >= 2 } && values[1] is CommonComboBox owner)
                {
                    return owner.IsGroupExpandedGetter?.Invoke(values[0]?.ToString() ?? string.Empty) ?? true;
                }
                return true;
            }

            public object[] ConvertBack(object? value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Points the default style key at this type, so the theme style for CommonComboBox
        /// supplies the template that holds PART_ComboBox.
        /// </summary>
        static CommonComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommonComboBox), new FrameworkPropertyMetadata(typeof(CommonComboBox)));
        }

        /// <summary>
        /// The template and handlers are removed from the previous inner combo box before its
        /// reference is replaced. This keeps a discarded combo box from holding handlers into this
        /// control. The steps are then done again on the new part.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            RemoveItemTemplate();
            RemoveEvents();

            GetControls();

            AddEvents();

            ApplyItemTemplate();
        }

        private void GetControls()
        {
            combobox = GetTemplateChild("PART_ComboBox") as ComboBox;
        }

        /// <summary>
        /// Builds a grid with three columns: an auto-width favorite button, the name in the star
        /// column, and an auto-width YMM4-only marker. Rows are a fixed 20px high.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            var gridFactory = new FrameworkElementFactory(typeof(Grid));
            gridFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            gridFactory.SetValue(HeightProperty, 20.0);

            var column0Factory = new FrameworkElementFactory(typeof(ColumnDefinition));
            column0Factory.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto);
            gridFactory.AppendChild(column0Factory);
            var column1Factory = new FrameworkElementFactory(typeof(ColumnDefinition));
            column1Factory.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star));
            gridFactory.AppendChild(column1Factory);
            var column2Factory = new FrameworkElementFactory(typeof(ColumnDefinition));
            column2Factory.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto);
            gridFactory.AppendChild(column2Factory);

            // The toggle is bound two-way to the favorite path, so clicking it writes straight to
            // the item. The new order only shows on the next drop-down open or on another refresh
            // of OrderedItemsSource.
            var hasFavorite = false;
            if (!string.IsNullOrEmpty(IsFavoriteMemberPath))
            {
                hasFavorite = true;

                var buttonFactory = new FrameworkElementFactory(typeof(FavoriteButton));
                buttonFactory.SetValue(WidthProperty, 26.0);
                buttonFactory.SetValue(HeightProperty, 16.0);
                buttonFactory.SetValue(Grid.ColumnProperty, 0);
                buttonFactory.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(IsFavoriteMemberPath)
                {
                    Mode = BindingMode.TwoWay
                });
                buttonFactory.SetValue(ToolTipProperty, Texts.FavoriteButtonToolTip);
                gridFactory.AppendChild(buttonFactory);
            }

            var nameFactory = new FrameworkElementFactory(typeof(TextBlock));
            nameFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            nameFactory.SetBinding(TextBlock.TextProperty, new Binding(DisplayMemberPath));
            nameFactory.SetValue(Grid.ColumnProperty, 1);
            // With no favorite button in column 0, the name gets 6px side margins so its text does
            // not touch the edge.
            if (!hasFavorite)
            {
                nameFactory.SetValue(MarginProperty, new Thickness(6.0, 0.0, 6.0, 0.0));
            }
            gridFactory.AppendChild(nameFactory);

            // The ContentControl gets its tooltip and icon template only through a data trigger
            // that fires when the item's property equals true. For any other value it shows
            // nothing.
            if (!string.IsNullOrEmpty(IsYMM4OnlyMemberPath))
            {
                var ymm4onlyFactory = new FrameworkElementFactory(typeof(ContentControl));
                ymm4onlyFactory.SetValue(Grid.ColumnProperty, 2);
                ymm4onlyFactory.SetValue(MarginProperty, new Thickness(1, 0, 6, 0));
                ymm4onlyFactory.SetValue(StyleProperty, new Style(typeof(ContentControl))
                {
                    Triggers =
                    {
                        new DataTrigger()
                        {
                            Binding = new Binding(IsYMM4OnlyMemberPath),
                            Value = true,
                            Setters =
                            {
                                new Setter(ToolTipProperty, Texts.EnumComboBoxYMM4OnlyToolTip),
                                new Setter(TemplateProperty, CreateYMM4IconTemplate()),
                            }
                        }
                    }
                });
                gridFactory.AppendChild(ymm4onlyFactory);
            }

            var template = new DataTemplate()
            {
                VisualTree = gridFactory
            };
            return template;
        }

        /// <summary>
        /// Draws a 17pt black circle with a white glow of radius 2, then an 11pt white character
        /// centered over it. Both sit in a 17px-high grid moved up 2px.
        /// </summary>
        private static ControlTemplate CreateYMM4IconTemplate()
        {
            var gridFactory = new FrameworkElementFactory(typeof(Grid));
            gridFactory.SetValue(HeightProperty, 17.0);
            gridFactory.SetValue(MarginProperty, new Thickness(0, -2, 0, 0));

            var textFactory1 = new FrameworkElementFactory(typeof(TextBlock));
            textFactory1.SetValue(TextBlock.TextProperty, "●");
            textFactory1.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
            textFactory1.SetValue(TextBlock.FontSizeProperty, 17.0);
            textFactory1.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            textFactory1.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            textFactory1.SetValue(TextBlock.FontFamilyProperty, new System.Windows.Media.FontFamily("Yu Gothic UI"));
            var glowEffect = new System.Windows.Media.Effects.DropShadowEffect()
            {
                Color = System.Windows.Media.Colors.White,
                Direction = 0,
                ShadowDepth = 0,
                BlurRadius = 2,
            };
            textFactory1.SetValue(EffectProperty, glowEffect);
            gridFactory.AppendChild(textFactory1);

            var textFactory2 = new FrameworkElementFactory(typeof(TextBlock));
            textFactory2.SetValue(TextBlock.TextProperty, "ゆ");
            textFactory2.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.White);
            textFactory2.SetValue(TextBlock.FontSizeProperty, 11.0);
            textFactory2.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            textFactory2.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            textFactory2.SetValue(TextBlock.FontFamilyProperty, new System.Windows.Media.FontFamily("Yu Gothic UI"));
            gridFactory.AppendChild(textFactory2);

            var template = new ControlTemplate(typeof(ContentControl))
            {
                VisualTree = gridFactory
            };
            return template;
        }

        private void RemoveEvents()
        {
            if (combobox is null)
            {
                return;
            }

            combobox.SelectionChanged -= Combobox_SelectionChanged;
            combobox.DropDownOpened -= Combobox_DropDownOpened;
            // RemoveHandler works with a new delegate here because delegates compare equal when
            // their target and method match.
            combobox.RemoveHandler(Expander.ExpandedEvent, new RoutedEventHandler(GroupExpander_Toggled));
            combobox.RemoveHandler(Expander.CollapsedEvent, new RoutedEventHandler(GroupExpander_Toggled));
        }

        private void AddEvents()
        {
            if (combobox is null)
            {
                return;
            }

            combobox.SelectionChanged += Combobox_SelectionChanged;
            combobox.DropDownOpened += Combobox_DropDownOpened;
            combobox.AddHandler(Expander.ExpandedEvent, new RoutedEventHandler(GroupExpander_Toggled));
            combobox.AddHandler(Expander.CollapsedEvent, new RoutedEventHandler(GroupExpander_Toggled));
        }

        /// <summary>
        /// Expanded and Collapsed bubble up from the group headers in the drop-down. Only expanders
        /// whose DataContext is a CollectionViewGroup are saved. A null group name is stored as an
        /// empty string, the same fallback GroupExpandedConverter uses when it reads the state
        /// back.
        /// </summary>
        private void GroupExpander_Toggled(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Expander expander && expander.DataContext is CollectionViewGroup group)
            {
                IsGroupExpandedSetter?.Invoke(group.Name?.ToString() ?? string.Empty, expander.IsExpanded);
            }
        }

        /// <summary>
        /// One static property-changed callback serves the display, favorite and YMM4-only path
        /// properties.
        /// </summary>
        private static void ApplyItemTemplate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CommonComboBox c)
            {
                c.ApplyItemTemplate();
            }
        }
        private void ApplyItemTemplate()
        {
            if (combobox is null)
            {
                return;
            }

            combobox.ItemTemplate = CreateItemTemplate();
        }

        private void RemoveItemTemplate()
        {
            if (combobox is null)
            {
                return;
            }

            combobox.ItemTemplate = null;
        }

        /// <summary>
        /// Forwards the open event first, then forces OrderedItemsSource to be rebuilt. This way
        /// favorite toggles and display-mode changes made since the last open show in the new list.
        /// </summary>
        private void Combobox_DropDownOpened(object sender, EventArgs e)
        {
            DropDownOpened?.Invoke(this, e);

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OrderedItemsSource)));
        }

        /// <summary>
        /// Returns early when the selection already equals Value, for example when the selection
        /// moved because Value was set from its source, so that case raises no edit events.
        /// Otherwise listeners see BeginEdit, then the new Value with ValueChanged, then EndEdit,
        /// in that order.
        /// </summary>
        private void Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Equals(combobox.SelectedValue, Value))
            {
                return;
            }

            BeginEdit?.Invoke(this, EventArgs.Empty);
            Value = combobox.SelectedValue;
            ValueChanged?.Invoke(this, EventArgs.Empty);
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        public event PropertyChangedEventHandler? PropertyChanged;
    }
}

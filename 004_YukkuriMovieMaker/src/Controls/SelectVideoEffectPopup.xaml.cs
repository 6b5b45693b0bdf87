/*
 * A WPF popup for choosing a video effect from the registered effect factories and effect
 * templates, narrowed by a category filter and a search keyword. RefreshEffectDescriptions
 * rebuilds the item list and the category filters when the popup is constructed, when it opens,
 * when IsEffectItem changes and when a template item reports that it was deleted. FilteredEffects
 * is computed on each read, and the view is told to re-read it through PropertyChanged whenever
 * the keyword, the filter or the list changes. Key handlers move focus between the search box, the
 * category list and the effect list. Return, Delete or a click on an item closes the popup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Windows.Win32;
using Windows.Win32.Foundation;
using System.Windows.Interop;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public partial class SelectVideoEffectPopup : Popup, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// FilteredEffects has no stored value of its own, so a keyword change only has to raise
        /// PropertyChanged for it.
        /// </summary>
        public static readonly DependencyProperty SearchKeywordProperty =
            DependencyProperty.Register(nameof(SearchKeyword), typeof(string), typeof(SelectVideoEffectPopup),
                new PropertyMetadata(null, (s, a) =>
                {
                    ((SelectVideoEffectPopup)s).PropertyChanged?.Invoke(s, new System.ComponentModel.PropertyChangedEventArgs(nameof(FilteredEffects)));
                }));
        public string SearchKeyword
        {
            get => (string)GetValue(SearchKeywordProperty);
            set => SetValue(SearchKeywordProperty, value);
        }

        public static readonly DependencyProperty EffectFiltersProperty =
            DependencyProperty.Register(nameof(EffectFilters), typeof(List<EffectFilter>), typeof(SelectVideoEffectPopup), new PropertyMetadata());
        public List<EffectFilter> EffectFilters
        {
            get => (List<EffectFilter>)GetValue(EffectFiltersProperty);
            set => SetValue(EffectFiltersProperty, value);
        }

        /// <summary>
        /// Picking a category clears the keyword first, so the new category is shown in full
        /// instead of staying narrowed by the old search.
        /// </summary>
        public static readonly DependencyProperty SelectedEffectFilterProperty =
            DependencyProperty.Register(nameof(SelectedEffectFilter), typeof(EffectFilter), typeof(SelectVideoEffectPopup),
                new PropertyMetadata(null, (s, a) =>
                {
                    ((SelectVideoEffectPopup)s).SearchKeyword = null;
                    ((SelectVideoEffectPopup)s).PropertyChanged?.Invoke(s, new System.ComponentModel.PropertyChangedEventArgs(nameof(FilteredEffects)));
                }));
        public EffectFilter SelectedEffectFilter
        {
            get => (EffectFilter)GetValue(SelectedEffectFilterProperty);
            set => SetValue(SelectedEffectFilterProperty, value);
        }

        public static readonly DependencyProperty EffectDescriptionsProperty =
            DependencyProperty.Register(nameof(EffectDescriptions), typeof(List<EffectSelectorItemBase<IVideoEffect>>), typeof(SelectVideoEffectPopup), new PropertyMetadata());
        public List<EffectSelectorItemBase<IVideoEffect>> EffectDescriptions
        {
            get => (List<EffectSelectorItemBase<IVideoEffect>>)GetValue(EffectDescriptionsProperty);
            set => SetValue(EffectDescriptionsProperty, value);
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The trailing tab lets these special args differ from category filters, whose Arg is the
        /// bare category name even when the text is the same.
        /// </summary>
        internal static string AllFilterArg => Texts.EffectAllGroupName + "\t";
        internal static string RecentFilterArg => Texts.RecentEffectGroupName + "\t";
        internal static string NewFilterArg => Texts.NewEffectGroupName + "\t";

        public IEnumerable<EffectSelectorItemBase<IVideoEffect>> FilteredEffects
        {
            get
            {
                var filter = SelectedEffectFilter?.Arg;
                var isAll = filter == AllFilterArg;
                var isRecent = filter == RecentFilterArg;
                var isNew = filter == NewFilterArg;
                var keyword = SearchKeyword;

                // Any non-empty keyword bypasses the category test, so a search covers every
                // effect whatever category is selected. The All and Recent filters also pass every
                // effect, so Recent only changes the ordering.
                return (EffectDescriptions ?? [])
                    .Where(effect => isAll || isRecent || !string.IsNullOrEmpty(keyword) || (isNew
                        ? Settings.EffectSettings.Default.IsNewVideoEffect(effect.Id)
                        : effect.Categories.Contains(filter)))
                    .Where(effect =>
                    {
                        // A keyword made only of spaces passes every effect here, and the first
                        // Where has already dropped the category test for it, so such a search
                        // lists all effects.
                        if (string.IsNullOrWhiteSpace(keyword)) return true;
                        var compareInfo = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
                        // With these options "ABC" matches "abc", hiragana matches katakana, and
                        // full-width characters match half-width ones, so "ぼかし" finds "ボカシ".
                        const System.Globalization.CompareOptions options =
                            System.Globalization.CompareOptions.IgnoreCase |
                            System.Globalization.CompareOptions.IgnoreKanaType |
                            System.Globalization.CompareOptions.IgnoreWidth;
                        // The display name is tried first, then each keyword, and null entries are
                        // skipped. A substring hit at any index of 0 or more includes the effect.
                        foreach (var text in new[] { effect.Display }.Concat(effect.Keywords))
                        {
                            if (text is null) continue;
                            var index = compareInfo.IndexOf(text, keyword, options);
                            if (0 <= index) return true;
                        }
                        return false;
                    })
                    .OrderBy(effect =>
                    {
                        if (isRecent)
                        {
                            // Under Recent, an effect's position in the recent list is its sort
                            // key, so index 0 comes first. Effects never used get int.MaxValue and
                            // sink to the end.
                            var index = EffectSettings.Default.RecentVideoEffects.IndexOf(effect.Id);
                            if (index != -1)
                            {
                                return index;
                            }
                            return int.MaxValue;
                        }
                        // Outside Recent, favourites come first and the rest follow in list order.
                        return effect.IsFavorite ? 0 : 1;
                    });
            }
        }

        /// <summary>
        /// Because the property binds two-way by default, a binding on SelectedEffect writes the
        /// user's pick back to its source without stating Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedEffectProperty =
            DependencyProperty.Register(nameof(SelectedEffect), typeof(EffectSelectorItemBase<IVideoEffect>), typeof(SelectVideoEffectPopup), new FrameworkPropertyMetadata
            {
                DefaultValue = null,
                BindsTwoWayByDefault = true
            });
        public EffectSelectorItemBase<IVideoEffect>? SelectedEffect
        {
            get => (EffectSelectorItemBase<IVideoEffect>)GetValue(SelectedEffectProperty);
            set => SetValue(SelectedEffectProperty, value);
        }

        /// <summary>
        /// IsEffectItem decides which factories qualify, so changing it rebuilds the list.
        /// </summary>
        public static readonly DependencyProperty IsEffectItemProperty =
            DependencyProperty.Register(nameof(IsEffectItem), typeof(bool), typeof(SelectVideoEffectPopup), new PropertyMetadata(false, (d, _) =>
            {
                if (d is not SelectVideoEffectPopup popup)
                {
                    return;
                }
                popup.RefreshEffectDescriptions();
            }));
        public bool IsEffectItem
        {
            get => (bool)GetValue(IsEffectItemProperty);
            set => SetValue(IsEffectItemProperty, value);
        }

        public ResizerViewModel ResizeViewModel { get; } = new(EffectEditorSettings.Default.VideoEditorSize);

        public SelectVideoEffectPopup()
        {
            // Runs before InitializeComponent, so EffectDescriptions, EffectFilters and
            // SelectedEffectFilter already hold values when the XAML content is created.
            RefreshEffectDescriptions();

            InitializeComponent();
            Opened += SelectVideoEffectPopup_Opened;
        }

        private void SelectVideoEffectPopup_Opened(object? sender, System.EventArgs e)
        {
            // The list and the filters are rebuilt on each opening so that the new and recent
            // state reflects the current settings.
            RefreshEffectDescriptions();
        }

        private void Desc_Deleted(object? sender, System.EventArgs e)
        {
            RefreshEffectDescriptions();
        }

        private void RefreshEffectDescriptions()
        {
            // Handlers are removed from the old template items before the list is replaced, so
            // discarded items no longer call back into this popup.
            if (EffectDescriptions != null)
            {
                foreach (var desc in EffectDescriptions.OfType<VideoEffectTemplateSelectorItem>())
                {
                    desc.Deleted -= Desc_Deleted;
                }
            }

            // The known IDs are updated before anything is built, because both the list and
            // BuildEffectFilters depend on IsNewVideoEffect.
            EffectSettings.Default.UpdateKnownVideoEffects(EffectFactories.VideoEffectFactories.Select(factory => factory.Id));
            var listSettings = VideoEffectListSettings.Default;

            // Obsolete factories are hidden only for normal effects. When IsEffectItem is set,
            // both normal effects and templates are limited to factories that support effect
            // items.
            var normals = EffectFactories.VideoEffectFactories
                .Where(factory => !IsEffectItem || factory.IsEffectItemSupported)
                .Where(factory => !factory.IsObsolete)
                .Select(factory => new VideoEffectSelectorItem(factory));
            var templates = EffectFactories.VideoEffectTemplateFactories
                .Where(factory => !IsEffectItem || factory.IsEffectItemSupported)
                .Select(factory =>
                {
                    var desc = new VideoEffectTemplateSelectorItem(factory);
                    // Each template item subscribes to its own deletion, so removing a template
                    // triggers a rebuild.
                    desc.Deleted += Desc_Deleted;
                    return desc;
                });

            // Items are sorted by the user order key. On ties, normal effects come before
            // templates, then normal effects sort by display text. Templates all compare as an
            // empty string, so they keep their factory order.
            EffectDescriptions = [.. normals.Concat<EffectSelectorItemBase<IVideoEffect>>(templates)
                .OrderBy(effect => listSettings.GetOrderKey(effect.Id))
                .ThenBy(effect => effect is VideoEffectTemplateSelectorItem ? 1 : 0)
                .ThenBy(effect => effect is VideoEffectTemplateSelectorItem ? string.Empty : effect.Display, new CompareText())];

            // The previous filter's Arg is remembered so the same category stays selected after
            // the rebuild. If that filter no longer exists, for example New once no effect is new,
            // the first filter (All, which is always present) is used.
            var currentFilter = SelectedEffectFilter?.Arg;
            EffectFilters = BuildEffectFilters();
            // A freshly built EffectFilter is always a different instance, so the change callback
            // runs on every refresh and clears SearchKeyword as well.
            SelectedEffectFilter = EffectFilters.FirstOrDefault(f => f.Arg == currentFilter) ?? EffectFilters.First();
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(FilteredEffects)));
        }

        /// <summary>
        /// The filters are All and Recent, then New only when some listed effect is new, then one
        /// filter per distinct category, using the category name as both label and Arg.
        /// </summary>
        private List<EffectFilter> BuildEffectFilters()
        {
            var listSettings = VideoEffectListSettings.Default;
            var descs = EffectDescriptions ?? [];
            var hasNew = descs.Any(effect => EffectSettings.Default.IsNewVideoEffect(effect.Id));
            var hasUserOrder = listSettings.HasUserOrder();

            // ユーザーがリストを手動で並べ替えている場合、テンプレートの作者が設定した順序よりもユーザーの並び替えを優先する
            var categoryPositions = new Dictionary<string, int>();
            // Positions come from the already user-ordered list. The first pass ranks each
            // category by the earliest effect whose first non-plugin category it is. The second
            // pass fills in the rest. For example, with [A(Plugin, Blur), B(Color)], the first
            // pass gives Blur→0 and Color→1, and the second gives Plugin→0.
            if (hasUserOrder)
            {
                foreach (var (desc, i) in descs.Select((x, i) => (x, i)))
                {
                    var categoryIndex = desc.Categories.FirstOrDefault(category => category != Texts.PluginEffectCategoryName);
                    if (categoryIndex != null)
                    {
                        categoryPositions.TryAdd(categoryIndex, i);
                    }
                }
                foreach (var (desc, i) in descs.Select((x, i) => (x, i)))
                {
                    foreach (var category in desc.Categories)
                    {
                        categoryPositions.TryAdd(category, i);
                    }
                }
            }

            var filters = new List<EffectFilter>
            {
                new(Texts.EffectAllGroupName, AllFilterArg),
                new(Texts.RecentEffectGroupName, RecentFilterArg),
            };
            if (hasNew)
            {
                filters.Add(new EffectFilter(Texts.NewEffectGroupName, NewFilterArg));
            }
            // The template group comes first, the plugin category second, ordinary categories in
            // the middle and the "etc" group last. Ties go by user position, which is int.MaxValue
            // for all categories when no user order exists, and then by text.
            filters.AddRange(
                descs.SelectMany(effect => effect.Categories)
                    .Distinct()
                    .OrderBy(x => x == Texts.EffectTemplateGroupName ? 0
                               : x == Texts.PluginEffectCategoryName ? 1
                               : x == Texts.EffectEtcGroupName ? int.MaxValue
                               : 2)
                    .ThenBy(x => categoryPositions.TryGetValue(x, out var position) ? position : int.MaxValue)
                    .ThenBy(x => x, new CompareText())
                    .Select(category => new EffectFilter(category, category)));

            return filters;
        }

        /// <summary>
        /// A click on the scroll area or on a button inside an item leaves the popup open. Any
        /// other click ends the selection by closing it.
        /// </summary>
        private void ListBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // ListBoxでイベントが発生したのでなければ
            if (e.OriginalSource is ScrollViewer)
            {
                return;
            }
            if (e.OriginalSource is Button)
            {
                return;
            }
            IsOpen = false;
        }

        private void This_Opened(object? sender, System.EventArgs e)
        {
            EffectEditorSettings.Default.VideoEditorSize.FixPopupSize(this);

            // A Popup lives in its own HwndSource, so Win32 focus is given to that window handle
            // to let the popup receive keyboard input as soon as it opens.
            if (PresentationSource.FromVisual(Child) is HwndSource source)
                PInvoke.SetFocus(new HWND(source.Handle));
        }

        private void Searchbox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return, or Right with the caret at the end of the text, jumps into the results only
            // when there are any. Otherwise Right just moves the caret as usual.
            if (e.Key == Key.Return || (e.Key == Key.Right && searchbox.CaretIndex == searchbox.Text.Length))
            {
                if (effectList.Items.Count > 0)
                {
                    FocusToEffectList();
                    e.Handled = true;
                    return;
                }
            }
            if (e.Key is Key.Down)
            {
                FocusToCategoryList();
                e.Handled = true;
                return;
            }
            if (e.Key is Key.Escape)
            {
                IsOpen = false;
                e.Handled = true;
            }
        }

        private void CategoryList_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab, Return and Right all go to the effect list.
            if (e.Key is Key.Tab or Key.Return or Key.Right)
            {
                FocusToEffectList();
                e.Handled = true;
                return;
            }
            // Up on the first category or Shift+Up returns to the search box, as do Back and
            // Escape. A plain Up elsewhere moves within the list. Escape here does not close the
            // popup.
            if (e.Key is Key.Back or Key.Escape || (e.Key == Key.Up && categoryList.SelectedIndex == 0) || (e.Key == Key.Up && Keyboard.Modifiers == ModifierKeys.Shift))
            {
                FocusToSearchBox();
                e.Handled = true;
            }
        }

        private void EffectList_KeyDown(object sender, KeyEventArgs e)
        {
            // Return closes the popup and keeps the current selection.
            if (e.Key == Key.Return)
            {
                IsOpen = false;
                e.Handled = true;
                return;
            }
            if (e.Key is Key.Back or Key.Escape or Key.Left)
            {
                FocusToSearchBox();
                e.Handled = true;
                return;
            }
            if (e.Key is Key.Delete)
            {
                // Delete clears the list's selection before closing, so the popup ends with no
                // effect chosen.
                effectList.SelectedIndex = -1;
                IsOpen = false;
                e.Handled = true;
            }
        }

        private void FocusToCategoryList()
        {
            categoryList.ScrollIntoView(categoryList.SelectedValue);
            // Focus goes to the item container rather than to the ListBox, so arrow keys start
            // from the selected item. If no container exists for the index, nothing is focused.
            if (categoryList.ItemContainerGenerator.ContainerFromIndex(categoryList.SelectedIndex) is FrameworkElement fe)
            {
                fe.Focus();
            }
        }

        private void FocusToEffectList()
        {
            // Entering the list with nothing selected picks the first result. If the list is
            // empty, no container is found and focus stays where it was.
            if (effectList.SelectedIndex == -1)
            {
                effectList.SelectedIndex = 0;
            }

            effectList.ScrollIntoView(effectList.SelectedValue);
            if (effectList.ItemContainerGenerator.ContainerFromIndex(effectList.SelectedIndex) is FrameworkElement fe)
            {
                fe.Focus();
            }
        }

        private void FocusToSearchBox()
        {
            searchbox.Focus();
        }

        /// <summary>
        /// Display is the label shown to the user, and Arg is the value that FilteredEffects
        /// compares against each effect's categories.
        /// </summary>
        public class EffectFilter(string display, string arg)
        {
            public string Display { get; } = display;
            public string Arg { get; } = arg;
        }
    }
}

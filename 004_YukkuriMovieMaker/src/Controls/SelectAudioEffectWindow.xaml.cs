/*
 * Lets the user pick an audio effect or effect template from a list narrowed by a category filter
 * and a search keyword. The constructor, every opening of the popup, and every Deleted event from
 * a template item rebuild the item list from the registered factories. Each rebuild also recreates
 * the category filters, reselects the previous filter by its Arg, and raises PropertyChanged for
 * FilteredEffects. FilteredEffects is not stored; it is recomputed from the current keyword,
 * filter and items each time it is read. Key handlers move focus between the search box, the
 * category list and the effect list, and close the popup when a choice is made.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using static Windows.Win32.PInvoke;

namespace YukkuriMovieMaker.Controls
{
    public partial class SelectAudioEffectPopup : Popup, INotifyPropertyChanged
    {
        /// <summary>
        /// Changing the keyword only raises PropertyChanged for FilteredEffects; the filtered list
        /// is recomputed when a binding reads that property again.
        /// </summary>
        public static readonly DependencyProperty SearchKeywordProperty = DependencyProperty.Register(nameof(SearchKeyword), typeof(string), typeof(SelectAudioEffectPopup), new PropertyMetadata(null, (s, a) => ((SelectAudioEffectPopup)s).PropertyChanged?.Invoke(s, new PropertyChangedEventArgs(nameof(FilteredEffects)))));
        public static readonly DependencyProperty EffectFiltersProperty = DependencyProperty.Register(nameof(EffectFilters), typeof(List<EffectFilter>), typeof(SelectAudioEffectPopup), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedEffectFilterProperty = DependencyProperty.Register(nameof(SelectedEffectFilter), typeof(EffectFilter), typeof(SelectAudioEffectPopup), new PropertyMetadata(null, (s, a) =>
        {
            var div = (SelectAudioEffectPopup)s;
            div.SearchKeyword = null; // カテゴリ変更すると不必要なキーワードを消す
            // Clearing SearchKeyword above already raises one notification; this second one also
            // covers the case where the keyword was already null and its callback did not run.
            div.PropertyChanged?.Invoke(div, new PropertyChangedEventArgs(nameof(FilteredEffects)));
        }));
        public static readonly DependencyProperty EffectDescriptionsProperty = DependencyProperty.Register(nameof(EffectDescriptions), typeof(List<EffectSelectorItemBase<IAudioEffect>>), typeof(SelectAudioEffectPopup), new PropertyMetadata(null));
        /// <summary>
        /// Two-way by default, so a binding to SelectedEffect writes the user's pick back without
        /// stating a Mode.
        /// </summary>
        public static readonly DependencyProperty SelectedEffectProperty = DependencyProperty.Register(nameof(SelectedEffect), typeof(EffectSelectorItemBase<IAudioEffect>), typeof(SelectAudioEffectPopup), new FrameworkPropertyMetadata(null) { BindsTwoWayByDefault = true });

        public string SearchKeyword
        {
            get => (string)GetValue(SearchKeywordProperty);
            set => SetValue(SearchKeywordProperty, value);
        }
        public List<EffectFilter> EffectFilters
        {
            get => (List<EffectFilter>)GetValue(EffectFiltersProperty);
            set => SetValue(EffectFiltersProperty, value);
        }
        public EffectFilter SelectedEffectFilter
        {
            get => (EffectFilter)GetValue(SelectedEffectFilterProperty);
            set => SetValue(SelectedEffectFilterProperty, value);
        }
        public List<EffectSelectorItemBase<IAudioEffect>> EffectDescriptions
        {
            get => (List<EffectSelectorItemBase<IAudioEffect>>)GetValue(EffectDescriptionsProperty);
            set => SetValue(EffectDescriptionsProperty, value);
        }
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// The special filters get a trailing tab in their Arg, so a category filter (whose Arg is
        /// the bare category name) cannot match them unless the category name itself ends in a tab.
        /// </summary>
        internal static string AllFilterArg { get => Texts.EffectAllGroupName + '\t'; }
        internal static string RecentFilterArg { get => Texts.RecentEffectGroupName + '\t'; }
        internal static string NewFilterArg { get => Texts.NewEffectGroupName + '\t'; }
        public IEnumerable<EffectSelectorItemBase<IAudioEffect>> FilteredEffects
        {
            get
            {
                var filter = SelectedEffectFilter?.Arg;
                var isAll = filter == AllFilterArg;
                var isRecent = filter == RecentFilterArg;
                var isNew = filter == NewFilterArg;
                var keyword = SearchKeyword;
                // A filter of All or Recent, or any non-empty keyword, skips the category test, so
                // a search covers every category. The New filter asks the settings. Any other
                // filter needs the item's Categories to contain the Arg, so a null filter gives an
                // empty list. A whitespace-only keyword passes this step and every item in the
                // next one.
                return (EffectDescriptions ?? [])
                    .Where(effect => isAll || isRecent || !string.IsNullOrEmpty(keyword) || (isNew ? SettingsBase<EffectSettings>.Default.IsNewAudioEffect(effect.Id) : effect.Categories.Contains(filter)))
                    .Where(effect =>
                    {
                        if (string.IsNullOrWhiteSpace(keyword))
                        {
                            return true;
                        }
                        var ci = CultureInfo.CurrentCulture.CompareInfo;
                        // The match is a culture-aware substring search that ignores case,
                        // hiragana/katakana and full/half width; for example the keyword "echo"
                        // matches a Display of "ＥＣＨＯ". Display is tried first, then each keyword,
                        // skipping null entries.
                        var option = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
                        foreach (var word in new[] { effect.Display }.Concat(effect.Keywords))
                        {
                            if (word is not null)
                            {
                                var result = ci.IndexOf(word, keyword, option);
                                if (0 <= result)
                                {
                                    return true;
                                }
                            }
                        }
                        return false;
                    })
                    .OrderBy(effect =>
                    {
                        // Recent does not hide anything. Items are ordered by their position in
                        // the recent list, and items not in it sort last with int.MaxValue. Other
                        // filters put favorites first. OrderBy is stable, so ties keep the
                        // EffectDescriptions order.
                        if (isRecent)
                        {
                            var index = SettingsBase<EffectSettings>.Default.RecentAudioEffects.IndexOf(effect.Id);
                            return index != -1 ? index : int.MaxValue;
                        }
                        return effect.IsFavorite ? 0 : 1;
                    });
            }
        }

        public EffectSelectorItemBase<IAudioEffect> SelectedEffect
        {
            get => (EffectSelectorItemBase<IAudioEffect>)GetValue(SelectedEffectProperty);
            set => SetValue(SelectedEffectProperty, value);
        }

        /// <summary>
        /// Starts from the saved audio editor size in the settings.
        /// </summary>
        public ResizerViewModel ResizeViewModel { get; } = new(SettingsBase<EffectEditorSettings>.Default.AudioEditorSize);

        public SelectAudioEffectPopup()
        {
            // Runs before InitializeComponent, so the item and filter properties already hold
            // values when the XAML elements are created.
            RefreshEffectDescriptions();
            InitializeComponent();
            // Refreshing on every open picks up factories and templates that changed while the
            // popup was closed.
            Opened += SelectAudioEffectPopup_Opened;
        }

        private void SelectAudioEffectPopup_Opened(object? sender, EventArgs e)
        {
            RefreshEffectDescriptions();
        }

        private void Desc_Deleted(object? sender, EventArgs e)
        {
            RefreshEffectDescriptions();
        }

        private void RefreshEffectDescriptions()
        {
            if (EffectDescriptions is not null)
            {
                // Detaches from the old template items before they are replaced, so discarded
                // items no longer call back into this popup.
                foreach (var desc in EffectDescriptions.OfType<AudioEffectTemplateSelectorItem>())
                {
                    desc.Deleted -= Desc_Deleted;
                }
            }
            // Passes every factory id, obsolete ones included, to the settings before
            // IsNewAudioEffect is consulted below.
            SettingsBase<EffectSettings>.Default.UpdateKnownAudioEffects(EffectFactories.AudioEffectFactories.Select(factory => factory.Id));
            var listSettings = SettingsBase<AudioEffectListSettings>.Default;
            var audioEffects = EffectFactories.AudioEffectFactories
                .Where(x => !x.IsObsolete)
                .Select(x => new AudioEffectSelectorItem(x));
            // Select is lazy, so the Deleted subscriptions are made only when the list is built
            // below.
            var templates = EffectFactories.AudioEffectTemplateFactories
                .Select(x =>
                {
                    var item = new AudioEffectTemplateSelectorItem(x);
                    item.Deleted += Desc_Deleted;
                    return item;
                });
            // The items are sorted by the user's order key first, then plain effects before
            // templates. Plain effects are then sorted by Display with CompareText. All templates
            // share the empty key, so they keep factory order among themselves.
            EffectDescriptions =
                [
                    .. audioEffects
                        .Concat<EffectSelectorItemBase<IAudioEffect>>(templates)
                        .OrderBy(effect => listSettings.GetOrderKey(effect.Id))
                        .ThenBy(effect => effect is AudioEffectTemplateSelectorItem ? 1 : 0)
                        .ThenBy(effect => effect is AudioEffectTemplateSelectorItem ? string.Empty : effect.Display, new CompareText())
                ];

            // Filters are rebuilt as new instances, so the previous choice is found again by Arg,
            // falling back to All. A new instance always counts as a change, so the filter
            // callback runs and clears SearchKeyword on each refresh.
            var currentFilter = SelectedEffectFilter?.Arg;
            EffectFilters = BuildEffectFilters();
            // First() cannot fail because the list always holds at least the All and Recent
            // filters.
            SelectedEffectFilter = EffectFilters.FirstOrDefault(f => f.Arg == currentFilter) ?? EffectFilters.First();

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FilteredEffects)));
        }

        /// <summary>
        /// Builds the fixed All and Recent filters, plus New when needed, and then one filter per
        /// distinct category. Categories are ordered in groups: the template group, then the plugin
        /// category, then the others, with the "etc" group last. Within a group, categories sort by
        /// position when the user has set an order, then by name.
        /// </summary>
        private List<EffectFilter> BuildEffectFilters()
        {
            var listSettings = SettingsBase<AudioEffectListSettings>.Default;
            var effects = EffectDescriptions ?? [];
            var hasNew = effects.Any(effect => SettingsBase<EffectSettings>.Default.IsNewAudioEffect(effect.Id));
            var hasUserOrder = listSettings.HasUserOrder();
            var categoryPositions = new Dictionary<string, int>();

            if (hasUserOrder)
            {
                // The first pass gives each category the index of the first item that has it as
                // its first non-plugin category. The second pass fills in the remaining categories
                // at their first occurrence. TryAdd keeps the earliest index.
                foreach (var (effect, index) in effects.Select((x, i) => (x, i)))
                {
                    var specificCategory = effect.Categories.FirstOrDefault(category => category != Texts.PluginEffectCategoryName);
                    if (specificCategory is not null)
                    {
                        categoryPositions.TryAdd(specificCategory, index);
                    }
                }
                foreach (var (effect, index) in effects.Select((x, i) => (x, i)))
                {
                    foreach (var category in effect.Categories)
                    {
                        categoryPositions.TryAdd(category, index);
                    }
                }
            }

            var filter = new List<EffectFilter>
            {
                new EffectFilter(Texts.EffectAllGroupName, AllFilterArg),
                new EffectFilter(Texts.RecentEffectGroupName, RecentFilterArg)
            };
            // The New filter is offered only while at least one item still counts as new.
            if (hasNew)
            {
                filter.Add(new EffectFilter(Texts.NewEffectGroupName, NewFilterArg));
            }
            filter.AddRange(effects.SelectMany(effect => effect.Categories).Distinct()
                .OrderBy(x => x == Texts.EffectTemplateGroupName ? 0 : x == Texts.PluginEffectCategoryName ? 1 : x == Texts.EffectEtcGroupName ? int.MaxValue : 2)
                .ThenBy(x => categoryPositions.TryGetValue(x, out var position) ? position : int.MaxValue)
                .ThenBy(x => x, new CompareText())
                .Select(category => new EffectFilter(category, category)));
            return filter;
        }

        private void ListBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            //スクロールバーのドラッグが終わったときはポップアップを閉じない
            if (e.OriginalSource is ScrollViewer)
            {
                return;
            }
            //スクロールバーのボタンやスクロールバーのスペースをクリックしたときはポップアップを閉じない
            if (e.OriginalSource is Button)
            {
                return;
            }


            IsOpen = false;
        }

        private void This_Opened(object sender, EventArgs e)
        {
            // ポップアップを開くときにリサイズグリップの位置がおかしくなるバグがあるので苦し紛れに再計算する
            SettingsBase<EffectEditorSettings>.Default.AudioEditorSize.FixPopupSize(this);

            // The popup content lives in its own window. Win32 SetFocus on its handle gives that
            // window keyboard focus, so the key handlers receive input.
            var source = (HwndSource)PresentationSource.FromVisual(Child);
            if (source is not null)
            {
                SetFocus(new(source.Handle));
            }
        }

        private void Searchbox_KeyDown(object sender, KeyEventArgs e)
        {
            // && binds tighter than ||, so Right counts only when the caret is at the end of the
            // text. With an empty effect list, these keys fall through and do nothing.
            if (e.Key is Key.Enter || e.Key is Key.Right && searchbox.CaretIndex == searchbox.Text.Length)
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
            if (e.Key is Key.Tab or Key.Enter or Key.Right)
            {
                FocusToEffectList();
                e.Handled = true;
                return;
            }
            else if (e.Key is Key.Back or Key.Escape ||
                (e.Key is Key.Up && categoryList.SelectedIndex == 0) ||
                (e.Key is Key.Up && Keyboard.Modifiers == ModifierKeys.Shift))
            {
                FocusToSearchBox();
                e.Handled = true;
            }
        }

        private void EffectList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key is Key.Enter)
            {
                IsOpen = false;
                e.Handled = true;
                return;
            }
            else if (e.Key is Key.Back or Key.Escape or Key.Left)
            {
                FocusToSearchBox();
                e.Handled = true;
                return;
            }
            else if (e.Key is Key.Delete)
            {
                // Clearing the index before closing leaves no item selected in the list.
                effectList.SelectedIndex = -1;
                IsOpen = false;
                e.Handled = true;
            }
        }

        private void FocusToCategoryList()
        {
            // Scrolling first lets the selected row's container be created. If ContainerFromIndex
            // still returns nothing, no element gets focus.
            categoryList.ScrollIntoView(categoryList.SelectedValue);
            if (categoryList.ItemContainerGenerator.ContainerFromIndex(categoryList.SelectedIndex) is FrameworkElement item)
            {
                item.Focus();
            }
        }
        private void FocusToEffectList()
        {
            // With no selection, the first item is selected so that there is an item to focus.
            if (effectList.SelectedIndex == -1)
            {
                effectList.SelectedIndex = 0;
            }
            effectList.ScrollIntoView(effectList.SelectedValue);
            if (effectList.ItemContainerGenerator.ContainerFromIndex(effectList.SelectedIndex) is FrameworkElement item)
            {
                item.Focus();
            }
        }

        private void FocusToSearchBox()
        {
            searchbox.Focus();
        }

        /// <summary>
        /// Display is the text shown to the user, and Arg is the value FilteredEffects compares
        /// against. For category filters, both are the category name.
        /// </summary>
        public class EffectFilter(string display, string arg)
        {
            public string Display { get; } = display;
            public string Arg { get; } = arg;
        }
    }
}

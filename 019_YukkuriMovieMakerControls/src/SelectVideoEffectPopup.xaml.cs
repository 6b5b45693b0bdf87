/*
 * A popup that lists video effects and effect templates for picking one, narrowed by a category
 * filter and a search keyword. RefreshEffectDescriptions rebuilds the items from the registered
 * factories, derives the category filters and restores the previous filter. It runs at
 * construction, on every open, when IsEffectItem changes and when a template item reports
 * deletion. FilteredEffects is recomputed on each read, so every change to keyword, filter or item
 * list raises PropertyChanged for it. Key handlers move focus between search box, category list
 * and effect list, and Enter, a plain click or Delete closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
using HWND = Windows.Win32.Foundation.HWND;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// SelectVideoEffectWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectVideoEffectPopup : Popup, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Changing the keyword only tells bindings to re-read FilteredEffects; the selected filter
        /// is left as it is.
        /// </summary>
        public static readonly DependencyProperty SearchKeywordProperty =
            DependencyProperty.Register(nameof(SearchKeyword), typeof(string), typeof(SelectVideoEffectPopup),
                new PropertyMetadata(null, (s, a) =>
                    (s as SelectVideoEffectPopup)?.PropertyChanged?.Invoke(s, new System.ComponentModel.PropertyChangedEventArgs(nameof(FilteredEffects)))));
        public string SearchKeyword
        {
            get => (string)GetValue(SearchKeywordProperty);
            set => SetValue(SearchKeywordProperty, value);
        }

        public static readonly DependencyProperty EffectFiltersProperty =
            DependencyProperty.Register(nameof(EffectFilters), typeof(List<EffectFilter>), typeof(SelectVideoEffectPopup),
                new PropertyMetadata(null));
        public List<EffectFilter> EffectFilters
        {
            get { return (List<EffectFilter>)GetValue(EffectFiltersProperty); }
            set { SetValue(EffectFiltersProperty, value); }
        }

        /// <summary>
        /// Picking a category first clears the search keyword, then notifies FilteredEffects, so a
        /// category switch always starts from an unsearched list.
        /// </summary>
        public static readonly DependencyProperty SelectedEffectFilterProperty =
            DependencyProperty.Register(nameof(SelectedEffectFilter), typeof(EffectFilter), typeof(SelectVideoEffectPopup),
                new PropertyMetadata(null, (s, a) =>
                {
                    (s as SelectVideoEffectPopup).SearchKeyword = null;
                    (s as SelectVideoEffectPopup)?.PropertyChanged?.Invoke(s, new System.ComponentModel.PropertyChangedEventArgs(nameof(FilteredEffects)));
                }));
        public EffectFilter SelectedEffectFilter
        {
            get { return (EffectFilter)GetValue(SelectedEffectFilterProperty); }
            set { SetValue(SelectedEffectFilterProperty, value); }
        }

        public static readonly DependencyProperty EffectDescriptionsProperty =
            DependencyProperty.Register(nameof(EffectDescriptions), typeof(List<EffectSelectorItemBase<IVideoEffect>>), typeof(SelectVideoEffectPopup),
                new PropertyMetadata(null));
        public List<EffectSelectorItemBase<IVideoEffect>> EffectDescriptions
        {
            get => (List<EffectSelectorItemBase<IVideoEffect>>)GetValue(EffectDescriptionsProperty);
            set => SetValue(EffectDescriptionsProperty, value);
        }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// An item passes the category test when the filter is All or Recent, when a keyword is
        /// present (search then spans every category), or when its Categories contain the filter's
        /// Arg. The keyword test looks in Display and Keywords, skipping nulls, with a
        /// culture-aware IndexOf that ignores case, kana type and width, so "abc" matches "ＡＢＣ".
        /// The category test uses IsNullOrEmpty and the keyword test uses IsNullOrWhiteSpace, so a
        /// keyword of only spaces lifts the category limit and still matches every item.
        /// </summary>
        public IEnumerable<EffectSelectorItemBase<IVideoEffect>> FilteredEffects
        {
            get
            {
                return (from effect in EffectDescriptions
                        where SelectedEffectFilter?.Arg == Texts.EffectAllGroupName
                              || SelectedEffectFilter?.Arg == Texts.RecentEffectGroupName
                              || !string.IsNullOrEmpty(SearchKeyword)
                              || effect.Categories.Contains(SelectedEffectFilter?.Arg)
                              where string.IsNullOrWhiteSpace(SearchKeyword)
                              || ((new[] { effect.Display }).Concat(effect.Keywords))
                              .Where(x => x is not null)
                              .Select(x => CultureInfo.CurrentCulture.CompareInfo.IndexOf(x, SearchKeyword, CompareOptions.IgnoreKanaType | CompareOptions.IgnoreCase | CompareOptions.IgnoreWidth))
                              .Any(x => 0 <= x)

                select effect).OrderBy(effect =>
                {
                    // Under Recent, items sort by their position in RecentVideoEffects, and items
                    // absent from it get int.MaxValue and go last. With recent list [B, A], B gets
                    // 0 and A gets 1. In every other filter favorites (0) come before the rest
                    // (1). OrderBy is stable, so ties keep source order: sorted effects, then
                    // templates.
                    if (SelectedEffectFilter?.Arg == Texts.RecentEffectGroupName)
                    {
                        int index = EffectSettings.Default.RecentVideoEffects.IndexOf(effect.Id);
                        if (index != -1) return index;
                        return int.MaxValue;
                    }
                    return effect.IsFavorite ? 0 : 1;
                });
            }
        }

        public static readonly DependencyProperty SelectedEffectProperty =
            DependencyProperty.Register(nameof(SelectedEffect), typeof(EffectSelectorItemBase<IVideoEffect>), typeof(SelectVideoEffectPopup),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public EffectSelectorItemBase<IVideoEffect>? SelectedEffect
        {
            get => (EffectSelectorItemBase<IVideoEffect>?)GetValue(SelectedEffectProperty);
            set => SetValue(SelectedEffectProperty, value);
        }

        /// <summary>
        /// The rebuild is needed because IsEffectItem decides which factories qualify.
        /// </summary>
        public static readonly DependencyProperty IsEffectItemProperty =
            DependencyProperty.Register(
                nameof(IsEffectItem),
                typeof(bool),
                typeof(SelectVideoEffectPopup),
                new PropertyMetadata(false, (d, a) =>
                {
                    if (d is not SelectVideoEffectPopup popup) return;
                    popup.RefreshEffectDescriptions();
                }));

        public bool IsEffectItem
        {
            get => (bool)GetValue(IsEffectItemProperty);
            set => SetValue(IsEffectItemProperty, value);
        }

        /// <summary>
        /// Display is the label and Arg the value compared with item Categories.
        /// RefreshEffectDescriptions fills both from the same category string.
        /// </summary>
        public class EffectFilter
        {
            public EffectFilter(string display, string arg)
            {
                Display = display;
                Arg = arg;
            }

            public string Display { get; }
            public string Arg { get; }
        }

        /// <summary>
        /// Initial size comes from the saved VideoEditorSize setting.
        /// </summary>
        public ResizerViewModel ResizeViewModel { get; } = new ResizerViewModel(EffectEditorSettings.Default.VideoEditorSize);

        public SelectVideoEffectPopup()
        {
            // Built before InitializeComponent so the first bindings already see populated items
            // and filters.
            RefreshEffectDescriptions();

            InitializeComponent();

            Opened += SelectVideoEffectPopup_Opened;
        }

        private void SelectVideoEffectPopup_Opened(object? sender, EventArgs e)
        {
            RefreshEffectDescriptions();
        }

        private void Desc_Deleted(object? sender, EventArgs e)
        {
            RefreshEffectDescriptions();
        }

        private void RefreshEffectDescriptions()
        {

            // Old template items are unsubscribed before being replaced, so discarded items can no
            // longer trigger a rebuild of this popup.
            if (EffectDescriptions is not null)
            {
                foreach (var add in EffectDescriptions.OfType<VideoEffectTemplateSelectorItem>())
                {
                    add.Deleted -= Desc_Deleted;
                }
            }

            // Obsolete effect factories are dropped, and the rest are ordered by Display using
            // CompareText. Templates get no obsolete check and keep factory order.
            var effectDescriptions = (from factory in EffectFactories.VideoEffectFactories
                                      where !IsEffectItem || factory.IsEffectItemSupported
                                      where !factory.IsObsolete
                                      select new VideoEffectSelectorItem(factory))
                                     .OrderBy(effect => effect.Display, new CompareText());

            // Select is deferred, so each Deleted subscription happens when the collection
            // expression below enumerates this sequence, once per rebuild.
            var effectTemplates = (from factory in EffectFactories.VideoEffectTemplateFactories
                                   where !IsEffectItem || factory.IsEffectItemSupported
                                   select factory)
                                  .Select(factory =>
                                  {
                                      var add = new VideoEffectTemplateSelectorItem(factory);
                                      add.Deleted += Desc_Deleted;
                                      return add;
                                  });


            // Effects come before templates, which the stable sorts in FilteredEffects preserve on
            // ties.
            EffectDescriptions = [.. effectDescriptions, .. effectTemplates];

            // The previous filter is matched by Arg, because the rebuild replaces every
            // EffectFilter object.
            var currentFilter = SelectedEffectFilter?.Arg;
            // All and Recent are always added, and Distinct removes duplicates if a category
            // already uses those strings. Order is All (0), Recent (1), templates group (2),
            // plugin category (3), other categories (4) alphabetically via ThenBy, and the "etc"
            // group last.
            EffectFilters =
                (from effect in EffectDescriptions
                 from category in effect.Categories
                 select category)
                .Concat([Texts.EffectAllGroupName, Texts.RecentEffectGroupName])
                .Distinct()
                .OrderBy(x => { if (x == Texts.EffectAllGroupName) return 0; if (x == Texts.RecentEffectGroupName) return 1; if (x == Texts.EffectTemplateGroupName) return 2; if (x == Texts.PluginEffectCategoryName) return 3; if (x == Texts.EffectEtcGroupName) return int.MaxValue; return 4; })
                .ThenBy(x => x)
                .Select(category => new EffectFilter(category, category))
                .ToList();
            // If the old Arg is gone, or on the first build when it is null, this falls back to
            // the first entry, which is always All. First cannot throw because the list holds at
            // least two entries. Each rebuild assigns a new filter object, so the change callback
            // runs and clears the search keyword.
            SelectedEffectFilter = EffectFilters.FirstOrDefault(f => f.Arg == currentFilter) ?? EffectFilters.First();

            // Assigning EffectDescriptions raises nothing for FilteredEffects, so the notification
            // is sent here.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(FilteredEffects)));
        }

        /// <summary>
        /// Mouse-ups on the scroll viewer or on an item's button keep the popup open. Any other
        /// mouse-up closes it and leaves the clicked selection in place.
        /// </summary>
        private void ListBox_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is ScrollViewer) return;
            if (e.OriginalSource is Button) return;

            IsOpen = false;
        }

        /// <summary>
        /// The Win32 SetFocus on the popup's own window handle lets keyboard input reach the search
        /// box and lists.
        /// </summary>
        private unsafe void This_Opened(object? sender, EventArgs e)
        {
            EffectEditorSettings.Default.VideoEditorSize.FixPopupSize(this);

            if (PresentationSource.FromVisual(Child) is HwndSource s)
            {
                SetFocus(new HWND(s.Handle));
            }
        }

        private void Searchbox_KeyDown(object sender, KeyEventArgs e)
        {
            
            // && binds before ||, so Enter always qualifies but Right qualifies only when the
            // caret is at the end of the text. With an empty effect list the key is not handled
            // and stays in the text box.
            if (e.Key == Key.Enter || e.Key == Key.Right && searchbox.CaretIndex == searchbox.Text.Length)
            {
                if (effectList.Items.Count > 0)
                {
                    FocusToEffectList();
                    e.Handled = true;
                    return;
                }
            }
            if (e.Key == Key.Down)
            {
                FocusToCategoryList();
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Escape)
            {
                IsOpen = false;
                e.Handled = true;
            }
        }

        private void CategoryList_KeyDown(object sender, KeyEventArgs e)
        {
            
            if (e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Right)
            {
                FocusToEffectList();
                e.Handled = true;
                return;
            }
            // Up returns to the search box only from the first category or with Shift held.
            // Otherwise it moves within the list.
            if (e.Key == Key.Back || e.Key == Key.Escape || (e.Key == Key.Up && categoryList.SelectedIndex == 0) || (e.Key == Key.Up && Keyboard.Modifiers == ModifierKeys.Shift))
            {
                FocusToSearchBox();
                e.Handled = true;
            }
        }

        private void EffectList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                IsOpen = false;
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Back || e.Key == Key.Escape || e.Key == Key.Left)
            {
                FocusToSearchBox();
                e.Handled = true;
                return;
            }
            // Selection is cleared before closing, so the popup closes with no effect chosen.
            if (e.Key == Key.Delete)
            {
                effectList.SelectedIndex = -1;
                IsOpen = false;
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// With SelectedIndex -1, or a container not yet generated, ContainerFromIndex returns null
        /// and focus stays put.
        /// </summary>
        private void FocusToCategoryList()
        {
            categoryList.ScrollIntoView(categoryList.SelectedValue);
            if (categoryList.ItemContainerGenerator.ContainerFromIndex(categoryList.SelectedIndex) is FrameworkElement element)
            {
                element.Focus();
            }
        }

        /// <summary>
        /// The first item is selected when none is, so focus has a target.
        /// </summary>
        private void FocusToEffectList()
        {
            if (effectList.SelectedIndex == -1)
            {
                effectList.SelectedIndex = 0;
            }
            effectList.ScrollIntoView(effectList.SelectedValue);
            if (effectList.ItemContainerGenerator.ContainerFromIndex(effectList.SelectedIndex) is FrameworkElement element)
            {
                element.Focus();
            }
        }

        private void FocusToSearchBox()
        {
            searchbox.Focus();
        }
    }
}

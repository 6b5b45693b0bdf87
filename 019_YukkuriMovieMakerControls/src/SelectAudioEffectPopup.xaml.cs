/*
 * Shows a popup for picking an audio effect from plugin factories and saved templates, narrowed by
 * a category list and a search keyword. RefreshEffectDescriptions rebuilds the items and the
 * category filters when the popup is constructed, each time it opens, and whenever a template item
 * reports deletion. FilteredEffects is recomputed on every read, so changes to the keyword, the
 * category or the item list raise PropertyChanged for it. Keyboard handlers move focus between the
 * search box, the category list and the effect list, and several keys or a click close the popup.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using Windows.Win32;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls;
/// <summary>
/// SelectAudioEffectPopup.xaml の相互作用ロジック
/// </summary>
public partial class SelectAudioEffectPopup : Popup, INotifyPropertyChanged
{
    /// <summary>
    /// Each keyword change raises PropertyChanged for FilteredEffects so the bound list queries it
    /// again.
    /// </summary>
    public static readonly DependencyProperty SearchKeywordProperty =
        DependencyProperty.Register(nameof(SearchKeyword), typeof(string), typeof(SelectAudioEffectPopup), new PropertyMetadata(null, (s, a) =>
        {
            (s as SelectAudioEffectPopup)?.PropertyChanged?.Invoke(s, new PropertyChangedEventArgs(nameof(FilteredEffects)));
        }));

    public string SearchKeyword
    {
        get => (string)GetValue(SearchKeywordProperty);
        set => SetValue(SearchKeywordProperty, value);
    }

    public static readonly DependencyProperty EffectFiltersProperty =
        DependencyProperty.Register(name: nameof(EffectFilters),
                                    propertyType: typeof(List<EffectFilter>),
                                    ownerType: typeof(SelectAudioEffectPopup),
                                    typeMetadata: new PropertyMetadata(null, null));

    public List<EffectFilter> EffectFilters
    {
        get => (List<EffectFilter>)GetValue(EffectFiltersProperty);
        set => SetValue(EffectFiltersProperty, value);
    }

    /// <summary>
    /// A category change first clears the keyword, then notifies FilteredEffects; if a keyword was
    /// set, clearing it raises a second notification through the keyword's own callback.
    /// </summary>
    public static readonly DependencyProperty SelectedEffectFilterProperty =
        DependencyProperty.Register(nameof(SelectedEffectFilter), typeof(EffectFilter), typeof(SelectAudioEffectPopup), new PropertyMetadata(null, (s, a) => {
            (s as SelectAudioEffectPopup)!.SearchKeyword = null!;
            (s as SelectAudioEffectPopup)?.PropertyChanged?.Invoke(s, new PropertyChangedEventArgs(nameof(FilteredEffects)));
}));

    public EffectFilter? SelectedEffectFilter
    {
        get => (EffectFilter)GetValue(SelectedEffectFilterProperty);
        set => SetValue(SelectedEffectFilterProperty, value);
    }

    public static readonly DependencyProperty EffectDescriptionsProperty =
        DependencyProperty.Register("EffectDescriptions", typeof(List<EffectSelectorItemBase<IAudioEffect>>), typeof(SelectAudioEffectPopup), new PropertyMetadata(null, null));

    public List<EffectSelectorItemBase<IAudioEffect>> EffectDescriptions
    {
        get => (List<EffectSelectorItemBase<IAudioEffect>>)GetValue(EffectDescriptionsProperty);
        set => SetValue(EffectDescriptionsProperty, value);
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// The first filter lets every item through for the All and Recent groups, or while a keyword
    /// is non-empty, so a search spans all categories. Otherwise an item must list the selected
    /// category. The second filter does a culture-aware substring match on Display or any keyword,
    /// ignoring case, kana type and width. A keyword of only spaces passes both filters, so every
    /// item is listed. In Recent, items sort by their position in RecentAudioEffects, and unlisted
    /// ones go last. Elsewhere favorites (0) come before others (1). OrderBy is stable, so ties
    /// keep the plugin-then-template order.
    /// </summary>
    public IEnumerable<EffectSelectorItemBase<IAudioEffect>> FilteredEffects => EffectDescriptions
        .Where(effect => SelectedEffectFilter?.Arg == Texts.EffectAllGroupName
            || SelectedEffectFilter?.Arg == Texts.RecentEffectGroupName
            || !string.IsNullOrEmpty(SearchKeyword)
            || effect.Categories.Contains(SelectedEffectFilter?.Arg))
        .Where(effect => string.IsNullOrWhiteSpace(SearchKeyword) is true
            || effect.Display is not null && CultureInfo.CurrentCulture.CompareInfo.IndexOf(effect.Display, SearchKeyword, CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth) >= 0
            || effect.Keywords.Any(keyword => keyword is not null && CultureInfo.CurrentCulture.CompareInfo.IndexOf(keyword, SearchKeyword, CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth) >= 0))
        .OrderBy(effect => SelectedEffectFilter?.Arg == Texts.RecentEffectGroupName
            ? Settings.EffectSettings.Default.RecentAudioEffects.IndexOf(effect.Id) is var index && index != -1
                ? index
                : int.MaxValue
            : effect.IsFavorite ? 0 : 1);

    public static readonly DependencyProperty SelectedEffectProperty =
        DependencyProperty.Register(nameof(SelectedEffect), typeof(EffectSelectorItemBase<IAudioEffect>), typeof(SelectAudioEffectPopup), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public EffectSelectorItemBase<IAudioEffect> SelectedEffect
    {
        get => (EffectSelectorItemBase<IAudioEffect>)GetValue(SelectedEffectProperty);
        set => SetValue(SelectedEffectProperty, value);
    }

    /// <summary>
    /// Built from the saved audio editor size setting.
    /// </summary>
    public ResizerViewModel ResizeViewModel { get; } = new(Settings.EffectEditorSettings.Default.AudioEditorSize);

    public SelectAudioEffectPopup()
    {
        // Called before InitializeComponent, so the lists and a selected filter already exist when
        // the XAML content is created.
        RefreshEffectDescriptions();
        InitializeComponent();
        // Refreshing on every open picks up factories and templates added since the last open.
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

    /// <summary>
    /// Old template items are unsubscribed first, so discarded items no longer trigger a refresh.
    /// </summary>
    private void RefreshEffectDescriptions()
    {
        if (EffectDescriptions is not null)
        {
            foreach(var add in EffectDescriptions.OfType<AudioEffectTemplateSelectorItem>())
            {
                add.Deleted -= Desc_Deleted;
            }
        }

        // Non-obsolete plugin effects are sorted by display text with CompareText. Template items
        // are appended afterwards in factory order and are not sorted.
        var plugin = EffectFactories.AudioEffectFactories
            .Where(x => !x.IsObsolete)
            .Select(x => new AudioEffectSelectorItem(x))
            .OrderBy(effect => effect.Display, new CompareText())
            ;
        var custom = EffectFactories.AudioEffectTemplateFactories
            .Select(x =>
            {
                var item = new AudioEffectTemplateSelectorItem(x);
                item.Deleted += Desc_Deleted;
                return item;
                });
        // The spread materializes both queries here, so each new template item is subscribed to
        // Deleted exactly once per refresh.
        EffectDescriptions = [.. plugin, .. custom];

        // The previous category is remembered by its Arg string, because the filter objects are
        // about to be replaced.
        var currentFilter = SelectedEffectFilter?.Arg;
        // The category order is All, Recent, the template group, the plugin group, then the
        // remaining categories alphabetically, with the Etc group last. Distinct runs before All
        // and Recent are added.
        EffectFilters = EffectDescriptions.SelectMany(effect => effect.Categories)
            .Distinct()
            .Concat([Texts.EffectAllGroupName, Texts.RecentEffectGroupName])
            .OrderBy(x => x switch
            {
                _ when x == Texts.EffectAllGroupName => 0,
                _ when x == Texts.RecentEffectGroupName => 1,
                _ when x == Texts.EffectTemplateGroupName => 2,
                _ when x == Texts.PluginEffectCategoryName => 3,
                _ when x == Texts.EffectEtcGroupName => int.MaxValue,
                _ => 4,
            })
            .ThenBy(x => x)
            .Select(category => new EffectFilter(display: category, arg: category))
            .ToList();

        // A new EffectFilter instance always differs by reference from the old one, so this
        // assignment fires the callback and clears the search keyword on every refresh. First
        // cannot throw, because All and Recent are always present, and the fallback is All.
        SelectedEffectFilter = EffectFilters.FirstOrDefault(f => f.Arg == currentFilter) ?? EffectFilters.First();

        // Assigning EffectDescriptions does not notify FilteredEffects, so the notification is
        // raised explicitly here.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FilteredEffects)));
    }

    /// <summary>
    /// A mouse-up on the scroll area or on a button inside an item leaves the popup open. Any other
    /// mouse-up closes it with the current selection.
    /// </summary>
    private void ListBox_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (e.OriginalSource is ScrollViewer)
            return;
        if (e.OriginalSource is Button)
            return;

        IsOpen = false;
    }

    /// <summary>
    /// After the saved size is applied, Win32 SetFocus is given to the popup's own window handle so
    /// keyboard input reaches its content.
    /// </summary>
    private void This_Opened(object? sender, EventArgs e)
    {
        Settings.EffectEditorSettings.Default.AudioEditorSize.FixPopupSize(this);

        if (PresentationSource.FromVisual(Child) is HwndSource hwndSource)
        {
            PInvoke.SetFocus(new(hwndSource.Handle));
        }
    }

    /// <summary>
    /// Enter, or Right with the caret at the end of the text, moves to the effect list only when it
    /// has items. Otherwise the key stays with the text box.
    /// </summary>
    private void Searchbox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter || e.Key == Key.Right && searchbox.CaretIndex == searchbox.Text.Length)
        {
            if (effectList.Items.Count > 0)
            {
                FocusToEffectList();
                e.Handled = true;
            }
        }
        else if (e.Key == Key.Down)
        {
            FocusToCategoryList();
            e.Handled = true;

        }
        else if (e.Key == Key.Escape)
        {
            IsOpen = false;
            e.Handled = true;
        }
    }

    /// <summary>
    /// Up on the first category or Shift+Up returns to the search box, as do Back and Escape.
    /// </summary>
    private void CategoryList_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.Tab or Key.Enter or Key.Right)
        {
            FocusToEffectList();
            e.Handled = true;
        }
        else if (e.Key is Key.Back or Key.Escape
                      || (e.Key == Key.Up && categoryList.SelectedIndex == 0)
                      || (e.Key == Key.Up && Keyboard.Modifiers == ModifierKeys.Shift))
        {
            FocusToSearchBox();
            e.Handled = true;
        }
    }

    /// <summary>
    /// Enter closes with the selection kept. Delete clears the selection before closing, so no item
    /// is selected afterwards.
    /// </summary>
    private void EffectList_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            IsOpen = false;
            e.Handled = true;
        }
        else if (e.Key is Key.Back or Key.Escape or Key.Left)
        {
            FocusToSearchBox();
            e.Handled = true;
        }
        else if (e.Key == Key.Delete)
        {
            effectList.SelectedIndex = -1;
            IsOpen = false;
            e.Handled = true;
        }
    }

    /// <summary>
    /// ScrollIntoView comes before ContainerFromIndex because the container may not exist until its
    /// item is scrolled into view. If it still returns null, focus is not moved.
    /// </summary>
    private void FocusToCategoryList()
    {
        categoryList.ScrollIntoView(categoryList.SelectedValue);
        if (categoryList.ItemContainerGenerator.ContainerFromIndex(categoryList.SelectedIndex) is FrameworkElement item)
        {
            item.Focus();
        }
    }

    /// <summary>
    /// With nothing selected, the first item is selected, so focus lands on a concrete row.
    /// </summary>
    private void FocusToEffectList()
    {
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
    /// Display is the shown label and Arg is compared with category names. Both hold the same
    /// category string here. Equality is by reference only.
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
}

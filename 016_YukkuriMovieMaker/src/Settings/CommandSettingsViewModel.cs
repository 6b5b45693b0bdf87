/*
 * Drives the search box of the command key settings over the shared list in
 * SettingsBase<CommandSettings>.Default.KeyConfigs. Setting SearchWord reruns the search in place,
 * while SearchNext and SearchPrevious step forward or back through the matching configs and wrap
 * around at either end. Each search picks CurrentKeyConfig among the configs whose IsMatch accepts
 * the word and writes "position / count" to HitText. Both commands can run only while at least one
 * config matches.
 */
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Settings;

internal class CommandSettingsViewModel : Bindable
{
    private KeyConfig currentKeyConfig;
    public KeyConfig CurrentKeyConfig
    {
        get => currentKeyConfig;
        set => Set(ref currentKeyConfig, value);
    }
    private string searchWord = "";
    public string SearchWord
    {
        get => searchWord;
        set
        {
            Set(ref searchWord, value);
            // Runs after Set, so Search sees the new word; Stay keeps the current selection if it
            // still matches.
            Search(SearchDirection.Stay);
        }
    }

    private string hitText = "";
    public ICommand SearchNext { get; }
    public ICommand SearchPrevious { get; }
    public string HitText { get => hitText; private set => Set(ref hitText, value); }

    public CommandSettingsViewModel()
    {
        var keyConfigs = SettingsBase<CommandSettings>.Default.KeyConfigs;
        SearchNext = new ActionCommand(
            _ => IsHitAnyKeyConfig(),
            _ => Search(SearchDirection.Next)
            );
        SearchPrevious = new ActionCommand(
            _ => IsHitAnyKeyConfig(),
            _ => Search(SearchDirection.Previous)
            );
    }

    /// <summary>
    /// Serves as CanExecute for both commands, so they stay disabled while nothing matches.
    /// </summary>
    private bool IsHitAnyKeyConfig() => SettingsBase<CommandSettings>.Default.KeyConfigs.Any(x => x.IsMatch(searchWord));
    private void Search(SearchDirection mode)
    {
        // An empty word reports "0 / 0" and leaves CurrentKeyConfig as it was.
        if (string.IsNullOrEmpty(SearchWord))
        {
            HitText = "0 / 0";
            return;
        }

        // This is -1 when nothing is selected or the selection is not in the list, so Next then
        // starts at the first hit.
        var index = SettingsBase<CommandSettings>.Default.KeyConfigs.IndexOf(CurrentKeyConfig);
        var hits = SettingsBase<CommandSettings>.Default.KeyConfigs
            .Select((config, i) => (Config: config, Index: i))
            .Where(x => x.Config.IsMatch(searchWord))
            .ToList();
        if (mode == SearchDirection.Stay)
        {
            // With no hits, FirstOrDefault returns a default tuple whose Config is null, so the
            // selection is cleared.
            CurrentKeyConfig = hits.FirstOrDefault(x => x.Config == CurrentKeyConfig).Config ?? hits.FirstOrDefault().Config;
        }
        else if (mode == SearchDirection.Next)
        {
            // 最初に一致した要素を探す
            CurrentKeyConfig =
                hits.FirstOrDefault(x => x.Index > index).Config
                ?? hits.FirstOrDefault().Config;
        }
        else
        {
            // 最後に一致した要素を探す
            CurrentKeyConfig =
                hits.LastOrDefault(x => x.Index < index).Config
                ?? hits.LastOrDefault().Config;
        }
        // Example: hits at list indices 2, 5 and 9 with index 5 selected; Next picks 9 and shows
        // "3 / 3", Next again finds none above 9, wraps to 2 and shows "1 / 3". With no hits
        // IndexOf gives -1, so the text is "0 / 0".
        var currentHit = hits.IndexOf(hits.FirstOrDefault(x => x.Config == CurrentKeyConfig));
        HitText = $"{currentHit + 1} / {hits.Count}";
    }

    private enum SearchDirection
    {
        Stay,
        Next,
        Previous,
    }
}

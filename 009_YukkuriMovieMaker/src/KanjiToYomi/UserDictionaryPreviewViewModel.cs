/*
 * Drives the dictionary preview. A change to the input text, the output format or any user
 * dictionary word set schedules a delayed conversion that records each stage in a ConversionTrace.
 * The result is published as before and after text, an error message and per-step view models.
 * Updates run only while IsActive is true; changes made while inactive only mark the preview
 * dirty, and it refreshes when reactivated. Each new schedule cancels the pending run.
 */
using System.ComponentModel;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.KanjiToYomi;

class UserDictionaryPreviewViewModel : Bindable
{
    /// <summary>
    /// The last entry has no format; selecting it runs only the asterisk dictionary instead of a
    /// full conversion.
    /// </summary>
    public FormatItem[] Formats { get; } =
    [
        new(Texts.DictionaryPreviewFormatYukkuri, SupportedTextFormat.Yukkuri),
        new(Texts.DictionaryPreviewFormatYukkuriLite, SupportedTextFormat.YukkuriLite),
        new(Texts.DictionaryPreviewFormatEnglish, SupportedTextFormat.English),
        new(Texts.DictionaryPreviewFormatText, SupportedTextFormat.Text),
        new(Texts.DictionaryPreviewSubtitleLabel, null),
    ];

    private FormatItem selectedFormat;
    public FormatItem SelectedFormat
    {
        get => selectedFormat;
        set
        {
            if (Set(ref selectedFormat, value))
            {
                OnPropertyChanged(nameof(IsPronounceDictionaryNotApplied));
                SchedulePreviewUpdate();
            }
        }
    }

    private string inputText = string.Empty;
    public string InputText
    {
        get => inputText;
        set
        {
            if (Set(ref inputText, value))
            {
                SchedulePreviewUpdate();
            }
        }
    }

    private bool isActive;
    public bool IsActive
    {
        get => isActive;
        set
        {
            // Only a switch to active while changes are pending schedules an update; becoming
            // inactive schedules nothing.
            if (Set(ref isActive, value) && value && isDirty)
            {
                SchedulePreviewUpdate();
            }
        }
    }

    private string beforeText = string.Empty;
    public string BeforeText
    {
        get => beforeText;
        private set => Set(ref beforeText, value);
    }

    private string afterText = string.Empty;
    public string AfterText
    {
        get => afterText;
        private set => Set(ref afterText, value);
    }

    private string errorText = string.Empty;
    public string ErrorText
    {
        get => errorText;
        private set
        {
            if (Set(ref errorText, value))
            {
                OnPropertyChanged(nameof(HasError));
            }
        }
    }

    public bool HasError => !string.IsNullOrEmpty(ErrorText);

    public string Title { get; } = Texts.DictionaryPreviewTabHeader;

    private IReadOnlyList<UserDictionaryPreviewStepViewModel> steps = [];
    public IReadOnlyList<UserDictionaryPreviewStepViewModel> Steps
    {
        get => steps;
        private set => Set(ref steps, value);
    }

    /// <summary>
    /// True only for the plain Text format; the entry with a null format gives false.
    /// </summary>
    public bool IsPronounceDictionaryNotApplied =>
        SelectedFormat.Format is SupportedTextFormat.Text;

    public ActionCommand JumpToWordSetCommand { get; }

    public event Action<ConversionStageType, WordSet>? JumpToWordSetRequested;

    private CancellationTokenSource? cts;
    private readonly List<WordSet> subscribedWordSets = [];
    /// <summary>
    /// Starts true so the first activation always builds a preview.
    /// </summary>
    private bool isDirty = true;

    public UserDictionaryPreviewViewModel()
    {
        // Set to the first entry so SelectedFormat is never null.
        selectedFormat = Formats[0];

        // Enabled only for steps that carry a WordSet; it raises JumpToWordSetRequested with that
        // step's stage and rule.
        JumpToWordSetCommand = new ActionCommand(
            p => p is UserDictionaryPreviewStepViewModel { WordSet: not null },
            p =>
            {
                if (p is UserDictionaryPreviewStepViewModel { WordSet: { } ws } m)
                {
                    JumpToWordSetRequested?.Invoke(m.Stage, ws);
                }
            });

        // A weak handler, so the shared dictionary settings do not keep this view model alive.
        WeakEventManager<UserDictionary, PropertyChangedEventArgs>.AddHandler(
            SettingsBase<UserDictionary>.Default, nameof(PropertyChanged), OnUserDictionaryPropertyChanged);

        SubscribeWordSets();
    }

    private void OnUserDictionaryPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Replacing one of the three set lists brings in different WordSet objects, so the per-set
        // subscriptions are rebuilt before the preview is rescheduled.
        if (e.PropertyName is nameof(UserDictionary.WordSets)
            or nameof(UserDictionary.PronouncingSets)
            or nameof(UserDictionary.AsteriskWordSets))
        {
            SubscribeWordSets();
            SchedulePreviewUpdate();
        }
    }

    private void SubscribeWordSets()
    {
        // Old handlers are removed first, so no set gets a second handler and sets that were
        // dropped stop triggering updates.
        foreach (var ws in subscribedWordSets)
        {
            PropertyChangedEventManager.RemoveHandler(ws, OnWordSetPropertyChanged, string.Empty);
        }
        subscribedWordSets.Clear();

        var settings = SettingsBase<UserDictionary>.Default;
        // Null entries in any of the three lists are skipped.
        foreach (var ws in settings.AsteriskWordSets.Concat(settings.WordSets).Concat(settings.PronouncingSets))
        {
            if (ws is not null)
            {
                PropertyChangedEventManager.AddHandler(ws, OnWordSetPropertyChanged, string.Empty);
                subscribedWordSets.Add(ws);
            }
        }
    }

    private void OnWordSetPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        SchedulePreviewUpdate();
    }

    private void SchedulePreviewUpdate()
    {
        isDirty = true;
        if (!IsActive)
        {
            return;
        }
        // Cancelling the previous token makes its pending delay or conversion end in
        // OperationCanceledException, which is swallowed below.
        cts?.Cancel();
        var cancellationTokenSource = cts = new CancellationTokenSource();
        _ = UpdatePreviewAsync(cancellationTokenSource.Token);
    }

    private async Task UpdatePreviewAsync(CancellationToken token)
    {
        try
        {
            // The 300 ms wait merges rapid edits. For example, five keystrokes within that window
            // cancel four runs, and only the last one converts.
            await Task.Delay(300, token);
            // Cleared only once the delay completes, so a run cancelled during the wait leaves the
            // preview marked dirty.
            isDirty = false;

            var text = InputText ?? string.Empty;
            var voiceFormat = SelectedFormat.Format;

            // Empty input clears every output without running a conversion.
            if (string.IsNullOrEmpty(text))
            {
                BeforeText = string.Empty;
                AfterText = string.Empty;
                ErrorText = string.Empty;
                Steps = [];
                return;
            }

            var trace = new ConversionTrace();
            string after;
            if (voiceFormat is { } fmt)
            {
                // The conversion runs on the thread pool with the same token, so it can stop early
                // when a newer change arrives.
                after = await Task.Run(() => KanjiToYomi.Current.ConvertAsync(fmt, text, trace, token), token);
            }
            else
            {
                // With no format, only the asterisk dictionary is applied, and it is traced as
                // that stage.
                after = await Task.Run(() => ConversionTrace.ApplyDictionary(
                    text,
                    SettingsBase<UserDictionary>.Default.AsteriskWordSets,
                    ConversionStageType.AsteriskDictionary,
                    trace,
                    token), token);
            }
            // Checked again after the await so that a run cancelled during conversion does not
            // overwrite newer results.
            token.ThrowIfCancellationRequested();

            BeforeText = text;
            AfterText = after;
            ErrorText = string.Empty;
            Steps = trace.Steps.Select(x => new UserDictionaryPreviewStepViewModel(x)).ToArray();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            // Other failures are logged and their message is shown through ErrorText. The previous
            // before and after texts and steps are left in place.
            Log.Default.Write("failed to update dictionary preview", ex);
            ErrorText = ex.Message;
        }
    }

    /// <summary>
    /// A null Format marks the entry that applies only the asterisk dictionary.
    /// </summary>
    public record FormatItem(string Label, SupportedTextFormat? Format);
}

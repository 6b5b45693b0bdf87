/*
 * Backs a feedback window that is opened either for an exception or for plain user feedback, with
 * both constructors running the same reactive wiring. The user's text and email are merged with
 * environment data, the message and the stack trace into a draft that can be copied to the
 * clipboard or posted as a form. Suggestions are downloaded in the background and re-ranked
 * against the user's text whenever either changes. Subscriptions added to the disposer, including
 * the settings-synchronized Email, are released only when Dispose is called.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.ViewModels;

public partial class FeedbackViewModel : Bindable, IDisposable
{
    public string Title { get; }
    public string OneLineTitle { get; }
    public string Message { get; }
    public string Environment { get; }
    public string StackTrace { get; }
    public string UserMessagePlaceholder { get; }
    public IReactiveProperty<string> UserMessage { get; } = new ReactivePropertySlim<string>();
    public IReadOnlyReactiveProperty<string> Draft { get; }
    public IReactiveProperty<string> Email { get; }
    public WindowCloseControlViewModel WindowCloseControlViewModel { get; } = new();
    public AsyncReactiveCommand SubmitCommand { get; } = new();
    public IReactiveProperty<string> ErrorMessage { get; } = new ReactivePropertySlim<string>();
    public ICommand CloseCommand { get; }
    public IReadOnlyReactiveProperty<IEnumerable<Suggestion>> Suggestions { get; }

    private ReactiveProperty<Suggestion[]> SuggestionSource { get; } = new ReactiveProperty<Suggestion[]>(Array.Empty<Suggestion>());
    public ICommand CopyDetailsCommand { get; }
    public ReactiveProperty<string> CopyButtonMessage { get; } = new ReactiveProperty<string>(Texts.CopyDetailsToClipboard);
    public bool HasException { get; }
    public MessageBoxViewModel MessageBoxViewModel { get; } = new MessageBoxViewModel();
    public IReadOnlyReactiveProperty<bool> ShowSendButton { get; }

    private readonly CompositeDisposable disposer = new();

    private FeedbackViewModel(string title, string message, string userMessagePlaceholder, Exception? exception)
    {
        Title = title;
        // GetExceptionMessage prefixes a CRLF, so for an exception this title starts with a line
        // break, followed by the message, " / " and the file:line match (empty when nothing
        // matches).
        OneLineTitle = exception is null ? "フィードバック" : GetExceptionMessage(exception) + " / " + GetExceptionFileAndLine(exception);
        // For the exception constructor a null message concatenates as empty, so Message is then
        // just the CRLF-prefixed exception text.
        Message = message + GetExceptionMessage(exception);
        UserMessagePlaceholder = userMessagePlaceholder;
        StackTrace = exception is null ? string.Empty : Log.GetAnonymousExceptionString(exception);
        HasException = exception is not null;
        Environment = Log.GetEnvironment();

        // The send button is hidden only when developer mode is on, the send-error-log option is
        // off and the user text is empty. For example (true, false, "") gives false, and typing
        // one character makes it true.
        ShowSendButton = SettingsBase<DeveloperModeSettings>.Default.ObserveProperty(x => x.IsDeveloperModeEnabled, true)
            .CombineLatest(SettingsBase<DeveloperModeSettings>.Default.ObserveProperty(x => x.IsSendErrorLogButtonEnabled, true), UserMessage,
            (isDevMode, isSendErrorLogButtonEnabled, d) => !isDevMode || isSendErrorLogButtonEnabled || !string.IsNullOrEmpty(d)).ToReadOnlyReactivePropertySlim();

        if (exception is not null)
        {
            // Only the exception path writes to the log, once per window.
            Log.Default.Write(message, exception);
        }

        // Two-way synchronized with the settings property, so an edited address is written back to
        // settings and reused by later windows.
        Email = SettingsBase<YMMSettings>.Default.ToReactivePropertyAsSynchronized(x => x.FeedbackMailAddress).AddTo(disposer);
        // Rebuilt on every change of the user text or email, with sections separated by "---"
        // lines and CRLF endings. Empty user text and an empty Message drop their sections, and
        // the stack trace section appears only with an exception.
        Draft = Observable.CombineLatest(UserMessage, Email, (userMessage, email) =>
        {
            string r = "";
            r += Texts.FeedbackAddressLabel + email + "\r\n";
            if (!string.IsNullOrEmpty(userMessage))
            {
                r += "---\r\n" + userMessage + "\r\n";
            }
            r += "---\r\n" + Environment + "\r\n";
            if (!string.IsNullOrEmpty(Message))
            {
                r += "---\r\n" + Message + "\r\n";
            }
            if (exception is not null)
            {
                r += "---\r\n" + StackTrace + "\r\n";
            }
            // This side effect sets or clears ErrorMessage on every recompute, so it also replaces
            // a previous submit failure. The warning appears only when the email is blank and the
            // text matches QuestionRegex.
            ErrorMessage.Value = string.IsNullOrWhiteSpace(email) && !string.IsNullOrEmpty(userMessage) && QuestionRegex().IsMatch(userMessage)
            ? Texts.QuestionWarningMessage
            : null;
            return r;
        }).ToReadOnlyReactivePropertySlim().AddTo(disposer);

        // With no exception and no text, the window closes without posting. Otherwise a failed
        // post leaves the window open and shows the exception message, while success shows a
        // confirmation and then closes.
        SubmitCommand.Subscribe(async () =>
        {
            // 何も送信しないが、ボタンを押したら終了する
            if (exception is null && string.IsNullOrEmpty(UserMessage.Value))
            {
                WindowCloseControlViewModel.TryClose();
                return;
            }
            try
            {
                ErrorMessage.Value = null;
                await Submit();
                MessageBoxViewModel.Show(Texts.SubmittedMessage);
                WindowCloseControlViewModel.TryClose();
            }
            catch (Exception ex)
            {
                ErrorMessage.Value = Texts.SubmitFailedMessage + "\r\n" + ex.Message;
            }
        }).AddTo(disposer);
        CloseCommand = new ActionCommand(_ => true, _ => WindowCloseControlViewModel.TryClose());

        // Each suggestion is scored by how many of its keywords occur as case-sensitive substrings
        // of the user text, and a null text scores 0. Zero scores are dropped, and the stable
        // descending sort keeps source order for ties. For example, A with 2 hits and B with 1
        // gives A, B. With no hits, a single fixed fallback suggestion is shown.
        Suggestions = UserMessage.CombineLatest(SuggestionSource, (e, suggestionSource) => new
        {
            e,
            suggestionSource
        })
            .Select(x => x.suggestionSource
            .Select(s => (s, Count: s.Keywords.Where(k => x.e?.Contains(k) ?? false).Count()))
            .Where(a => a.Count > 0)
            .OrderByDescending(b => b.Count)
            .Select(c => c.s)
            .DefaultIfEmpty(new()
            {
                Title = "現在使用中のYMM4のバージョンを変更する",
                Slug = "/ymm4/%E9%81%8E%E5%8E%BB%E3%81%AE%E3%83%90%E3%83%BC%E3%82%B8%E3%83%A7%E3%83%B3/",
            }))
            .ToReactiveProperty()
            .AddTo(disposer);
        // The button label shows the copied text for one second. The finally block restores it
        // after both success and failure.
        CopyDetailsCommand = new ActionCommand(_ => true, async _ =>
        {
            try
            {
                Clipboard.SetText(Draft.Value);
                CopyButtonMessage.Value = Texts.Copied;
                await Task.Delay(1000);
            }
            catch (Exception ex)
            {
                MessageBoxViewModel.Show(Texts.FailedToCopy + "\r\n" + ex.Message, Texts.FailedToCopy, MessageBoxButton.OK, MessageBoxImage.None);
            }
            finally
            {
                CopyButtonMessage.Value = Texts.CopyDetailsToClipboard;
            }
        });

        // Not awaited. Until it finishes, the source is empty and Suggestions holds only the
        // fallback entry.
        LoadSuggestionSource();
    }

    public FeedbackViewModel(Exception exception, string? message) : this(Texts.ExceptionWindowTitle, message!, Texts.ExceptionWindowPlaceHolder, exception)
    {
    }

    public FeedbackViewModel() : this(Texts.FeedbackWindowTitle, Texts.FeedbackWindowTitle, Texts.FeedBbackWindowPlaceHolder, null)
    {
    }

    /// <summary>
    /// Any HTTP, read or JSON failure is logged and leaves SuggestionSource unchanged.
    /// </summary>
    private async Task LoadSuggestionSource()
    {
        try
        {
            var res = await HttpClientFactory.Client.GetAsync("https://support.example/keywords.json").ConfigureAwait(false);
            var s = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
            var v = JsonConvert.DeserializeObject<Suggestion[]>(s);
            SuggestionSource.Value = v!;
        }
        catch (Exception ex)
        {
            Log.Default.Write("Failed to load suggestion source", ex);
        }
    }

    /// <summary>
    /// Deserialized from the JSON fields title, keywords and slug. Uri appends Slug to a fixed base
    /// address.
    /// </summary>
    public class Suggestion
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "keywords")]
        public string[] Keywords { get; set; }

        [JsonProperty(PropertyName = "slug")]
        public string Slug { get; set; }

        public string Uri => "https://support.example" + Slug;
    }

    /// <summary>
    /// Posts the report as URL-encoded form fields. A non-success status throws from
    /// EnsureSuccessStatusCode, and SubmitCommand catches that exception and displays it.
    /// </summary>
    private async Task Submit()
    {
        var client = HttpClientFactory.Client;
        var email = Email.Value;
        var message = UserMessage.Value ?? string.Empty;
        if (HasException)
        {
            // Finds the last non-blank trimmed line of the trace, which is also where the copied
            // draft ends.
            var lastLine = StackTrace.Split('\r', '\n')
                .Select(x => x.Trim())
                .LastOrDefault(x => !string.IsNullOrWhiteSpace(x));
            // Singleline lets ".*" span lines, so a pasted copy of the draft, from the address
            // label through the last trace line, is removed from the user text and the trace is
            // not sent twice.
            var pattern = Regex.Escape(Texts.FeedbackAddressLabel) + ".*" + Regex.Escape(lastLine!);
            message = Regex.Replace(message, pattern, "", RegexOptions.Singleline);
            if (string.IsNullOrWhiteSpace(message))
            {
                message = string.Empty;
            }
        }
        var parameters = new Dictionary<string, string>
        {
            { "v", SettingsBase<YMMSettings>.Default.VersionLabel },
            { "title", OneLineTitle },
            { "msg", message },
            { "trace",StackTrace},
            { "env", Environment },
        };
        // The mail field is sent only when an address is given.
        if (!string.IsNullOrWhiteSpace(email))
        {
            parameters.Add("mail", email);
        }
        var data = new FormUrlEncodedContent(parameters);
        using var res = await client.PostAsync("https://support.example/Install/YukkuriMovieMaker_v4/debug.php", data).ConfigureAwait(false);
        res.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Returns the message with a leading CRLF, or empty for null. An AggregateException with
    /// exactly one inner exception reports that inner message instead.
    /// </summary>
    private static string GetExceptionMessage(Exception? ex)
    {
        if (ex is not null)
        {
            if (ex is AggregateException { InnerExceptions.Count: 1 } ae)
            {
                return "\r\n" + ae.InnerException!.Message;
            }
            return "\r\n" + ex.Message;
        }
        return string.Empty;
    }

    private static string GetExceptionFileAndLine(Exception ex)
    {
        return StackTraceFileNameRegex().Match(ex.StackTrace ?? ex.ToString())?.Value ?? string.Empty;
    }

    public void Dispose()
    {
        disposer.Dispose();
    }
    /// <summary>
    /// Matches English or Japanese line labels so that localized stack traces are also handled.
    /// </summary>
    [GeneratedRegex("[a-zA-Z0-9]+(\\.xaml)?\\.cs:(line|行) \\d+")]
    private static partial Regex StackTraceFileNameRegex();
    [GeneratedRegex("(ですか|？|\\?|どうして|どうしたら|教えて|おしえて|助けて|たすけて|何故|なぜ)")]
    private static partial Regex QuestionRegex();
}

namespace YukkuriMovieMaker.Plugin.TextCompletion;

/// <summary>
/// A plug-in that rewrites or completes text following a system prompt.
/// </summary>
public interface ITextCompletionPlugin : IPlugin
{
    object? SettingsView { get; }

    Task<string> ProcessAsync(string systemPrompt, string text);
}

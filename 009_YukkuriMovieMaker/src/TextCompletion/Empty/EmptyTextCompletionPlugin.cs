/*
 * Text completion that does no processing: it has no settings view, ignores the system prompt and
 * completes at once with the input text unchanged.
 */
using System.Windows.Controls;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.TextCompletion;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.TextCompletion.Empty
{
    internal class EmptyTextCompletionPlugin(): ITextCompletionPlugin
    {
        public object? SettingsView => null;

        public string Name => Texts.EmptyTextCompletionPluginName;

        public Task<string> ProcessAsync(string systemPrompt, string text)
        {
            return Task.FromResult(text);
        }
    }
}

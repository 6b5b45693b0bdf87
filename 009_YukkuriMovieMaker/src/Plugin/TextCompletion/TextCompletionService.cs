/*
 * Routes text-completion requests to the plug-in chosen in settings. The plug-in list is copied
 * once from the loader, and each entry is wrapped with its name and an Id taken from its type's
 * full name. The Id stored in settings selects the current plug-in, and an unmatched Id falls back
 * to the first one loaded. ProcessAsync finds that plug-in again by Id and passes the frame only
 * to plug-ins that take one. GenerateLineAsync builds its prompt from recent dialogue lines.
 */
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.TextCompletion
{
    class TextCompletionPluginInfo(ITextCompletionPlugin plugin)
    {
        ITextCompletionPlugin textCompletionPlugin = plugin;
        public string Name { get; } = plugin.Name;
        /// <summary>
        /// The Id is the runtime type's full name, so two loaded plug-ins of the same type share an
        /// Id, and lookups then return the first of them.
        /// </summary>
        public string Id { get; } = plugin.GetType().FullName!;

        public bool IsEmpty => textCompletionPlugin is YukkuriMovieMaker.TextCompletion.Empty.EmptyTextCompletionPlugin;
    }

    static class TextCompletionService
    {
        /// <summary>
        /// ToList copies the loader's plug-ins once, when the class is first used, so later changes
        /// to that collection do not show up here.
        /// </summary>
        static readonly List<ITextCompletionPlugin> _plugins = PluginLoader.TextCompletionPlugins.ToList();
        public static IReadOnlyList<TextCompletionPluginInfo> Plugins { get; } = _plugins.Select(x => new TextCompletionPluginInfo(x)).ToList();

        public static TextCompletionPluginInfo? CurrentPlugin
        {
            get
            {
                var id = TextCompletionServiceSettings.Default.CurrentPlugin;
                
                // A stale or empty stored Id falls back to the first plug-in without rewriting the
                // setting; null comes back only when no plug-ins are loaded.
                var info = Plugins.FirstOrDefault(x => x.Id == id);
                
                if (info is null)
                {
                    if (Plugins.Count > 0)
                    {
                        info = Plugins[0];
                    }
                    else
                    {
                        return null;
                    }
                }

                return info;
            }
            set
            {
                // Only the Id is stored, so reading the property back resolves the choice through
                // the lookup above.
                TextCompletionServiceSettings.Default.CurrentPlugin = value.Id;
            }
        }

        public static ITextCompletionPlugin? GetPlugin(TextCompletionPluginInfo info)
        {
            return _plugins.FirstOrDefault(x => x.GetType().FullName == info.Id);
        }

        public static async Task<string> ProcessAsync(string systemPrompt, string text, System.Drawing.Bitmap? frame)
        {
            var plugin = _plugins.FirstOrDefault(x => x.GetType().FullName == CurrentPlugin!.Id);
            // When no plug-in matches, the input text comes back unchanged.
            if (plugin is null)
            {
                return text;
            }
            else if (plugin is ITextCompletionPlugin2 plugin2)
            {
                return await plugin2.ProcessAsync(systemPrompt, text, frame);
            }
            else
            {
                return await plugin.ProcessAsync(systemPrompt, text);
            }
        }

        /// <summary>
        /// Asks the current plug-in for the line that follows the given ones: the last LineLimit of
        /// them ("speaker: line", or the line alone) after the completion prompt (the image prompt
        /// when a frame goes with them); the user's additional prompt follows the system prompt.
        /// </summary>
        public static async Task<string> GenerateLineAsync(IEnumerable<(string Character, string Serif)> lines, System.Drawing.Bitmap? frame)
        {
            var settings = TextCompletionServiceSettings.Default;
            var systemPrompt = string.IsNullOrWhiteSpace(settings.AdditionalPrompt)
                ? Texts.OpenAIChatTextCompletionServiceSystemPrompt
                : Texts.OpenAIChatTextCompletionServiceSystemPrompt + "\n" + settings.AdditionalPrompt;
            // Math.Max makes a negative LineLimit act as 0, so then only the prompt line is sent.
            // For example, LineLimit 2 with ("A","hi"), ("","ok"), ("B","yo") keeps "ok" and "B:
            // yo".
            var history = lines.TakeLast(Math.Max(0, settings.LineLimit)).Select(x => string.IsNullOrEmpty(x.Character) ? x.Serif : $"{x.Character}: {x.Serif}");
            // The chosen prompt becomes the first line, followed by the history lines, joined by
            // newlines.
            var text = string.Join("\n", history.Prepend(frame is null ? Texts.AITextCompletionPrompt : Texts.AITextCompletionImagePrompt));
            // The reply is trimmed, including the unchanged text returned when no plug-in matched.
            return (await ProcessAsync(systemPrompt, text, frame)).Trim();
        }
    }
}

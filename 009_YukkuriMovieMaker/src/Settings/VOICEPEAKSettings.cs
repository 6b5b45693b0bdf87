/*
 * Keeps the chosen VOICEPEAK executable and a cached list of its narrators with their emotions.
 * GetActiveExePath picks whichever executable exists, and UpdateNarratorsAsync uses it to ask the
 * program for narrators, then for each narrator's emotions, and replaces Narrators in one
 * assignment.
 */
using System.Collections.Immutable;
using System.IO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// VOICEPEAKの実行ファイルと、そこから読み出したナレーター・感情の一覧
    /// </summary>
    internal class VOICEPEAKSettings : SettingsBase<VOICEPEAKSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "VOICEPEAK";
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        /// <summary>
        /// Fallback location under the Program Files folder as reported for the running process.
        /// </summary>
        static readonly string defaultExePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "VOICEPEAK", "voicepeak.exe");

        string exePath = string.Empty;
        /// <summary>空なら既定のインストール先を使う</summary>
        public string ExePath { get => exePath; set => Set(ref exePath, value); }

        ImmutableList<VOICEPEAKNarrator> narrators = [];
        public ImmutableList<VOICEPEAKNarrator> Narrators { get => narrators; set => Set(ref narrators, value); }

        public override void Initialize()
        {
        }

        /// <summary>
        /// 指定の実行ファイル、なければ既定のインストール先のうち、存在するもの。どちらもなければnull。
        /// </summary>
        public string? GetActiveExePath()
        {
            // A set path is used only if the file is there; a missing one falls through to the
            // default location rather than failing.
            if (!string.IsNullOrEmpty(ExePath) && File.Exists(ExePath))
                return ExePath;
            return File.Exists(defaultExePath) ? defaultExePath : null;
        }

        /// <summary>
        /// VOICEPEAKにナレーターとその感情を問い合わせて一覧を読み直す
        /// </summary>
        public async Task UpdateNarratorsAsync()
        {
            var path = GetActiveExePath();
            if (path is null)
            {
                // With no executable the list is emptied, so narrators read earlier do not stay
                // on.
                Narrators = [];
                return;
            }
            var api = new VOICEPEAKAPI(path);
            var list = new List<VOICEPEAKNarrator>();
            // Blank names and blank emotions are dropped; the queries are awaited one after
            // another, with one ListEmotion call per narrator.
            foreach (var name in (await api.ListNarrator()).Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                var emotions = (await api.ListEmotion(name)).Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
                list.Add(new VOICEPEAKNarrator(name, emotions));
            }
            // Narrators is assigned only at the end, so a query that throws leaves the previous
            // list untouched.
            Narrators = [.. list];
        }
    }
}

/*
 * Holds one VOICEVOX-compatible engine's settings and talks to it over HTTP through VOICEVOXAPI.
 * Every network method first calls EnsureServerAsync, which may start a local engine executable.
 * Characters and the engine manifest are built lazily from the saved speakers and manifest JSON,
 * or from the engine context's defaults. LoadCharactersAsync refreshes those caches and resets
 * both lazy values. Synthesis is a two-step path: CreateAudioQuery or CreateAudioQueryFromKana
 * produces a query, and CreateVoiceFileAsync applies the voice parameters to it and writes the
 * WAV.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.IO;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// VOICEVOX互換エンジン1つ分の設定(名前・URL・実行ファイル)と、HTTP APIを通した読み上げ。
    /// 話者一覧とエンジンマニフェストはJSONのまま保存し、次回起動時はそこから話者を作る。
    /// </summary>
    public class VOICEVOXEngine : Bindable
    {
        string name = string.Empty;
        public string Name { get => name; set => Set(ref name, value); }

        string url = string.Empty;
        /// <summary>末尾が"/"のエンジンURL(例: http://127.0.0.1:50021/)</summary>
        public string URL { get => url; set => Set(ref url, value); }

        string path = string.Empty;
        /// <summary>エンジンの実行ファイル。URLがこのPCを指していて応答がないときに起動する</summary>
        public string Path { get => path; set => Set(ref path, value); }

        bool isKanjiToYomiEnabled = false;
        /// <summary>YMMの読み変換(AquesTalk記法)を使い、エンジンへはカナで渡す</summary>
        public bool IsKanjiToYomiEnabled { get => isKanjiToYomiEnabled; set => Set(ref isKanjiToYomiEnabled, value); }

        IVOICEVOXEngineContext? engineContext;
        public IVOICEVOXEngineContext? EngineContext { get => engineContext; set => Set(ref engineContext, value); }

        string? speakersJsonCache;
        public string? SpeakersJsonCache { get => speakersJsonCache; set => Set(ref speakersJsonCache, value); }

        string? engineManifestJsonCache;
        public string? EngineManifestJsonCache { get => engineManifestJsonCache; set => Set(ref engineManifestJsonCache, value); }

        /// <summary>
        /// Null means not built yet. It is also reset to null by LoadCharactersAsync, so the next
        /// read of Characters builds it again from the current caches.
        /// </summary>
        IReadOnlyList<VOICEVOXCharacter>? characters;
        [JsonIgnore]
        public IReadOnlyList<VOICEVOXCharacter> Characters => characters ??= CreateCharacters();

        VOICEVOXEngineManifest? engineManifest;
        [JsonIgnore]
        public VOICEVOXEngineManifest? EngineManifest => engineManifest ??= CreateEngineManifest();

        public bool GetIsKanjiToYomiEnabled()
        {
            // Kana input is used only when the setting is on and the engine context does not list
            // Kana among its ignored features. With no context the ignore set is None, so the
            // setting alone decides.
            return IsKanjiToYomiEnabled && !(EngineContext?.IgnoreFeatures ?? VOICEVOXEngineFeature.None).HasFlag(VOICEVOXEngineFeature.Kana);
        }

        /// <summary>
        /// 話者一覧とマニフェストをエンジンから読み直してキャッシュする。
        /// </summary>
        public async Task LoadCharactersAsync()
        {
            await EnsureServerAsync();
            SpeakersJsonCache = await VOICEVOXAPI.SpeakersAsync(URL);
            var manifest = await VOICEVOXAPI.EngineManifestAsync(URL);
            // A null manifest is stored as "{}" rather than left empty. CreateEngineManifest then
            // parses an empty object instead of taking its uuid-only branch.
            EngineManifestJsonCache = manifest?.ToString(Formatting.None) ?? "{}";
            // Both lazy values are cleared before notifying. The Characters getter reads
            // EngineManifest for morphing support, so both must be rebuilt from the new caches.
            engineManifest = null;
            characters = null;
            OnPropertyChanged(nameof(EngineManifest));
            OnPropertyChanged(nameof(Characters));
        }

        public async Task<string> GetKanaAsync(string speaker, string text)
        {
            await EnsureServerAsync();
            // The speaker string is passed through unchanged. Unlike the synthesis methods, this
            // one does not initialize the speaker first.
            var json = await VOICEVOXAPI.AudioQueryJsonAsync(URL, text, speaker);
            return ParseAudioQueryJson(json).Kana;
        }

        public async Task<IVOICEVOXAudioQuery> CreateAudioQuery(string text, IVOICEVOXVoiceParameter param)
        {
            await EnsureServerAsync();
            // The style id is formatted with the invariant culture so its digits do not depend on
            // the user's locale.
            var speaker = param.StyleID.ToString(CultureInfo.InvariantCulture);
            await VOICEVOXAPI.InitializeSpeakerAsync(URL, speaker);
            return ParseAudioQueryJson(await VOICEVOXAPI.AudioQueryJsonAsync(URL, text, speaker));
        }

        /// <summary>
        /// カナ(AquesTalk記法)からアクセント句を作り、空文のaudio_queryに入れる。
        /// </summary>
        public async Task<IVOICEVOXAudioQuery> CreateAudioQueryFromKana(string kana, IVOICEVOXVoiceParameter param)
        {
            await EnsureServerAsync();
            var speaker = param.StyleID.ToString(CultureInfo.InvariantCulture);
            await VOICEVOXAPI.InitializeSpeakerAsync(URL, speaker);
            // A query for empty text gives a complete query object for this speaker. Its accent
            // phrases are then replaced with the ones the engine parses from the kana.
            var query = ParseAudioQueryJson(await VOICEVOXAPI.AudioQueryJsonAsync(URL, string.Empty, speaker));
            var phrases = await VOICEVOXAPI.AccentPhrasesAsync(URL, kana, speaker, true);
            query.AccentPhrases.Clear();
            foreach (var phrase in phrases)
                query.AccentPhrases.Add(phrase);
            query.Kana = kana;
            return query;
        }

        /// <summary>
        /// パラメーターをクエリに反映して合成し、filePathにWAVを書く。モーフィング先が選ばれていればモーフィング合成。
        /// </summary>
        public async Task CreateVoiceFileAsync(IVOICEVOXAudioQuery audioQuery, string filePath, IVOICEVOXVoiceParameter param)
        {
            await EnsureServerAsync();
            // The parameters are written into the caller's query object itself before synthesis.
            param.ApplyTo(audioQuery);
            var speaker = param.StyleID.ToString(CultureInfo.InvariantCulture);
            await VOICEVOXAPI.InitializeSpeakerAsync(URL, speaker);
            // A negative MorphingStyleID means no morph target, and the plain single-speaker
            // synthesis below is used.
            if (param is IVOICEVOXVoiceParameterMorphingSupported morphing && morphing.MorphingStyleID >= 0)
            {
                var target = morphing.MorphingStyleID.ToString(CultureInfo.InvariantCulture);
                await VOICEVOXAPI.InitializeSpeakerAsync(URL, target);
                // The rate is divided by 100 and formatted with the invariant culture, so the
                // engine always receives a dot as the decimal separator.
                var rate = (morphing.MorphingRate / 100).ToString(CultureInfo.InvariantCulture);
                await VOICEVOXAPI.SynthesisMorphingAsync(URL, speaker, target, rate, audioQuery, filePath);
            }
            else
            {
                await VOICEVOXAPI.SynthesisAsync(URL, speaker, audioQuery, filePath);
            }
        }

        private IVOICEVOXAudioQuery ParseAudioQueryJson(string json)
        {
            // The engine context's parser is preferred. The default parser is used when there is
            // no context or the context returns null.
            return EngineContext?.ParseAudioQueryJson(json) ?? VOICEVOXDefaultEngineContext.ParseAudioQueryJson(json);
        }

        /// <summary>
        /// URLがこのPCを指していて、そのポートで誰も待ち受けていなければ実行ファイルを起動し、応答するまで待つ。
        /// </summary>
        private async Task EnsureServerAsync()
        {
            // Nothing happens unless VOICEVOXAPI reports that a local server must be launched for
            // this URL.
            if (!VOICEVOXAPI.NeedLaunchLocalServer(URL))
                return;
            // The configured Path wins when the file exists. Otherwise the first of the context's
            // default executable paths that exists is used. If none exists, the method returns
            // quietly and the following API call meets no server.
            var exe = File.Exists(Path) ? Path : EngineContext?.DefaultExePaths.FirstOrDefault(File.Exists);
            if (exe is null)
                return;
            // The engine is started directly rather than through the shell, and without a console
            // window.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exe) { UseShellExecute = false, CreateNoWindow = true });
            // Polls every 500 ms, up to 120 times, which is about 60 seconds. It stops as soon as
            // the server answers. Reaching the limit throws nothing.
            for (int i = 0; i < 120 && VOICEVOXAPI.NeedLaunchLocalServer(URL); i++)
                await Task.Delay(500);
        }

        private IReadOnlyList<VOICEVOXCharacter> CreateCharacters()
        {
            // The cached speakers JSON is preferred over the context's default JSON. If neither is
            // present, the result is an empty list.
            var json = !string.IsNullOrEmpty(SpeakersJsonCache) ? SpeakersJsonCache : EngineContext?.DefaultCharactersJson;
            if (string.IsNullOrEmpty(json))
                return [];
            var infos = EngineContext?.DefaultSpeakerInfos ?? [];
            // Whether morphing is supported comes from the manifest, and is false when there is no
            // manifest. The same value is given to every character.
            var isMorphingSupported = EngineManifest?.SupportedFeatures.SynthesisMorphing ?? false;
            return JArray.Parse(json).Select(x => new VOICEVOXCharacter(x, infos, isMorphingSupported)).ToArray();
        }

        private VOICEVOXEngineManifest? CreateEngineManifest()
        {
            // Without cached manifest JSON, a manifest is created only when the context has a
            // uuid, and it carries a null JSON object. With no uuid the result is null.
            if (string.IsNullOrEmpty(EngineManifestJsonCache))
                return EngineContext?.Uuid is { } uuid ? new VOICEVOXEngineManifest(uuid, null!) : null;
            // With cached JSON, the uuid may still be null when there is no engine context.
            return new VOICEVOXEngineManifest(EngineContext?.Uuid!, JObject.Parse(EngineManifestJsonCache));
        }
    }
}

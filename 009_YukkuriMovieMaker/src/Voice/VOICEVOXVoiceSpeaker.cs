/*
 * Adapts one character of one VOICEVOX-style engine to the app's voice speaker interface. Its ID
 * joins the engine's manifest UUID and the speaker UUID with a colon, or is the bare speaker UUID
 * when the engine has no manifest UUID, and IsMatch maps saved API/ID pairs back to a speaker
 * using that scheme. Parameter creation and migration go through the engine's context, or the
 * default context, and then pin the style and morphing IDs to values this character actually has.
 * Kana conversion and synthesis look the engine up again by ID in the settings and run one at a
 * time under a static semaphore.
 */
using System.Collections.Immutable;
using System.Text.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Voice;

namespace YukkuriMovieMaker.Voice
{
    class VOICEVOXVoiceSpeaker : IVoiceSpeaker
    {
        /// <summary>
        /// Static with a single permit, so kana lookups and synthesis never overlap across all
        /// speaker instances and engines.
        /// </summary>
        private static readonly SemaphoreSlim locker = new(1);

        VOICEVOXEngine engine;
        VOICEVOXCharacter character;

        public VOICEVOXVoiceSpeaker(VOICEVOXEngine engine, VOICEVOXCharacter character)
        {
            this.engine = engine;
            this.character = character;
            // For manifest UUID "E" and speaker UUID "S" the ID is "E:S"; when the manifest UUID
            // is missing or empty, the ID is just "S".
            ID = string.IsNullOrEmpty(engine.EngineManifest?.Uuid) ? character.SpeakerUuid : engine.EngineManifest.Uuid + ":" + character.SpeakerUuid;
        }

        public string EngineName => engine.Name;
        public string SpeakerName => character.Name;

        public string API => "voicevox";
        public string ID { get; }
        public bool IsVoiceDataCachingRequired => false;

        /// <summary>
        /// Text is handed over in Yukkuri format when the engine converts kanji to readings itself,
        /// and as kana otherwise.
        /// </summary>
        public SupportedTextFormat Format => engine.GetIsKanjiToYomiEnabled() ? SupportedTextFormat.Yukkuri : SupportedTextFormat.Kana;

        public IVoiceLicense? License => engine.EngineContext?.CreateLicense(character);
        public IVoiceResource? Resource => engine.EngineContext?.DefaultResources;

        public string? SpeakerAuthor => engine.EngineContext?.GetSpeakerDetails(character.Name)?.Author;
        public string? SpeakerContentId => engine.EngineContext?.GetSpeakerDetails(character.Name)?.ContentId;

        public string? EngineAuthor => engine.EngineContext?.Author;
        public string? EngineContentId => engine.EngineContext?.ContentId;

        public IEnumerable<VOICEVOXStyle> Styles => character.Styles;
        /// <summary>
        /// Morphing candidates depend on the engine's whole character list, not only on this
        /// character.
        /// </summary>
        public IEnumerable<VOICEVOXStyle> MorphingStyles => character.GetMorphingStyles(engine.Characters);

        public async Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            // The engine is found again through the settings by ID instead of using the field; the
            // text comes back unchanged if no engine is found, conversion is off, or the parameter
            // is not a VOICEVOX one.
            var engine = VOICEVOXSettings.Default.FindEngine(ID);
            if (engine is not { } || !engine.GetIsKanjiToYomiEnabled() || voiceParameter is not IVOICEVOXVoiceParameter param)
            {
                return text;
            }

            // The finally block releases the permit even when the engine call throws, so later
            // callers are not left waiting.
            await locker.WaitAsync();
            try
            {
                return await engine.GetKanaAsync(param.StyleID.ToString(), text);
            }
            finally
            {
                locker.Release();
            }
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            var parameter = engine.EngineContext?.CreateVoiceParameter() ?? VOICEVOXDefaultEngineContext.CreateVoiceParameter();
            // Picks the style named "ノーマル" if present, otherwise the first style; a character with
            // no styles makes First throw.
            parameter.StyleID = character.Styles.FirstOrDefault(x => x.Name == "ノーマル")?.ID ?? character.Styles.First().ID;
            if (parameter is IVOICEVOXVoiceParameterMorphingSupported morphing)
            {
                // -1 means no morphing source is selected.
                morphing.MorphingStyleID = -1;
            }
            return parameter;
        }

        public bool IsMatch(string api, string id)
        {
            if (API != api)
            {
                return false;
            }

            // An ID prefixed with the dummy UUID keeps only its second colon-separated part and is
            // then matched as a bare ID.
            if (id.StartsWith(VOICEVOXAPI.DummyUuid + ":"))
            {
                id = id.Split(':')[1];
            }

            // An ID that is still qualified must equal this speaker's full ID exactly.
            if (id.Contains(':'))
            {
                return ID == id;
            }

            // A bare number that equals one of this character's style IDs matches, e.g. "3"
            // matches a character that has style ID 3.
            if (character.Styles.Any(s => s.ID.ToString() == id))
            {
                return true;
            }

            // A bare speaker UUID saved from an engine without a manifest UUID is accepted here
            // only if no other engine without a manifest UUID still offers that speaker.
            if (!string.IsNullOrEmpty(engine.EngineManifest?.Uuid))
            {
                // Example: with engine A (manifest UUID "A") and engine B (none), a bare "S"
                // matches A's speaker "A:S" only if B has no character whose speaker UUID is "S".
                if(!VOICEVOXSettings.Default.Engines.Except([engine]).Any(x=> string.IsNullOrEmpty(x.EngineManifest?.Uuid) && x.Characters.Any(a=>a.SpeakerUuid == id)))
                {
                    if (!ID.Contains(':'))
                    {
                        return id == ID;
                    }
                    else
                    {
                        return id == ID.Split(':')[1];
                    }
                }
                else
                {
                    return false;
                }
            }
            // When this engine has no manifest UUID, ID is already the bare speaker UUID, so a
            // direct comparison is enough.
            return id == ID;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // The context first supplies the right parameter type; the checks below then repair
            // style IDs that do not exist on this character.
            currentParameter = engine.EngineContext?.MigrateParameter(currentParameter) ?? VOICEVOXDefaultEngineContext.MigrateParameter(currentParameter);

            if (currentParameter is IVOICEVOXVoiceParameter vvparam)
            {
                //指定されたIDが存在しない場合はあまあま→ノーマル→最初のスタイルの順で試す
                if (!character.Styles.Select(x => x.ID).Any(x => x == vvparam.StyleID))
                {
                    vvparam.StyleID = character.Styles?.FirstOrDefault(x => x.Name == "あまあま")?.ID ?? character.Styles?.FirstOrDefault(x => x.Name == "ノーマル")?.ID ?? character.Styles?.First().ID ?? 0;
                }
            }

            if (currentParameter is IVOICEVOXVoiceParameterMorphingSupported morphing)
            {
                //モーフィング元スタイルが見つからない場合はなし
                if (!character.GetMorphingStyles(engine.Characters).Select(x => x.ID).Any(x => x == morphing.MorphingStyleID))
                {
                    morphing.MorphingStyleID = -1;
                }
            }
            return currentParameter;
        }

        public async Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            // A non-VOICEVOX parameter, or an engine not found by ID, returns the incoming
            // pronounce without writing any file, and that pronounce may be null.
            if (parameter is not IVOICEVOXVoiceParameter param)
            {
                return pronounce!;
            }

            var engine = VOICEVOXSettings.Default.FindEngine(ID);

            if (engine is null)
            {
                return pronounce!;
            }

            // 指定話者のUUIDを取得
            if (!Guid.TryParse(character.SpeakerUuid, out Guid speakerUuid))
            {
                // A speaker UUID that cannot be parsed is checked against the block list as
                // Guid.Empty.
                speakerUuid = Guid.Empty;
            }

            // 使用制限
            if (await BlockedSpeakerUuids.IsBlockedAsync(speakerUuid))
            {
                // A blocked speaker stops synthesis with an exception, and one specific speaker
                // gets its own formatted message.
                if (BlockedSpeakerUuids.IsAnneli(speakerUuid))
                {
                    throw new InvalidOperationException(string.Format(Texts.AnnielBlockedMessage, "https://info.example/2025-09-10/"));
                }

                throw new InvalidOperationException(Texts.SpeakerBlockedMessage);
            }

            // A missing pronounce, or one of another type, yields null here and a new audio query
            // is built; otherwise the stored query is reused unchanged and the text argument is
            // not used.
            var pron = pronounce as VOICEVOXVoicePronounce;

            await locker.WaitAsync();
            try
            {
                //読み替え仮名からaudio_queryを生成
                if (pron is null)
                {
                    // Sanitizing happens only when a new query is built from text.
                    text = SanitizeHatsuon(text);
                    if (engine.GetIsKanjiToYomiEnabled())
                    {
                        var query = await engine.CreateAudioQueryFromKana(text, param);
                        pron = new VOICEVOXVoicePronounce(query);
                    }
                    else
                    {
                        var query = await engine.CreateAudioQuery(text, param);
                        pron = new VOICEVOXVoicePronounce(query);
                    }
                }
                // File writing stays inside the semaphore as well, so building the query and
                // synthesizing it run as one uninterrupted step.
                await engine.CreateVoiceFileAsync(pron.AudioQuery, filePath, param);
            }
            finally
            {
                locker.Release();
            }

            // The returned pronounce holds the query that was used, whether new or reused.
            return pron;
        }

        /// <summary>
        /// Swaps the full-width apostrophe, slash and underscore for their ASCII forms, but only
        /// when kanji-to-reading conversion is on; otherwise the text passes through as is, and
        /// null input gives null. It checks the field engine, not the one looked up in
        /// CreateVoiceAsync.
        /// </summary>
        private string SanitizeHatsuon(string? koe)
        {
            if (engine?.GetIsKanjiToYomiEnabled() is true)
            {
                return koe?.Replace("’", "'")?.Replace("／", "/")?.Replace("＿", "_")!;
            }
            return koe!;
        }
    }
}

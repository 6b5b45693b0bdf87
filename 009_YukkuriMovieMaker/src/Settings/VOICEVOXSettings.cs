/*
 * Holds the list of VOICEVOX-compatible engines and finds the engine that owns a given speaker ID.
 * Initialize seeds the list with one entry per built-in engine kind whose default name is not yet
 * present, so running it again, or on a list that already holds loaded entries, adds only the
 * missing kinds.
 */
using System.Collections.ObjectModel;
using System.IO;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Voice;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// VOICEVOX互換エンジンの一覧
    /// </summary>
    public class VOICEVOXSettings : SettingsBase<VOICEVOXSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => Texts.VOICEVOXSettingsName;
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        public ObservableCollection<VOICEVOXEngine> Engines { get; } = new();

        /// <summary>
        /// 話者ID("エンジンUUID:話者UUID"または話者UUID)を持つ話者のいるエンジンを探す。
        /// </summary>
        public VOICEVOXEngine? FindEngine(string id)
        {
            // An engine with a manifest UUID matches IDs of the form "engineUuid:speakerUuid"; one
            // without a UUID matches the bare speaker UUID. The first engine with a match wins,
            // and null comes back when none matches.
            return Engines.FirstOrDefault(engine => engine.Characters.Any(character =>
                (string.IsNullOrEmpty(engine.EngineManifest?.Uuid) ? character.SpeakerUuid : engine.EngineManifest.Uuid + ":" + character.SpeakerUuid) == id));
        }

        /// <summary>
        /// 既知のエンジンのうちまだ一覧にないものを、既定の名前・URL・実行ファイルで足す。
        /// </summary>
        public override void Initialize()
        {
            IVOICEVOXEngineContext[] contexts =
            [
                new VOICEVOXEngineContext(),
                new AivisSpeechEngineContext(),
                new COEIROINKEngineContext(),
                new SHAREVOXEngineContext(),
                new LMROIDEngineContext(),
                new ITVOICEEngineContext(),
                new VOICEVOXNemoEngineContext(),
            ];
            foreach (var context in contexts)
            {
                // Entries are matched by name only, so a default engine whose name was changed
                // gets a fresh entry on the next Initialize.
                if (Engines.Any(x => x.Name == context.DefaultName))
                    continue;
                // Path is the first of the context's default executable locations that exists on
                // disk, or empty when none does.
                Engines.Add(new VOICEVOXEngine()
                {
                    Name = context.DefaultName,
                    URL = context.DefaultURL,
                    Path = context.DefaultExePaths.FirstOrDefault(File.Exists) ?? string.Empty,
                    EngineContext = context,
                });
            }
        }
    }
}

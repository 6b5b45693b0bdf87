/*
 * Persists the chosen kanji-to-reading core type, the MeCab base directory and a flag, and offers
 * its own settings view under the Voice category. The two dictionary paths are derived from the
 * base directory rather than stored.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.KanjiToYomi.Core
{
    /// <summary>
    /// The kanji-to-reading core and where its MeCab dictionaries are: one MeCab directory holding
    /// "ipadic" and "unidic" (see KanjiToYomiCoreSettingsView).
    /// </summary>
    public class KanjiToYomiCoreSettings : SettingsBase<KanjiToYomiCoreSettings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => Resources.Localization.Texts.KanjiToYomiIPADicExpanderHeader;
        public override bool HasSettingView => true;
        /// <summary>
        /// Each read creates a new view instance.
        /// </summary>
        public override object SettingView => new KanjiToYomiCoreSettingsView();

        /// <summary>
        /// The default matches the factory's fallback, which also yields IPADic.
        /// </summary>
        KanjiToYomiCoreType coreType = KanjiToYomiCoreType.MeCabIPADic;
        public KanjiToYomiCoreType CoreType { get => coreType; set => Set(ref coreType, value); }

        string mecabDirectory = "";
        public string MeCabDirectory { get => mecabDirectory; set => Set(ref mecabDirectory, value); }

        bool isLessSeparation;
        public bool IsLessSeparation { get => isLessSeparation; set => Set(ref isLessSeparation, value); }

        /// <summary>
        /// Recomputed on each read and excluded from JSON, so it always follows MeCabDirectory.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string MeCabIPADicDirectory => Path.Combine(MeCabDirectory, "ipadic");

        [Newtonsoft.Json.JsonIgnore]
        public string MeCabUniDicDirectory => Path.Combine(MeCabDirectory, "unidic");

        /// <summary>
        /// Nothing needs to be set up after loading.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}

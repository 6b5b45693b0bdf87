/*
 * Holds the user's three text-replacement dictionaries as persisted settings: an asterisk list, a
 * word list and a pronunciation list, each an immutable list of WordSet entries. Initialize fills
 * any list that is still null with built-in defaults and then strips null entries, so later code
 * can rely on non-null lists of non-null items. Only the asterisk list is watched: its setter
 * moves PropertyChanged handlers from the old entries to the new ones and raises
 * AsteriskWordSetsChanged, and any property change on a current entry raises the same event. The
 * Reset methods swap a list back to its defaults through the same setters.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.KanjiToYomi
{
    class UserDictionary : SettingsBase<UserDictionary>
    {
        /// <summary>
        /// JsonIgnore keeps this public delegate field out of the serialized settings, so
        /// subscribers are never written to or read from the settings file.
        /// </summary>
        [JsonIgnore]
        public System.EventHandler? AsteriskWordSetsChanged;

        /// <summary>
        /// Starts as null despite the default! marker; it stays null until the setter runs, from
        /// loading or from Initialize, which is why the setter guards the old value with an empty
        /// list.
        /// </summary>
        ImmutableList<WordSet> asteriskWordSets = default!;
        public ImmutableList<WordSet> AsteriskWordSets
        {
            get => asteriskWordSets; set
            {
                // On the first assignment the field is still null, so the empty fallback makes
                // every non-null entry of the new list count as added and get subscribed.
                var old = asteriskWordSets ?? [];
                // The rewiring and the event only happen when Set returns true, so assigning a
                // value that Set does not treat as a change leaves subscriptions and listeners
                // untouched.
                if (Set(ref asteriskWordSets, value))
                {
                    // Except compares entries by WordSet equality and yields distinct items, so an
                    // entry kept in both lists keeps its single subscription and a duplicated
                    // entry is subscribed once; nulls are filtered because touching
                    // PropertyChanged on a null entry would throw.
                    var removed = old.Except(value).Where(x => x is not null);
                    var added = value.Except(old).Where(x => x is not null);
                    foreach (var remove in removed)
                    {
                        remove.PropertyChanged -= Set_PropertyChanged;
                    }
                    foreach (var add in added)
                    {
                        add.PropertyChanged += Set_PropertyChanged;
                    }
                    // Raised after the handlers are moved, so a listener reacting to the new list
                    // already sees edits to its entries reported through Set_PropertyChanged.
                    AsteriskWordSetsChanged?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Forwards an edit inside any subscribed entry as a list-level change; the sender and
        /// property name are dropped, so listeners only learn that something in the asterisk list
        /// changed and must rescan it.
        /// </summary>
        private void Set_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            AsteriskWordSetsChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Unlike the asterisk list, no handlers are attached to these entries, so edits inside a
        /// WordSet here raise nothing from this class; only replacing the whole list goes through
        /// Set.
        /// </summary>
        ImmutableList<WordSet> wordSets = default!;
        public ImmutableList<WordSet> WordSets { get => wordSets; set => Set(ref wordSets, value); }

        ImmutableList<WordSet> pronouncingSets = default!;
        public ImmutableList<WordSet> PronouncingSets { get => pronouncingSets; set => Set(ref pronouncingSets, value); }

        /// <summary>
        /// Order matters: the null-coalescing assignments first supply defaults for lists still
        /// null, then each list is rebuilt without null entries. Rebuilding the asterisk list
        /// passes through its setter; since the surviving entries are in both old and new lists,
        /// Except finds none to add or remove, so no handler is attached twice.
        /// </summary>
        public override void Initialize()
        {
            AsteriskWordSets ??= ImmutableList.Create(GetDefaultAsteriskWordSets().ToArray());
            WordSets ??= ImmutableList.Create(GetDefaultWordSets().ToArray());
            PronouncingSets ??= ImmutableList.Create(GetDefaultPronouncingSets().ToArray());
            // Creates a new list instance even when no nulls were present, so whether the asterisk
            // event fires here depends on how Set compares the two lists.
            AsteriskWordSets = ImmutableList.Create(AsteriskWordSets.Where(x => x is not null).ToArray());
            WordSets = ImmutableList.Create(WordSets.Where(x => x is not null).ToArray());
            PronouncingSets = ImmutableList.Create(PronouncingSets.Where(x => x is not null).ToArray());
        }

        static IEnumerable<WordSet> GetDefaultAsteriskWordSets()
        {
            // Both default entries are disabled, so they ship as examples the user must switch on
            // before they take effect.
            WordSet[] sets =
            [
                new ("Twitter", "𝕏", "Twitterを𝕏に書き換える", isRegex: false, ignoreCase: true) { IsEnabled = false },
                new ("うんち", "う◯ち", "不適切な単語を伏せ字にする", isRegex: false, ignoreCase: true) { IsEnabled = false },
            ];
            // Sorts by the length of the From text, longest first, then by From with the default
            // string comparer to break ties; the length counted is the raw pattern text, including
            // any regex syntax.
            return sets.OrderByDescending(x => x.From.Length).ThenBy(x => x.From);
        }

        static IEnumerable<WordSet> GetDefaultWordSets()
        {
            // The comment headings group the entries only in source; the sort on return discards
            // this grouping. The unit patterns share a shape: a lookbehind for a digit, the unit
            // text, and a negative lookahead for a letter, so a unit is only taken when it
            // directly follows a number and is not the start of a longer word. The formula and
            // date entries are disabled by default and use group references in their replacements,
            // so with the fraction rule enabled '3/4' would be rewritten as '4分の3'. Symbol entries
            // with a null third argument carry no label.
            WordSet[] sets =
            [
                // YMM4関連
                new ("(ゆっくり|Yukkuri) ?Movie ?Maker", "ゆっくりムービーメーカー", "YMM4関連", isRegex: true, ignoreCase: true),
                new ("例示太郎", "レイジタロウ", "YMM4関連", isRegex: false, ignoreCase: true),

                // 音声合成ソフト
                new ("AITalk", "エーアイトーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("A\\.?I\\.?VOICE", "エーアイボイス", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("Aivis ?Speech", "アイビススピーチ", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("Amazon ?Polly", "アマゾンポリー", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("AquesTalk", "アクエストーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Bert[- ]?VITS2", "バートビッツツー", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("CeVIO", "チェビオ", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("CeVIO ?AI", "チェビオエーアイ", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("CeVIO ?Creative ?Studio", "チェビオクリエイティブスタジオ", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("CeVIO ?CS", "チェビオクリエイティブスタジオ", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("CoeAvatar", "コエアバター", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("coestation", "コエステーション", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("coefont", "コエフォント", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("COEIROINK", "コエイロインク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("COEIROINK2", "コエイロインクツー", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Google ?Cloud", "グーグルクラウド", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("ITVOICE", "イタボイス", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Koemotion", "コエモーション", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Koeiromap", "コエイロマップ", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("LMROID", "レミロイド", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Megpoid", "メグッポイド", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Microsoft ?Azure", "マイクロソフトアジュール", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("Niji ?Voice", "にじボイス", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("OpenJTalk", "オープンジェートーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("SHAREVOX", "シェアボックス", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("SofTalk", "ソフトーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Style[- ]?Bert[- ]?VITS2", "スタイルバートビッツツー", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("SynthV", "シンスブイ", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("Synthesizer ?V", "シンセサイザーブイ", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("TALQu3", "トークスリー", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("TALQu2", "トークツー", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("TALQu", "トーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("UTAU", "ウタウ", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("VOCALOID", "ボーカロイド", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("VOICEPEAK", "ボイスピーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("VOICEROID", "ボイスロイド", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("VOICEVOX", "ボイスボックス", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("VOICEVOX ?Nemo", "ボイスボックスネモ", "音声合成ソフト", isRegex: true, ignoreCase: true),
                new ("VoiSona", "ボイソナ", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("よみてのれゐ", "ヨミテノレイ", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("ガイノイドTalk", "ガイノイドトーク", "音声合成ソフト", isRegex: false, ignoreCase: true),
                new ("歌詠", "ウタヨミ", "音声合成ソフト", isRegex: false, ignoreCase: true),

                // 企業・団体
                new ("Amazon", "アマゾン", "企業・団体", isRegex: false, ignoreCase: true),
                new ("Aquest", "アクエスト", "企業・団体", isRegex: false, ignoreCase: true),
                new ("Google", "グーグル", "企業・団体", isRegex: false, ignoreCase: true),
                new ("OpenAI", "オープンエーアイ", "企業・団体", isRegex: false, ignoreCase: true),

                // 音声合成一般
                new ("Text[- ]to[- ]Speech", "テキストトゥースピーチ", "音声合成一般", isRegex: true, ignoreCase: true),
                new ("Talk", "トーク", "音声合成一般", isRegex: false, ignoreCase: true),

                // インターネットスラング
                new ("ktkr", "キタコレ", "インターネットスラング", isRegex: false, ignoreCase: true),
                new ("kwsk", "詳しく", "インターネットスラング", isRegex: false, ignoreCase: true),
                new ("wktk", "ワクテカ", "インターネットスラング", isRegex: false, ignoreCase: true),
                new ("gdgd", "グダグダ", "インターネットスラング", isRegex: false, ignoreCase: true),
                new ("うｐ主", "ウプヌシ", "インターネットスラング", isRegex: false, ignoreCase: true),

                // 記号
                new ("&", "アンド", "記号", isRegex: false, ignoreCase: true),
                new ("＆", "アンド", "記号", isRegex: false, ignoreCase: true),
                new ("°", "度", "記号", isRegex: false, ignoreCase: true),
                new ("℃", "度", "記号", isRegex: false, ignoreCase: true),
                new ("%", "パーセント", "記号", isRegex: false, ignoreCase: true),
                new ("％", "パーセント", "記号", isRegex: false, ignoreCase: true),
                new ("…", "、、、", null, isRegex: false, ignoreCase: true),
                new ("‥", "、、", null, isRegex: false, ignoreCase: true),
                new ("・", ",", null, isRegex: false, ignoreCase: true),
                new ("～", "ー", null, isRegex: false, ignoreCase: true),
                new ("！(?![、。,])", "！、", "！マークの部分で一拍挟む", isRegex: true, ignoreCase: true),
                new ("[【「『（\\(\\[]", ",", "カッコの開始部分で半拍挟む", isRegex: true, ignoreCase: true),
                new ("[】」』）\\)\\]]", "、", "カッコの終了部分で一拍挟む", isRegex: true, ignoreCase: true),

                // 単位/メートル
                new ("(?<=[0-9])mm(?![a-z])", "ミリメートル", "単位/メートル", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])m(?![a-z])", "メートル", "単位/メートル", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])cm(?![a-z])", "センチメートル", "単位/メートル", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])km(?![a-z])", "キロメートル", "単位/メートル", isRegex: true, ignoreCase: true),

                // 単位/グラム
                new ("(?<=[0-9])mg(?![a-z])", "ミリグラム", "単位/グラム", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])g(?![a-z])", "グラム", "単位/グラム", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])kg(?![a-z])", "キログラム", "単位/グラム", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])t(?![a-z])", "トン", "単位/グラム", isRegex: true, ignoreCase: true),

                // 単位/リットル
                new ("(?<=[0-9])m[lLℓ](?![a-z])", "ミリリットル", "単位/リットル", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])d[lLℓ](?![a-z])", "デシリットル", "単位/リットル", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])[lLℓ](?![a-z])", "リットル", "単位/リットル", isRegex: true, ignoreCase: true),

                // 単位/ヘルツ
                new ("(?<=[0-9])Hz(?![a-z])", "ヘルツ", "単位/ヘルツ", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])kHz(?![a-z])", "キロヘルツ", "単位/ヘルツ", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])MHz(?![a-z])", "メガヘルツ", "単位/ヘルツ", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])GHz(?![a-z])", "ギガヘルツ", "単位/ヘルツ", isRegex: true, ignoreCase: true),

                // 単位/バイト
                new ("(?<=[0-9])bit(?![a-z])", "ビット", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])byte(?![a-z])", "バイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])[Kk]B(?![a-z])", "キロバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])MB(?![a-z])", "メガバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])GB(?![a-z])", "ギガバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])TB(?![a-z])", "テラバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])PB(?![a-z])", "ペタバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])KiB(?![a-z])", "キビバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])MiB(?![a-z])", "メビバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])GiB(?![a-z])", "ギビバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])TiB(?![a-z])", "テビバイト", "単位/バイト", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])PiB(?![a-z])", "ペビバイト", "単位/バイト", isRegex: true, ignoreCase: true),

                // 単位/カロリー
                new ("(?<=[0-9])cal(?![a-z])", "カロリー", "単位/カロリー", isRegex: true, ignoreCase: true),
                new ("(?<=[0-9])kcal(?![a-z])", "キロカロリー", "単位/カロリー", isRegex: true, ignoreCase: true),

                // 単位/ピクセル
                new ("(?<=[0-9])px(?![a-z])", "ピクセル", "単位/ピクセル", isRegex: true, ignoreCase: true),

                // 単位/ポイント
                new ("(?<=[0-9])pt(?![a-z])", "ポイント", "単位/ポイント", isRegex: true, ignoreCase: true),

                // 単位/デシベル
                new ("(?<=[0-9])dB(?![a-z])", "デシベル", "単位/デシベル", isRegex: true, ignoreCase: true),

                // 計算式
                new ("([0-9]+)/([0-9]+)", "$2分の$1", "計算式", isRegex: true, ignoreCase: true) { IsEnabled = false },
                new ("([0-9]+)\\^([0-9]+)", "$1の$2乗", "計算式", isRegex: true, ignoreCase: true) { IsEnabled = false },

                // 日時
                new ("([0-9]{1,2})/([0-9]{1,2})", "$1月$2日", "日時", isRegex: true, ignoreCase: true) { IsEnabled = false },
                new ("([0-9]{2,4})/([0-9]{1,2})/([0-9]{1,2})", "$1年$2月$3日", "日時", isRegex: true, ignoreCase: true) { IsEnabled = false },
                new ("([0-9]{2}):([0-9]{2})", "$1時$2分", "日時", isRegex: true, ignoreCase: true) { IsEnabled = false },
                new ("([0-9]{2}):([0-9]{2}):([0-9]{2})", "$1時$2分$3秒", "日時", isRegex: true, ignoreCase: true) { IsEnabled = false },
                new ("([0-9]{2}):([0-9]{2}):([0-9]{2})\\.([0-9]{3})", "$1時$2分$3秒$4ミリ秒", "日時", isRegex: true, ignoreCase: true) { IsEnabled = false },
            ];
            // Longest patterns come first, so a longer unit precedes its shorter relative: the kHz
            // pattern is 22 characters (10 for the lookbehind, 3 for kHz, 9 for the lookahead) and
            // sorts ahead of the 21-character Hz pattern, and the mm pattern likewise precedes the
            // m pattern.
            return sets.OrderByDescending(x => x.From.Length).ThenBy(x => x.From);
        }

        /// <summary>
        /// A single default entry whose From and To differ only by an apostrophe inserted into the
        /// last slash-separated segment, marking an accent position in that reading.
        /// </summary>
        static IEnumerable<WordSet> GetDefaultPronouncingSets()
        {
            WordSet[] sets =
            [
                // ゆっくり/むーびー/め'ーかー
                new ("ゆっくり/むーびー/めーかー", "ゆっくり/むーびー/め'ーかー", "メーカーのメにアクセントを加える", isRegex: false, ignoreCase: true),
            ];
            // Sorted the same way as the other default lists, which makes no difference for a
            // single entry but keeps the three lists consistently ordered if entries are added.
            return sets.OrderByDescending(x => x.From.Length).ThenBy(x => x.From);
        }

        /// <summary>
        /// Goes through the asterisk setter, so handlers are removed from old entries not equal to
        /// any default, attached to the fresh defaults, and AsteriskWordSetsChanged fires when Set
        /// reports a change.
        /// </summary>
        public void ResetAsteriskWordSets()
        {
            AsteriskWordSets = ImmutableList.Create(GetDefaultAsteriskWordSets().ToArray());
        }

        /// <summary>
        /// Builds a fresh default list each call; any entries the user added or edited are
        /// discarded.
        /// </summary>
        public void ResetWordSets()
        {
            WordSets = ImmutableList.Create(GetDefaultWordSets().ToArray());
        }

        /// <summary>
        /// Replaces the whole list with the single default entry; like ResetWordSets it raises no
        /// list-specific event of this class.
        /// </summary>
        public void ResetPronouncingSets()
        {
            PronouncingSets = ImmutableList.Create(GetDefaultPronouncingSets().ToArray());
        }

        /// <summary>
        /// Places these settings under the character voice category.
        /// </summary>
        public override SettingsCategory Category => SettingsCategory.CharacterVoice;

        public override string Name => Texts.UserDictionarySettingsName;

        public override bool HasSettingView => true;

        /// <summary>
        /// Each read of this property creates a new view with its own new view model, so callers
        /// should read it once per displayed view rather than expect a shared instance.
        /// </summary>
        public override object SettingView => new UserDictionaryView { DataContext = new UserDictionaryViewModel() };
    }
}

/*
 * Holds the fixed defaults that describe one local speech engine to the rest of the program:
 * display name, endpoint URL, candidate executable locations, reference links, a built-in JSON
 * character catalogue, per-speaker terms text, a name-keyed details lookup and a license factory.
 * The class keeps no mutable state. Members declared with `{ get; } =` are built once per instance
 * and return that same value on every read. Members declared with `=>` build a new value on each
 * read. Speakers are tied together across the data only by matching strings: the catalogue's
 * speaker_uuid values are the keys of DefaultSpeakerInfos, and its name values are the cases of
 * GetSpeakerDetails.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Runtime.Versioning;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Every member returns constant data or data built from constants, localized resources and
    /// well-known folders, so concurrent reads need no locking. Adding a speaker means editing
    /// three places by hand: a catalogue entry, a terms entry under the same identifier, and a case
    /// in GetSpeakerDetails under the same exact name. Nothing in the class checks that these three
    /// stay in step.
    /// </summary>
    public class VOICEVOXEngineContext : IVOICEVOXEngineContext
    {
        /// <summary>
        /// Set once when the instance is constructed, so every read returns the same string.
        /// </summary>
        public string DefaultName { get; } = "VOICEVOX";
        /// <summary>
        /// A fixed default endpoint string with a trailing slash. Because it is an initialized
        /// get-only property, it cannot be changed on this instance. Any per-user endpoint override
        /// has to be held outside this class.
        /// </summary>
        public string DefaultURL { get; } = "http://127.0.0.1:50021/";
        /// <summary>
        /// Rebuilt on every read, so a caller may modify the returned array without affecting later
        /// reads. The entries come in this order: a per-user install under LocalApplicationData, a
        /// machine-wide install under ProgramFiles, then two copies inside the application's user
        /// directory, with the directml build before the cpu build. Each Path.Combine joins its
        /// parts with the platform separator. For example, the first entry becomes
        /// `&lt;LocalApplicationData&gt;\Programs\voicevox\VOICEVOX.exe`. The folder values are
        /// looked up again on each read.
        /// </summary>
        public string[] DefaultExePaths =>
        [
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Programs", "voicevox", "VOICEVOX.exe"),
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles), "VOICEVOX", "VOICEVOX.exe"),
            Path.Combine(AppDirectories.UserDirectory, "resources", "VOICEVOX", "windows-directml", "run.exe"),
            Path.Combine(AppDirectories.UserDirectory, "resources", "VOICEVOX", "windows-cpu", "run.exe"),
        ];
        /// <summary>
        /// Bare file names with no directory, as opposed to the full paths above. A new one-element
        /// array is created per read, so callers cannot alter what the next caller sees.
        /// </summary>
        public string[] DefaultApplicationNames => ["VOICEVOX.exe"];
        /// <summary>
        /// Evaluated on each access instead of being captured at construction. It therefore returns
        /// whatever the localized resource yields at the moment of the read.
        /// </summary>
        public string EngineDescription => Resources.Localization.Texts.VOICEVOXDescription;
        /// <summary>
        /// A constant attribution string fixed at construction. Nothing in this class reads or
        /// formats it.
        /// </summary>
        public string Copyright { get; } = "© 2021 Hiroshiba Kazuyuki";

        /// <summary>
        /// A new immutable list is built on every read. It holds four title/URL pairs in a fixed
        /// order. The second and third titles come from localized resources and are fetched at read
        /// time, while the first and fourth titles are literal text. Because the result is
        /// immutable, callers cannot reorder or extend the shared defaults.
        /// </summary>
        public ImmutableList<VOICEVOXLink> Links => [
            new VOICEVOXLink("VOICEVOX | 無料で使える中品質なテキスト読み上げソフトウェア", "https://voicevox.hiroshiba.jp/"),
            new VOICEVOXLink(Resources.Localization.Texts.VOICEVOXSoftwareTerms, "https://voicevox.hiroshiba.jp/term"),
            new VOICEVOXLink(Resources.Localization.Texts.VOICEVOXCharacterTerms, "https://voicevox.hiroshiba.jp/#characters"),
            new VOICEVOXLink("Q&A","https://voicevox.hiroshiba.jp/qa"),
        ];

        /// <summary>
        /// A raw string literal, so the JSON is kept exactly as written, with no escaping of quotes
        /// or non-ASCII text. The closing quotes sit at the start of their line, so no leading
        /// whitespace is stripped from the content. The value is an array of characters. Each
        /// character has a name, a speaker_uuid, a styles array of name/id/type objects, a version,
        /// and a supported_features object whose permitted_synthesis_morphing is SELF_ONLY, ALL or
        /// NOTHING. Style ids are neither sorted nor contiguous within a character: the first
        /// character lists ids 2, 0, 6, 4, 36, 37. Code must therefore pick a style by its id
        /// field, never by array position. This class never parses the string, so a syntax error
        /// introduced here shows up only where the text is deserialized.
        /// </summary>
        public string DefaultCharactersJson { get; } = """
[
  {
    "name": "四国めたん",
    "speaker_uuid": "7ffcb7ce-00ec-4bdc-82cd-45a8889e43ff",
    "styles": [
      {
        "name": "ノーマル",
        "id": 2,
        "type": "talk"
      },
      {
        "name": "あまあま",
        "id": 0,
        "type": "talk"
      },
      {
        "name": "ツンツン",
        "id": 6,
        "type": "talk"
      },
      {
        "name": "セクシー",
        "id": 4,
        "type": "talk"
      },
      {
        "name": "ささやき",
        "id": 36,
        "type": "talk"
      },
      {
        "name": "ヒソヒソ",
        "id": 37,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "ずんだもん",
    "speaker_uuid": "388f246b-8c41-4ac1-8e2d-5d79f3ff56d9",
    "styles": [
      {
        "name": "ノーマル",
        "id": 3,
        "type": "talk"
      },
      {
        "name": "あまあま",
        "id": 1,
        "type": "talk"
      },
      {
        "name": "ツンツン",
        "id": 7,
        "type": "talk"
      },
      {
        "name": "セクシー",
        "id": 5,
        "type": "talk"
      },
      {
        "name": "ささやき",
        "id": 22,
        "type": "talk"
      },
      {
        "name": "ヒソヒソ",
        "id": 38,
        "type": "talk"
      },
      {
        "name": "ヘロヘロ",
        "id": 75,
        "type": "talk"
      },
      {
        "name": "なみだめ",
        "id": 76,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "春日部つむぎ",
    "speaker_uuid": "35b2c544-660e-401e-b503-0e14c635303a",
    "styles": [
      {
        "name": "ノーマル",
        "id": 8,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "雨晴はう",
    "speaker_uuid": "3474ee95-c274-47f9-aa1a-8322163d96f1",
    "styles": [
      {
        "name": "ノーマル",
        "id": 10,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "波音リツ",
    "speaker_uuid": "b1a81618-b27b-40d2-b0ea-27a9ad408c4b",
    "styles": [
      {
        "name": "ノーマル",
        "id": 9,
        "type": "talk"
      },
      {
        "name": "クイーン",
        "id": 65,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "玄野武宏",
    "speaker_uuid": "c30dc15a-0992-4f8d-8bb8-ad3b314e6a6f",
    "styles": [
      {
        "name": "ノーマル",
        "id": 11,
        "type": "talk"
      },
      {
        "name": "喜び",
        "id": 39,
        "type": "talk"
      },
      {
        "name": "ツンギレ",
        "id": 40,
        "type": "talk"
      },
      {
        "name": "悲しみ",
        "id": 41,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "白上虎太郎",
    "speaker_uuid": "e5020595-5c5d-4e87-b849-270a518d0dcf",
    "styles": [
      {
        "name": "ふつう",
        "id": 12,
        "type": "talk"
      },
      {
        "name": "わーい",
        "id": 32,
        "type": "talk"
      },
      {
        "name": "びくびく",
        "id": 33,
        "type": "talk"
      },
      {
        "name": "おこ",
        "id": 34,
        "type": "talk"
      },
      {
        "name": "びえーん",
        "id": 35,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "青山龍星",
    "speaker_uuid": "4f51116a-d9ee-4516-925d-21f183e2afad",
    "styles": [
      {
        "name": "ノーマル",
        "id": 13,
        "type": "talk"
      },
      {
        "name": "熱血",
        "id": 81,
        "type": "talk"
      },
      {
        "name": "不機嫌",
        "id": 82,
        "type": "talk"
      },
      {
        "name": "喜び",
        "id": 83,
        "type": "talk"
      },
      {
        "name": "しっとり",
        "id": 84,
        "type": "talk"
      },
      {
        "name": "かなしみ",
        "id": 85,
        "type": "talk"
      },
      {
        "name": "囁き",
        "id": 86,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "冥鳴ひまり",
    "speaker_uuid": "8eaad775-3119-417e-8cf4-2a10bfd592c8",
    "styles": [
      {
        "name": "ノーマル",
        "id": 14,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "九州そら",
    "speaker_uuid": "481fb609-6446-4870-9f46-90c4dd623403",
    "styles": [
      {
        "name": "ノーマル",
        "id": 16,
        "type": "talk"
      },
      {
        "name": "あまあま",
        "id": 15,
        "type": "talk"
      },
      {
        "name": "ツンツン",
        "id": 18,
        "type": "talk"
      },
      {
        "name": "セクシー",
        "id": 17,
        "type": "talk"
      },
      {
        "name": "ささやき",
        "id": 19,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "もち子さん",
    "speaker_uuid": "9f3ee141-26ad-437e-97bd-d22298d02ad2",
    "styles": [
      {
        "name": "ノーマル",
        "id": 20,
        "type": "talk"
      },
      {
        "name": "セクシー／あん子",
        "id": 66,
        "type": "talk"
      },
      {
        "name": "泣き",
        "id": 77,
        "type": "talk"
      },
      {
        "name": "怒り",
        "id": 78,
        "type": "talk"
      },
      {
        "name": "喜び",
        "id": 79,
        "type": "talk"
      },
      {
        "name": "のんびり",
        "id": 80,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "剣崎雌雄",
    "speaker_uuid": "1a17ca16-7ee5-4ea5-b191-2f02ace24d21",
    "styles": [
      {
        "name": "ノーマル",
        "id": 21,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "WhiteCUL",
    "speaker_uuid": "67d5d8da-acd7-4207-bb10-b5542d3a663b",
    "styles": [
      {
        "name": "ノーマル",
        "id": 23,
        "type": "talk"
      },
      {
        "name": "たのしい",
        "id": 24,
        "type": "talk"
      },
      {
        "name": "かなしい",
        "id": 25,
        "type": "talk"
      },
      {
        "name": "びえーん",
        "id": 26,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "後鬼",
    "speaker_uuid": "0f56c2f2-644c-49c9-8989-94e11f7129d0",
    "styles": [
      {
        "name": "人間ver.",
        "id": 27,
        "type": "talk"
      },
      {
        "name": "ぬいぐるみver.",
        "id": 28,
        "type": "talk"
      },
      {
        "name": "人間（怒り）ver.",
        "id": 87,
        "type": "talk"
      },
      {
        "name": "鬼ver.",
        "id": 88,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "No.7",
    "speaker_uuid": "044830d2-f23b-44d6-ac0d-b5d733caa900",
    "styles": [
      {
        "name": "ノーマル",
        "id": 29,
        "type": "talk"
      },
      {
        "name": "アナウンス",
        "id": 30,
        "type": "talk"
      },
      {
        "name": "読み聞かせ",
        "id": 31,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "ちび式じい",
    "speaker_uuid": "468b8e94-9da4-4f7a-8715-a22a48844f9e",
    "styles": [
      {
        "name": "ノーマル",
        "id": 42,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "櫻歌ミコ",
    "speaker_uuid": "0693554c-338e-4790-8982-b9c6d476dc69",
    "styles": [
      {
        "name": "ノーマル",
        "id": 43,
        "type": "talk"
      },
      {
        "name": "第二形態",
        "id": 44,
        "type": "talk"
      },
      {
        "name": "ロリ",
        "id": 45,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "小夜/SAYO",
    "speaker_uuid": "a8cc6d22-aad0-4ab8-bf1e-2f843924164a",
    "styles": [
      {
        "name": "ノーマル",
        "id": 46,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "ナースロボ＿タイプＴ",
    "speaker_uuid": "882a636f-3bac-431a-966d-c5e6bba9f949",
    "styles": [
      {
        "name": "ノーマル",
        "id": 47,
        "type": "talk"
      },
      {
        "name": "楽々",
        "id": 48,
        "type": "talk"
      },
      {
        "name": "恐怖",
        "id": 49,
        "type": "talk"
      },
      {
        "name": "内緒話",
        "id": 50,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "†聖騎士 紅桜†",
    "speaker_uuid": "471e39d2-fb11-4c8c-8d89-4b322d2498e0",
    "styles": [
      {
        "name": "ノーマル",
        "id": 51,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "雀松朱司",
    "speaker_uuid": "0acebdee-a4a5-4e12-a695-e19609728e30",
    "styles": [
      {
        "name": "ノーマル",
        "id": 52,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "麒ヶ島宗麟",
    "speaker_uuid": "7d1e7ba7-f957-40e5-a3fc-da49f769ab65",
    "styles": [
      {
        "name": "ノーマル",
        "id": 53,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "春歌ナナ",
    "speaker_uuid": "ba5d2428-f7e0-4c20-ac41-9dd56e9178b4",
    "styles": [
      {
        "name": "ノーマル",
        "id": 54,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "猫使アル",
    "speaker_uuid": "00a5c10c-d3bd-459f-83fd-43180b521a44",
    "styles": [
      {
        "name": "ノーマル",
        "id": 55,
        "type": "talk"
      },
      {
        "name": "おちつき",
        "id": 56,
        "type": "talk"
      },
      {
        "name": "うきうき",
        "id": 57,
        "type": "talk"
      },
      {
        "name": "つよつよ",
        "id": 110,
        "type": "talk"
      },
      {
        "name": "へろへろ",
        "id": 111,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "猫使ビィ",
    "speaker_uuid": "c20a2254-0349-4470-9fc8-e5c0f8cf3404",
    "styles": [
      {
        "name": "ノーマル",
        "id": 58,
        "type": "talk"
      },
      {
        "name": "おちつき",
        "id": 59,
        "type": "talk"
      },
      {
        "name": "人見知り",
        "id": 60,
        "type": "talk"
      },
      {
        "name": "つよつよ",
        "id": 112,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "中国うさぎ",
    "speaker_uuid": "1f18ffc3-47ea-4ce0-9829-0576d03a7ec8",
    "styles": [
      {
        "name": "ノーマル",
        "id": 61,
        "type": "talk"
      },
      {
        "name": "おどろき",
        "id": 62,
        "type": "talk"
      },
      {
        "name": "こわがり",
        "id": 63,
        "type": "talk"
      },
      {
        "name": "へろへろ",
        "id": 64,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "栗田まろん",
    "speaker_uuid": "04dbd989-32d0-40b4-9e71-17c920f2a8a9",
    "styles": [
      {
        "name": "ノーマル",
        "id": 67,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "あいえるたん",
    "speaker_uuid": "dda44ade-5f9c-4a3a-9d2c-2a976c7476d9",
    "styles": [
      {
        "name": "ノーマル",
        "id": 68,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "満別花丸",
    "speaker_uuid": "287aa49f-e56b-4530-a469-855776c84a8d",
    "styles": [
      {
        "name": "ノーマル",
        "id": 69,
        "type": "talk"
      },
      {
        "name": "元気",
        "id": 70,
        "type": "talk"
      },
      {
        "name": "ささやき",
        "id": 71,
        "type": "talk"
      },
      {
        "name": "ぶりっ子",
        "id": 72,
        "type": "talk"
      },
      {
        "name": "ボーイ",
        "id": 73,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "琴詠ニア",
    "speaker_uuid": "97a4af4b-086e-4efd-b125-7ae2da85e697",
    "styles": [
      {
        "name": "ノーマル",
        "id": 74,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "Voidoll",
    "speaker_uuid": "0ebe2c7d-96f3-4f0e-a2e3-ae13fe27c403",
    "styles": [
      {
        "name": "ノーマル",
        "id": 89,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "NOTHING"
    }
  },
  {
    "name": "ぞん子",
    "speaker_uuid": "0156da66-4300-474a-a398-49eb2e8dd853",
    "styles": [
      {
        "name": "ノーマル",
        "id": 90,
        "type": "talk"
      },
      {
        "name": "低血圧",
        "id": 91,
        "type": "talk"
      },
      {
        "name": "覚醒",
        "id": 92,
        "type": "talk"
      },
      {
        "name": "実況風",
        "id": 93,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "中部つるぎ",
    "speaker_uuid": "4614a7de-9829-465d-9791-97eb8a5f9b86",
    "styles": [
      {
        "name": "ノーマル",
        "id": 94,
        "type": "talk"
      },
      {
        "name": "怒り",
        "id": 95,
        "type": "talk"
      },
      {
        "name": "ヒソヒソ",
        "id": 96,
        "type": "talk"
      },
      {
        "name": "おどおど",
        "id": 97,
        "type": "talk"
      },
      {
        "name": "絶望と敗北",
        "id": 98,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "離途",
    "speaker_uuid": "3b91e034-e028-4acb-a08d-fbdcd207ea63",
    "styles": [
      {
        "name": "ノーマル",
        "id": 99,
        "type": "talk"
      },
      {
        "name": "シリアス",
        "id": 101,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "黒沢冴白",
    "speaker_uuid": "0b466290-f9b6-4718-8d37-6c0c81e824ac",
    "styles": [
      {
        "name": "ノーマル",
        "id": 100,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "ユーレイちゃん",
    "speaker_uuid": "462cd6b4-c088-42b0-b357-3816e24f112e",
    "styles": [
      {
        "name": "ノーマル",
        "id": 102,
        "type": "talk"
      },
      {
        "name": "甘々",
        "id": 103,
        "type": "talk"
      },
      {
        "name": "哀しみ",
        "id": 104,
        "type": "talk"
      },
      {
        "name": "ささやき",
        "id": 105,
        "type": "talk"
      },
      {
        "name": "ツクモちゃん",
        "id": 106,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "ALL"
    }
  },
  {
    "name": "東北ずん子",
    "speaker_uuid": "80802b2d-8c75-4429-978b-515105017010",
    "styles": [
      {
        "name": "ノーマル",
        "id": 107,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "東北きりたん",
    "speaker_uuid": "1bd6b32b-d650-4072-bbe5-1d0ef4aaa28b",
    "styles": [
      {
        "name": "ノーマル",
        "id": 108,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  },
  {
    "name": "東北イタコ",
    "speaker_uuid": "ab4c31a3-8769-422a-b412-708f5ae637e8",
    "styles": [
      {
        "name": "ノーマル",
        "id": 109,
        "type": "talk"
      }
    ],
    "version": "0.15.9",
    "supported_features": {
      "permitted_synthesis_morphing": "SELF_ONLY"
    }
  }
]
""";


        /// <summary>
        /// Each entry pairs a speaker identifier with multi-line terms text, using \n for line
        /// breaks. The identifiers are speaker_uuid values from DefaultCharactersJson, but the
        /// order differs: the first entry here belongs to the eighth character in the catalogue.
        /// Matching between the two collections has to go by identifier, not by index. The property
        /// is expression-bodied, so every enumeration source read constructs a fresh set of
        /// VOICEVOXSpeakerInfo objects. A caller that needs the list repeatedly should materialize
        /// it once.
        /// </summary>
        public IEnumerable<VOICEVOXSpeakerInfo> DefaultSpeakerInfos =>
        [
            new VOICEVOXSpeakerInfo("4f51116a-d9ee-4516-925d-21f183e2afad","個人が青山龍星の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:青山龍星」とクレジットを記載すれば、商用・非商用で利用可能です。\nただし企業が携わる形で利用する場合は、「ななはぴ(https://v.seventhh.com/contact/)」に対し事前確認を取る必要があります。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://virvoxproject.wixsite.com/official/voicevoxの利用規約\n"),
            new VOICEVOXSpeakerInfo("7ffcb7ce-00ec-4bdc-82cd-45a8889e43ff","四国めたんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:四国めたん」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("8eaad775-3119-417e-8cf4-2a10bfd592c8","冥鳴ひまりの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:冥鳴ひまり」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://meimeihimari.wixsite.com/himari/terms-of-use\n"),
            new VOICEVOXSpeakerInfo("9f3ee141-26ad-437e-97bd-d22298d02ad2","もち子さんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:もち子(cv 明日葉よもぎ)」とクレジットを記載すれば、\n音声作品・音声素材・ゲーム作品を除いて商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://vtubermochio.wixsite.com/mochizora/利用規約\n"),
            new VOICEVOXSpeakerInfo("35b2c544-660e-401e-b503-0e14c635303a","春日部つむぎの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:春日部つむぎ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://tsumugi-official.studio.site/rule\n"),
            new VOICEVOXSpeakerInfo("388f246b-8c41-4ac1-8e2d-5d79f3ff56d9","ずんだもんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:ずんだもん」とそれぞれクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("481fb609-6446-4870-9f46-90c4dd623403","九州そらの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:九州そら」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("3474ee95-c274-47f9-aa1a-8322163d96f1","雨晴はうの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:雨晴はう」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://amehau.com/?page_id=225\n"),
            new VOICEVOXSpeakerInfo("b1a81618-b27b-40d2-b0ea-27a9ad408c4b","波音リツの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:波音リツ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttp://canon-voice.com/kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("c30dc15a-0992-4f8d-8bb8-ad3b314e6a6f","玄野武宏の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:玄野武宏」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://virvoxproject.wixsite.com/official/voicevoxの利用規約\n"),
            new VOICEVOXSpeakerInfo("e5020595-5c5d-4e87-b849-270a518d0dcf","白上虎太郎の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:白上虎太郎」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://virvoxproject.wixsite.com/official/voicevoxの利用規約\n"),
            new VOICEVOXSpeakerInfo("1a17ca16-7ee5-4ea5-b191-2f02ace24d21","剣崎雌雄の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:剣崎雌雄」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://frontier.creatia.cc/fanclubs/413/posts/4507\n"),
            new VOICEVOXSpeakerInfo("67d5d8da-acd7-4207-bb10-b5542d3a663b","WhiteCULの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:WhiteCUL」とそれぞれクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://whitecul.zan-shin.net/guideline\n"),
            new VOICEVOXSpeakerInfo("0f56c2f2-644c-49c9-8989-94e11f7129d0","個人が後鬼の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:後鬼」とクレジットを記載すれば、商用・非商用で利用可能です。\nただし企業が携わる形で利用する場合は、「[【鬼っ子ハンターついなちゃん】プロジェクト](https://ついなちゃん.com/mail/)」に対し事前確認を取る必要があります。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://ついなちゃん.com/voicevox_terms/\n"),
            new VOICEVOXSpeakerInfo("044830d2-f23b-44d6-ac0d-b5d733caa900","個人がNo.7の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:No.7」とクレジットを記載すれば、非商用（同人利用や配信による収入はOK）で利用可能です。\nその他商用利用の場合は、「[No.7製作委員会](https://voiceseven.com/)」に対し事前確認を取る必要があります。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://voiceseven.com/\n"),
            new VOICEVOXSpeakerInfo("468b8e94-9da4-4f7a-8715-a22a48844f9e","ちび式じいの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:ちび式じい」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://docs.google.com/presentation/d/1AcD8zXkfzKFf2ertHwWRwJuQXjNnijMxhz7AJzEkaI4\n"),
            new VOICEVOXSpeakerInfo("0693554c-338e-4790-8982-b9c6d476dc69","櫻歌ミコの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:櫻歌ミコ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://voicevox35miko.studio.site/rule\n"),
            new VOICEVOXSpeakerInfo("a8cc6d22-aad0-4ab8-bf1e-2f843924164a","小夜/SAYOの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:小夜/SAYO」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://316soramegu.wixsite.com/sayo-official/guideline\n"),
            new VOICEVOXSpeakerInfo("882a636f-3bac-431a-966d-c5e6bba9f949","ナースロボ＿タイプＴの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:ナースロボ＿タイプＴ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://www.krnr.top/rules\n"),
            new VOICEVOXSpeakerInfo("471e39d2-fb11-4c8c-8d89-4b322d2498e0","†聖騎士 紅桜†の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:†聖騎士 紅桜†」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。\nhttps://commons.nicovideo.jp/material/nc296132\n"),
            new VOICEVOXSpeakerInfo("0acebdee-a4a5-4e12-a695-e19609728e30","雀松朱司の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:雀松朱司」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。\nhttps://virvoxproject.wixsite.com/official/voicevoxの利用規約\n"),
            new VOICEVOXSpeakerInfo("7d1e7ba7-f957-40e5-a3fc-da49f769ab65","麒ヶ島宗麟の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:麒ヶ島宗麟」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。\nhttps://virvoxproject.wixsite.com/official/voicevoxの利用規約\n"),
            new VOICEVOXSpeakerInfo("ba5d2428-f7e0-4c20-ac41-9dd56e9178b4","春歌ナナの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:春歌ナナ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://nanahira.jp/haruka_nana/guideline.html\n"),
            new VOICEVOXSpeakerInfo("00a5c10c-d3bd-459f-83fd-43180b521a44","猫使アルの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:猫使アル」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://nekotukarb.wixsite.com/nekonohako/利用規約\n"),
            new VOICEVOXSpeakerInfo("c20a2254-0349-4470-9fc8-e5c0f8cf3404","猫使ビィの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:猫使ビィ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://nekotukarb.wixsite.com/nekonohako/利用規約\n"),
            new VOICEVOXSpeakerInfo("1f18ffc3-47ea-4ce0-9829-0576d03a7ec8","中国うさぎの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:中国うさぎ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("04dbd989-32d0-40b4-9e71-17c920f2a8a9","栗田まろんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:栗田まろん」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://aivoice.jp/character/maron/\n"),
            new VOICEVOXSpeakerInfo("dda44ade-5f9c-4a3a-9d2c-2a976c7476d9","あいえるたんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:あいえるたん」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://www.infiniteloop.co.jp/special/iltan/terms/\n"),
            new VOICEVOXSpeakerInfo("287aa49f-e56b-4530-a469-855776c84a8d","満別花丸の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:満別花丸」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://100hanamaru.wixsite.com/manbetsu-hanamaru/rule\n"),
            new VOICEVOXSpeakerInfo("97a4af4b-086e-4efd-b125-7ae2da85e697","琴詠ニアの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:琴詠ニア」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://commons.nicovideo.jp/works/nc315435\n"),
            new VOICEVOXSpeakerInfo("0ebe2c7d-96f3-4f0e-a2e3-ae13fe27c403","個人がVoidollの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:Voidoll(CV:丹下桜)」とクレジットを記載すれば、商用・非商用で利用可能です。\nただし法人による利用の場合は、個別に問い合わせ(https://qa.nicovideo.jp/)が必要です。\n\n利用規約の詳細は以下をご確認ください。\nhttps://blog.nicovideo.jp/niconews/224589.html\n"),
            new VOICEVOXSpeakerInfo("0156da66-4300-474a-a398-49eb2e8dd853","ぞん子の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:ぞん子」とクレジットを記載すれば、商用・非商用で利用可能です。\nただし商用利用の場合は、個別に問い合わせ(https://zonko.zone-energy.jp/contact)が必要です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zonko.zone-energy.jp/guideline\n"),
            new VOICEVOXSpeakerInfo("4614a7de-9829-465d-9791-97eb8a5f9b86","中部つるぎの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:中部つるぎ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("3b91e034-e028-4acb-a08d-fbdcd207ea63","離途の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:離途」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://litmus9.com/#/voicebank#rules\n"),
            new VOICEVOXSpeakerInfo("0b466290-f9b6-4718-8d37-6c0c81e824ac","黒沢冴白の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:黒沢冴白」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://www.virvoxproject.com/voicevoxの利用規約\n"),
            new VOICEVOXSpeakerInfo("462cd6b4-c088-42b0-b357-3816e24f112e","個人がユーレイちゃんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:ユーレイちゃん(CV:神崎零)」とクレジットを記載すれば、非商用（同人利用や配信による収入は OK）で利用可能です。\nその他商用利用の場合は、「[ユーステラ](https://u-stella.co.jp/)」に対し事前確認を取る必要があります。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://u-stella.co.jp/voicevox-ure-chan-tucumo-terms-of-use/\n"),
            new VOICEVOXSpeakerInfo("80802b2d-8c75-4429-978b-515105017010","東北ずん子の音声ライブラリを用いて生成した音声は、\n「VOICEVOX:東北ずん子」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("1bd6b32b-d650-4072-bbe5-1d0ef4aaa28b","東北きりたんの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:東北きりたん」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
            new VOICEVOXSpeakerInfo("ab4c31a3-8769-422a-b412-708f5ae637e8","東北イタコの音声ライブラリを用いて生成した音声は、\n「VOICEVOX:東北イタコ」とクレジットを記載すれば、商用・非商用で利用可能です。\n\n利用規約の詳細は以下をご確認ください。  \nhttps://zunko.jp/con_ongen_kiyaku.html\n"),
        ];

        /// <summary>
        /// A fixed identifier string for the engine itself. It is kept separate from the
        /// per-speaker identifiers in the catalogue and terms lists.
        /// </summary>
        public string Uuid { get; } = "074fc39e-678b-4c13-8916-ffca8d505d1d";
        /// <summary>
        /// Constant author text, set once and never derived from the catalogue.
        /// </summary>
        public string Author { get; } = "ヒホ";
        /// <summary>
        /// A content identifier in the same style as the second arguments returned by
        /// GetSpeakerDetails. It is fixed at construction.
        /// </summary>
        public string ContentId { get; } = "nc256993";

        /// <summary>
        /// Maps a character's display name to a new VOICEVOXSpeakerDetails built from a label and
        /// an identifier string. The switch compares strings exactly and ordinally, with no
        /// trimming, case folding or width normalization. A name with a trailing space, or with a
        /// half-width character where the case uses a full-width one, falls through to the discard
        /// arm and yields null. The discard also matches a null argument, so null in gives null out
        /// rather than an exception. Several names return equal argument pairs, yet each call still
        /// allocates its own object. Some cases pass an empty string as the identifier, so callers
        /// must tolerate that as well as a null result. The case labels are the catalogue's name
        /// values, so renaming a character in the JSON silently breaks its lookup here.
        /// </summary>
        public VOICEVOXSpeakerDetails? GetSpeakerDetails(string name) => name switch
        {
            "四国めたん" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "ずんだもん" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "春日部つむぎ" => new VOICEVOXSpeakerDetails("春日部つむぎ公式", "sm39656626"),
            "雨晴はう" => new VOICEVOXSpeakerDetails("雨晴はう", "sm39845370"),
            "波音リツ" => new VOICEVOXSpeakerDetails("カノン", "sm39656129"),
            "玄野武宏" => new VOICEVOXSpeakerDetails("VirVox Project", "nc247844"),
            "白上虎太郎" => new VOICEVOXSpeakerDetails("VirVox Project", "nc247844"),
            "青山龍星" => new VOICEVOXSpeakerDetails("VirVox Project", "nc247844"),
            "冥鳴ひまり" => new VOICEVOXSpeakerDetails("ことらん", "sm40066684"),
            "九州そら" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "もち子さん" => new VOICEVOXSpeakerDetails("もちぞら模型店", "nc273508"),
            "剣崎雌雄" => new VOICEVOXSpeakerDetails("剣崎雌雄", "sm40958945"),
            "WhiteCUL" => new VOICEVOXSpeakerDetails("ZAN-SHIN", "nc312647"),
            "後鬼" => new VOICEVOXSpeakerDetails("鬼っ子ハンターついなちゃんプロジェクト", "nc320435"),
            "No.7" => new VOICEVOXSpeakerDetails("シャドウ商事", "sm41151363"),
            "ちび式じい" => new VOICEVOXSpeakerDetails("式狼縁❖式大元❖ちび式じい公式", ""),
            "櫻歌ミコ" => new VOICEVOXSpeakerDetails("赤乃みずき", "nc287264"),
            "小夜/SAYO" => new VOICEVOXSpeakerDetails("小夜/SAYO", "sm41563418"),
            "ナースロボ＿タイプＴ" => new VOICEVOXSpeakerDetails("捨て犬A", "sm41559811"),
            "†聖騎士 紅桜†" => new VOICEVOXSpeakerDetails("百花 繚乱", "nc296132"),
            "雀松朱司" => new VOICEVOXSpeakerDetails("VirVox Project", "nc247844"),
            "麒ヶ島宗麟" => new VOICEVOXSpeakerDetails("VirVox Project", "nc247844"),
            "春歌ナナ" => new VOICEVOXSpeakerDetails("春歌ナナ制作チーム", ""),
            "猫使アル" => new VOICEVOXSpeakerDetails("猫使プロジェクト", "sm41977555"),
            "猫使ビィ" => new VOICEVOXSpeakerDetails("猫使プロジェクト", "sm41977555"),
            "中国うさぎ" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "栗田まろん" => new VOICEVOXSpeakerDetails("エーアイ", ""),
            "あいえるたん" => new VOICEVOXSpeakerDetails("インフィニットループ", "so42840439"),
            "満別花丸" => new VOICEVOXSpeakerDetails("満点花丸", "sm42837410"),
            "琴詠ニア" => new VOICEVOXSpeakerDetails("ドワンゴ", "nc315435"),
            "Voidoll" => new VOICEVOXSpeakerDetails("ドワンゴ", ""),
            "中部つるぎ" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "ぞん子" => new VOICEVOXSpeakerDetails("ZONe", ""),
            "黒沢冴白" => new VOICEVOXSpeakerDetails("VirVox Project", "nc247844"),
            "離途" => new VOICEVOXSpeakerDetails("LitMus", ""),
            "ユーレイちゃん" => new VOICEVOXSpeakerDetails("ユーステラ(U-Stella)", "nc309120"),
            "東北ずん子" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "東北きりたん" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            "東北イタコ" => new VOICEVOXSpeakerDetails("東北ずん子・ずんだもんプロジェクト", "sm33517192"),
            _ => null,
        };

        /// <summary>
        /// Builds the license shown for one character, and the character argument must not be null
        /// because its Policy is read at once. The license text is chosen by whitespace checking.
        /// If Policy is null, empty or only whitespace, such as "   ", the localized default
        /// summary is formatted with the character's Name in place of its first placeholder. Any
        /// other Policy value is used exactly as stored, without trimming. The display location and
        /// reference URL are the same for every character, so only the text varies between the
        /// licenses this returns.
        /// </summary>
        public IVoiceLicense CreateLicense(VOICEVOXCharacter character)
        {
            // string.Format receives the resource text as its format string. A stray brace in that
            // resource would throw here instead of producing a license.
            return new CommonVoiceLicense(
                string.IsNullOrWhiteSpace(character.Policy)
                    ? string.Format(Resources.Localization.Texts.VOICEVOXTermsSummaryDefault, character.Name)
                    : character.Policy,
                 VoiceLicenseDisplayLocation.StatusBar,
                "https://voicevox.hiroshiba.jp/#characters");
        }

        /// <summary>
        /// Created once per context instance at construction and returned on every read. All
        /// callers of one instance therefore share the same VOICEVOXResource object rather than
        /// each getting a copy.
        /// </summary>
        public IVoiceResource DefaultResources { get; } = new VOICEVOXResource();
    }
}

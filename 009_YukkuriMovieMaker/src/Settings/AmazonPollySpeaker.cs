/*
 * One Polly speaker entry whose four nullable strings raise change notifications through
 * Bindable.Set. Each starts null until set, so code that reads them must allow for missing values.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Amazon Pollyの話者1人分。4つの値がそのまま合成リクエストに渡る
    /// </summary>
    public class AmazonPollySpeaker : Bindable
    {
        string? region;
        /// <summary>リージョン名(例: ap-northeast-1)</summary>
        public string? Region { get => region; set => Set(ref region, value); }

        string? language;
        /// <summary>言語コード(例: ja-JP)</summary>
        public string? Language { get => language; set => Set(ref language, value); }

        string? name;
        /// <summary>ボイスID(例: Mizuki)</summary>
        public string? Name { get => name; set => Set(ref name, value); }

        /// <summary>
        /// Kept as free text, and nothing here checks it against the two engine names.
        /// </summary>
        string? engine;
        /// <summary>standard または neural</summary>
        public string? Engine { get => engine; set => Set(ref engine, value); }
    }
}

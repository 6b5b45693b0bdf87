/*
 * Reads a JSON runtime info file and returns the base URL of one engine entry, trimmed so it ends
 * in exactly one slash. Every failure path, including exceptions from reading or parsing, returns
 * null.
 */
using Newtonsoft.Json.Linq;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// このアプリが起こしたVOICEVOXエンジンが投げてくれる情報ファイルを読む。
    /// </summary>
    internal static class VOICEVOXRuntimeInfo
    {
        /// <summary>
        /// Files whose formatVersion is missing or differs from this value are rejected.
        /// </summary>
        private const int SupportedFormatVersion = 1;

        /// <summary>
        /// 情報ファイルから指定したengineUuidのURLを取ってきてスラッシュ1つに整えて返す。何かおかしかったら全部nullを返す。
        /// engineUuidが未指定、もしくはマッチするエントリが見つからない場合もnullを返す。
        /// </summary>
        public static string TryGetEngineURL(string path, string engineUuid, DateTime? updatedAfter = null)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(engineUuid) || !File.Exists(path))
                {
                    return null;
                }
                // Local last-write time compared directly with updatedAfter, so a file written
                // before that moment is treated as stale.
                DateTime writeTime = File.GetLastWriteTime(path);
                if (updatedAfter != null && writeTime < updatedAfter.Value)
                {
                    return null;
                }

                JObject root = JObject.Parse(File.ReadAllText(path));
                if (root["formatVersion"]?.Value<int>() != SupportedFormatVersion)
                {
                    return null;
                }

                JArray engineInfos = root["engineInfos"] as JArray;
                // The UUID comparison ignores case, and the first matching entry wins.
                JToken match = engineInfos?.FirstOrDefault(x => string.Equals(x["uuid"]?.Value<string>(), engineUuid, StringComparison.OrdinalIgnoreCase));

                string rawUrl = match?["url"]?.Value<string>();
                // Only absolute http or https URLs pass, and the prefix check is case-sensitive.
                if (string.IsNullOrWhiteSpace(rawUrl) || (!rawUrl.StartsWith("http://") && !rawUrl.StartsWith("https://")))
                {
                    return null;
                }

                return rawUrl.TrimEnd('/') + "/";
            }
            catch
            {
                // どんなエラーでもBaseURL解決全体は続行する
                return null;
            }
        }
    }
}

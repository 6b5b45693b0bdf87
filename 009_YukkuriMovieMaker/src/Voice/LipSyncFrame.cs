/*
 * Reads an HTK label file line by line into LabFrame records, then maps each phoneme to a mouth
 * shape for lip-sync. FromLabFile does the parsing, FromLabFrames does the mapping, and ToVowel
 * chooses the shape.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// ラベル（.lab）の一行：音素と、その始まりと終わり
    /// </summary>
    public record LabFrame(TimeSpan Start, TimeSpan End, string Label);

    /// <summary>
    /// 口パク用の一区間：母音（a/i/u/e/o、それ以外は閉じた口 N）と、その始まりと終わり
    /// </summary>
    public record LipSyncFrame(TimeSpan Start, TimeSpan End, string Vowel)
    {
        /// <summary>
        /// HTK形式のラベルファイル（開始 終了 音素、時間は100ナノ秒単位）を読む。ファイルが無ければ null
        /// </summary>
        public static LipSyncFrame[]? FromLabFile(string path)
        {
            // A missing file gives null, but an empty file gives an empty array.
            if (!File.Exists(path))
                return null;
            var frames = new List<LabFrame>();
            foreach (var line in File.ReadAllLines(path))
            {
                // A null separator array splits on any whitespace, and empty entries are dropped,
                // so runs of spaces or tabs count as one gap.
                var parts = line.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than three fields, or with non-integer times, are skipped
                // without an error. Any fields after the third are ignored.
                if (parts.Length < 3
                    || !long.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var start)
                    || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var end))
                    continue;
                // The times are 100 ns ticks. For example, "0 500000 a" becomes a frame from 0 to
                // 50 ms with label a.
                frames.Add(new LabFrame(TimeSpan.FromTicks(start), TimeSpan.FromTicks(end), parts[2]));
            }
            return FromLabFrames(frames);
        }

        /// <summary>
        /// 音素の並びを母音の区間にする。子音は閉じた口（N）として扱う
        /// </summary>
        public static LipSyncFrame[] FromLabFrames(IEnumerable<LabFrame> frames)
        {
            return frames.Select(x => new LipSyncFrame(x.Start, x.End, ToVowel(x.Label))).ToArray();
        }

        static string ToVowel(string label)
        {
            // The match ignores case, so "A" gives "a", while "k", "pau" or "cl" give "N".
            return label.ToLowerInvariant() switch
            {
                "a" => "a",
                "i" => "i",
                "u" => "u",
                "e" => "e",
                "o" => "o",
                _ => "N",
            };
        }
    }
}

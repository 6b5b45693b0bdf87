/*
 * Holds the persisted settings for the FFmpeg writer and turns them into two FFmpeg argument
 * lists, one for video and one for audio. Each list starts from the chosen bit rate or quality.
 * The user's option string is merged over it with OptionsToDictionary, and NormalizeArgsDictionary
 * then resolves alias keys and converts bit-rate values. Codec, format and log level are filled in
 * only where no entry was given. Nothing is cached: every read rebuilds the lists from the current
 * fields, and the derived properties are left out of JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Newtonsoft.Json;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    public class FFmpegVideoFileWriterSettings : SettingsBase<FFmpegVideoFileWriterSettings>
    {
        private int width;
        private int height;
        private int fps;
        private int hz;
        private int length;
        private VideoBitRateMode videoBitRateMode;
        private VideoBitRateControlMode videoBitRateControlMode;
        private int videoBitRate;
        private int videoQuality;
        private AudioBitRate audioBitRate;
        private string videoOptions;
        private string audioOptions;
        private ImmutableList<FFmpegVideoFileWriterPreset> presets;

        /// <summary>
        /// Sets only the rate, quality, option and preset defaults; size, rates and length stay 0,
        /// and the enum fields take their zero members Auto and CBR, so a fresh instance produces
        /// b:v 10000k.
        /// </summary>
        public FFmpegVideoFileWriterSettings()
        {
            videoBitRate = 10000;
            videoQuality = 55;
            audioBitRate = AudioBitRate.kb192;
            videoOptions = "";
            audioOptions = "";
            // Each preset pairs a video option string with an audio option string, and "-f null"
            // is the entry for the side a format leaves out.
            presets = ImmutableList.Create(
                new FFmpegVideoFileWriterPreset("AVI", "-c:v rawvideo -f avi", "-c:a mp3 -f avi"),
                new FFmpegVideoFileWriterPreset("GIF", "-c:v gif -f gif", "-f null"),
                new FFmpegVideoFileWriterPreset("MP3", "-f null", "-c mp3 -f mp3"),
                new FFmpegVideoFileWriterPreset("MP4 / AV1+AAC", "-c:v libsvtav1 -f mp4", "-c:a aac -f mp4"),
                new FFmpegVideoFileWriterPreset("MP4 / H.264+AAC", "-c:v h264 -f mp4", "-c:a aac -f mp4"),
                new FFmpegVideoFileWriterPreset("MP4 / VP9+AAC", "-c:v vp9 -f mp4", "-c:a aac -f mp4"),
                new FFmpegVideoFileWriterPreset("WebP", "-c:v webp -f webp", "-f null"));
        }

        public override SettingsCategory Category => SettingsCategory.None;

        public override string Name => Texts.FFmpegVideoFileWriterSettingsName;

        public override bool HasSettingView => false;

        public override object? SettingView => null;

        public int Width { get => width; set => Set(ref width, value); }
        public int Height { get => height; set => Set(ref height, value); }
        public int FPS { get => fps; set => Set(ref fps, value); }
        public int Hz { get => hz; set => Set(ref hz, value); }
        public int Length { get => length; set => Set(ref length, value); }
        public VideoBitRateMode VideoBitRateMode { get => videoBitRateMode; set => Set(ref videoBitRateMode, value); }
        public VideoBitRateControlMode VideoBitRateControlMode { get => videoBitRateControlMode; set => Set(ref videoBitRateControlMode, value); }
        public int VideoBitRate { get => videoBitRate; set => Set(ref videoBitRate, value); }
        public int VideoQuality { get => videoQuality; set => Set(ref videoQuality, value); }
        public AudioBitRate AudioBitRate { get => audioBitRate; set => Set(ref audioBitRate, value); }
        public string VideoOptions { get => videoOptions; set => Set(ref videoOptions, value); }
        public string AudioOptions { get => audioOptions; set => Set(ref audioOptions, value); }
        /// <summary>
        /// A plain auto-property that bypasses Set; Initialize reads it to decide whether the AVI
        /// preset update still has to run.
        /// </summary>
        public int PresetVersion { get; set; }
        public ImmutableList<FFmpegVideoFileWriterPreset> Presets { get => presets; set => Set(ref presets, value); }

        /// <summary>
        /// Recomputed on every read and excluded from JSON, so only the fields above are stored;
        /// VideoArgsString and AudioArgsString each build a fresh dictionary.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, string> VideoArgs => CreateVideoArgsDictionary();
        [JsonIgnore]
        public Dictionary<string, string> AudioArgs => CreateAudioArgsDictionary();
        [JsonIgnore]
        public string VideoArgsString => ArgsDictionaryToString(VideoArgs);
        [JsonIgnore]
        public string AudioArgsString=> ArgsDictionaryToString(AudioArgs);

        /// <summary>
        /// With the default kb192, b:a starts as "192k" and leaves normalization as "192000".
        /// Defaults are applied after normalization, so a user "-acodec mp3" already counts as c:a
        /// and suppresses the aac default.
        /// </summary>
        private Dictionary<string, string> CreateAudioArgsDictionary()
        {
            var dic = new Dictionary<string, string>();
            if (AudioBitRate != AudioBitRate.None)
            {
                dic["b:a"] = $"{(int)AudioBitRate}k";
            }
            var result = OptionsToDictionary(dic, AudioOptions, "a");
            if (!result.ContainsKey("c:a"))
            {
                result["c:a"] = "aac";
            }
            if (!result.ContainsKey("f"))
            {
                result["f"] = "mp4";
            }
            if (!result.ContainsKey("loglevel"))
            {
                result["loglevel"] = "warning";
            }
            return result;
        }

        /// <summary>
        /// Writes each entry as "-key value", or as just "-key" when the value is empty, so y with
        /// "" becomes "-y". Aggregate has no seed and would throw on an empty dictionary, but both
        /// builders always add c, f and loglevel entries first.
        /// </summary>
        private static string ArgsDictionaryToString(Dictionary<string, string> dic) => dic.Select(x => string.IsNullOrEmpty(x.Value) ? "-" + x.Key : "-" + x.Key + " " + x.Value).Aggregate((a, b) => a + " " + b);
        /// <summary>
        /// In Quality mode the subtraction is done on integers before the division: quality 55
        /// gives 45 / 100.0 * 51 = 22.95, which F0 formats as "23". The key already carries :v, so
        /// NormalizeArgKey leaves it unchanged.
        /// </summary>
        private Dictionary<string, string> CreateVideoArgsDictionary()
        {
            var dic = new Dictionary<string, string>();
            // ビットレートが指定されているとき
            if (VideoBitRateMode != VideoBitRateMode.None)
            {
                // CBRモード
                if (VideoBitRateControlMode == VideoBitRateControlMode.CBR)
                {
                    // The value is in kilobits, and normalization rewrites it, so the default
                    // 10000 becomes "10000000".
                    dic["b:v"] = $"{VideoBitRate}k";
                }
                else
                {
                    // CRFモード（100<->CRF 51~0）
                    dic["crf:v"] = ((100 - VideoQuality) / 100.0 * 51).ToString("F0");
                }
            }
            // User options are written over the computed entries, so an exact "-b:v" replaces the
            // value set here, while an alias such as "-b" is merged into b:v only during
            // normalization.
            var result = OptionsToDictionary(dic, VideoOptions, "v");
            if (!result.ContainsKey("c:v"))
            {
                result["c:v"] = "h264";
            }
            if (!result.ContainsKey("f"))
            {
                result["f"] = "mp4";
            }
            if (!result.ContainsKey("loglevel"))
            {
                result["loglevel"] = "warning";
            }
            return result;
        }

        /// <summary>
        /// Works on a copy, so the caller's dictionary is not changed. A later duplicate key in the
        /// option string overwrites an earlier one.
        /// </summary>
        private static Dictionary<string, string> OptionsToDictionary(Dictionary<string, string> dic, string args, string type)
        {
            var result = new Dictionary<string, string>(dic);
            // Empty options still go through normalization, so the computed b:a or b:v value is
            // converted either way.
            if (string.IsNullOrWhiteSpace(args))
            {
                return NormalizeArgsDictionary(result, type);
            }
            // Splitting on " -" gives one piece per option: "-c:v h264 -f mp4" yields c:v with
            // h264 and f with mp4.
            foreach (var a in args.Split(" -").Select(x => x.TrimStart('-').Trim().Split(' ')))
            {
                if (a.Length == 0 || string.IsNullOrWhiteSpace(a[0]))
                {
                    continue;
                }
                var key = a[0];
                // The first token is the key and the remaining tokens are rejoined with spaces, so
                // a bare flag like "-y" gets an empty value.
                var value = a.Skip(1).DefaultIfEmpty(string.Empty).Aggregate((a, b) => a + " " + b).Trim();
                result[key] = value;
            }
            return NormalizeArgsDictionary(result, type);
        }

        /// <summary>
        /// Building a new dictionary lets keys that map to the same name, such as "b" and "b:v",
        /// collapse into one entry, where the value enumerated later wins.
        /// </summary>
        private static Dictionary<string, string> NormalizeArgsDictionary(Dictionary<string, string> dic, string type)
        {
            var result = new Dictionary<string, string>();
            foreach (var (k, v) in dic)
            {
                var key = NormalizeArgKey(k, type);
                var value = NormalizeArgValue(key, v);
                result[key] = value;
            }
            return result;
        }

        /// <summary>
        /// The builders pass type as "v" or "a"; stream-neutral aliases get that suffix, so "-c
        /// vp9" in VideoOptions becomes c:v, while "aq" always maps to q:a. Unlisted keys,
        /// including keys that already have a suffix, pass through unchanged.
        /// </summary>
        private static string NormalizeArgKey(string key, string type)
        {
            return key switch
            {
                "crf" => "crf:" + type,
                "b" => "b:" + type,
                "aq" => "q:a",
                "qscale:v" => "q:v",
                "qscale:a" => "q:a",
                "qscale" => "q:" + type,
                "q" => "q:" + type,
                "codec:v" => "c:v",
                "codec:a" => "c:a",
                "acodec" => "c:a",
                "vcodec" => "c:v",
                "codec" => "c:" + type,
                "c" => "c:" + type,
                // frame output count
                "vframes" => "frames:v",
                "aframes" => "frames:a",
                "frames" => "frames:" + type,
                // filter graph
                "vf" => "filter:v",
                "af" => "filter:a",
                "filter" => "filter:" + type,
                // codec tag
                "vtag" => "tag:v",
                "atag" => "tag:a",
                "tag" => "tag:" + type,
                // default
                _ => key,
            };
        }

        /// <summary>
        /// Only bit-rate values are rewritten; every other value is kept verbatim.
        /// </summary>
        private static string NormalizeArgValue(string key, string value) => key is "b:a" or "b:v" ? NormalizeKbString(value) : value;

        // example: 96 -> 96, 96k -> 96000, 96Ki -> 98304, 96KiB -> 786432
        private static string NormalizeKbString(string value)
        {
            // Kept so that input which cannot be parsed, such as "auto" or "1.5m", comes back
            // exactly as given, case included.
            var original = value;
            value = value.ToLower(); // 小文字に統一
            var bit = false;
            if (value.Length > 0 && value[^1] == 'b')
            {
                bit = true;
                value = value[..^1];
            }
            int multiplier;
            if (value.Length > 0 && value[^1] == 'i')
            {
                multiplier = 1024;
                value = value[..^1];
            }
            else
            {
                multiplier = 1000;
                // A trailing b counts as bytes only when it follows i: "96kb" loses the b above,
                // but bit is cleared here, so the result is 96000, not 768000.
                bit = false;
            }
            var prefix = 0;
            if (value.Length > 0)
            {
                // An unknown last character leaves prefix 0, so a plain number is multiplied by 1.
                prefix = value[^1] switch
                {
                    'k' => 1,
                    'm' => 2,
                    'g' => 3,
                    _ => 0,
                };
                if (prefix != 0)
                {
                    value = value[..^1];
                }
            }
            if (int.TryParse(value, out var num))
            {
                return (((bit ? 8 : 1) * num) * Math.Pow(multiplier, prefix)).ToString();
            }
            return original;
        }

        /// <summary>
        /// If a stored AVI preset matches both listed option strings exactly, its video options are
        /// changed in place on the element, so the Presets list itself is not replaced through Set.
        /// Any AVI preset with other options is left alone.
        /// </summary>
        public override void Initialize()
        {
            // version 1: AVI出力のvideo-argsが誤っているため修正
            if (PresetVersion < 1)
            {
                var avi = presets.FirstOrDefault(x => x.Name == "AVI" && x.VideoOptions == "-c:v rawvideo -pix_fmt argb -f avi" && x.AudioOptions == "-c:a mp3 -f avi");
                if (avi != null)
                {
                    avi.VideoOptions = "-c:v rawvideo -f avi";
                }
            }
            // Recorded after the check so that later calls skip the update.
            PresetVersion = 1;
        }
    }
}

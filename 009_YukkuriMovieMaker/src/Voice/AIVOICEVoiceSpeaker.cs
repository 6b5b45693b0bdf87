/*
 * Adapts one A.I.VOICE speaker from the settings list to the voice speaker interface, giving its
 * identity, text format, credits and style-aware parameters. CreateVoiceAsync runs one synthesis
 * at a time under a static semaphore. It picks a preset, or builds an edited temporary one, sends
 * the text to AIVOICEAPI, then predicts where the editor wrote its output by reading the editor's
 * save settings. The found audio is copied or wrapped into filePath, its .lab file gives the
 * lip-sync frames, and every side file is deleted. After the first synthesis in the process, the
 * speaker list is reloaded once.
 */
using NWaves.Utils;
using System.IO;
using System.Xml;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Voice.AIVOICE;

using Speaker = YukkuriMovieMaker.Settings.AIVOICESettings.AIVOICESpeaker;

namespace YukkuriMovieMaker.Voice
{
    internal partial class AIVOICEVoiceSpeaker : IVoiceSpeaker
    {
        /// <summary>
        /// Credit entry looked up by exact speaker name for SpeakerAuthor and SpeakerContentId.
        /// </summary>
        private record SpeakerDetails(string Name, string Author, string ContentId);

        /// <summary>
        /// Speakers whose name is in this list take English text; every other name takes Japanese.
        /// </summary>
        private static readonly string[] englishSpeakers = ["Kotonoha Akane (English)", "Kotonoha Aoi (English)"];

        /// <summary>
        /// Names missing from this table make SpeakerAuthor and SpeakerContentId return null.
        /// </summary>
        private readonly static SpeakerDetails[] details = 
        [
            new ("カキョウヨサリ", "例作者A", "sm43917336"),
            new ("つくよみちゃん", "例作者B/つくよみちゃん公式", "nc250184"),
            new ("タンゲコトエ", "例作者C", "sm40209681")
        ];

        private readonly Speaker speaker;
        /// <summary>
        /// Ordered style codes of the speaker, matched as a whole sequence in CreateStyleParameter.
        /// </summary>
        private readonly string[] styles;
        public string SpeakerName { get; }
        public string API { get; }
        public string ID { get; }
        public SupportedTextFormat Format { get; }
        public IVoiceLicense License { get; }
        public IVoiceResource? Resource => null;

        public AIVOICEVoiceSpeaker(Speaker speaker)
        {
            this.speaker = speaker;
            SpeakerName = speaker.Name;
            API = speaker.Host;
            // ID equals the speaker name, so IsMatch pairs a host with a name.
            ID = speaker.Name;
            Format = englishSpeakers.Contains(speaker.Name) ? SupportedTextFormat.English : SupportedTextFormat.Japanese;
            License = new AIVOICEVoiceLicense();
            styles = speaker.Styles;
        }
        public string EngineName => "A.I.VOICE";
        /// <summary>
        /// FirstOrDefault yields null for an unlisted speaker, so the result can be null despite
        /// the declared type.
        /// </summary>
        public string SpeakerAuthor => details.FirstOrDefault(x => x.Name == speaker.Name)?.Author;
        public string SpeakerContentId => details.FirstOrDefault(x => x.Name == speaker.Name)?.ContentId;
        public bool IsVoiceDataCachingRequired => false;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new AIVOICEVoiceParameter()
            {
                Style = CreateStyleParameter()
            };
        }
        /// <summary>
        /// List patterns match the whole array in order, so ["S", "J"] or any extra code falls to
        /// null, meaning the parameter carries no style part.
        /// </summary>
        private IAIVOICEVoiceStyleParameter? CreateStyleParameter()
        {
            return styles switch
            {
                ["J"] => new AIVOICEVoiceStyleJParameter(),
                ["J", "S"] => new AIVOICEVoiceStyleJSParameter(),
                ["J", "A", "S"] => new AIVOICEVoiceStyleJASParameter(),
                _ => null,
            };
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }
        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // A parameter from another engine can't be reused, so fresh defaults are returned.
            if (currentParameter is not AIVOICEVoiceParameter parameter)
            {
                return CreateVoiceParameter();
            }
            var style = CreateStyleParameter();
            // Compares runtime types, so when the speaker's style set changes the old style values
            // are replaced with new defaults. When both are null or of the same type, the values
            // are kept and only the change event is raised.
            if (parameter.Style?.GetType() != style?.GetType())
            {
                parameter.Style = style;
            }
            else
            {
                parameter.RaiseStyleChangedEvent();
            }
            return parameter;
        }

        /// <summary>
        /// Name given to the edited preset that is passed with its JSON when style overrides are
        /// active.
        /// </summary>
        private static readonly string tmpPresetName = Texts.AIVOICETemporaryPresetName;
        /// <summary>
        /// Static, so all speakers share it and only one synthesis runs at a time. This keeps the
        /// shared temporary preset name and the newest-file lookup in GetTemporaryFileInfos from
        /// overlapping.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new(1);
        /// <summary>
        /// Static and never reset, so the voice list reload after synthesis happens once per
        /// process.
        /// </summary>
        private static bool isCharactersReloaded = false;

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not AIVOICEVoiceParameter aiparam)
            {
                return null;
            }
            // Checked before taking the semaphore, so a refused call never waits on another
            // synthesis.
            if (!AIVOICESettings.Default.IsTermsAgreed)
            {
                throw new Exception(YukkuriMovieMaker.Resources.Localization.Texts.TermsNotAgreedYetMessage);
            }
            LipSyncFrame[]? lipSyncFrames = null;
            await semaphore.WaitAsync();
            try
            {
                // The API calls and file work block, so they run on the thread pool while the
                // semaphore stays held.
                await Task.Run(() =>
                {
                    var presets = AIVOICEAPI.GetVoicePresetNames(API);
                    string preset;
                    string json;
                    // A non-default style needs the preset's JSON edited. The chosen preset is
                    // used if the host lists it, otherwise the preset named after the speaker.
                    if (aiparam.Style is not null && !aiparam.Style.IsDefault)
                    {
                        //アクセント上書きパラメータが指定されている場合はVoicePresetを編集する
                        var p = presets.Contains(aiparam.Preset) ? aiparam.Preset : ID;
                        //プリセットを取得する
                        json = AIVOICEAPI.GetVoicePreset(API, p);
                        var j = Newtonsoft.Json.Linq.JObject.Parse(json);
                        //プリセット名を一時的なプリセット名に変更
                        j["PresetName"] = tmpPresetName;
                        //アクセント上書きを変更したものを用いる
                        aiparam.Style.ApplyTo(j);
                        //一時的なプリセット名
                        preset = tmpPresetName;
                        //プリセット情報
                        json = j.ToString();
                    }
                    else
                    {
                        // Without style overrides, only the preset name is sent, and an empty JSON
                        // string is passed.
                        preset = presets.Contains(aiparam.Preset) ? aiparam.Preset : ID;
                        json = "";
                    }
                    //パラメータ
                    var param = new Newtonsoft.Json.Linq.JObject()
                    {
                        ["Volume"] = 1,
                        ["Speed"] = aiparam.Speed / 100.0,
                        ["Pitch"] = aiparam.Pitch / 100.0,
                        ["PitchRange"] = aiparam.PitchRange / 100.0,
                        ["MiddlePause"] = aiparam.MiddlePause,
                        ["LongPause"] = aiparam.LongPause,
                        ["SentencePause"] = aiparam.SentencePause,
                    }.ToString();

                    // Speed, Pitch and PitchRange are sent divided by 100, so a Speed of 120
                    // becomes 1.2. Volume is fixed at 1 and the pauses pass through unscaled.
                    AIVOICEAPI.CreateVoice(API, text, preset, json, param, filePath);

                    // The editor writes its own file names, so the real output, text and label
                    // paths are derived from its settings rather than assumed.
                    var (srcFile, srcText, srcLipSync, samplesPerSec, bitDepth, pcmAudioTypeID) = GetTemporaryFileInfos(filePath);
                    try
                    {
                        lipSyncFrames = LipSyncFrame.FromLabFile(srcLipSync);
                        // An empty label file counts as no lip sync, so the pronounce carries
                        // null.
                        if (lipSyncFrames?.Length == 0)
                        {
                            lipSyncFrames = null;
                        }
                        CopyOutputFileTo(srcFile, filePath, samplesPerSec, bitDepth, pcmAudioTypeID);
                    }
                    finally
                    {
                        // File.Exists returns false for null, which covers a naming-rule search
                        // that found no file. The side files are removed even when the copy
                        // throws.
                        if (srcFile != filePath && File.Exists(srcFile))
                        {
                            File.Delete(srcFile);
                        }
                        if (File.Exists(srcText))
                        {
                            File.Delete(srcText);
                        }
                        if (File.Exists(srcLipSync))
                        {
                            File.Delete(srcLipSync);
                        }
                    }
                });
                // Runs only after a synthesis that did not throw, so a failed first call leaves
                // the flag unset.
                if (!isCharactersReloaded)
                {
                    await AIVOICESettings.Default.UpdateVoiceListAsync();
                    isCharactersReloaded = true;
                }
            }
            finally
            {
                semaphore.Release();
            }
            return new AIVOICEPVoicePronounce()
            {
                LipSyncFrames = lipSyncFrames
            };
        }

        /// <summary>
        /// Reads the editor's save settings to predict the output name and format. If the file
        /// can't be loaded, the document stays empty and the defaults apply: dialog mode, 16-bit,
        /// 44100 Hz, PCM with header, so .wav.
        /// </summary>
        private static (string SrcFile, string SrcText, string SrcLipSync, int SamplesPerSec, int BitDepth, int PcmAudioTypeID) GetTemporaryFileInfos(string dstFile)
        {
            string aivoiceSettingsFile = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "AI", "A.I.VOICE Editor", "1.0", "Standard.settings"
                );
            var doc = new XmlDocument();
            try
            {
                doc.Load(aivoiceSettingsFile);
            }
            catch { }
            var settingNode = doc?.SelectSingleNode("UserSettings")?.SelectSingleNode("SaveWave");
            var filePathSelectionMode = settingNode?.SelectSingleNode("FilePathSelectionMode")?.InnerText ?? "FileSaveDialog";
            var outDir = settingNode?.SelectSingleNode("NamingRule")?.SelectSingleNode("OutDir")?.InnerText;
            // When split saving is on, the first piece is taken, named with a "-0" suffix.
            var isSplitVoice = (settingNode?.SelectSingleNode("SplitCondition")?.InnerText ?? "None") != "None";
            var formatNode = settingNode?.SelectSingleNode("Format");
            var formatType = formatNode?.Attributes?["xsi:type"]?.InnerText ?? "PcmAudioFormat";
            if (!int.TryParse(formatNode?.SelectSingleNode("BitDepth")?.InnerText ?? "16", out int bitDepth))
            {
                bitDepth = 16;
            }
            if (!int.TryParse(formatNode?.SelectSingleNode("SamplesPerSec")?.InnerText ?? "44100", out int samplesPerSec))
            {
                samplesPerSec = 44100;
            }
            // WAVE format tags: 7 marks mu-law and 1 marks plain PCM. The value is used only when
            // a .raw file is wrapped.
            int pcmAudioTypeID = (formatNode?.SelectSingleNode("PcmAudioType")?.InnerText ?? "PCM") == "MuLaw" ? 7 : 1;
            var isFileHeaderContained = (settingNode?.SelectSingleNode("IsFileHeaderContained")?.InnerText ?? "true") is "true" or "True" or "TRUE";
            // For example, dstFile "a" with splitting and a WAV header gives "a-0.wav", "a.txt"
            // and "a.lab". Header-less PCM gives ".raw".
            var ext = formatType == "Mp3AudioFormat" ? ".mp3" : formatType == "WmaAudioFormat" ? ".wma" : !isFileHeaderContained ? ".raw" : ".wav";
            var isInc = isSplitVoice ? "-0" : "";
            var srcFile = dstFile + isInc + ext;
            var srcText = dstFile + ".txt";
            var srcLipSync = dstFile + ".lab";
            if (filePathSelectionMode == "NamingRule")
            {
                // In naming-rule mode the newest file with the expected extension in OutDir is
                // taken by creation time. If none exists, srcFile becomes null and the text and
                // label paths keep their dstFile-based names.
                srcFile = Directory.GetFiles(outDir, "*" + ext).OrderByDescending(x => new FileInfo(x).CreationTime).FirstOrDefault();
                // Guards the slice. For example, "C:\o\x.wav" gives "C:\o\x.txt" and "C:\o\x.lab".
                if (srcFile?.Length > ext.Length)
                {
                    srcText = srcFile[..^ext.Length] + ".txt";
                    srcLipSync = srcFile[..^ext.Length] + ".lab";
                }
            }
            return (srcFile, srcText, srcLipSync, samplesPerSec, bitDepth, pcmAudioTypeID);
        }

        private static void CopyOutputFileTo(string srcFile, string dstFile, int samplesPerSec, int bitDepth, int pcmAudioTypeID)
        {
            // A missing source writes nothing, so filePath is left without audio.
            if (!File.Exists(srcFile))
            {
                return;
            }
            else if (Path.GetExtension(srcFile).ToLowerInvariant() == ".raw")
            {
                using var srcStream = new FileStream(srcFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Header-less audio is wrapped as mono WAV using the rate, depth and format tag
                // from the editor settings.
                using var dstStream = new WavFileWriter(dstFile, samplesPerSec, 1, bitDepth, pcmAudioTypeID);
                byte[] buffer = new byte[1024];
                int size = 0;
                // buffer[..size] writes only the bytes read, so the last short chunk isn't padded
                // with stale data.
                while ((size = srcStream.Read(buffer)) > 0)
                {
                    dstStream.Write(buffer[..size]);
                }
                return;
            }
            else
            {
                // MP3, WMA and WAV sources are copied byte for byte. Without an overwrite flag,
                // File.Copy fails if dstFile already exists.
                File.Copy(srcFile, dstFile);
            }
        }
    }
}

/*
 * Generates speech for one configured speaker by calling an external voice engine's API, then
 * moves the audio the engine saved to the path the caller asked for. The constructor copies the
 * speaker's name, host and style list from settings, and that style list decides which style
 * parameter type both CreateVoiceParameter and MigrateParameter produce. CreateVoiceAsync runs one
 * synthesis at a time across all instances through a static semaphore. It builds a preset name,
 * preset JSON and parameter JSON, calls the API, and then CopyOutputFileTo reads the editor's
 * saved-wave settings XML to find the output file and either copies it or wraps raw samples in a
 * WAV header. After the first synthesis that finishes without an exception, the voice list is
 * reloaded once per process.
 */
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Xml;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Voice.AIVOICE;

namespace YukkuriMovieMaker.Voice
{
    internal partial class AIVOICEVoiceSpeaker : IVoiceSpeaker
    {
        private record SpeakerDetails(string Name, string Author, string ContentId);

        private readonly AIVOICESettings.AIVOICESpeaker speaker;
        /// <summary>
        /// Only these exact names get the English text format; every other speaker is treated as
        /// Japanese.
        /// </summary>
        private static readonly string[] englishSpeakers =
        {
            "Kotonoha Akane (English)",
            "Kotonoha Aoi (English)",
        };
        /// <summary>
        /// Credit table; a speaker whose name is not listed gets null for SpeakerAuthor and
        /// SpeakerContentId.
        /// </summary>
        private static readonly SpeakerDetails[] details = {
            new("カキョウヨサリ", "サンプル作者A", "sm43917336"),
            new("つくよみちゃん", "サンプル作者B", "nc250184"),
            new("タンゲコトエ", "サンプル作者C", "sm40209681")
        };
        public string EngineName => "A.I.VOICE";

        public string SpeakerAuthor => details.FirstOrDefault(x => x.Name == speaker.Name)?.Author;

        public string SpeakerContentId => details.FirstOrDefault(x => x.Name == speaker.Name)?.ContentId;

        public bool IsVoiceDataCachingRequired => false;
        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter) => throw new NotSupportedException();

        public IVoiceParameter CreateVoiceParameter() => new AIVOICEVoiceParameter
        {
            Style = CreateStyleParameter(),
        };

        /// <summary>
        /// Matches the style letters as an exact ordered sequence, so ["J","S"] gives the JS
        /// parameter, while ["S","J"], an empty array or a null list gives null, meaning no style
        /// controls.
        /// </summary>
        private IAIVOICEVoiceStyleParameter CreateStyleParameter() => styles switch
        {
            ["J"] => new AIVOICEVoiceStyleJParameter(),
            ["J", "S"] => new AIVOICEVoiceStyleJSParameter(),
            ["J", "A", "S"] => new AIVOICEVoiceStyleJASParameter(),
            _ => null
        };

        public AIVOICEVoiceSpeaker(AIVOICESettings.AIVOICESpeaker speaker)
        {
            this.speaker = speaker;
            this.SpeakerName = this.speaker.Name;
            this.API = this.speaker.Host;
            // ID and SpeakerName both take the speaker name, so IsMatch compares the host plus
            // that name.
            this.ID = this.speaker.Name;
            this.Format = englishSpeakers.Contains(this.speaker.Name) ? SupportedTextFormat.English : SupportedTextFormat.Japanese;
            License = new AIVOICEVoiceLicense();
            this.styles = this.speaker.Styles;
        }

        public bool IsMatch(string api, string id) => API == api && ID == id;

        /// <summary>
        /// Keeps a parameter of the right class but swaps its Style when the style class differs
        /// from what this speaker now produces, null included. When the classes match, it keeps the
        /// existing values and only raises the change event. Any other parameter type is replaced
        /// with fresh defaults.
        /// </summary>
        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            var voiceParameter = currentParameter as AIVOICEVoiceParameter;

            if (voiceParameter == null)
                return CreateVoiceParameter();

            var currentType = voiceParameter.Style?.GetType();
            var newParameter = CreateStyleParameter();
            var newType = newParameter?.GetType();
            if (currentType != newType)
            {
                voiceParameter.Style = newParameter;
            }
            else
            {
                voiceParameter.RaiseStyleChangedEvent();
            }
            return voiceParameter;
        }

        private static readonly string tmpPresetName = Texts.AIVOICETemporaryPresetName;

        /// <summary>
        /// Static, so it is shared by every speaker instance. This also keeps the newest-file
        /// lookup in NamingRule mode from picking up another run's output.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new(1);
        /// <summary>
        /// Static, and set only after a synthesis completes without throwing, so the reload happens
        /// at most once per process.
        /// </summary>
        private static bool isCharactersReloaded = false;
        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not AIVOICEVoiceParameter aiparam)
            {
                return null;
            }
            if (!AIVOICESettings.Default.IsTermsAgreed)
            {
                throw new Exception(Texts.TermsNotAgreedYetMessage);
            }
            // Released in finally, so an exception from the API or the file move does not block
            // later calls.
            await semaphore.WaitAsync();
            try
            {
                await Task.Run(() =>
                {
                    var presets = AIVOICEAPI.GetVoicePresetNames(API);
                    string voicePresetName;
                    string voicePreset;
                    // A non-default style fetches the full preset JSON, using the chosen preset if
                    // the engine lists it and otherwise the one named after the speaker. It
                    // renames the preset to the temporary name, applies the style and sends it.
                    // Otherwise only the name is sent, with an empty preset string.
                    if (aiparam.Style != null && !aiparam.Style.IsDefault)
                    {
                        var preset = presets.Contains(aiparam.Preset) ? aiparam.Preset : ID;
                        voicePreset = AIVOICEAPI.GetVoicePreset(API, preset);
                        var voicePresetJson = JObject.Parse(voicePreset);
                        voicePresetJson["PresetName"] = tmpPresetName;
                        aiparam.Style.ApplyTo(voicePresetJson);
                        voicePresetName = tmpPresetName;
                        voicePreset = voicePresetJson.ToString();
                    }
                    else
                    {
                        voicePresetName = presets.Contains(aiparam.Preset) ? aiparam.Preset : ID;
                        voicePreset = "";
                    }
                    // Volume is fixed at 1. Speed, Pitch and PitchRange are divided by 100, so a
                    // stored 100 sends 1, and the pauses are passed through unchanged.
                    JObject param = new()
                    {
                        ["Volume"] = 1,
                        ["Speed"] = aiparam.Speed / 100,
                        ["Pitch"] = aiparam.Pitch / 100,
                        ["PitchRange"] = aiparam.PitchRange / 100,
                        ["MiddlePause"] = aiparam.MiddlePause,
                        ["LongPause"] = aiparam.LongPause,
                        ["SentencePause"] = aiparam.SentencePause,
                    };
                    AIVOICEAPI.CreateVoice(API, text, voicePresetName, voicePreset, param.ToString(), filePath);
                    // Runs inside the same Task.Run, so the file is moved before the semaphore is
                    // released.
                    CopyOutputFileTo(filePath);
                });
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
            // Always returns null; no pronunciation data is produced.
            return null;
        }

        private static void CopyOutputFileTo(string dstFile)
        {
            string saveDialogSetting = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AI", "A.I.VOICE Editor", "1.0", "Standard.settings");
            XmlDocument xml = new();

            // If the settings file is missing or unreadable, the document stays empty and every
            // lookup below yields null. The defaults then apply: dialog mode, no splitting, and
            // 16-bit 44100 Hz PCM with a header, which resolves to .wav.
            try
            {
                xml.Load(saveDialogSetting);
            }
            catch { }

            var saveWaveSetting = xml?.SelectSingleNode("UserSettings")?.SelectSingleNode("SaveWave");

            string filepathSelectionMode = saveWaveSetting?.SelectSingleNode("FilePathSelectionMode")?.InnerText ?? "FileSaveDialog";
            string outputDir = saveWaveSetting?.SelectSingleNode("NamingRule")?.SelectSingleNode("OutDir")?.InnerText;

            // Any split condition other than "None" adds the "-0" suffix below; with dstFile "a"
            // and WAV output, the source becomes "a-0.wav".
            bool isMultioutputEnabled = (saveWaveSetting?.SelectSingleNode("SplitCondition")?.InnerText ?? "None") != "None";
            var fmtNode = saveWaveSetting?.SelectSingleNode("Format");
            string formatType = fmtNode?.Attributes?["xsi:type"]?.InnerText ?? "PcmAudioFormat";
            int bitDepth;
            if (!int.TryParse(fmtNode?.SelectSingleNode("BitDepth")?.InnerText ?? "16", out bitDepth)) bitDepth = 16;
            int samplesPerSec;
            if (!int.TryParse(fmtNode?.SelectSingleNode("SamplesPerSec")?.InnerText ?? "44100", out samplesPerSec)) samplesPerSec = 44100;
            // 7 and 1 are the WAVE format tags for mu-law and PCM, used only when wrapping
            // headerless output.
            int encoding = (fmtNode?.SelectSingleNode("PcmAudioType")?.InnerText ?? "PCM") == "MuLaw" ? 7 : 1;
            // Defaults to true, and only these three spellings count as true.
            bool format_headerContained = new[] { "true", "True", "TRUE" }.Contains(saveWaveSetting?.SelectSingleNode("IsFileHeaderContained")?.InnerText ?? "true");

            // Mp3 and wma are checked first; the header flag only chooses between .wav and .raw.
            var dstExtension = formatType == "Mp3AudioFormat" ? ".mp3"
                : formatType == "WmaAudioFormat" ? ".wma"
                : format_headerContained ? ".wav" : ".raw";

            var addIndexStr = isMultioutputEnabled ? "-0" : "";
            var srcFile = dstFile + addIndexStr + dstExtension;
            var srctxtFile = dstFile + ".txt";
            // In NamingRule mode the dstFile-based name is ignored and the newest file with the
            // extension in OutDir, by creation time, is taken. If there is none, the method
            // returns without copying, and the text file name is built by swapping the extension.
            if (filepathSelectionMode == "NamingRule")
            {
                srcFile = Directory.GetFiles(outputDir, "*" + dstExtension)
                    .OrderByDescending(x => new FileInfo(x).CreationTime)
                    .FirstOrDefault();
                if (srcFile == null) { return; }
                srctxtFile = srcFile.Substring(0, srcFile.Length - dstExtension.Length) + ".txt";
            }

            if (!File.Exists(srcFile)) { return; }

            // Headerless data is streamed in 1 KB chunks into a mono WAV writer with the parsed
            // rate, depth and encoding. Other formats are copied as-is, and File.Copy throws if
            // dstFile already exists.
            if (dstExtension == ".raw")
            {
                using (FileStream fileStream = new FileStream(srcFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (WavFileWriter wavFileWriter = new WavFileWriter(dstFile, samplesPerSec, 1, bitDepth, encoding))
                {
                    var buffer = new byte[1024];
                    int length;
                    while ((length = fileStream.Read(buffer)) > 0)
                    {
                        wavFileWriter.Write(buffer[..length]);
                    }
                }
            }
            else
            {
                File.Copy(srcFile, dstFile);
            }

            // Removes the engine's audio and text outputs once copied, so only dstFile remains.
            if (File.Exists(srcFile))
            {
                File.Delete(srcFile);
            }
            if (File.Exists(srctxtFile))
            {
                File.Delete(srctxtFile);
            }

        }
    }
}

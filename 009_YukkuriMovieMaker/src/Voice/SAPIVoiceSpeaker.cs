using System.IO;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Win32;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// One SAPI5 voice installed on the machine, spoken through the 32-bit helper's "sapi" command
    /// (COM or System.Speech, as the route it was listed by), or in this process for the AnyCPU and
    /// OneCore COM routes (SAPIComVoices).
    /// </summary>
    internal class SAPIVoiceSpeaker : IVoiceSpeaker
    {
        readonly SAPI5Type type;
        readonly int rateSteps;

        public SAPIVoiceSpeaker(string name, string id, SAPI5Type type, int format, string speed)
        {
            SpeakerName = name;
            ID = id;
            this.type = type;
            // The helper lists the text each voice reads as a number: 1 English, 3 AquesTalk notation,
            // else Japanese text.
            Format = format switch
            {
                1 => SupportedTextFormat.English,
                3 => SupportedTextFormat.Yukkuri,
                _ => SupportedTextFormat.Japanese,
            };
            // The speed field is the voice's number of rate steps for a threefold speed ("10" for
            // most, "20" for CeVIO).
            rateSteps = int.TryParse(speed, out var steps) ? steps : 10;
        }

        public string EngineName => "SAPI5";
        public string SpeakerName { get; }
        public string API => "SAPI5";
        public string ID { get; }
        public bool IsVoiceDataCachingRequired => false;
        public SupportedTextFormat Format { get; }
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;

        /// <summary>
        /// The helper's platform word for this voice's route: "Net" for System.Speech, else "Com".
        /// </summary>
        public static string GetPlatform(SAPI5Type type) => type == SAPI5Type.Win32Net ? "Net" : "Com";

        /// <summary>
        /// SAPI's rate is -10..10; a speed in percent maps to it on a log-3 scale of the voice's steps.
        /// </summary>
        public int GetRate(int speed) => (int)Math.Clamp(Math.Round(Math.Log(Math.Max(speed, 1) / 100d, 3) * rateSteps), -10, 10);

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter() => new SAPIVoiceParameter();

        public bool IsMatch(string api, string id) => api == API && id == ID;

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            return currentParameter switch
            {
                SAPIVoiceParameter parameter => parameter,
                VoiceParameter parameter => new SAPIVoiceParameter { Speed = parameter.Speed },
                _ => CreateVoiceParameter(),
            };
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not SAPIVoiceParameter param)
            {
                return null;
            }
            if (type is SAPI5Type.AnyCPUCom or SAPI5Type.OneCoreCom)
            {
                await STATask.Run(() =>
                {
                    SAPIComVoices.CreateVoice(type, ID, text, GetRate(param.Speed), filePath);
                    return true;
                });
                return pronounce;
            }
            await Task.Run(() =>
            {
                using var pipe = Win32Client.Client.CreateClientStream();
                Speak(pipe, text, param.Speed, filePath);
            });
            return pronounce;
        }

        /// <summary>
        /// Sends the "sapi" command (platform, voice, text, rate, output path) on a pipe whose token is
        /// written, and throws with the helper's message unless it answers "success".
        /// </summary>
        public void Speak(Stream pipe, string text, int speed, string filePath)
        {
            using (var bw = new BinaryWriter(pipe, Encoding.Unicode, true))
            {
                bw.Write("sapi");
                bw.Write(GetPlatform(type));
                bw.Write(ID);
                bw.Write(text);
                bw.Write(GetRate(speed));
                bw.Write(filePath);
            }
            using var br = new BinaryReader(pipe, Encoding.Unicode, true);
            var result = br.ReadString();
            if (result != "success")
            {
                throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
            }
        }

        /// <summary>
        /// Asks the helper for the voices of one route ("sapivoices"): a count, then name, voice,
        /// format and speed of each, then a status.
        /// </summary>
        public static List<SAPIVoiceSpeaker> ReadVoices(Stream pipe, SAPI5Type type)
        {
            using (var bw = new BinaryWriter(pipe, Encoding.Unicode, true))
            {
                bw.Write("sapivoices");
                bw.Write(GetPlatform(type));
            }
            using var br = new BinaryReader(pipe, Encoding.Unicode, true);
            var count = br.ReadInt32();
            var voices = new List<SAPIVoiceSpeaker>(count);
            for (var i = 0; i < count; i++)
            {
                var name = br.ReadString();
                var voice = br.ReadString();
                var format = br.ReadInt32();
                var speed = br.ReadString();
                voices.Add(new SAPIVoiceSpeaker(name, voice, type, format, speed));
            }
            var result = br.ReadString();
            if (result != "success")
            {
                throw new Exception(result);
            }
            return voices;
        }
    }
}

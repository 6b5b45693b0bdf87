/*
 * Produces AquesTalk10 speech by writing a request to the stream from
 * Win32Client.Client.CreateClientStream and reading a single text reply, instead of calling the
 * AquesTalk DLL directly. A static constructor sets the resource descriptor and the DLL path under
 * the user resource directory, and every instance shares both. CreateVoiceAsync cleans the kana
 * text, then writes its fields in a fixed order that the receiving side must read in the same
 * order. ValidateLicenseKey uses the same stream with a shorter "at10chk" message. A reply counts
 * as success only if it equals "success".
 */
using System.IO;
using System.IO.Pipes;
using System.Text;

using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Win32;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalk10VoiceSpeaker : IVoiceSpeaker
    {
        /// <summary>
        /// The numeric base voice sent with each request. ID is its decimal string, so IsMatch
        /// finds speakers by this number.
        /// </summary>
        private readonly int baseVoice;
        private static readonly AquesTalkResource resource;
        private static readonly string dllPath;

        public AquesTalk10VoiceSpeaker(string name, int bas)
        {
            baseVoice = bas;
            SpeakerName = name;
        }

        public string EngineName => "AquesTalk10";

        public string SpeakerName { get; }

        public string API => "AquesTalk10";

        public string ID => baseVoice.ToString();

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Kana;

        public IVoiceLicense? License => null;

        public IVoiceResource Resource => resource;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new AquesTalk10VoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            if (currentParameter is AquesTalk10VoiceParameter)
            {
                return currentParameter;
            }
            else
            {
                return CreateVoiceParameter();
            }
        }

        static AquesTalk10VoiceSpeaker()
        {
            // The lambda reads the version-fixed setting each time it is called, not once at
            // startup.
            resource = new AquesTalkResource("AquesTalk10", () => YukkuriMovieMaker.Settings.AqSettings.Default.IsAquesTalk10VersionFixed, [Path.Combine("aq10", "AquesTalk.dll")], null);
            dllPath = Path.Combine(AppDirectories.UserResourceDirectory, "AquesTalk", "aq10", "AquesTalk.dll");
        }

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            // Any other parameter type returns null without writing a file.
            if (parameter is not AquesTalk10VoiceParameter param)
            {
                return null;
            }
            if (string.IsNullOrEmpty(dllPath))
            {
                throw new FileNotFoundException(Texts.AquesTalk10NotFoundMessage);
            }

            // Replaces any other pronounce type with a fresh AquesTalkVoicePronounce, which is
            // what gets returned.
            if (pronounce is not AquesTalkVoicePronounce)
            {
                pronounce = new AquesTalkVoicePronounce();
            }

            // The V2-to-V1 phoneme conversion runs first, and the general sanitizer then works on
            // its output.
            text = AquesTalkHatsuonSanitizer.SanitizeV2ToV1Phoneme(text);
            text = AquesTalkHatsuonSanitizer.Sanitize(text);

            // The stream calls block, so they run on a pool thread.
            await Task.Run(() =>
            {
                using (var pipe = Win32.Win32Client.Client.CreateClientStream())
                {
                    // leaveOpen is true, so disposing the writer leaves the stream open for the
                    // reader. Strings go out length-prefixed in UTF-16. The order is command, DLL
                    // path, fixed string, user license (empty when null), output path and text,
                    // then the base voice, speed, a constant 100, pitch, accent, Lmd and Fsc.
                    using (var writer = new BinaryWriter(pipe, Encoding.Unicode, true))
                    {
                        writer.Write("at10");
                        writer.Write(dllPath);
                        writer.Write("XXXX-XXXX-XXXX-XXXX");
                        writer.Write(AqSettings.Default.Aq10UserLicense ?? string.Empty);
                        writer.Write(filePath);
                        writer.Write(text);
                        writer.Write(baseVoice);
                        writer.Write(param.Spd);
                        writer.Write(100);
                        writer.Write(param.Pit);
                        writer.Write(param.Acc);
                        writer.Write(param.Lmd);
                        writer.Write(param.Fsc);
                    }

                    using (var reader = new BinaryReader(pipe, Encoding.Unicode, true))
                    {
                        // Any reply other than "success" becomes an exception whose message
                        // includes the reply text.
                        string result = reader.ReadString();
                        if (result != "success")
                        {
                            throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
                        }
                    }
                }
            });

            return pronounce;
        }

        /// <summary>
        /// Only checks that the DLL file exists at the path. The key itself is not checked here.
        /// </summary>
        public static bool CanValidate => File.Exists(dllPath);

        /// <summary>
        /// Runs synchronously on the calling thread. It sends "at10chk", the DLL path, the fixed
        /// string and the key (empty when null), and returns true only when the reply is exactly
        /// "success".
        /// </summary>
        public static bool ValidateLicenseKey(string key)
        {
            if (string.IsNullOrEmpty(dllPath))
            {
                throw new FileNotFoundException(Texts.AquesTalk10NotFoundMessage);
            }

            using (var pipe = Win32.Win32Client.Client.CreateClientStream())
            {
                using (var writer = new BinaryWriter(pipe, Encoding.Unicode, true))
                {
                    writer.Write("at10chk");
                    writer.Write(dllPath);
                    writer.Write("XXXX-XXXX-XXXX-XXXX");
                    writer.Write(key ?? string.Empty);
                }

                using (var reader = new BinaryReader(pipe, Encoding.Unicode, true))
                {
                    return reader.ReadString() == "success";
                }
            }
        }
    }
}

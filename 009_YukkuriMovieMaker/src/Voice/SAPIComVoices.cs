using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Media.Audio;
using Windows.Win32.Media.Speech;
using Windows.Win32.System.Com;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// The in-process SAPI5 routes: the machine's SAPI voices (AnyCPUCom) and the OneCore voices
    /// (OneCoreCom), reached through SAPI's COM interfaces in this process. The voices are listed and
    /// spoken by the rules of the 32-bit helper's COM route.
    /// </summary>
    internal static class SAPIComVoices
    {
        const string OneCoreVoices = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Speech_OneCore\Voices";

        /// <summary>
        /// The registry category of a route's voice tokens.
        /// </summary>
        public static string GetCategoryId(SAPI5Type type) => type == SAPI5Type.OneCoreCom ? OneCoreVoices : PInvoke.SPCAT_VOICES;

        /// <summary>
        /// The voices of the route's token category, by vendor then name; as the helper's COM route,
        /// a voice without a name or reading AquesTalk notation is left out, one of language 409 alone
        /// reads English (format 1), and CeVIO's have 20 rate steps, the others 10.
        /// </summary>
        public static List<SAPIVoiceSpeaker> GetVoices(SAPI5Type type)
        {
            var results = new List<SAPIVoiceSpeaker>();
            foreach (var attributes in GetTokens(type).Select(x => x.Attributes).OrderBy(x => x.GetValueOrDefault("Vendor") ?? "").ThenBy(x => x.GetValueOrDefault("Name") ?? ""))
            {
                var name = attributes.GetValueOrDefault("Name") ?? "";
                var lang = attributes.GetValueOrDefault("Language") ?? "";
                var vendor = attributes.GetValueOrDefault("Vendor") ?? "";
                if (string.IsNullOrEmpty(name) || attributes.GetValueOrDefault("UseAquesTalkFormat") == "Yes")
                {
                    continue;
                }
                var format = lang.Split(';').SequenceEqual(["409"]) ? 1 : 0;
                results.Add(new SAPIVoiceSpeaker(name, name, type, format, vendor == "CeVIO" ? "20" : "10"));
            }
            return results;
        }

        /// <summary>
        /// Speaks the text with the voice of that name (the default voice if none has it) at the SAPI
        /// rate into a new WAV file at filePath (22.05 kHz, 16-bit, mono, as the helper's file stream).
        /// </summary>
        public static unsafe void CreateVoice(SAPI5Type type, string name, string text, int rate, string filePath)
        {
            PInvoke.CoCreateInstance<ISpVoice>(typeof(SpVoice).GUID, null, CLSCTX.CLSCTX_ALL, out var voice).ThrowOnFailure();
            try
            {
                var token = GetTokens(type).FirstOrDefault(x => x.Attributes.GetValueOrDefault("Name") == name).Token;
                if (token is not null)
                {
                    voice.SetVoice(token);
                }
                PInvoke.CoCreateInstance<ISpStream>(typeof(SpStream).GUID, null, CLSCTX.CLSCTX_ALL, out var stream).ThrowOnFailure();
                try
                {
                    var format = new WAVEFORMATEX
                    {
                        wFormatTag = 1,
                        nChannels = 1,
                        nSamplesPerSec = 22050,
                        wBitsPerSample = 16,
                        nBlockAlign = 2,
                        nAvgBytesPerSec = 44100,
                    };
                    var formatId = PInvoke.SPDFID_WaveFormatEx;
                    fixed (char* path = filePath)
                    {
                        stream.BindToFile(new PCWSTR(path), SPFILEMODE.SPFM_CREATE_ALWAYS, &formatId, &format, 0);
                    }
                    voice.SetOutput(stream, true);
                    voice.SetVolume(100);
                    voice.SetRate(rate);
                    voice.Speak(text, 0, null);
                    stream.Close();
                }
                finally
                {
                    Marshal.ReleaseComObject(stream);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(voice);
            }
        }

        /// <summary>
        /// Each token of the route's category with the values of its Attributes key.
        /// </summary>
        static List<(ISpObjectToken Token, Dictionary<string, string> Attributes)> GetTokens(SAPI5Type type)
        {
            PInvoke.CoCreateInstance<ISpObjectTokenCategory>(typeof(SpObjectTokenCategory).GUID, null, CLSCTX.CLSCTX_ALL, out var category).ThrowOnFailure();
            category.SetId(GetCategoryId(type), false);
            category.EnumTokens((string?)null, null, out var tokens);
            tokens.GetCount(out var count);
            var list = new List<(ISpObjectToken, Dictionary<string, string>)>();
            for (uint i = 0; i < count; i++)
            {
                tokens.Item(i, out var token);
                var attributes = new Dictionary<string, string>();
                try
                {
                    token.OpenKey("Attributes", out var key);
                    foreach (var valueName in new[] { "Name", "Language", "Vendor", "UseAquesTalkFormat" })
                    {
                        if (GetString(key, valueName) is string value)
                        {
                            attributes[valueName] = value;
                        }
                    }
                }
                catch (COMException)
                {
                    // a token without an Attributes key has no name and is left out
                }
                list.Add((token, attributes));
            }
            return list;
        }

        /// <summary>
        /// A string value of a data key, or null if it has none; SAPI allocates it and it is freed here.
        /// </summary>
        static unsafe string? GetString(ISpDataKey key, string valueName)
        {
            PWSTR value = default;
            try
            {
                fixed (char* name = valueName)
                {
                    key.GetStringValue(name, &value);
                }
            }
            catch (COMException)
            {
                return null;
            }
            try
            {
                return value.ToString();
            }
            finally
            {
                PInvoke.CoTaskMemFree(value.Value);
            }
        }
    }
}

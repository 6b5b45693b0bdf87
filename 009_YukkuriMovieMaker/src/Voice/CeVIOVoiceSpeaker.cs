/*
 * Wraps one CeVIO CS cast as a voice speaker. Parameter creation and migration work from the
 * cast's component keys, just as the AI speaker does. Synthesis goes through a single static
 * CeVIOAPI instance, is serialized by a static semaphore, and produces only an audio file, never
 * pronunciation data.
 */
using System.Linq;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice
{
    partial class CeVIOVoiceSpeaker : IVoiceSpeaker
    {
        public string ID { get; }
        readonly string[] components;
        public CeVIOVoiceSpeaker(CeVIOCast cast)
        {
            ID = cast.Name;
            this.components = cast.Components;
        }

        public string EngineName => "CeVIO CS";

        public string SpeakerName => ID;

        public string API => "CeVIO";

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => cevioLicense;

        public IVoiceResource? Resource => null;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter? voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new CeVIOCommonVoiceParameter
            {
                Components = [.. components.Select(x => new CeVIOComponentParameter { Key = x })]
            };
        }

        /// <summary>
        /// Matches only when both the API string and the cast name are exactly equal.
        /// </summary>
        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        /// <summary>
        /// Keys must match in order for the parameter to be reused. Otherwise the component list is
        /// rebuilt and its values reset. Values from a legacy CeVIOVoiceParameter are copied by
        /// position up to the shorter length.
        /// </summary>
        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            if (currentParameter is CeVIOCommonVoiceParameter p)
            {
                if (p.Components.Select(x => x.Key).SequenceEqual(components))
                {
                    return currentParameter;
                }

                // コンポーネント構成が変わったのでキーを登録しなおす。
                p.Components = [.. components.Select(x => new CeVIOComponentParameter { Key = x })];
                return p;
            }
            else
            {
                var result = (CeVIOCommonVoiceParameter)CreateVoiceParameter();
                if (currentParameter is not CeVIOVoiceParameter rp)
                {
                    return result;
                }
                result.Speed = rp.Speed;
                result.Tone = rp.Tone;
                result.Alpha = rp.Alpha;
                result.ToneScale = rp.ToneScale;
                var cs = rp.GetComponents();
                for (int i = 0, num = Math.Min(result.Components.Count, cs.Length); i < num; i++)
                {
                    result.Components[i].Value = cs[i];
                }
                return result;
            }
        }

        /// <summary>
        /// Both the not-installed path and the success path return null, so callers get no lip-sync
        /// or pronunciation data from this speaker.
        /// </summary>
        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            // Without an installed engine, no file is written and nothing is awaited.
            if (!api.IsInstalled)
            {
                return null;
            }
            // A parameter that is not a CeVIOVoiceParameter throws here, before the semaphore is
            // taken, so no release is needed.
            var p = (CeVIOVoiceParameter)parameter;
            var ps = p.GetParameters();
            var cs = p.GetComponents();
            await createVoiceSemaphore.WaitAsync();
            try
            {
                await Task.Run(() =>
                {
                    api.CreateVoice(ID, text, ps[0], ps[1], ps[2], ps[3], cs, filePath);
                });
            }
            finally
            {
                createVoiceSemaphore.Release();
            }
            return null;
        }

        /// <summary>
        /// One API object is shared by every instance. Its installed check and its synthesis calls
        /// all go through this field.
        /// </summary>
        readonly static CeVIOAPI api = new CeVIOAPI();
        readonly static IVoiceLicense cevioLicense = new CommonVoiceLicense(null, VoiceLicenseDisplayLocation.Details, "https://faq.example/cevio/#terms");
        /// <summary>
        /// Count 1 serializes synthesis across all CS speakers. This semaphore is separate from the
        /// one used by the AI speaker.
        /// </summary>
        static readonly SemaphoreSlim createVoiceSemaphore = new(1);
    }
}

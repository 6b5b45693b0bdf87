/*
 * Exposes a single fixed speaker backed by a local program reached through a cached API object.
 * CreateVoiceAsync is serialized by a static semaphore. It rebuilds that object whenever the
 * configured file path or port differs from the values it was built with, starts it, and asks it
 * to write speech for the text to the output file. It returns null whenever it does not throw.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    internal partial class YomiteProgramVoiceSpeaker : IVoiceSpeaker
    {
        public string EngineName => "よみてのれゐ";

        public string SpeakerName => "れゐ";

        public string API => "YomiteProgram";

        public string ID => "RAY";

        /// <summary>
        /// Created lazily in CreateVoiceAsync and reused across calls until the settings change; it
        /// is only read or replaced while the semaphore is held.
        /// </summary>
        YomiteRayAPI? api;

        public bool IsVoiceDataCachingRequired => false;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense? License => null;

        public IVoiceResource? Resource => null;

        public Task<string?> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotImplementedException();
        }

        public IVoiceParameter? CreateVoiceParameter()
        {
            return new YomiteProgramVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // A parameter of the right type is kept unchanged; anything else is replaced with a
            // fresh default parameter.
            if (currentParameter is YomiteProgramVoiceParameter m)
            {
                return m;
            }
            return CreateVoiceParameter();
        }
        private static readonly SemaphoreSlim semaphore
            = new SemaphoreSlim(1);

        public async Task<IVoicePronounce?> CreateVoiceAsync(string text, IVoicePronounce? pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not YomiteProgramVoiceParameter param)
            {
                return null;
            }
            await semaphore.WaitAsync();
            try
            {
                if (this.api is not null)
                {
                    // A stale instance is disposed and cleared, so the next block builds one from
                    // the current path and port; when nothing changed, the existing instance is
                    // reused.
                    if (this.api.FilePath != YomiteProgramSettings.Default.RayFilePath
                        || this.api.Port != YomiteProgramSettings.Default.RayPort)
                    {
                        this.api?.Dispose();
                        this.api = null;
                    }
                }
                if (this.api is null)
                {
                    this.api = new YomiteRayAPI(YomiteProgramSettings.Default.RayFilePath, YomiteProgramSettings.Default.RayPort);
                }
                // RunAsync is awaited on every request before the speech call, whether the
                // instance is new or reused.
                await this.api.RunAsync();
                await this.api.SpeechAsync(filePath, text, param.Speed, param.Accent, param.NoiseH, param.NoiseW, param.Frequency, param.Formant, param.Distortion, param.Reverse);

            }
            finally
            {
                semaphore.Release();
            }
            return null;
        }
    }
}

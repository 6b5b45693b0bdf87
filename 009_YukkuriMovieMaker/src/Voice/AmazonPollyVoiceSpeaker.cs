/*
 * Synthesizes speech with Amazon Polly for one voice, fixed by a region, language code, voice name
 * and engine, and writes the audio as MP3 to a given file. Every instance shares one static
 * semaphore, so only one request runs at a time. Each engine kind keeps its own timestamp, so
 * neural requests start at least 200 ms apart and all others at least 13 ms apart. Each call reads
 * the access and secret keys from the Amazon Polly settings and builds a new client. No
 * pronunciation data is produced.
 */
using Amazon;
using Amazon.Polly;
using Amazon.Polly.Model;

using System.IO;
using System.Net;
using System.Net.Http;

using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    class AmazonPollyVoiceSpeaker(AmazonPollySpeaker speaker) : IVoiceSpeaker
    {
        public IVoiceLicense? License => null;
        public IVoiceResource? Resource => null;
        /// <summary>
        /// Static, so it serializes calls from every speaker instance, and the shared timestamps
        /// below are read and written only while it is held.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new(1);
        private static readonly TimeSpan neuralInterval = TimeSpan.FromMilliseconds(200);
        private static readonly TimeSpan standardInterval = TimeSpan.FromMilliseconds(13);
        private static DateTime standardLatestTime = DateTime.MinValue;
        private static DateTime neuralLatestTime = DateTime.MinValue;

        private readonly string? region = speaker.Region;
        private readonly string? language = speaker.Language;
        private readonly string? name = speaker.Name;
        private readonly string? engine = speaker.Engine;

        public string EngineName => "Amazon Polly";

        /// <summary>
        /// The null-coalescing test runs before the conditional: "en-US" gives English, while
        /// "ja-JP" or a null language gives Text.
        /// </summary>
        public SupportedTextFormat Format { get; } = speaker.Language?.StartsWith("en-", StringComparison.OrdinalIgnoreCase) ?? false ? SupportedTextFormat.English : SupportedTextFormat.Text;

        public string SpeakerName => $"{name} ({language}; {engine})";

        public string API => "AmazonPolly";

        public bool IsVoiceDataCachingRequired => true;

        /// <summary>
        /// IsMatch compares against this comma-joined string, so changing its format stops saved
        /// items from finding their speaker.
        /// </summary>
        public string ID => $"{region},{language},{name},{engine}";

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new AmazonPollyVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            return API == api && ID == id;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            if(currentParameter is AmazonPollyVoiceParameter)
            {
                return currentParameter;
            }
            else
            {
                return CreateVoiceParameter();
            }
        }

        public async Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            await semaphore.WaitAsync();
            try
            {
                // Only an engine equal to "neural", ignoring case, takes this branch; null or any
                // other value uses the standard spacing.
                if (engine?.ToLower() == "neural")
                {
                    var dt = DateTime.Now - neuralLatestTime;
                    if (dt < neuralInterval)
                    {
                        // Example: if the last neural request started 50 ms ago, this waits 150
                        // ms. The semaphore stays held, so later callers queue behind the wait.
                        await Task.Delay(neuralInterval - dt);
                    }
                    // Set after the wait, so the spacing counts from the moment the request
                    // actually goes out.
                    neuralLatestTime = DateTime.Now;
                }
                else
                {
                    var dt = DateTime.Now - standardLatestTime;
                    if (dt < standardInterval)
                    {
                        await Task.Delay(standardInterval - dt);
                    }
                    standardLatestTime = DateTime.Now;
                }
                using (var client = new AmazonPollyClient(Settings.AmazonPollySettings.Default.AccessKey, Settings.AmazonPollySettings.Default.SecretKey, RegionEndpoint.GetBySystemName(region)))
                {
                    var request = new SynthesizeSpeechRequest()
                    {
                        TextType = Amazon.Polly.TextType.Text,
                        Text = text,
                        OutputFormat = Amazon.Polly.OutputFormat.Mp3,
                        LanguageCode = new Amazon.Polly.LanguageCode(language),
                        VoiceId = new Amazon.Polly.VoiceId(name),
                        Engine = new Amazon.Polly.Engine(engine),
                    };

                    using (var response = await client.SynthesizeSpeechAsync(request))
                    {
                        // Throws on any status other than 200; the finally block still releases
                        // the semaphore.
                        if (response.HttpStatusCode != HttpStatusCode.OK)
                        {
                            throw new Exception($"StatusCode: {response.HttpStatusCode}");
                        }
                        // FileMode.Create replaces any existing file at the path.
                        using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                        {
                            await response.AudioStream.CopyToAsync(stream);
                        }
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }
            // The audio is only written to filePath, and the caller gets null instead of a
            // pronunciation object.
            return null!;
        }
    }
}

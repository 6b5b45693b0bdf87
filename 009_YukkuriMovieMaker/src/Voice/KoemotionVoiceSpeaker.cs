/*
 * Sends the text and voice settings as JSON to a remote speech service, pulls the base64 audio out
 * of the JSON reply and writes the decoded bytes to the given file. Every call, from any instance,
 * goes through a semaphore and a last-call timestamp shared via KoemotionSharedStore, so requests
 * run one at a time and start at least 1100 ms apart. The speaker is matched by API name with a
 * null ID. Parameters of any other type are replaced by a fresh default set.
 */
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice
{
    class KoemotionVoiceSpeaker : IVoiceSpeaker
    {
        public string EngineName => "Koemotion";

        public string SpeakerName => null;

        public string API => "Koemotion";

        public string ID => null;

        public bool IsVoiceDataCachingRequired => true;

        public SupportedTextFormat Format => SupportedTextFormat.Text;

        public IVoiceLicense License => new KoemotionLicense();

        public IVoiceResource Resource => null;

        public Task<string> ConvertKanjiToYomiAsync(string text, IVoiceParameter voiceParameter)
        {
            throw new NotSupportedException();
        }

        public IVoiceParameter CreateVoiceParameter()
        {
            return new KoemotionVoiceParameter();
        }

        public bool IsMatch(string api, string id)
        {
            // Because ID is null, this matches only when the caller also passes a null id.
            return api == API && id == ID;
        }

        public IVoiceParameter MigrateParameter(IVoiceParameter currentParameter)
        {
            // An existing KoemotionVoiceParameter is kept as is, so the user's settings survive.
            return currentParameter is KoemotionVoiceParameter koemotion ? koemotion : CreateVoiceParameter();
        }

        public async Task<IVoicePronounce> CreateVoiceAsync(string text, IVoicePronounce pronounce, IVoiceParameter parameter, string filePath)
        {
            if (parameter is not KoemotionVoiceParameter voice)
            {
                // A parameter of another type ends the call here, and no file is written.
                return null;
            }
            // Taken before the timing check, so the check and the timestamp update cannot
            // interleave with another call.
            await KoemotionSharedStore.Semaphore.WaitAsync();
            try
            {
                var deltaTime = DateTime.Now - KoemotionSharedStore.LastTime;
                // For example, if the last request started 300 ms ago, this waits 800 ms.
                if (deltaTime.TotalMilliseconds < 1100)
                {
                    await Task.Delay((int)(1100 - deltaTime.TotalMilliseconds));
                }
                // Stamped before the request is sent, so the 1100 ms gap is measured between
                // request starts, not completions.
                KoemotionSharedStore.LastTime = DateTime.Now;
                string url = "https://api.rinna.co.jp/koemotion/infer";

                HttpClient httpClient = HttpClientFactory.Client;

                HttpRequestMessage httpRequest = new(HttpMethod.Post, url);
                httpRequest.Headers.CacheControl = new CacheControlHeaderValue() { NoCache = true };
                httpRequest.Headers.Add("Ocp-Apim-Subscription-Key", KoemotionSettings.Default.Koemotion.APIKey);

                JObject jObject = new()
                {
                    { "text", text },
                    { "speaker_x", voice.SpeakerX },
                    { "speaker_y", voice.SpeakerY },
                };

                // The version and speed fields are sent only when not on the free plan. Speed is
                // stored as a percentage, so 150 becomes 1.5.
                if (!KoemotionSettings.Default.Koemotion.IsFreePlan)
                {
                    jObject["version"] = "2.0";
                    jObject["speed"] = voice.Speed / 100d;
                }
                if (voice.Style == KoemotionStyle.Auto)
                {
                    // Auto asks the service to predict the style instead of naming one.
                    jObject["style_predict"] = true;
                }
                else
                {
                    // Any other style is sent as its enum name in lower case.
                    jObject["style"] = voice.Style.ToString().ToLower();
                }

                string content = jObject.ToString();
                httpRequest.Content = new StringContent(
                    content,
                    Encoding.UTF8,
                    "application/json");

                HttpResponseMessage response = await httpClient.SendAsync(httpRequest);
                // An error status throws here, and the finally block still releases the semaphore.
                response.EnsureSuccessStatusCode();

                string result = await response.Content.ReadAsStringAsync();

                var json = JObject.Parse(result);
                string wavBase64 = (string)json["audio"];

                // The audio comes prefixed with a header that ends in "base64,", and only the text
                // after those 7 characters is decoded.
                int index = wavBase64.IndexOf("base64,");
                byte[] buffer = Convert.FromBase64String(wavBase64[(index + 7)..]);
                using FileStream fileStream = new(filePath, FileMode.Create, FileAccess.Write);
                fileStream.Write(buffer, 0, buffer.Length);
            }
            finally
            {
                // Released in finally, so a failed request cannot block later calls.
                KoemotionSharedStore.Semaphore.Release();
            }

            // Null is returned on success too, since this speaker produces no pronunciation data.
            return null;
        }
    }
}

/*
 * Calls the NijiVoice web API with the key given at construction, sent as the x-api-key header on
 * every request. One method fetches the voice-actor list and deserializes it. The other posts a
 * script and its voice settings, reads an audio URL from the JSON reply, then downloads that MP3
 * to a local path. A non-success status throws before any body is read or file written.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;

namespace YukkuriMovieMaker.Voice.NijiVoice
{
    internal class NijiVoiceAPI(string apiKey)
    {
        public async Task<NijiVoiceVoiceActorsResponse> GetVoiceActorsAsync()
        {
            var client = HttpClientFactory.Client;
            var url = "https://api.nijivoice.com/api/platform/v1/voice-actors";
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Add("accept", "application/json");
            request.Headers.Add("x-api-key", apiKey);
            using var response = await client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return Json.Json.LoadFromText<NijiVoiceVoiceActorsResponse>(await response.Content.ReadAsStringAsync());
        }
        public async Task GenerateVoiceAsync(string text, string filePath, string id,double speed,double emotionalLevel,double soundDuration)
        {
            var client = HttpClientFactory.Client;
            // The actor id goes straight into the URL path, so it picks which voice generates the
            // audio.
            var url = "https://api.nijivoice.com/api/platform/v1/voice-actors/" + id + "/generate-voice";
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Headers.Add("accept", "application/json");
            request.Headers.Add("x-api-key", apiKey);
            // JsonConvert.ToString quotes and escapes the script, so quotes or line breaks in the
            // text keep the JSON valid. The three numbers are sent as JSON strings and formatted
            // with the invariant culture, so 1.5 stays "1.5" rather than "1,5" on locales with a
            // decimal comma.
            var jsonContent = "{\r\n  \"format\": \"mp3\",\r\n  \"script\": " + JsonConvert.ToString(text) + ",\r\n  \"speed\": \"" + speed.ToString(CultureInfo.InvariantCulture) + "\",\r\n  \"emotionalLevel\": \"" + emotionalLevel.ToString(CultureInfo.InvariantCulture) + "\",\r\n  \"soundDuration\": \"" + soundDuration.ToString(CultureInfo.InvariantCulture) + "\"\r\n}";
            request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            using var response = await client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            using var stream = await response.Content.ReadAsStreamAsync();
            using var reader = new StreamReader(stream);
            string responseBody = await reader.ReadToEndAsync();
            JObject json = JObject.Parse(responseBody);
            // The reply holds only a link to the generated audio, not the audio itself, so a
            // second request fetches it.
            var url2 = json["generatedVoice"]["audioFileUrl"].ToString();
            await DownloadAudioAsync(filePath, url2);
        }
        private static async Task DownloadAudioAsync(string filePath, string url)
        {
            var response = await HttpClientFactory.Client.GetAsync(url);
            response.EnsureSuccessStatusCode();
            using var stream = await response.Content.ReadAsStreamAsync();
            // FileMode.Create replaces any file already at this path.
            using var fileStream = new FileStream(filePath, FileMode.Create);
            await stream.CopyToAsync(fileStream);
        }
    }
}

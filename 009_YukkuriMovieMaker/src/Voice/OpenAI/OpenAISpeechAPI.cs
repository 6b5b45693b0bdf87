/*
 * Sends one text-to-speech request to the OpenAI speech endpoint, writes the returned audio bytes
 * to a file, and then reports the request-rate limit taken from the response headers.
 */
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice.OpenAI
{
    internal class OpenAISpeechAPI
    {

        public static async Task<int?> SpeechAsync(string apiKey, string model, string voice, string text, string file, double speed, string prompt)
        {
            var url = $"https://api.openai.com/v1/audio/speech";

            var httpClient = YukkuriMovieMaker.Commons.HttpClientFactory.Client;
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
            requestMessage.Headers.Add("Authorization", $"Bearer {apiKey}");
            var obj = new Newtonsoft.Json.Linq.JObject()
            {
                ["model"] = model,
                ["input"] = text,
                ["voice"] = voice,
                ["speed"] = speed,
            };
            // The instructions key is sent only for a non-empty prompt, so a null or empty prompt
            // gives a body with just model, input, voice and speed.
            if (!string.IsNullOrEmpty(prompt))
            {
                obj["instructions"] = prompt;
            }
            requestMessage.Content = new StringContent(obj.ToString(), Encoding.UTF8, "application/json");
            using var response = await httpClient.SendAsync(requestMessage);
            // Throws on a non-success status before the output file is opened, so a failed call
            // leaves any existing file at that path untouched.
            response.EnsureSuccessStatusCode();
            using var srcStream = response.Content.ReadAsStream();
            // File.Create truncates an existing file at the same path.
            using var destStream = File.Create(file);
            await srcStream.CopyToAsync(destStream);

            // Returns the first request-limit header value as an int, or null when the header is
            // missing or not an integer; the audio is already written either way.
            if (response.Headers.TryGetValues("x-ratelimit-limit-requests", out var values)
                && int.TryParse(values.FirstOrDefault(), out var num))
            {
                return num;
            }
            else
            {
                return null;
            }
        }
    }
}

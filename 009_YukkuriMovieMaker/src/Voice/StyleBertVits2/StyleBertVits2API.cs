/*
 * Talks JSON over HTTP to a Style-Bert-VITS2 editor server. It fetches the model list, converts
 * text into mora and tone pairs, and posts those pairs with the voice parameters to get a WAV
 * file. G2PAsync and SynthesisAsync both post through PostAsync, which turns an error status into
 * an exception.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net.Http;
using System.Text;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    /// <summary>
    /// Style-Bert-VITS2のエディタ用サーバーのAPI(モデル一覧、読みとアクセント、合成)
    /// </summary>
    internal class StyleBertVits2API(string url)
    {
        readonly string baseUrl = url.EndsWith('/') ? url : url + "/";

        public async Task<StyleBertVits2ModelInfo[]> GetModelsInfoAsync()
        {
            using var response = await HttpClientFactory.Client.GetAsync(baseUrl + "api/models_info");
            response.EnsureSuccessStatusCode();
            // A JSON null body gives an empty model array rather than null.
            return JsonConvert.DeserializeObject<StyleBertVits2ModelInfo[]>(await response.Content.ReadAsStringAsync()) ?? [];
        }

        /// <summary>
        /// 文をモーラとアクセント(0/1)の並びにする
        /// </summary>
        public async Task<StyleBertVits2MoraTone[]> G2PAsync(string text)
        {
            var body = new JObject { ["text"] = text };
            // The response is disposed once its body has been read.
            using var response = await PostAsync("api/g2p", body);
            var array = JArray.Parse(await response.Content.ReadAsStringAsync());
            // An element without a mora gets an empty string, and one without a tone gets 0.
            return [.. array.Select(x => new StyleBertVits2MoraTone((string?)x["mora"] ?? string.Empty, (int?)x["tone"] ?? 0))];
        }

        /// <summary>
        /// 合成したWAVをfilePathに書く
        /// </summary>
        public async Task SynthesisAsync(string modelName, string modelFile, string speakerName, string text, IEnumerable<StyleBertVits2MoraTone> tones, StyleBertVits2VoiceParameter param, string filePath)
        {
            // The tones sent here can differ from what G2PAsync returned, which lets edited
            // accents reach the synthesizer.
            var body = new JObject
            {
                ["model"] = modelName,
                ["modelFile"] = modelFile,
                ["text"] = text,
                ["moraToneList"] = new JArray(tones.Select(x => new JObject { ["mora"] = x.Mora, ["tone"] = x.Tone })),
                ["style"] = param.Style,
                ["styleWeight"] = param.StyleWeight,
                ["assistText"] = param.AssistText,
                ["assistTextWeight"] = param.AssistTextWeight,
                ["useAssistText"] = !string.IsNullOrEmpty(param.AssistText),
                ["speed"] = param.Length,
                ["noise"] = param.Noise,
                ["noisew"] = param.NoiseW,
                ["sdpRatio"] = param.SdpRatio,
                ["language"] = param.Language.ToString(),
                ["pitchScale"] = param.Pitch / 100,
                ["intonationScale"] = param.Intonation / 100,
                ["speaker"] = string.IsNullOrEmpty(speakerName) ? null : speakerName,
            };
            using var response = await PostAsync("api/synthesis", body);
            // The whole WAV is held in memory before it is written, and any existing file at
            // filePath is replaced.
            var bytes = await response.Content.ReadAsByteArrayAsync();
            await File.WriteAllBytesAsync(filePath, bytes);
        }

        /// <summary>
        /// On success the caller owns the returned response and must dispose it. Both callers in
        /// this class do that with using.
        /// </summary>
        async Task<HttpResponseMessage> PostAsync(string path, JObject body)
        {
            using var content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
            var response = await HttpClientFactory.Client.PostAsync(baseUrl + path, content);
            if (!response.IsSuccessStatusCode)
            {
                // Reads the error body before disposing the response, so the exception can carry
                // both the status code and the server's text.
                var message = await response.Content.ReadAsStringAsync();
                response.Dispose();
                throw new HttpRequestException($"Style-Bert-VITS2: {(int)response.StatusCode} {message}");
            }
            return response;
        }
    }
}

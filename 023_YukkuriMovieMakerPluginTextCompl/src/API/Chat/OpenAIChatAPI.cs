/*
 * Sends one chat request to an OpenAI-compatible chat completions endpoint and returns the reply,
 * either whole or as streamed pieces. Both public methods build the same JSON body through
 * CreateRequest, differing only in the stream flag. Each posts it with a bearer authorization
 * header through the shared HttpClientFactory client and reads the body after the headers arrive.
 * ProcessAsync parses a single JSON reply and takes the first choice's message content.
 * ProcessStreamAsync reads server-sent event lines and yields each non-empty delta until "[DONE]"
 * or the end of the stream.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;

namespace YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.API.Chat
{
    class OpenAIChatAPI
    {
        private string key;
        private readonly string endpoint;

        public OpenAIChatAPI(string? endpoint, string key)
        {
            this.key = key;
            // A null, empty or whitespace endpoint falls back to the built-in URL; any other value
            // is used exactly as given.
            this.endpoint = string.IsNullOrWhiteSpace(endpoint) ? "https://api.openai.com/v1/chat/completions" : endpoint;
        }

        public async Task<string> ProcessAsync(string systemMessage, string userMessage, string? imageUrl, string model, double temperature, double topP, string? stop, double presencePenalty, double frequencyPenalty, int? maxCompletionTokens = null)
        {
            var requestContent = new StringContent(CreateRequest(systemMessage, userMessage, imageUrl, model, temperature, topP, false, stop, presencePenalty, frequencyPenalty, maxCompletionTokens).ToString(), Encoding.UTF8, "application/json");
            using var request = new HttpRequestMessage(HttpMethod.Post, endpoint);
            request.Headers.Add("Authorization", "Bearer " + key);
            request.Content = requestContent;
            // ResponseHeadersRead returns as soon as the headers arrive, so the body is read from
            // the stream afterwards.
            using var response = await HttpClientFactory.Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            // The error body is parsed as JSON first, so a non-JSON error body makes JObject.Parse
            // throw before any check below. A 2xx status other than 200 passes
            // EnsureSuccessStatusCode and continues to the normal parsing.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // 異常系
                var result = JObject.Parse(await response.Content.ReadAsStringAsync());
                // When the server sends an error.message, that text becomes the exception message
                // and takes precedence over the status-specific handling below.
                if (result["error"]?["message"]?.Value<string>() is string message)
                {
                    throw new InvalidOperationException(message);
                }
                if (response.StatusCode == HttpStatusCode.TooManyRequests)
                {
                    throw new InvalidOperationException("Rate limit exceeded");
                }
                else
                {
                    response.EnsureSuccessStatusCode();
                }
            }
            using var stream = await response.Content.ReadAsStreamAsync();
            using var reader = new StreamReader(stream);
            var obj = JObject.Parse(await reader.ReadToEndAsync());
            // A missing choices array, message or content gives null here, which becomes an empty
            // string instead of an exception.
            var text = obj["choices"]?.FirstOrDefault()?["message"]?["content"]?.Value<string>();
            return text ?? string.Empty;
        }

        public async IAsyncEnumerable<string> ProcessStreamAsync(string systemMessage, string userMessage, string? imageUrl, string model, double temperature, double topP, string? stop, double presencePenalty, double frequencyPenalty, int? maxCompletionTokens = null)
        {
            var requestContent = new StringContent(CreateRequest(systemMessage, userMessage, imageUrl, model, temperature, topP, true, stop, presencePenalty, frequencyPenalty, maxCompletionTokens).GetJsonText(), Encoding.UTF8, "application/json");
            using var request = new HttpRequestMessage(HttpMethod.Post, endpoint);
            request.Headers.Add("Authorization", "Bearer " + key);
            request.Content = requestContent;
            using var response = await HttpClientFactory.Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            // Unlike ProcessAsync, the error body is not read here; any non-2xx status throws
            // HttpRequestException directly.
            response.EnsureSuccessStatusCode();
            using var stream = await response.Content.ReadAsStreamAsync();
            using var reader = new StreamReader(stream);
            while (true)
            {
                var line = await reader.ReadLineAsync();
                // Blank separator lines and any line without the "data:" prefix are skipped.
                if (line != null && line.StartsWith("data:"))
                {
                    // Drops the six-character "data: " prefix, so "data: {\"choices\":...}" leaves
                    // only the JSON text.
                    var text = line[6..];
                    if (text == "[DONE]")
                    {
                        break;
                    }

                    var obj = JObject.Parse(text);
                    // Chunks whose delta has no content, such as a role-only chunk, give null or
                    // empty and yield nothing.
                    var delta = obj["choices"]?.FirstOrDefault()?["delta"]?["content"]?.Value<string>();
                    if (!string.IsNullOrEmpty(delta))
                    {
                        yield return delta;
                    }
                }
                // The check comes after the line is handled, so the last line is still processed,
                // and a stream that closes without "[DONE]" also ends the loop.
                if (reader.EndOfStream)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the request body with the system message first and the user message second, plus
        /// the model and the sampling fields, which are always present.
        /// </summary>
        private static JObject CreateRequest(string systemMessage, string userMessage, string? imageUrl, string model, double temperature, double topP, bool stream, string? stop, double presencePenalty, double frequencyPenalty, int? maxCompletionTokens = null)
        {
            var systemMessageToken = new JObject
            {
                ["role"] = "system",
                ["content"] = systemMessage
            };

            var userMessageToken = new JObject();
            // With no image, content is a plain string. With an image, content becomes an array
            // holding a text part followed by an image_url part, whose url may be a data URL.
            if (string.IsNullOrEmpty(imageUrl))
            {
                userMessageToken["role"] = "user";
                userMessageToken["content"] = userMessage;
            }
            else
            {
                userMessageToken["role"] = "user";
                userMessageToken["content"] = new JArray
                {
                    new JObject
                    {
                        ["type"] = "text",
                        ["text"] = userMessage
                    },
                    new JObject
                    {
                        ["type"] = "image_url",
                        ["image_url"] = new JObject
                        {
                            ["url"] = imageUrl
                        }
                    }
                };
            }

            var request = new JObject
            {
                ["messages"] = new JArray
                {
                    systemMessageToken,
                    userMessageToken,
                },
                ["model"] = model,
                ["frequency_penalty"] = frequencyPenalty,
                ["presence_penalty"] = presencePenalty,
                ["stream"] = stream,
                ["temperature"] = temperature,
                ["top_p"] = topP,
            };
            // max_completion_tokens is added only when a value is given; otherwise the field is
            // absent from the body.
            if (maxCompletionTokens != null)
            {
                request["max_completion_tokens"] = maxCompletionTokens;
            }
            if (!string.IsNullOrEmpty(stop))
            {
                // A non-empty stop string is sent as a one-element array; a null or empty one
                // omits the field.
                request["stop"] = new JArray(stop);
            }
            return request;
        }
    }
}

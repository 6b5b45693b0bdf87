/*
 * Connects the host's text completion interface to OpenAIChatAPI. Each call reads the current
 * settings, creates a new API client and makes one non-streaming request. An optional bitmap is
 * shrunk to fit a size box, encoded as JPEG and sent as a base64 data URL.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin.TextCompletion.OpenAI.API.Chat;

namespace YukkuriMovieMaker.Plugin.TextCompletion.OpenAI
{
    public class OpenAIChatTextCompletionPlugin : ITextCompletionPlugin2
    {
        public string Name => "OpenAI Chat API";

        public object SettingsView => new OpenAIChatTextCompletionPluginSettingsView();

        public Task<string> ProcessAsync(string systemPrompt, string text)
        {
            // The two-argument overload is the same request with no image attached.
            return ProcessAsync(systemPrompt, text, null);
        }

        /// <summary>
        /// Sends the picture only when one is given and VisionMode is not Disabled; VisionMode
        /// chooses its size limits.
        /// </summary>
        public async Task<string> ProcessAsync(string systemPrompt, string text, Bitmap? image)
        {
            // Chat API
            var settings = OpenAIChatTextCompletionPluginSettings.Default;
            // Settings are read on every call, so a changed model, key or URL applies to the next
            // request.
            var api = new OpenAIChatAPI(settings.CompatibilityAPIUrl, OpenAIAPISettings.Default.ApiKey);
            // Stop is always null and no token limit is passed, so neither field appears in the
            // request body.
            var response = await api.ProcessAsync(
                systemPrompt,
                text,
                settings.VisionMode == OpenAIChatTextCompletionVisionMode.Disabled ? null : BitmapToBase64Url(image, settings.VisionMode == OpenAIChatTextCompletionVisionMode.HighQuality),
                settings.Model,
                settings.Temperature,
                settings.TopP,
                null,
                settings.PresencePenalty,
                settings.FrequencyPenalty
                );
            return response;
        }

        private static string? BitmapToBase64Url(Bitmap? image, bool detailed)
        {
            if (image == null)
            {
                return null;
            }
            // The JPEG stream exists only for the encoding and is disposed once the data URL
            // string has been built.
            using var stream = BitmapToJpegStream(image, detailed);
            return JpegStreamToBase64Url(stream);
        }
        private static MemoryStream BitmapToJpegStream(Bitmap bitmap, bool detailed)
        {
            // The box is long side by short side: 2000 by 768 in detailed mode, 512 by 512
            // otherwise.
            int shortSize, longSize;
            if (detailed)
            {
                shortSize = 768;
                longSize = 2000;
            }
            else
            {
                shortSize = 512;
                longSize = 512;
            }
            var width = Math.Max(bitmap.Width, bitmap.Height);
            var height = Math.Min(bitmap.Width, bitmap.Height);
            // The larger ratio decides the shrink so that both sides fit. Example: a 4000x3000
            // image in detailed mode gives 4000/2000 = 2 and 3000/768 ≈ 3.91, so it becomes
            // 1023x767 after truncation. Images already inside the box are not enlarged.
            var scale = Math.Max(width / (double)longSize, height / (double)shortSize);
            if (scale > 1.0)
            {
                // Only the local reference is replaced, so the caller's bitmap is left unchanged.
                bitmap = new Bitmap(bitmap, new System.Drawing.Size((int)(bitmap.Width / scale), (int)(bitmap.Height / scale)));
            }
            var stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            stream.Flush();
            // Rewinds the stream so a reader starts at the JPEG header.
            stream.Position = 0;
            return stream;
        }
        private static string JpegStreamToBase64Url(MemoryStream stream)
        {
            var base64 = Convert.ToBase64String(stream.ToArray());
            return "data:image/jpeg;base64," + base64;
        }
    }
}

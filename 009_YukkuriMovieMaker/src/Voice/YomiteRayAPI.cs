/*
 * Starts a local executable as a speech server on a given port and sends it synthesis requests as
 * JSON over HTTP. RunAsync launches the process with arguments "1" and the port, assigns it to a
 * job object, then polls the server until it answers. SpeechAsync posts the voice parameters and,
 * when given a path, streams the returned audio into that file. The process field is cleared when
 * the process exits, so a later RunAsync starts it again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;

namespace YukkuriMovieMaker.Voice
{
    class YomiteRayAPI : IDisposable
    {
        private readonly JobObject job;
        private Process? process;
        private bool disposedValue;

        public YomiteRayAPI(string filePath, int port)
        {
            FilePath = filePath;
            Port = port;
            // The job object is created once per instance and receives every process that RunAsync
            // starts.
            job = JobObject.CreateAsKillOnJobClose();
        }

        public string FilePath { get; }
        public int Port { get; }

        public bool Exists()
        {
            return File.Exists(FilePath);
        }

        public async Task RunAsync()
        {
            // Both early returns finish without starting anything and without an error, so callers
            // cannot tell them apart from a successful start.
            if (process is not null)
            {
                return;
            }

            if (!File.Exists(FilePath))
            {
                return;
            }

            process = Process.Start(new ProcessStartInfo
            {
                FileName = FilePath,
                Arguments = $"1 {Port}"
            });
            // EnableRaisingEvents must be set for Exited to fire; the handler nulls the field so
            // the running check above lets a restart through.
            process!.EnableRaisingEvents = true;
            process.Exited += (s, a) =>
            {
                process?.Dispose();
                process = null;
            };
            job.AssignProcess(process);
            await WaitProcessStartAsync();
        }

        private async Task WaitProcessStartAsync()
        {
            var start = DateTime.Now;
            var limit = TimeSpan.FromMinutes(5);
            // Any exception, such as a refused connection or a non-success status, is swallowed
            // and retried after one second; the loop ends on the first success or after five
            // minutes, silently either way.
            while (DateTime.Now - start < limit)
            {
                try
                {
                    // A null path sends an empty request and skips reading the body.
                    await SpeechAsync(null, "", 0, 0, 0, 0, 0, 0, false, false);
                    break;
                }
                catch
                {
                }
                await Task.Delay(1000);
            }
        }

        public async Task SpeechAsync(string? filePath, string text, int speed, int accent, int noiseH, int noiseW, int frequency, int formant, bool distortion, bool reverse)
        {
            var client = HttpClientFactory.Client;
            var data = new JObject
            {
                ["voice_word"] = text,
                ["length_scale"] = speed,
                ["voice_scale"] = 0,
                ["attn_scale"] = accent,
                ["voice_play"] = false,
                ["audio_codec"] = "wav",
                ["transfer_method"] = "data",
                ["noise_power"] = noiseH,
                ["noise_w_power"] = noiseW,
                ["frequency"] = frequency,
                ["formant"] = formant,
                ["distortion"] = distortion,
                ["reverse"] = reverse,
            };
            var jsonData = Json.Json.GetJsonText(data, new JsonSerializerSettings());

            var url = $"http://127.0.0.1:{Port}/";

            var req = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(jsonData, Encoding.UTF8, "application/json")
            };

            // ResponseHeadersRead returns once headers arrive, so the body is streamed to disk
            // rather than buffered first.
            using var response = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            if (filePath == null)
            {
                return;
            }
            
            // FileMode.Create overwrites an existing file at this path.
            using var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            await (await response.Content.ReadAsStreamAsync()).CopyToAsync(stream);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call does nothing, and the process is killed only on explicit
            // disposal, not from a finalizer.
            if (!disposedValue)
            {
                if (disposing)
                {
                    process?.Kill();
                    process?.Dispose();
                    process = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Keeps one shared access point to the Win64 service helper process, found under
 * Resources/bin/Win64Service. The first stream request starts it with a new GUID as its pipe name
 * and assigns it to a job created by CreateAsKillOnJobClose. Every stream then connects to that
 * pipe and writes a token string before returning. When the helper exits, the Exited handler
 * clears it, so the next request launches a new helper on a new pipe name.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using System.Threading;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Win64
{
    class Win64Client : IDisposable
    {
        public static Win64Client Client { get; } = new Win64Client();
        private readonly Lock locker = new();
        private System.Diagnostics.Process? process = null;
        private readonly JobObject job = JobObject.CreateAsKillOnJobClose();
        private string pipeName = string.Empty;
        public static string FileName => "YukkuriMovieMaker.Win64Service.exe";
        private static readonly string filePath = Path.Combine(AppDirectories.AppDirectory, "Resources", "bin", "Win64Service", FileName);
        private Win64Client() { }
        public static bool Exists()
        {
            return File.Exists(filePath);
        }
        public void StartProcess()
        {
            // A new GUID for each launch is passed as the helper's only argument and names the
            // pipe.
            pipeName = Guid.NewGuid().ToString();
            process = System.Diagnostics.Process.Start(filePath, pipeName);
            process.EnableRaisingEvents = true;
            process.Exited += (s, a) =>
            {
                process?.Dispose();
                process = null;
            };
            job.AssignProcess(process);
        }

        public NamedPipeClientStream CreateClientStream()
        {
            // The lock keeps concurrent callers of this method from starting more than one helper.
            using (locker.EnterScope())
            {
                if (process == null)
                {
                    StartProcess();
                }
            }
            var stream = new NamedPipeClientStream(pipeName);
            // Connect without a timeout waits until the helper has created the pipe.
            stream.Connect();
            // leaveOpen is true, so disposing the writer leaves the stream open; Write sends the
            // string length first, then its UTF-16 text.
            using (var bw = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                bw.Write("<WIN64_SERVICE_PIPE_TOKEN>");
            }
            return stream;
        }

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    process?.Kill();
                    process?.WaitForExit();
                    process?.Dispose();
                    process = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}

/*
 * Client end of a named pipe whose name ends with AppDirectories.ComputeSettingsDirectoryHash, so
 * it reaches only a server that computed the same value. A caller connects with TryConnectAsync
 * and then sends exactly one string, either a command name or a file path. Strings go out as
 * UTF-16 in BinaryWriter's length-prefixed form, which the server's BinaryReader expects.
 */
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Project
{
    internal class ProcessCommandClient : IDisposable
    {
        NamedPipeClientStream? stream;
        /// <summary>
        /// Set by the first send, so each client carries a single request and a second send of
        /// either kind throws.
        /// </summary>
        private bool isCalled = false;

        public ProcessCommandClient()
        {
            var hash = AppDirectories.ComputeSettingsDirectoryHash();
            stream = new NamedPipeClientStream("ymm4-command:" + hash);
        }

        public async Task<bool> TryConnectAsync()
        {
            try
            {
                // Waits at most 10000 ms; a timeout or any other failure is reported as false
                // instead of being thrown.
                await stream!.ConnectAsync(10000).ConfigureAwait(false);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public void SendCommand(ProcessCommands command)
        {
            if (isCalled)
            {
                throw new InvalidOperationException("Command has already been sent.");
            }
            isCalled = true;
            // leaveOpen is true, so disposing the writer leaves the pipe open; only Dispose closes
            // it.
            using var bw = new BinaryWriter(stream!, Encoding.Unicode, true);
            bw.Write(command.ToString());
        }

        public void SendFilePath(string file)
        {
            if (isCalled)
            {
                throw new InvalidOperationException("Command has already been sent.");
            }
            isCalled = true;
            using var bw = new BinaryWriter(stream!, Encoding.Unicode, true);
            // The server acts on this only if Uri.TryCreate accepts it as an absolute URI.
            bw.Write(file);
        }

        public void Dispose()
        {
            stream?.Dispose();
            stream = null;
        }
    }
}

/*
 * Listens in the background for requests from other processes through the pipe the client writes
 * to. A loop on a thread-pool task creates a pipe server, waits for one connection and reads one
 * string. It then raises the matching event, disposes that pipe and starts over. Command names map
 * to parameterless events, and any other string that parses as an absolute URI raises
 * OpenFileCommandRequested with its local path; everything else is ignored. Handlers run on the
 * pool thread. The loop starts in the constructor and ends when Dispose cancels the token and
 * waits.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Project
{
    internal class ProcessCommandServer : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can block until the loop has finished.
        /// </summary>
        readonly Task serverTask;
        readonly CancellationTokenSource cancellationTokenSource;

        public event EventHandler? CreateNewProjectCommandRequested;
        public event EventHandler? OpenLatestProjectCommandRequested;
        public event EventHandler? CreateDumpCommandRequested;
        public event EventHandler? SuggestYMMPAssociationCommandRequested;
        public event EventHandler<string>? OpenFileCommandRequested;
        public event EventHandler? ShutdownRequested;
        public event EventHandler? CreateNewWindowCommandRequested;

        public ProcessCommandServer()
        {
            cancellationTokenSource = new CancellationTokenSource();
            // The loop starts at once, so a request that arrives before a handler is attached
            // raises nothing, because the null-conditional Invoke does nothing.
            serverTask = ServerTask(cancellationTokenSource.Token);
        }

        public Task ServerTask(CancellationToken cancellationToken) => Task.Run(async () =>
        {
            // This check is the only way out of the loop; every continue comes back to it.
            while (!cancellationToken.IsCancellationRequested)
            {
                // A maximum of one instance means only one server with this name can wait at a
                // time. A fresh server is created each pass because one pipe server serves a
                // single connection, and the using disposes it at the end of the pass.
                using var stream = new NamedPipeServerStream("ymm4-command:" + AppDirectories.ComputeSettingsDirectoryHash(), PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await stream.WaitForConnectionAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation lands here, and the loop condition then ends the loop.
                    continue;
                }

                if (!stream.IsConnected) continue;

                using var br = new BinaryReader(stream, Encoding.Unicode, true);
                string request;
                try
                {
                    // ReadString reads a length prefix and then that many bytes of UTF-16.
                    // EndOfStreamException derives from IOException, so a client that disconnects
                    // mid-read is caught too.
                    request = br.ReadString();
                }
                catch (IOException)
                {
                    // The client went away before sending a complete request.
                    continue;
                }
                if (request == ProcessCommands.CreateNewProject.ToString())
                {
                    // No EventArgs object is created; handlers receive null as the second
                    // argument.
                    CreateNewProjectCommandRequested?.Invoke(this, null!);
                }
                else if (request == ProcessCommands.OpenLatestProject.ToString())
                {
                    OpenLatestProjectCommandRequested?.Invoke(this, null!);
                }
                else if (request == ProcessCommands.CreateDump.ToString())
                {
                    CreateDumpCommandRequested?.Invoke(this, null!);
                }
                else if (request == ProcessCommands.SuggestYMMPAssociation.ToString())
                {
                    SuggestYMMPAssociationCommandRequested?.Invoke(this, null!);
                }
                else if (request == ProcessCommands.Shutdown.ToString())
                {
                    ShutdownRequested?.Invoke(this, null!);
                }
                else if (request == ProcessCommands.CreateNewWindow.ToString())
                {
                    CreateNewWindowCommandRequested?.Invoke(this, null!);
                }
                else if (Uri.TryCreate(request, UriKind.Absolute, out var uri))
                {
                    OpenFileCommandRequested?.Invoke(this, uri.LocalPath);
                }
            }
        }, cancellationToken);

        public void Dispose()
        {
            cancellationTokenSource.Cancel();
            // An exception thrown by any event handler ends the loop and resurfaces here, wrapped
            // in AggregateException.
            serverTask.Wait();
        }
    }
}

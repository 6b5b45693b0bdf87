/*
 * Serves commands over a named pipe, one connection per loop pass. Each pass creates a new server
 * stream, waits for a client, reads a magic string and a command name as UTF-16, then runs the
 * command whose class name matches. A command that does not allow multithreading runs on the WPF
 * dispatcher through Invoke, which blocks until the command finishes.
 */
using YukkuriMovieMaker.Win64Service.AIVOICE;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Windows;

namespace YukkuriMovieMaker.Win64Service
{
    class Server
    {
        /// <summary>
        /// Lookup compares against GetType().Name, so renaming one of these classes changes its
        /// command name on the wire.
        /// </summary>
        private static readonly IServerCommand[] commands = [
            new AIVOICECreateVoice(),
            new AIVOICEGetAvailableHostNames(),
            new AIVOICEGetFilteredVoicePresetNames(),
            new AIVOICEGetVersion(),
            new AIVOICEGetVoiceNames(),
            new AIVOICEGetVoicePreset(),
            new AIVOICEGetVoicePresetNames(),
        ];

        public static void Run(string pipeName, int maxThread)
        {
            while (true)
            {
                using var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, maxThread);
                server.WaitForConnection();
                using BinaryReader reader = new(server, Encoding.Unicode, true);
                using BinaryWriter writer = new(server, Encoding.Unicode, true);
                // A wrong magic string or an unknown command drops the client without a reply. The
                // continue leaves the scope, so the using declarations dispose the stream.
                var magicString = reader.ReadString();
                if (magicString != EnvironmentSettings.MagicString)
                    continue;
                var command = reader.ReadString();
                var cmd = commands.FirstOrDefault(c => c.GetType().Name == command);
                if (cmd == null)
                    continue;
                if (cmd.AllowMultiThread)
                {
                    cmd.Execute(reader, writer);
                }
                else {
                    Application.Current.Dispatcher.Invoke(() => cmd.Execute(reader, writer));
                }
            }
        }
    }
}

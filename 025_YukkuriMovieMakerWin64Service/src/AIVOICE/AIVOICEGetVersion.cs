/*
 * Reads a host name, connects to it through Run and replies "success" with the host's Version
 * string. On failure it replies "error", the message and the stack trace.
 * AIVOICEGetFilteredVoicePresetNames parses this same property to choose its filter.
 */
using AI.Talk.Editor.Api;
using System.IO;
using System;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICEGetVersion : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter stream)
        {
            try
            {
                var control = new TtsControl();
                var host = reader.ReadString();
                control.Run(host);

                var version = control.Version;
                stream.Write("success");
                stream.Write(version);
            }
            catch (Exception ex)
            {
                stream.Write("error");
                stream.Write(ex.Message);
                stream.Write(ex.StackTrace);
            }
        }
    }
}

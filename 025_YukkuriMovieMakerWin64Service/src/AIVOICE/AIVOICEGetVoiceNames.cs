/*
 * Reads a host name, connects through Run and replies with the host's voice names: "success", an
 * Int32 count, then each name. Failures reply "error", the message and the stack trace.
 */
using AI.Talk.Editor.Api;
using System.IO;
using System;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICEGetVoiceNames : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter writer)
        {
            try 
            {
                var host = reader.ReadString();
                var control = new TtsControl();
                control.Run(host);

                // These are the names that AIVOICEGetFilteredVoicePresetNames subtracts from the
                // preset list before it filters.
                var voiceNames = control.VoiceNames;
                writer.Write("success");
                writer.Write(voiceNames.Length);
                foreach (var voiceName in voiceNames)
                {
                    writer.Write(voiceName);
                }
            }
            catch (Exception ex)
            {
                writer.Write("error");
                writer.Write(ex.Message);
                writer.Write(ex.StackTrace);
            }
        }
    }
}

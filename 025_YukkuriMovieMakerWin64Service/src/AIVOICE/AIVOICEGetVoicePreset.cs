/*
 * Reads a host and a preset name, connects through Run and replies "success" plus the string that
 * GetVoicePreset returns. On failure it replies "error", the message and the stack trace.
 */
using AI.Talk.Editor.Api;
using System.IO;
using System;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICEGetVoicePreset : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter writer)
        {
            try
            {
                var host = reader.ReadString();
                var voicePresetName = reader.ReadString();
                var control = new TtsControl();
                control.Run(host);
                // AIVOICEGetFilteredVoicePresetNames parses this same kind of string as JSON with
                // a VoiceName field.
                var voicePreset = control.GetVoicePreset(voicePresetName);
                writer.Write("success");
                writer.Write(voicePreset);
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

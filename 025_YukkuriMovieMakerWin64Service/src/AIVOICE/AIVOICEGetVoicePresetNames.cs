/*
 * Reads a host name, connects through Run and replies with the preset names the host reports,
 * unfiltered: "success", an Int32 count, then each name. Errors reply "error", the message and the
 * stack trace.
 */
using AI.Talk.Editor.Api;
using System.IO;
using System;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICEGetVoicePresetNames : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter stream)
        {
            try
            {
                var host = reader.ReadString();
                var control = new TtsControl();
                control.Run(host);
                // Unlike the filtered command, this does not subtract the voice names, so the list
                // comes back exactly as the host gives it.
                var voicePresetNames = control.VoicePresetNames;
                stream.Write("success");
                stream.Write(voicePresetNames.Length);
                foreach (var voicePresetName in voicePresetNames)
                {
                    stream.Write(voicePresetName);
                }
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

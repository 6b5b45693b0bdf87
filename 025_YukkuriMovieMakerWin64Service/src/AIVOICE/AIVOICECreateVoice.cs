/*
 * Turns one text into an audio file by reading six length-prefixed strings in a fixed order: host,
 * text, voice name, preset JSON, volume and output path. It connects a fresh TtsControl through
 * Run, optionally installs the preset, then sets the voice, text and master control before saving.
 * The reply is "success", or "error" followed by the message and the stack trace.
 */
using AI.Talk.Editor.Api;
using System.IO;
using System;
using System.Linq;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICECreateVoice : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter writer)
        {
            try
            {
                var host = reader.ReadString();
                var text = reader.ReadString();
                var voiceName = reader.ReadString();
                var voicePresetString = reader.ReadString();
                var volume = reader.ReadString();
                var filePath = reader.ReadString();
                var control = new TtsControl();
                control.Run(host);
                // An empty preset string leaves presets untouched. Otherwise the JSON goes to
                // SetVoicePreset when voiceName already names a preset, or to AddVoicePreset when
                // it does not.
                if (!string.IsNullOrEmpty(voicePresetString))
                {
                    if (control.VoicePresetNames.Contains(voiceName))
                    {
                        control.SetVoicePreset(voicePresetString);
                    }
                    else
                    {
                        control.AddVoicePreset(voicePresetString);
                    }
                }
                control.CurrentVoicePresetName = voiceName;
                control.TextEditMode = TextEditMode.Text;
                control.Text = text;
                // The volume is passed on as the raw string the client sent, with no parsing here.
                control.MasterControl = volume;
                control.SaveAudioToFile(filePath);
                writer.Write("success");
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

/*
 * Returns the presets that belong to one voice. It reads a host and a voice name, connects through
 * Run, and takes the preset names minus the plain voice names. On a version of 1.3.1 or later it
 * reads the VoiceName field from each preset's JSON and keeps those that match the VoiceName in
 * voiceName's own preset JSON; otherwise it keeps names that begin with "voiceName - ". Both
 * branches reply "success", an Int32 count and the names.
 */
using AI.Talk.Editor.Api;
using Newtonsoft.Json.Linq;
using System.IO;
using System;
using System.Linq;

namespace YukkuriMovieMaker.Win64Service.AIVOICE
{
    internal class AIVOICEGetFilteredVoicePresetNames : IServerCommand
    {
        public bool AllowMultiThread => false;

        public void Execute(BinaryReader reader, BinaryWriter stream)
        {
            try
            {
                var host = reader.ReadString();
                var voiceName = reader.ReadString();
                var control = new TtsControl();
                control.Run(host);

                var voicePresetNames = control.VoicePresetNames;
                var voiceNames = control.VoiceNames;
                // Except removes the voice names and any duplicates. For example, presets {A, A -
                // soft, B} with voices {A, B} leave {A - soft}.
                var voicePresetExNames = voicePresetNames.Except(voiceNames).ToArray();
                // A Version string that fails to parse also falls through to the prefix branch,
                // the same as an older version.
                if (Version.TryParse(control.Version, out var v) && new Version(1, 3, 1) <= v)
                {
                    // voiceName is itself looked up as a preset here, so its JSON supplies the
                    // internal voice name that every candidate is compared against.
                    var json = JObject.Parse(control.GetVoicePreset(voiceName));
                    string internalVoiceName = json["VoiceName"].Value<string>();
                    var filteredVoicePresetNames = voicePresetExNames.Select(presetName =>
                    {
                        var voicePresetJson = JObject.Parse(control.GetVoicePreset(presetName));
                        return (PresetName: presetName, VoiceName: voicePresetJson["VoiceName"].Value<string>());
                    }).Where(x => x.VoiceName == internalVoiceName).Select(x => x.PresetName).ToArray();

                    stream.Write("success");
                    stream.Write(filteredVoicePresetNames.Length);
                    foreach (var voicePresetName in filteredVoicePresetNames)
                    {
                        stream.Write(voicePresetName);
                    }
                }
                else
                {
                    // For example, voiceName "A" keeps "A - soft" but drops "AB - soft" and
                    // "A-soft".
                    var filteredVoicePresetNames = voicePresetExNames.Where(name => name.StartsWith(voiceName + " - ")).ToArray();

                    stream.Write("success");
                    stream.Write(filteredVoicePresetNames.Length);
                    foreach (var voicePresetName in filteredVoicePresetNames)
                    {
                        stream.Write(voicePresetName);
                    }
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

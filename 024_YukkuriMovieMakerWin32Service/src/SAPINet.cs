/*
 * Lists System.Speech voices and writes text to a WAV file through SpeechSynthesizer; Server
 * chooses this class when the client sends "Net". The list is cached on first access. It leaves
 * out disabled voices and any voice whose Vendor is CeVIO or Microsoft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;

namespace YukkuriMovieMaker.Win32Service
{
    class SAPINet
    {
        static List<(string Name, string voice, int vol, string speed)> voices = null;
        public static List<(string Name, string voice, int vol, string speed)> Voices => voices ??= GetVoices();

        static List<(string Name, string voice, int vol, string speed)> GetVoices()
        {
            var results = new List<(string Name, string voice, int vol, string speed)>();

            SpeechSynthesizer synth = null;
            try
            {
                //NETの確認
                try
                {
                    // If the synthesizer cannot be created, an empty list is returned, and the
                    // Voices property then caches it.
                    synth = new SpeechSynthesizer();
                }
                catch
                {
                    return results;
                }

                foreach (var voice in synth.GetInstalledVoices().OrderBy(x => x.VoiceInfo.AdditionalInfo.TryGetValue("Vendor", out var s) ? s : "").ThenBy(x => x.VoiceInfo.Name))
                {
                    if (voice.Enabled)
                    {
                        // A voice with no Vendor entry passes both vendor checks.
                        if (!voice.VoiceInfo.AdditionalInfo.TryGetValue("Vendor", out var vendor) || vendor != "CeVIO")
                            if (!voice.VoiceInfo.AdditionalInfo.TryGetValue("Vendor", out vendor) || vendor != "Microsoft")
                                if (voice.VoiceInfo.AdditionalInfo.TryGetValue("UseAquesTalkFormat", out var isAquesTalkFormat) && isAquesTalkFormat == "Yes")
                                {
                                    results.Add((voice.VoiceInfo.Name, voice.VoiceInfo.Name, 3, "10"));
                                }
                                else if (voice.VoiceInfo.Culture.Name == "en-US")
                                {
                                    results.Add((voice.VoiceInfo.Name, voice.VoiceInfo.Name, 1, "10"));
                                }
                                else
                                {
                                    results.Add((voice.VoiceInfo.Name, voice.VoiceInfo.Name, 0, "10"));
                                }
                    }
                }
            }
            catch (COMException e) when (e.HResult == -2147221164) { return results; }
            catch (PlatformNotSupportedException) { return results; }
            finally
            {
                synth?.Dispose();
            }

            return results;
        }

        public static void CreateVoice(string arg, string koe, int speed, string filepath)
        {
            // The file is created or emptied before the voice is selected, so a voice name that
            // SelectVoice rejects still leaves an empty file.
            using var fs = new System.IO.FileStream(filepath, System.IO.FileMode.Create);
            using var synth = new SpeechSynthesizer();
            synth.SetOutputToWaveStream(fs);
            synth.SelectVoice(arg);
            synth.Volume = 100;
            synth.Rate = speed;
            // Flagged voices get the text wrapped, so "abc" becomes "[AquesTalkFormat:abc]".
            if (synth.Voice.AdditionalInfo.ContainsKey("UseAquesTalkFormat") && synth.Voice.AdditionalInfo["UseAquesTalkFormat"] == "Yes")
            {
                koe = "[AquesTalkFormat:" + koe + "]";
            }
            synth.Speak(koe);
            synth.Pause();
        }
    }
}

/*
 * Lists installed SAPI voices through the COM SpeechLib interfaces and writes text to a WAV file
 * with a chosen voice. Server returns Voices for "sapivoices" requests and calls CreateVoice for
 * "sapi" requests whose platform is not "Net". Each entry repeats the voice name and adds a vol
 * number and a speed string, both chosen from the Vendor and Language attributes.
 */
using SpeechLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Win32Service
{
    class SAPICom
    {
        static List<(string Name, string voice, int vol, string speed)> voices = null;
        /// <summary>
        /// Built once and kept for the process lifetime, even when a swallowed COM error leaves the
        /// list empty or partial.
        /// </summary>
        public static List<(string Name, string voice, int vol, string speed)> Voices => voices ??= GetVoices();
        static List<(string Name, string voice, int vol, string speed)> GetVoices()
        {
            var results = new List<(string Name, string voice, int vol, string speed)>();

            try
            {
                // Sorted by Vendor, then by Name; a missing attribute sorts as an empty string.
                foreach (ISpeechObjectToken voice in new SpVoice().GetVoices().Cast<ISpeechObjectToken>().OrderBy(x => x.MatchesAttributes("Vendor") ? x.GetAttribute("Vendor") : "").ThenBy(x => x.MatchesAttributes("Name") ? x.GetAttribute("Name") : "").ToList())
                {
                    var name = voice.MatchesAttributes("Name") ? voice.GetAttribute("Name") : "";
                    var lang = voice.MatchesAttributes("Language") ? voice.GetAttribute("Language") : "";
                    var vendor = voice.MatchesAttributes("Vendor") ? voice.GetAttribute("Vendor") : "";
                    // True only when Language is exactly the single entry "409"; a list such as
                    // "411;409" does not match.
                    var isJapanese = lang.Split(';').SequenceEqual(new string[] { "409" });
                    if (!string.IsNullOrEmpty(name))
                    {
                        // Voices with UseAquesTalkFormat set to "Yes" are left out. The rest get
                        // vol 1 when isJapanese is true and 0 otherwise, and speed "20" for the
                        // CeVIO vendor or "10" for any other.
                        if (!voice.MatchesAttributes("UseAquesTalkFormat") || voice.GetAttribute("UseAquesTalkFormat") != "Yes")
                            if (isJapanese && vendor == "CeVIO")
                            {
                                results.Add((name, name, 1, "20"));
                            }
                            else if (vendor == "CeVIO")
                            {
                                results.Add((name, name, 0, "20"));
                            }
                            else if (isJapanese)
                            {
                                results.Add((name, name, 1, "10"));
                            }
                            else
                            {
                                results.Add((name, name, 0, "10"));
                            }
                    }
                }
            }
            catch (COMException e) when (e.HResult == -2147319779) { } /* TYPE_E_LIBNOTREGISTERED */
            catch (COMException e) when (e.HResult == -2147312566) { } /* TYPE_E_CANTLOADLIBRARY */
            catch (COMException e) when (e.HResult == -2147200967) { }
            catch (COMException e) when (e.HResult == -2147221164) { } /* REGDB_E_CLASSNOTREG */

            return results;
        }

        /// <summary>
        /// Uses the voice whose Name equals arg, or keeps the SpVoice default if none matches;
        /// Volume is fixed at 100 and speed is passed to Rate unchanged.
        /// </summary>
        public static void CreateVoice(string arg, string koe, int speed, string filepath)
        {
            var voice = new SpVoice();
            foreach (SpObjectToken option in voice.GetVoices())
            {
                if (option.GetAttribute("Name") == arg)
                {
                    Console.WriteLine(arg);
                    voice.Voice = option;
                    break;
                }
            }
            var file = new SpFileStream();
            file.Open(filepath, SpeechStreamFileMode.SSFMCreateForWrite, false);
            voice.Volume = 100;
            voice.Rate = speed;
            voice.AudioOutputStream = file;
            voice.Speak(koe, SpeechVoiceSpeakFlags.SVSFDefault);
            voice.Pause();
            file.Close();
        }
    }
}

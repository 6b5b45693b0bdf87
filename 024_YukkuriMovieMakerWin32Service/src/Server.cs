/*
 * Runs a named-pipe loop that serves one speech request per connection and keeps looping unless an
 * exception escapes. Each pass opens a new server instance, waits for a client, checks a fixed
 * token, reads a command name and its arguments as Unicode, and dispatches to the AquesTalk, SAPI
 * or CeVIO wrappers. Commands that return data write it first. Every request that passes the token
 * check then gets one status string: "success" when result is null, otherwise the error text. A
 * wrong token gets no reply; the pipe is closed and the loop waits again.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Collections.Generic;
using YukkuriMovieMaker.Interop.CeVIO;

namespace YukkuriMovieMaker.Win32Service
{
    class Server
    {
        /// <summary>
        /// maxThread is the maximum number of server instances allowed for pipeName, but each call
        /// of Run handles its connections one at a time.
        /// </summary>
        internal static void Run(string pipeName, int maxThread)
        {
            while (true)
            {
                // A using declaration inside the loop body, so the pipe is disposed at the end of
                // every pass, including when continue skips the rest.
                using var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, maxThread);

                string result = null;

                // Reset for every connection; only the "cevio" command fills them, and its
                // dispatcher callback captures them.
                string cevio_cast = null;
                string cevio_koe = null;
                uint cevio_speed = 0, cevio_tone = 0, cevio_alpha = 0, cevio_toneScale = 0;
                uint[] cevio_parameter = null;
                string cevio_filepath = null;

                // Blocks until a client connects, with no timeout.
                server.WaitForConnection();
                //クライアントからの受信
                using (var br = new BinaryReader(server, Encoding.Unicode, true))
                {
                    //Key
                    if (br.ReadString() != "<WIN32_SERVICE_PIPE_TOKEN>")
                    {
                        continue;
                    }

                    // Arguments are read as length-prefixed UTF-16 strings and raw integers, in
                    // the order the client wrote them; a short message throws inside each case's
                    // try, and that exception becomes the result.
                    var cmd = br.ReadString();
                    switch (cmd)
                    {
                        case "at1":
                            try
                            {
                                // The wire order is dll, filepath, koe, speed, which differs from
                                // the order of the call's parameters.
                                var dll = br.ReadString();
                                var filepath = br.ReadString();
                                var koe = br.ReadString();
                                var speed = br.ReadInt32();
                                result = AquesTalk1.CreateVoice(dll, koe, speed, filepath);
                            }
                            catch (Exception ex)
                            {
                                // The result is the full exception ToString text, stack trace
                                // included.
                                result = ex.ToString();
                            }
                            break;
                        case "at1release":
                            try
                            {
                                // Release commands read no arguments and send back only the
                                // status.
                                AquesTalk1.ReleaseEngines();
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at1v2":
                            try
                            {
                                var dll = br.ReadString();
                                var devKey = br.ReadString();
                                var userKey = br.ReadString();
                                var filepath = br.ReadString();
                                var koe = br.ReadString();
                                var speed = br.ReadInt32();
                                // The wire order is dll, devKey, userKey, filepath, koe, speed; a
                                // null result from CreateVoice becomes "success".
                                result = AquesTalk1v2.CreateVoice(dll, devKey, userKey, koe, speed, filepath);
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at1v2release":
                            try
                            {
                                AquesTalk1v2.ReleaseEngines();
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at1v2chk":
                            try
                            {
                                var dll = br.ReadString();
                                var userKey = br.ReadString();
                                // A rejected user key is reported as the plain status "fail", not
                                // as an exception text.
                                result = AquesTalk1v2.ValidateUserKey(dll, userKey) ? null : "fail";
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at2":
                            try
                            {
                                var dll = br.ReadString();
                                // The wire order is dll, licenseKey, filepath, Koe, speed.
                                var licenseKey = br.ReadString();
                                var filepath = br.ReadString();
                                var Koe = br.ReadString();
                                var speed = br.ReadInt32();
                                result = AquesTalk2.CreateVoice(dll, licenseKey, Koe, speed, filepath);
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at2release":
                            try
                            {
                                AquesTalk2.ReleaseEngines();
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at10":
                            try
                            {
                                var dll = br.ReadString();
                                var licenseKey = br.ReadString();
                                var vfDat = br.ReadString();
                                var filepath = br.ReadString();
                                var Koe = br.ReadString();
                                // Reads 28 raw bytes after filepath and Koe; if the stream ends
                                // early, ReadBytes returns fewer bytes instead of throwing.
                                var restdata = br.ReadBytes(28);
                                result = AquesTalk10.CreateVoice(dll, licenseKey, vfDat, Koe, restdata, filepath);
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at10chk":
                            try
                            {
                                var dll = br.ReadString();
                                var licenseKey = br.ReadString();
                                var vfDat = br.ReadString();
                                // The wrapper's string is passed through unchanged, so a null from
                                // it reports success.
                                result = AquesTalk10.ValidateUserLicenceKey(dll, licenseKey, vfDat);
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "at10release":
                            try
                            {
                                AquesTalk10.ReleaseEngine();
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "sapivoices":
                            {
                                // Starts empty so that if reading or listing fails, the finally
                                // block still writes a count of 0.
                                var voices = new List<(string Name, string voice, int vol, string speed)>();
                                try
                                {
                                    // Any value other than "Net" selects the COM list.
                                    switch (br.ReadString())
                                    {
                                        case "Net":
                                            voices = SAPINet.Voices;
                                            break;
                                        case "Com":
                                        default:
                                            voices = SAPICom.Voices;
                                            break;
                                    }

                                }
                                catch (Exception ex)
                                {
                                    result = ex.ToString();
                                }
                                finally
                                {
                                    // The count and entries go out before the status string, even
                                    // when result holds an error. Each entry is Name, voice, vol
                                    // as an Int32, then speed.
                                    using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                                    bw.Write(voices.Count);
                                    foreach (var (Name, voice, vol, speed) in voices)
                                    {
                                        bw.Write(Name);
                                        bw.Write(voice);
                                        bw.Write(vol);
                                        bw.Write(speed);
                                    }
                                }
                            }
                            break;
                        case "sapi":
                            try
                            {
                                string platform = br.ReadString();
                                string arg = br.ReadString();
                                string koe = br.ReadString();
                                int speed = br.ReadInt32();
                                string filepath = br.ReadString();
                                // Invoke runs the synthesis synchronously on the dispatcher thread
                                // of the WPF application, so this pass waits for the file; a null
                                // Application.Current throws, and the exception text becomes the
                                // result.
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // Only the exact value "Net" selects System.Speech; any other
                                    // value uses the COM path.
                                    if (platform == "Net")
                                    {
                                        SAPINet.CreateVoice(arg, koe, speed, filepath);
                                    }
                                    else
                                    {
                                        SAPICom.CreateVoice(arg, koe, speed, filepath);
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "cevio":
                            try
                            {
                                cevio_cast = br.ReadString();
                                result = null;
                                cevio_koe = br.ReadString();
                                cevio_speed = br.ReadUInt32();
                                cevio_tone = br.ReadUInt32();
                                cevio_alpha = br.ReadUInt32();
                                cevio_toneScale = br.ReadUInt32();
                                // A count prefix gives the number of UInt32 parameters that
                                // follow; a negative count makes the allocation throw, which is
                                // reported as the result.
                                var length = br.ReadInt32();
                                cevio_parameter = new uint[length];
                                for (var i = 0; i < length; i++)
                                {
                                    cevio_parameter[i] = br.ReadUInt32();
                                }
                                cevio_filepath = br.ReadString();

                                // The callback sets result, and Invoke returns only after it has
                                // run, so the status written below carries the CeVIO return value.
                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    result = CeVIO.CreateVoice(cevio_cast, cevio_koe, cevio_speed, cevio_tone, cevio_alpha, cevio_toneScale, cevio_parameter, cevio_filepath);
                                });
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            break;
                        case "cevioIsInstalled":
                            // Defaults to false so a failed check still writes a Boolean before
                            // the status string.
                            bool value = false;
                            try
                            {
                                value = CeVIO.IsInstalled;
                            }
                            catch (Exception ex)
                            {
                                result = ex.ToString();
                            }
                            finally
                            {
                                using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                                bw.Write(value);
                            }
                            break;
                        case "cevioVoices":
                            {
                                // Defaults to an empty array so the reply keeps its
                                // count-then-items shape even when CeVIO.Voices throws.
                                var voices = new string[0];
                                try
                                {
                                    voices = CeVIO.Voices;
                                }
                                catch (Exception ex)
                                {
                                    result = ex.ToString();
                                }
                                finally
                                {
                                    using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                                    bw.Write(voices.Length);
                                    foreach (var item in voices)
                                    {
                                        bw.Write(item);
                                    }
                                }
                            }
                            break;
                        case "cevioComponents":
                            {
                                var components = new string[0];
                                try
                                {
                                    // Reads one more string argument for GetComponents; the
                                    // components go out as a count and strings, ahead of the
                                    // status.
                                    components = CeVIO.GetComponents(br.ReadString());
                                }
                                catch (Exception ex)
                                {
                                    result = ex.ToString();
                                }
                                finally
                                {
                                    using var bw = new BinaryWriter(server, Encoding.Unicode, true);
                                    bw.Write(components.Length);
                                    foreach (var item in components)
                                    {
                                        bw.Write(item);
                                    }
                                }
                            }
                            break;
                        default:
                            // An unknown command still gets a reply, for example "not found: foo".
                            result = "not found: " + cmd;
                            break;
                    }
                }

                // Written for every command that passed the token check, after any data the switch
                // already wrote.
                using var resultWriter = new BinaryWriter(server, Encoding.Unicode, true);
                if (result == null)
                {
                    resultWriter.Write("success");
                }
                else
                {
                    resultWriter.Write(result);
                }
            }
        }
    }
}

/*
 * Wraps CeVIO synthesis behind one interface with two backends. One calls the CeVIO interop
 * assembly directly; the other exchanges requests and responses over a Win32Client stream. The
 * constructor prefers the in-process backend and otherwise asks the remote side. If neither
 * reports CeVIO as installed, the wrapper stays inert. Every remote call sends a command name plus
 * its arguments and then reads a reply ending in a status string that must equal "success".
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using YukkuriMovieMaker.Interop.CeVIO;
using YukkuriMovieMaker.Resources.Localization;
using static YukkuriMovieMaker.Win32.Win32Client;

namespace YukkuriMovieMaker.Voice
{
    internal class CeVIOAPI
    {
        private readonly ICeVIOAPI? api = null;

        public bool IsInstalled => this.api is not null;

        /// <summary>
        /// The x86 check runs only when the in-process check fails. That check throws, rather than
        /// returning false, on any status other than success, so construction itself can throw.
        /// </summary>
        public CeVIOAPI()
        {
            if (CeVIOAnyCPU.IsInstalled())
            {
                this.api = new CeVIOAnyCPU();
            }
            else if (CeVIOX86.IsInstalled())
            {
                this.api = new CeVIOX86();
            }
        }

        /// <summary>
        /// Returns null when no backend was found, and callers must tell that apart from an empty
        /// array.
        /// </summary>
        public CeVIOCast[]? GetCasts()
        {
            return this.api?.GetCasts();
        }

        public void CreateVoice(string cast, string koe, uint speed, uint tone, uint alpha, uint toneScale, uint[] parameter, string filepath)
        {
            // With no backend the request is dropped silently, and nothing is written to filepath.
            if (this.api is null) return;

            this.api?.CreateVoice(cast, koe, speed, tone, alpha, toneScale, parameter, filepath);
        }

        private class CeVIOAnyCPU : ICeVIOAPI
        {
            public static bool IsInstalled()
            {
                return YukkuriMovieMaker.Interop.CeVIO.CeVIO.IsInstalled;
            }
            public void CreateVoice(string cast, string koe, uint speed, uint tone, uint alpha, uint toneScale, uint[] parameter, string filepath)
            {
                YukkuriMovieMaker.Interop.CeVIO.CeVIO.CreateVoice(cast, koe, speed, tone, alpha, toneScale, parameter, filepath);
            }

            public CeVIOCast[] GetCasts()
            {
                return YukkuriMovieMaker.Interop.CeVIO.CeVIO.Voices
                    .Select(cast => new CeVIOCast(cast, YukkuriMovieMaker.Interop.CeVIO.CeVIO.GetComponents(cast)))
                    .ToArray();
            }
        }

        /// <summary>
        /// Each method opens its own stream and writes the request. It then disposes the writer,
        /// which flushes it; leaveOpen keeps the stream alive so the reply can be read from it.
        /// Strings travel as a 7-bit length prefix followed by UTF-16 bytes, so both ends must use
        /// the same encoding.
        /// </summary>
        private class CeVIOX86 : ICeVIOAPI
        {
            public static bool IsInstalled()
            {
                using var stream = Client.CreateClientStream();
                using (var writer = new BinaryWriter(stream, Encoding.Unicode, true))
                {
                    writer.Write("cevioIsInstalled");
                }
                using var reader = new BinaryReader(stream, Encoding.Unicode, true);
                // The reply order is fixed: the boolean comes before the status string.
                var isInstalled = reader.ReadBoolean();
                var result = reader.ReadString();
                if(result != "success") {
                    throw new Exception(result);
                }
                return isInstalled;
            }

            public void CreateVoice(string cast, string koe, uint speed, uint tone, uint alpha, uint toneScale, uint[] parameter, string filepath)
            {
                using var stream = Client.CreateClientStream();
                using (var writer = new BinaryWriter(stream, Encoding.Unicode, true))
                {
                    writer.Write("cevio");
                    writer.Write(cast);
                    writer.Write(koe);
                    writer.Write(speed);
                    writer.Write(tone);
                    writer.Write(alpha);
                    writer.Write(toneScale);
                    // The field order must match what the receiving side reads: four uints, then
                    // the entry count as an int, then one uint per entry. For three entries that
                    // is 4 + 3×4 = 16 bytes after toneScale.
                    writer.Write(parameter.Length);
                    for (int i = 0; i < parameter.Length; i++)
                    {
                        writer.Write(parameter[i]);
                    }
                    writer.Write(filepath);
                }

                using var reader = new BinaryReader(stream, Encoding.Unicode, true);
                var result = reader.ReadString();
                if (result != "success")
                {
                    throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
                }
            }

            /// <summary>
            /// Makes one round trip for the cast list and one more for each cast's components, so
            /// three casts cost four stream connections.
            /// </summary>
            public CeVIOCast[] GetCasts()
            {
                return GetCastsStringArray()
                    .Select(cast => new CeVIOCast(cast, GetComponentsStringArray(cast)))
                    .ToArray();
            }

            private static string[] GetCastsStringArray()
            {
                using var stream = Client.CreateClientStream();
                using (var writer = new BinaryWriter(stream, Encoding.Unicode, true))
                {
                    writer.Write("cevioVoices");
                }

                using var reader = new BinaryReader(stream, Encoding.Unicode, true);
                // The reply is a count, then that many strings, then the status. A count of zero
                // gives an empty array, and a failed status throws even after the names were read.
                var n = reader.ReadInt32();
                var array = new string[n];
                for (int i = 0; i < n; i++)
                {
                    array[i] = reader.ReadString();
                }
                var result = reader.ReadString();
                if (result != "success")
                {
                    throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
                }

                return array;
            }

            private static string[] GetComponentsStringArray(string cast)
            {
                using var stream = Client.CreateClientStream();
                using (var writer = new BinaryWriter(stream, Encoding.Unicode, true))
                {
                    writer.Write("cevioComponents");
                    writer.Write(cast);
                }

                using var reader = new BinaryReader(stream, Encoding.Unicode, true);
                var n = reader.ReadInt32();
                var array = new string[n];
                for (int i = 0; i < n; i++)
                {
                    array[i] = reader.ReadString();
                }
                var result = reader.ReadString();
                if (result != "success")
                {
                    throw new Exception(string.Format(Texts.CreateVoiceFailureMessage, result));
                }

                return array;
            }
        }

        private interface ICeVIOAPI
        {
            public CeVIOCast[] GetCasts();
            public void CreateVoice(string cast, string koe, uint speed, uint tone, uint alpha, uint toneScale, uint[] parameter, string filepath);
        }
    }
}

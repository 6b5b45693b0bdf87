/*
 * Wraps a set of named requests in a small pipe protocol. Each static method opens its own client
 * stream, writes a command string followed by its string arguments, and reads a status string
 * back. On "success" it reads the payload, which is one string, or an Int32 count followed by that
 * many strings. Any other status means the next string is the message of a thrown Exception. No
 * state is kept between calls, so each call is its own connection and the methods can be called in
 * any order.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using static YukkuriMovieMaker.Win64.Win64Client;

namespace YukkuriMovieMaker.Voice.AIVOICE
{
    class AIVOICEAPI
    {
        public static string[] GetAvailableHostNames()
        {
            // A new stream per call; its using declaration closes it when the method returns or
            // throws, after the reader and writer declared below it.
            using var pipe = Client.CreateClientStream();
            // With leaveOpen set to true, disposing the writer and reader does not close the pipe;
            // its own using does that. Both use UTF-16 for the length-prefixed strings.
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            // The command name is written first and any arguments after it, so the order of the
            // writes is part of the protocol.
            writer.Write("AIVOICEGetAvailableHostNames");
            // Only the exact string "success" counts as success. If the stream ends before a
            // status arrives, ReadString throws EndOfStreamException.
            if (reader.ReadString() == "success")
            {
                // A count of zero yields an empty array. Otherwise the names are read in order
                // until count strings have arrived.
                var count = reader.ReadInt32();
                var names = new string[count];
                for (var i = 0; i < count; i++)
                {
                    names[i] = reader.ReadString();
                }
                return names;
            }
            else
            {
                // On failure the next string is the error text, thrown as a plain Exception.
                throw new Exception(reader.ReadString());
            }
        }

        public static string[] GetVoiceNames(string host)
        {

            using var pipe = Client.CreateClientStream();
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            writer.Write("AIVOICEGetVoiceNames");
            writer.Write(host);
            if (reader.ReadString() == "success")
            {
                var count = reader.ReadInt32();
                var names = new string[count];
                for (var i = 0; i < count; i++)
                {
                    names[i] = reader.ReadString();
                }
                return names;
            }
            else
            {
                throw new Exception(reader.ReadString());
            }
        }

        public static void CreateVoice(string host, string text, string presetName, string presetJson, string masterJson, string filePath)
        {

            using var pipe = Client.CreateClientStream();
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            // There are six arguments in a fixed order: host, text, preset name, preset JSON,
            // master JSON and output path. Success carries no payload, so only the status is read.
            writer.Write("AIVOICECreateVoice");
            writer.Write(host);
            writer.Write(text);
            writer.Write(presetName);
            writer.Write(presetJson);
            writer.Write(masterJson);
            writer.Write(filePath);
            if (reader.ReadString() == "success")
            {
                return;
            }
            else
            {
                throw new Exception(reader.ReadString());
            }
        }

        public static string GetVoicePreset(string host, string presetName)
        {
            using var pipe = Client.CreateClientStream();
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            writer.Write("AIVOICEGetVoicePreset");
            writer.Write(host);
            writer.Write(presetName);
            if (reader.ReadString() == "success")
            {
                return reader.ReadString();
            }
            else
            {
                throw new Exception(reader.ReadString());
            }
        }

        /// <summary>
        /// Same reply shape as GetVoicePresetNames, but a voice name is sent after the host.
        /// </summary>
        public static string[] GetFilteredVoicePresetNames(string host, string voiceName)
        {
            using var pipe = Client.CreateClientStream();
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            writer.Write("AIVOICEGetFilteredVoicePresetNames");
            writer.Write(host);
            writer.Write(voiceName);
            if (reader.ReadString() == "success")
            {
                var count = reader.ReadInt32();
                var names = new string[count];
                for (var i = 0; i < count; i++)
                {
                    names[i] = reader.ReadString();
                }
                return names;
            }
            else
            {
                throw new Exception(reader.ReadString());
            }
        }

        public static string[] GetVoicePresetNames(string host)
        {
            using var pipe = Client.CreateClientStream();
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            writer.Write("AIVOICEGetVoicePresetNames");
            writer.Write(host);
            if (reader.ReadString() == "success")
            {
                var count = reader.ReadInt32();
                var names = new string[count];
                for (var i = 0; i < count; i++)
                {
                    names[i] = reader.ReadString();
                }
                return names;
            }
            else
            {
                throw new Exception(reader.ReadString());
            }
        }

        public static string GetVersion(string host)
        {
            using var pipe = Client.CreateClientStream();
            using var writer = new BinaryWriter(pipe, Encoding.Unicode, true);
            using var reader = new BinaryReader(pipe, Encoding.Unicode, true);
            writer.Write("AIVOICEGetVersion");
            writer.Write(host);
            if (reader.ReadString() == "success")
            {
                return reader.ReadString();
            }
            else
            {
                throw new Exception(reader.ReadString());
            }
        }
    }
}

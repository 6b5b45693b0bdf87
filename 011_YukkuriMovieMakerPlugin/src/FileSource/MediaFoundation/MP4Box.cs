/*
 * Parses the box tree of an MP4 (ISO base media) stream from one shared BinaryReader, reading
 * header fields as big-endian. Root wraps the whole stream as a pseudo-box with no header.
 * FindChilds lazily walks the sibling boxes inside a box's data range. Static readers seek to
 * fixed field offsets in mdhd, stts and tkhd boxes. ReadTimeToSampleTable seeks once and then
 * reads entries in sequence, so other reads on the same reader during its enumeration shift its
 * position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation
{
    class MP4Box
    {
        readonly BinaryReader reader;

        /// <summary>
        /// Reads a header at position: a 32-bit size, then a four-character type.
        /// </summary>
        private MP4Box(BinaryReader reader, long position)
        {
            reader.BaseStream.Seek(position, SeekOrigin.Begin);

            this.reader = reader;
            Position = position;
            Size = ReadUInt32(reader);
            Type = new(reader.ReadChars(4));

            // A size field of 1 means a 64-bit size follows the type, making the header 16 bytes.
            if (Size == 1)
            {
                Size = ReadInt64(reader);
                HeaderSize = 16;
            }
            else
            {
                HeaderSize = 8;
            }

            // A size of 0 means the box runs to the end of the stream; for example, a 1000-byte
            // stream with a box at 600 gives Size 400.
            if (Size == 0)
            {
                Size = reader.BaseStream.Length - position;
            }
        }

        private MP4Box(BinaryReader reader, long position, long size, string type, long headerSize)
        {
            this.reader = reader;
            Position = position;
            Size = size;
            Type = type;
            HeaderSize = headerSize;
        }

        public long Position { get; }
        public long Size { get; }
        public string Type { get; }
        public long HeaderSize { get; }
        public long DataPosition => Position + HeaderSize;
        public long DataSize => Size - HeaderSize;

        public static MP4Box Root(BinaryReader reader)
        {
            // A header size of 0 makes DataPosition 0 and DataSize the whole stream, so FindChilds
            // scans the top-level boxes.
            return new(reader, 0, reader.BaseStream.Length, "root", 0);
        }

        public MP4Box? FindChild(string type)
        {
            return FindChilds(type).FirstOrDefault();
        }

        public IEnumerable<MP4Box> FindChilds(string type)
        {
            reader.BaseStream.Seek(DataPosition, SeekOrigin.Begin);
            var currentPosition = DataPosition;
            while (currentPosition < Position + Size)
            {
                var box = new MP4Box(reader, currentPosition);
                // A size smaller than its header, such as 4 with an 8-byte header, would not move
                // the scan forward, so enumeration stops.
                if (box.Size < box.HeaderSize)
                {
                    yield break;
                }
                // The next sibling starts right after this box, whether or not its type matches.
                currentPosition = box.Position + box.Size;
                if (box.Type == type)
                {
                    yield return box;
                }
            }
        }

        public static long ReadTimeScale(MP4Box mdhd)
        {
            if (mdhd.Type != "mdhd")
            {
                throw new ArgumentException(string.Format(Texts.PropertyMustBeXXXMessage, "mdhd", nameof(mdhd.Type), "mdhd", mdhd.Type));
            }
            // The timescale sits 12 bytes past the data start, after version/flags and two 32-bit
            // time fields.
            mdhd.reader.BaseStream.Seek(mdhd.DataPosition + 12, SeekOrigin.Begin);
            var timeScale = ReadUInt32(mdhd.reader);
            return timeScale;
        }

        public static IEnumerable<(uint SampleCount, uint SampleDelta)> ReadTimeToSampleTable(MP4Box stts)
        {
            if (stts.Type != "stts")
            {
                throw new ArgumentException(string.Format(Texts.PropertyMustBeXXXMessage, "stts", nameof(stts.Type), "stts", stts.Type));
            }
            // Skips the 4-byte version/flags; the entry count and the count/delta pairs follow.
            stts.reader.BaseStream.Seek(stts.DataPosition + 4, SeekOrigin.Begin);
            var entries = ReadUInt32(stts.reader);
            for (int i = 0; i < entries; i++)
            {
                var sampleCount = ReadUInt32(stts.reader);
                var sampleDelta = ReadUInt32(stts.reader);
                yield return (sampleCount, sampleDelta);
            }
        }

        public static ushort ReadAlternateGroup(MP4Box tkhd)
        {
            if (tkhd.Type != "tkhd")
            {
                throw new ArgumentException(string.Format(Texts.PropertyMustBeXXXMessage, "tkhd", nameof(tkhd.Type), "tkhd", tkhd.Type));
            }
            var r = tkhd.reader;
            // Skips 32 bytes of header fields plus the 2-byte layer to reach alternate_group.
            r.BaseStream.Seek(tkhd.DataPosition + 32 + 2, SeekOrigin.Begin);
            return ReadUInt16(r);
        }

        private static uint ReadUInt32(BinaryReader reader)
        {
            // MP4 fields are big-endian. Reversing the bytes before BitConverter gives the value
            // on a little-endian host; for example, 00 00 01 00 becomes 256.
            return BitConverter.ToUInt32(reader.ReadBytes(4).Reverse().ToArray());
        }

        private static long ReadInt64(BinaryReader reader)
        {
            return BitConverter.ToInt64(reader.ReadBytes(8).Reverse().ToArray());
        }

        private static ushort ReadUInt16(BinaryReader reader)
        {
            return BitConverter.ToUInt16(reader.ReadBytes(2).Reverse().ToArray());
        }
    }
}

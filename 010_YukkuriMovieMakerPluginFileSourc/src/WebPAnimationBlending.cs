/*
 * Rewrites animated WebP files in place so that no frame blends with the one before it. The file
 * is first scanned chunk by chunk and must be a RIFF WebP whose VP8X canvas size is known before
 * any ANMF frame. Every frame must sit at the origin, cover the whole canvas and use no flag bit
 * other than blending. Only when all checks pass is each frame's flag byte overwritten, so a
 * malformed or unsuitable file is left untouched. Transient IO errors are retried.
 */
using System.Buffers.Binary;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    /// <summary>
    /// Rewrites the frame flags of animated WebP files so every frame replaces the canvas instead of blending with the previous frame.
    /// </summary>
    internal static class WebPAnimationBlending
    {
        private const int RiffHeaderSize = 12;
        private const int ChunkHeaderSize = 8;
        private const int Vp8xPayloadSize = 10;
        private const int AnmfHeaderSize = 16;
        private const byte DoNotBlendFlag = 0x02;
        private const int RetryCount = 5;
        private const int RetryIntervalMilliseconds = 200;

        public static void DisableFrameBlending(string file)
        {
            // A missing file or folder fails at once. Other IO errors are retried while attempt is
            // below 5, giving up to six tries with 200 ms pauses before the exception propagates.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    DisableFrameBlendingCore(file);
                    return;
                }
                catch (IOException ex) when (ex is not FileNotFoundException and not DirectoryNotFoundException && attempt < RetryCount)
                {
                    Thread.Sleep(RetryIntervalMilliseconds);
                }
            }
        }

        private static void DisableFrameBlendingCore(string file)
        {
            // FileShare.Read lets other readers keep the file open. A conflicting writer raises an
            // IOException, which the retry loop handles.
            using var stream = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            // All offsets are collected before any write, so a file that fails validation halfway
            // is never partly modified.
            var offsets = CollectRewritableFrameFlagOffsets(stream);
            if (offsets is null)
            {
                return;
            }

            foreach (var flagOffset in offsets)
            {
                stream.Position = flagOffset;
                // Writing 0x02 sets the do-not-blend bit. The dispose bit is already known to be
                // zero, so it stays cleared.
                stream.WriteByte(DoNotBlendFlag);
            }
        }

        private static List<long>? CollectRewritableFrameFlagOffsets(FileStream stream)
        {
            if (stream.Length < RiffHeaderSize)
            {
                return null;
            }

            stream.Position = 0;
            Span<byte> riffHeader = stackalloc byte[RiffHeaderSize];
            stream.ReadExactly(riffHeader);
            if (!riffHeader[..4].SequenceEqual("RIFF"u8) || !riffHeader[8..].SequenceEqual("WEBP"u8))
            {
                return null;
            }

            // Frames are only rewritten when they share both the canvas size (VP8X) and the frame size (ANMF).
            int canvasWidth = 0;
            int canvasHeight = 0;
            var offsets = new List<long>();

            Span<byte> chunkHeader = stackalloc byte[ChunkHeaderSize];
            Span<byte> payload = stackalloc byte[AnmfHeaderSize];
            long offset = RiffHeaderSize;
            while (offset + ChunkHeaderSize <= stream.Length)
            {
                stream.Position = offset;
                stream.ReadExactly(chunkHeader);

                uint chunkSize = BinaryPrimitives.ReadUInt32LittleEndian(chunkHeader[4..]);
                long chunkDataOffset = offset + ChunkHeaderSize;
                // Rejects a declared size running past the end of the file, which would otherwise
                // make later reads fail.
                if (chunkSize > stream.Length - chunkDataOffset)
                {
                    return null;
                }

                // A VP8X chunk shorter than 10 bytes is skipped, so the canvas width stays 0 and
                // any later ANMF chunk is rejected.
                if (chunkHeader[..4].SequenceEqual("VP8X"u8) && chunkSize >= Vp8xPayloadSize)
                {
                    stream.ReadExactly(payload[..Vp8xPayloadSize]);
                    canvasWidth = ReadUInt24(payload[4..]) + 1;
                    canvasHeight = ReadUInt24(payload[7..]) + 1;
                }
                else if (chunkHeader[..4].SequenceEqual("ANMF"u8))
                {
                    // A canvas width of 0 means no usable VP8X chunk came before this frame.
                    if (chunkSize < AnmfHeaderSize || canvasWidth == 0)
                    {
                        return null;
                    }

                    stream.ReadExactly(payload[..AnmfHeaderSize]);

                    // offsets are stored divided by two; dimensions are stored minus one with 24 bit width.
                    int frameOffsetX = ReadUInt24(payload) * 2;
                    int frameOffsetY = ReadUInt24(payload[3..]) * 2;
                    int frameWidth = ReadUInt24(payload[6..]) + 1;
                    int frameHeight = ReadUInt24(payload[9..]) + 1;
                    byte flags = payload[15];

                    // Masking with ~0x02 accepts flags of 0x00 or 0x02 only. For example, 0x01
                    // (dispose) rejects the whole file.
                    if (frameOffsetX != 0 ||
                        frameOffsetY != 0 ||
                        frameWidth != canvasWidth ||
                        frameHeight != canvasHeight ||
                        (flags & ~DoNotBlendFlag) != 0)
                    {
                        return null;
                    }

                    // The flag byte distinguishes dispose (bit 0) from blend (bit 1).
                    offsets.Add(chunkDataOffset + AnmfHeaderSize - 1);
                }

                // Chunks are padded to an even length. For example, a chunk of size 7 at offset 12
                // puts the next header at 12+8+7+1 = 28.
                offset = chunkDataOffset + chunkSize + (chunkSize & 1);
            }

            // Returning null when no frames were found means nothing is written.
            return offsets.Count == 0 ? null : offsets;
        }

        /// <summary>
        /// Little-endian 24-bit value: the bytes 0x80, 0x02, 0x00 give 640.
        /// </summary>
        private static int ReadUInt24(ReadOnlySpan<byte> span)
            => span[0] | (span[1] << 8) | (span[2] << 16);
    }
}

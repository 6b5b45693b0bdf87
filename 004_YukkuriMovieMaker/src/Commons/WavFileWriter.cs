using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Writes a RIFF/WAVE file: a 44-byte header (fmt chunk with the given format tag, data chunk)
    /// followed by the samples; the size fields are filled in on Dispose.
    /// A file holds at most uint.MaxValue bytes, so callers ask GetRemainingWritableSampleCount
    /// before each block and open a new file when it would not fit.
    /// </summary>
    public class WavFileWriter : IDisposable
    {
        private const int HeaderSize = 44;

        private readonly FileStream stream;
        private readonly int bytesPerSample;
        private long dataLength;
        private bool disposedValue;

        public WavFileWriter(string path, int hz, int channels, int bits, int formatTag)
        {
            bytesPerSample = bits / 8;
            stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            using var writer = new BinaryWriter(stream, Encoding.ASCII, true);
            writer.Write("RIFF"u8);
            writer.Write(0u);
            writer.Write("WAVE"u8);
            writer.Write("fmt "u8);
            writer.Write(16);
            writer.Write((short)formatTag);
            writer.Write((short)channels);
            writer.Write(hz);
            writer.Write(hz * channels * bytesPerSample);
            writer.Write((short)(channels * bytesPerSample));
            writer.Write((short)bits);
            writer.Write("data"u8);
            writer.Write(0u);
        }

        /// <summary>
        /// Number of samples (single values, all channels counted) that still fit in this file.
        /// </summary>
        public long GetRemainingWritableSampleCount()
        {
            return (uint.MaxValue - (HeaderSize - 8) - dataLength) / bytesPerSample;
        }

        /// <summary>
        /// Writes float samples: as they are for 32-bit files, as 16-bit integers for 16-bit files.
        /// </summary>
        public void Write(float[] samples)
        {
            if (bytesPerSample == 2)
            {
                var shorts = new short[samples.Length];
                for (int i = 0; i < samples.Length; i++)
                    shorts[i] = (short)Math.Clamp(samples[i] * 32768f, short.MinValue, short.MaxValue);
                Write(MemoryMarshal.AsBytes(shorts.AsSpan()));
                return;
            }
            Write(MemoryMarshal.AsBytes(samples.AsSpan()));
        }

        /// <summary>
        /// Writes sample bytes already in the file's format.
        /// </summary>
        public void Write(ReadOnlySpan<byte> data)
        {
            stream.Write(data);
            dataLength += data.Length;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                using (var writer = new BinaryWriter(stream, Encoding.ASCII, true))
                {
                    stream.Seek(4, SeekOrigin.Begin);
                    writer.Write((uint)(dataLength + HeaderSize - 8));
                    stream.Seek(HeaderSize - 4, SeekOrigin.Begin);
                    writer.Write((uint)dataLength);
                }
                stream.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

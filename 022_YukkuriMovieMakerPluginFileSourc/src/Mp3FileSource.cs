/*
 * Decodes an MP3 file with NAudio's Mp3FileReader and hands the audio out as interleaved stereo
 * floats, whether the file is mono or stereo. Read pulls 16-bit samples into a reused short buffer
 * and scales them to floats. Seek turns a time into a byte offset and sets the end-of-stream flag
 * that Read checks first. Readers are created and disposed under one static lock shared by all
 * instances, and the dispose collector owns the reader.
 */
using NAudio.Wave;
using System.IO;
using System.Runtime.InteropServices;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Plugin.FileSource.Mp3
{
    public class Mp3FileSource : IAudioFileSource
    {
        /// <summary>
        /// Holds the reader so that disposing this collector releases the decoder.
        /// </summary>
        private readonly DisposeCollector disposer = new DisposeCollector();

        private readonly Mp3FileReader reader;

        private bool endOfStream;

        private bool disposedValue;

        /// <summary>
        /// Scratch buffer reused across reads; it grows to the largest count asked for and never
        /// shrinks.
        /// </summary>
        private short[] buffer = [];

        public Mp3FileSource(string filePath)
        {
            lock (key)
            {
                reader = new Mp3FileReader(filePath);
            }
            disposer.Collect(reader);
            // Clips shorter than one second are refused. The caller never gets this object, so the
            // reader is disposed here before the throw.
            if (reader.TotalTime < TimeSpan.FromSeconds(1))
            {
                Dispose();
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Writes at most count interleaved stereo floats into destBuffer from offset and returns
        /// how many were written.
        /// </summary>
        public int Read(float[] destBuffer, int offset, int count)
        {
            if (endOfStream)
            {
                return 0;
            }

            if (buffer.Length < count)
            {
                buffer = new short[count];
            }

            if (reader.Mp3WaveFormat.Channels == 1)
            {
                // Here count/2 shorts make count bytes: a count of 8 reads up to 8 bytes, which is
                // 4 mono samples, each written twice, giving 8 floats.
                var span = MemoryMarshal.Cast<short, byte>(buffer.AsSpan(0, count / 2));
                var read = reader.Read(span);
                for (var i = 0; i < read / 2; i++)
                {
                    // Dividing by 32768 maps a 16-bit sample into the range -1 to just under 1.
                    destBuffer[offset + i * 2] = buffer[i] / 32768.0f;
                    destBuffer[offset + i * 2 + 1] = buffer[i] / 32768.0f;
                }
                return read / 2 * 2;
            }
            else if (reader.Mp3WaveFormat.Channels == 2)
            {
                // Stereo asks for count shorts, which is 2 × count bytes, so each output float
                // comes from exactly one decoded sample.
                var span = MemoryMarshal.Cast<short, byte>(buffer.AsSpan(0, count));
                var read = reader.Read(span);
                for (var i = 0; i < read / 2; i++)
                {
                    destBuffer[offset + i] = buffer[i] / 32768.0f;
                }
                return read / 2;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Seek(TimeSpan time)
        {
            // Byte offset is seconds × rate × channels × 2 bytes per sample; 1.5 s at 44100 Hz
            // stereo gives 264600.
            var position = (long)(time.TotalSeconds * reader.Mp3WaveFormat.SampleRate * reader.Mp3WaveFormat.Channels * 2);
            reader.Seek(position, SeekOrigin.Begin);
            // Seeking to or past the end makes every Read return 0 until a seek back before the
            // end.
            endOfStream = reader.Length <= reader.Position;
        }

        public TimeSpan Duration => reader.TotalTime;

        public int Hz => reader.Mp3WaveFormat.SampleRate;

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            // A second call, such as one made after the constructor's own Dispose, does nothing.
            if (!disposedValue)
            {
                lock (key)
                {
                    disposer.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region ロック

        /// <summary>
        /// The lock is static, so every instance shares it.
        /// </summary>
        private static readonly Lock key = new();

        #endregion
    }
}

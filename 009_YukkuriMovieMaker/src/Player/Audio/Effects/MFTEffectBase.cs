/*
 * Runs audio through a Media Foundation transform built by the subclass, pulling output on demand
 * and feeding it input only when it asks for more. read creates the transform lazily and starts
 * streaming. It then alternates between copying from the current output buffer, requesting new
 * output, and pushing one chunk of Input. When Input runs dry, it sends end-of-stream and drain so
 * the remaining output can still be collected. seek tears everything down, so the next read
 * rebuilds the transform from the new input position.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using Vortice.MediaFoundation;
using static YukkuriMovieMaker.Player.Audio.AudioStreamBase;

namespace YukkuriMovieMaker.Player.Audio.Effects
{
    internal abstract class MFTEffectBase : EffectBase
    {
        private IMFTransform? mft;
        /// <summary>
        /// isMFTStreaming holds from BeginMFTStreaming until EndMFTStreaming. isMFTProcessing turns
        /// false earlier, once the drain has been sent, while output can still be pulled.
        /// </summary>
        private bool isMFTStreaming;
        private bool isMFTProcessing;
        /// <summary>
        /// Causes the first input sample after each BeginMFTStreaming to carry the discontinuity
        /// attribute.
        /// </summary>
        private bool isFirstSample = true;

        /// <summary>
        /// These hold the output sample and buffer currently being handed out, and how many floats
        /// of that buffer callers have already received.
        /// </summary>
        private IMFSample? currentSample;
        private IMFMediaBuffer? currentBuffer;
        private int currentBufferOffset;

        protected abstract IMFTransform CreateMFT();

        /// <summary>
        /// Each chunk is Hz × Channel floats. At 48000 Hz with a Channel of 2, that is 96000
        /// floats, or 384000 bytes.
        /// </summary>
        protected int MFTInputBufferSize => Hz * Channel;
        protected int MFTOutputBufferSize => Hz * Channel;

        protected override int read(float[] destBuffer, int offset, int count)
        {
            // The transform is created on the first read after construction or after a seek,
            // because seek disposes it.
            if (mft is null)
            {
                mft = CreateMFT();
                disposer.Collect(mft);
                BeginMFTStreaming();
            }

            int readSize = 0;
            // The loop stops when count is filled, or when no output is left after processing has
            // ended. A result shorter than count therefore marks the end of the stream.
            while (true)
            {
                readSize += ReadCurrentBuffer(destBuffer, offset + readSize, count - readSize);
                if (readSize == count)
                {
                    break;
                }
                else if (!TryGetNextMFTSampleAndBuffer())
                {
                    if (isMFTProcessing)
                    {
                        // When Input has nothing more to give, the transform is told to finish,
                        // and the loop keeps pulling whatever output it drains.
                        if (!TrySetMFTInput())
                        {
                            EndMFTProcessing();
                        }
                    }
                    else
                    {
                        EndMFTStreaming();
                        break;
                    }
                }
            }

            return readSize;
        }

        protected override void seek(long position)
        {
            // Ends processing and streaming, releases pending output and the transform, and resets
            // the read offset before moving Input.
            if (isMFTProcessing)
            {
                EndMFTProcessing();
            }
            if (isMFTStreaming)
            {
                EndMFTStreaming();
            }
            if (currentSample is not null)
            {
                disposer.RemoveAndDispose(ref currentSample);
            }
            if (currentBuffer is not null)
            {
                disposer.RemoveAndDispose(ref currentBuffer);
            }
            if (mft is not null)
            {
                disposer.RemoveAndDispose(ref mft);
            }
            currentBufferOffset = 0;
            Input.Seek(position);
        }

        private void BeginMFTStreaming()
        {
            // The flush discards anything left in the transform before the begin-streaming and
            // start-of-stream notifications are sent.
            mft!.ProcessMessage(TMessageType.MessageCommandFlush, 0);
            mft!.ProcessMessage(TMessageType.MessageNotifyBeginStreaming, 0);
            mft!.ProcessMessage(TMessageType.MessageNotifyStartOfStream, 0);

            isMFTStreaming = true;
            isMFTProcessing = true;

            isFirstSample = true;
        }

        private void EndMFTProcessing()
        {
            // End of stream followed by drain tells the transform that no more input will come, so
            // it can hand back its buffered output through ProcessOutput.
            mft!.ProcessMessage(TMessageType.MessageNotifyEndOfStream, 0);
            mft!.ProcessMessage(TMessageType.MessageCommandDrain, 0);

            isMFTProcessing = false;
        }

        private void EndMFTStreaming()
        {
            mft!.ProcessMessage(TMessageType.MessageNotifyEndStreaming, 0);

            isMFTStreaming = false;
        }

        private bool TryGetNextMFTSampleAndBuffer()
        {
            // Each call releases the previous output sample and buffer, then allocates fresh ones
            // of one chunk for the transform to fill.
            if (currentSample is not null)
            {
                disposer.RemoveAndDispose(ref currentSample);
            }
            if (currentBuffer is not null)
            {
                disposer.RemoveAndDispose(ref currentBuffer);
            }

            TOutputDataBuffer outputDataBuffer = new();

            currentSample = MediaFactory.MFCreateSample();
            currentBuffer = MediaFactory.MFCreateMemoryBuffer(MFTOutputBufferSize * sizeof(float));
            currentSample.AddBuffer(currentBuffer);
            currentBufferOffset = 0;
            disposer.Collect(currentSample);
            disposer.Collect(currentBuffer);

            outputDataBuffer.Sample = currentSample;

            // Output is requested on one stream, into the sample supplied above.
            var result = mft!.ProcessOutput(
                ProcessOutputFlags.None,
                1,
                ref outputDataBuffer,
                out var flags);

            // Any event collection returned with the output is released immediately.
            outputDataBuffer.Events?.Dispose();

            if (result.Success)
            {
                return true;
            }
            else if (result.Code == unchecked((int)0xC00D6D72))
            {
                //MF_E_TRANSFORM_NEED_MORE_INPUT
                disposer.RemoveAndDispose(ref currentSample);
                disposer.RemoveAndDispose(ref currentBuffer);
                return false;
            }
            else
            {
                // Any other failure code is raised as an exception.
                throw new SharpGenException(result);
            }
        }

        private int ReadCurrentBuffer(float[] destBuffer, int offset, int count)
        {
            if (currentBuffer is null)
            {
                return 0;
            }

            // CurrentLength is in bytes, so it is converted to floats and reduced by what was
            // already consumed. A null or used-up buffer yields 0, which makes read ask for the
            // next output.
            count = Math.Min(count, currentBuffer.CurrentLength / sizeof(float) - currentBufferOffset);
            if (count <= 0)
            {
                return 0;
            }

            currentBuffer.Lock(out var outputBuffer, out var currentBufferSize, out var maxBufferSize);
            try
            {
                Marshal.Copy(outputBuffer + currentBufferOffset * sizeof(float), destBuffer, offset, count);
                currentBufferOffset += count;
            }
            finally
            {
                currentBuffer.Unlock();
            }

            return count;
        }

        private bool TrySetMFTInput()
        {
            var buffer = new float[MFTInputBufferSize];
            // Reads up to one chunk of Input. A zero-length read means the input is exhausted, and
            // false lets read end processing.
            var readSize = Input.Read(buffer, 0, MFTInputBufferSize);
            if (readSize == 0)
            {
                return false;
            }
            // The sample and buffer are disposed when this method returns.
            using var sample = MediaFactory.MFCreateSample();
            using var inputBuffer = MediaFactory.MFCreateMemoryBuffer(readSize * sizeof(float));
            if (isFirstSample)
            {
                // Only the first input after streaming begins is marked as discontinuous.
                sample.Set(SampleAttributeKeys.Discontinuity, 1);
                isFirstSample = false;
            }
            inputBuffer.Lock(out var dest, out var currentBufferSize, out var maxBufferSize);
            try
            {
                Marshal.Copy(buffer, 0, dest, readSize);
                // Records the number of valid bytes written into the buffer.
                inputBuffer.CurrentLength = readSize * sizeof(float);
            }
            finally
            {
                inputBuffer.Unlock();
            }
            sample.AddBuffer(inputBuffer);
            mft!.ProcessInput(
                streamID: 0,
                sample,
                inputStreamFlags: 0);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Sends the end messages if streaming is still active, before the base disposal runs.
            if (isMFTProcessing)
            {
                EndMFTProcessing();
            }
            if (isMFTStreaming)
            {
                EndMFTStreaming();
            }

            base.Dispose(disposing);
        }
    }
}

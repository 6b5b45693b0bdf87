/*
 * Drives the lifecycle of Media Foundation transforms: it activates the first transform matching a
 * category and types, and it copies one transform's current output format into another's input.
 * Streaming is tracked in a TransformState held by the caller, which moves from NotStart to
 * WaitFirstSample, then Streaming, then EndOfStream, and back to NotStart. Callers begin
 * streaming, feed samples through ProcessInput, where a null sample signals the end, and pull
 * results with TryProcessOutput until it returns false. Finally they end streaming. Each notify
 * method checks the state first, so a repeated or out-of-order call does nothing.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using Vortice.MediaFoundation;
using static Vortice.MediaFoundation.MediaFactory;
using ResultCode = Vortice.MediaFoundation.ResultCode;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation
{
    internal class MFTHelper
    {
        public static unsafe IMFTransform? CreateTransform(Guid category, TRegisterTypeInfo? inputType, TRegisterTypeInfo? outputType, EnumFlag flags)
        {
            // The returned pointer is a CoTaskMem array of pnumMFTActivate activation objects,
            // which this method must release and free itself.
            MFTEnumEx(category, (int)flags, inputType, outputType, out var ppMFTActivate, out var pnumMFTActivate);

            var mfts = new Span<nint>((void*)ppMFTActivate, pnumMFTActivate);
            try
            {
                if (pnumMFTActivate > 0)
                {
                    using var activate = new IMFActivate(mfts[0]);
                    // The extra reference balances the double release of entry 0: once by the
                    // using and once by the loop in the finally block.
                    activate.AddRef();
                    return (IMFTransform)activate.ActivateObject(typeof(IMFTransform).GUID);
                }
                return null;
            }
            finally
            {
                // Each activation object is released and the array freed whether activation
                // succeeded, returned null, or threw.
                for (var i = 0; i < pnumMFTActivate; i++)
                {
                    new IMFActivate(mfts[i]).Dispose();
                }
                if (ppMFTActivate != 0)
                {
                    Marshal.FreeCoTaskMem(ppMFTActivate);
                }
            }
        }
        public static void ConnectOutputInputType(IMFTransform source, IMFTransform dest)
        {
            // The destination's stream 0 input type is a fresh media type that receives every
            // attribute of the source's current output type.
            using var outputType = source.GetOutputCurrentType(0);
            using var inputType = MFCreateMediaType();
            outputType.CopyAllItems(inputType);

            dest.SetInputType(0, inputType);
        }
        public static void NotifyBeginStreaming(IMFTransform mft, ref TransformState state)
        {
            // Only a stopped transform can begin; in every other state the call does nothing.
            if (state != TransformState.NotStart)
            {
                return;
            }

            state = TransformState.WaitFirstSample;

            // Flushing before the begin and start messages drops any data left over from a
            // previous run.
            mft.ProcessMessage(TMessageType.CommandFlush);

            mft.ProcessMessage(TMessageType.NotifyBeginStreaming);

            mft.ProcessMessage(TMessageType.NotifyStartOfStream);
        }

        public static void NotifyEndOfStream(IMFTransform mft, ref TransformState state)
        {
            // Ending only applies once streaming has begun. Draining then makes the transform
            // release its buffered output through TryProcessOutput.
            if (state != TransformState.WaitFirstSample && state != TransformState.Streaming)
            {
                return;
            }
            state = TransformState.EndOfStream;

            mft.ProcessMessage(TMessageType.NotifyEndOfStream);
            mft.ProcessMessage(TMessageType.CommandDrain);
        }
        public static void NotifyEndStreaming(IMFTransform mft, ref TransformState state)
        {

            // Only after end of stream does the state return to NotStart, which lets
            // NotifyBeginStreaming run again.
            if (state != TransformState.EndOfStream)
            {
                return;
            }

            state = TransformState.NotStart;

            mft.ProcessMessage(TMessageType.NotifyEndStreaming);
        }
        public static bool TryProcessOutput(IMFTransform mft, out IMFSample sample)
        {
            // Sample stays null when the transform allocates its own output samples.
            var outputBuffers = new TOutputDataBuffer() { StreamID = 0, Sample = null!, Status = 0, Events = null! };

            var outputStreamInfo = mft.GetOutputStreamInfo(0);

            var flags = (OutputStreamInfoFlags)outputStreamInfo.Flags;
            // Otherwise the caller must supply a sample backed by a memory buffer of the size the
            // transform reports.
            if (!flags.HasFlag(OutputStreamInfoFlags.ProvidesSamples))
            {
                outputBuffers.Sample = MFCreateSample();
                using var buffer = MFCreateMemoryBuffer(outputStreamInfo.Size);
                outputBuffers.Sample.AddBuffer(buffer);
            }
            try
            {

                var result = mft.ProcessOutput(ProcessOutputFlags.None, 1, ref outputBuffers, out var status);
                if (result.Success)
                {
                    sample = outputBuffers.Sample;
                    return true;
                }

                // Needing more input is the normal signal to feed another sample, so the method
                // returns false rather than throwing.
                if (result.Code == ResultCode.TransformNeedMoreInput.Code)
                {
                    outputBuffers.Sample?.Dispose();
                    sample = null!;
                    return false;
                }

                // On a format change, the first available output type is adopted and the call is
                // retried with a newly prepared sample.
                if (result.Code == ResultCode.TransformStreamChange.Code)
                {
                    outputBuffers.Sample?.Dispose();

                    using var type = mft.GetOutputAvailableType(0, 0);
                    mft.SetOutputType(0, type, 0);
                    return TryProcessOutput(mft, out sample);
                }

                // Any other failure is thrown after the allocated sample is freed.
                outputBuffers.Sample?.Dispose();
                throw new SharpGenException(result);
            }
            finally
            {
                // Events the transform may have attached are released on every path, including the
                // recursive retry.
                outputBuffers.Events?.Dispose();
            }
        }
        public static void ProcessInput(IMFTransform mft, IMFSample sample, ref TransformState state)
        {
            // A null sample means input is exhausted; it moves the state to end of stream instead
            // of being passed on.
            if (sample == null)
            {
                NotifyEndOfStream(mft, ref state);
                return;
            }

            // The first sample after beginning is flagged as a discontinuity and switches the
            // state to Streaming.
            if (state == TransformState.WaitFirstSample)
            {
                state = TransformState.Streaming;
                sample.Set(SampleAttributeKeys.Discontinuity, 1);
            }
            mft.ProcessInput(0, sample, 0);
        }
        public static IEnumerable<Guid> GetOutputAvailableType(IMFTransform mft)
        {
            // Lazily yields output subtypes by increasing index, stopping when retrieving an index
            // throws or a subtype is empty.
            var i = 0;
            while (true)
            {
                Guid guid;
                try
                {
                    using var type = mft.GetOutputAvailableType(0, i++);
                    guid = type.Get(MediaTypeAttributeKeys.Subtype);
                }
                catch
                {
                    yield break;
                }
                if (guid == Guid.Empty)
                {
                    yield break;
                }
                yield return guid;
            }
        }
    }
}

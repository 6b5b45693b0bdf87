/*
 * Wraps a Media Foundation video processor transform that turns frames from a source reader's
 * first video stream into 32-bit ARGB samples in BT.709 primaries, sRGB transfer and full range,
 * at the stream's own frame size. The constructor creates the transform and can give it a DXGI
 * device manager. It then sets the input type (with HDR colour attributes copied from the native
 * type), the output type and the destination rectangle, and signals the start of streaming.
 * Process flushes, feeds one sample and pulls one output. The output sample is either one the
 * transform supplies or a D3D11 texture sample built here. One lock serialises the constructor,
 * Process and Flush on the shared transform.
 */
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using Vortice;
using Vortice.Direct3D11;
using Vortice.DirectX;
using Vortice.DXGI;
using Vortice.MediaFoundation;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using static Windows.Win32.PInvoke;
using Buffer = System.Buffer;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2
{
    public sealed class VideoProcessorMft : IDisposable
    {
        /// <summary>
        /// Shared by the constructor, Process and Flush so the one transform is never driven from
        /// two threads at once.
        /// </summary>
        private readonly Lock key = new();
        /// <summary>
        /// Owns the transform, so Dispose releases it.
        /// </summary>
        private readonly DisposeCollector disposer = new();

        private static readonly Guid CLSID_VideoProcessorMFT = new(0x88753B26, 0x5B24, 0x49BD, 0xB2, 0xE7, 0x0C, 0x44, 0x5C, 0x78, 0xC9, 0x82);

        private readonly IGraphicsDevicesAndContext devices;
        private readonly IMFTransform mft;
        /// <summary>
        /// True when the transform does not supply its own samples, in which case Process must
        /// attach one from CreateOutputSample before ProcessOutput.
        /// </summary>
        private readonly bool needCallerOutput;
        private readonly int width, height;

        public VideoProcessorMft(IGraphicsDevicesAndContext devices, IMFSourceReader reader, bool useGpu)
        {
            this.devices = devices;
            using var _ = key.EnterScope();

            mft = new IMFTransform(IntPtr.Zero);
            // Creates the transform in-process by class id and binds its native pointer into the
            // empty mft wrapper created just above.
            ComUtilities.CreateComInstance(CLSID_VideoProcessorMFT, ComContext.InprocServer, typeof(IMFTransform).GUID, mft);
            disposer.Collect(mft);

            if (useGpu)
            {
                // The manager wrapper is released when this block ends; the transform has only
                // been handed its native pointer through SetD3DManager.
                using var dxgiManager = devices.MF.CreateDXGIDeviceManager();
                mft.ProcessMessage(TMessageType.SetD3DManager, (nuint)dxgiManager.NativePointer);
            }

            using var currentInputType = reader.GetCurrentMediaType(MFSourceReader.FirstVideoStream);
            // width and height drive the output type, OutputSize and every texture made by
            // CreateOutputSample, so output is never scaled relative to the coded frame.
            MFHelper.MFGetAttributeSize(currentInputType, MediaTypeAttributeKeys.FrameSize, out width, out height);
            // A ratio counts only when both parts are positive; 4:3 gives 1.333…, while 1:1, a
            // missing ratio or a zero part all give 1.0.
            var hasInputPixelAspectRatio = MFHelper.TryGetRatio(currentInputType, MediaTypeAttributeKeys.PixelAspectRatio, out var pixelAspectRatioNum, out var pixelAspectRatioDen) && pixelAspectRatioNum > 0 && pixelAspectRatioDen > 0;
            PixelAspectRatioX = hasInputPixelAspectRatio && pixelAspectRatioNum != pixelAspectRatioDen
                ? (double)pixelAspectRatioNum / pixelAspectRatioDen
                : 1.0;
            // Runs before SetInputType so the copied HDR attributes are part of the type the
            // transform accepts.
            ApplyInputColorInfo(reader, currentInputType);
            mft.SetInputType(0, currentInputType, 0);
            // Rotation is only recorded here (0 when absent); the transform is told no rotation
            // below, so applying it is left to the caller.
            if (MFHelper.TryGetValue<int>(currentInputType, MediaTypeAttributeKeys.VideoRotation, out var rotation))
            {
                Rotation = rotation;
            }

            using var outputType = MediaFactory.MFCreateMediaType();
            outputType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
            outputType.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.Argb32);
            outputType.Set(MediaTypeAttributeKeys.VideoPrimaries, VideoPrimaries.Bt709);
            outputType.Set(MediaTypeAttributeKeys.TransferFunction, VideoTransferFunction.FunctionSRGB);
            outputType.Set(MediaTypeAttributeKeys.VideoNominalRange, NominalRange.Range0_255);
            MFHelper.MFSetAttributeSize(outputType, MediaTypeAttributeKeys.FrameSize, width, height);
            // The pixel aspect ratio is copied to the output only when the input had a valid one,
            // so the transform is not asked to change it.
            if (hasInputPixelAspectRatio)
            {
                MFHelper.MFSetAttributeRatio(outputType, MediaTypeAttributeKeys.PixelAspectRatio, pixelAspectRatioNum, pixelAspectRatioDen);
            }
            mft.SetOutputType(0, outputType, 0);
            if (MFHelper.TryGetAperture(currentInputType, out var aperture))
            {
                Aperture = aperture;
            }
            else
            {
                // Without an aperture attribute the whole frame is used, at offset 0,0.
                Aperture = new MFVideoArea
                {
                    Area = new Windows.Win32.Foundation.SIZE
                    {
                        cx = width,
                        cy = height,
                    },
                };
            }
            var videoProcessorControl = ((ComObject)mft).QueryInterfaceOrNull<IMFVideoProcessorControl>();
            try
            {
                // Offsets are truncated to int. For example, a 1920x1088 frame with a 1920x1080
                // aperture at 0,0 gives the rectangle 0,0,1920,1080 inside the 1920x1088 output.
                videoProcessorControl.SetDestinationRectangle(new RawRect(
                    (int)Aperture.OffsetX.ToFloat(),
                    (int)Aperture.OffsetY.ToFloat(),
                    (int)Aperture.OffsetX.ToFloat() + Aperture.Area.Width,
                    (int)Aperture.OffsetY.ToFloat() + Aperture.Area.Height));
                videoProcessorControl.SetRotation(VideoProcessorRotation.None);
            }
            finally
            {
                videoProcessorControl?.Dispose();
            }

            var outputStreamInfo = mft.GetOutputStreamInfo(0);
            // MFT 側が供給する（IDirect3DSurface 等）場合は、呼び出し側でのアロケーションは禁止
            needCallerOutput = !((OutputStreamInfoFlags)outputStreamInfo.Flags).HasFlag(OutputStreamInfoFlags.ProvidesSamples);

            // ストリーム開始を通知
            mft.ProcessMessage(TMessageType.NotifyBeginStreaming, 0);
            // Both notifications are sent once here, after the types are set; Flush repeats only
            // the start-of-stream one.
            mft.ProcessMessage(TMessageType.NotifyStartOfStream, 0);
        }

        /// <summary>
        /// Handles one frame in, one frame out. Flushing first drops any frame buffered from an
        /// earlier call, so the result belongs to this input. The caller owns and must dispose the
        /// returned sample.
        /// </summary>
        public IMFSample Process(IMFSample input)
        {
            using var _ = key.EnterScope();
            Flush(); // inputの処理を開始するため
            mft.ProcessInput(0, input, 0);
            // Sample stays null unless a caller-allocated sample is attached below.
            var output = new TOutputDataBuffer { StreamID = 0, Status = 0, Events = null };
            IMFSample? callerOutputSample = null;

            if (needCallerOutput)
            {
                callerOutputSample = CreateOutputSample();
                output.Sample = callerOutputSample;
            }

            Result result;
            try
            {
                // One output buffer is requested, and the status flags returned are ignored.
                result = mft.ProcessOutput(0, 1, ref output, out var _);
                if (callerOutputSample != null)
                {
                    // Makes sure only one managed wrapper owns the caller's sample, whatever
                    // wrapper ProcessOutput left in output.Sample.
                    ResolveCallerOutputSample(ref output, callerOutputSample);
                }
            }
            catch
            {
                if (callerOutputSample != null)
                {
                    // On failure both the caller-allocated sample and anything the transform
                    // returned are released before rethrowing.
                    ResolveCallerOutputSample(ref output, callerOutputSample);
                }
                output.Sample?.Dispose();
                output.Events?.Dispose();
                throw;
            }

            if (result == Result.TransformNeedMoreInput)
            {
                // A transform that still wants input yields no frame, so the sample is discarded
                // and the call fails instead of returning null.
                output.Sample?.Dispose();
                output.Events?.Dispose();
                throw new InvalidOperationException("入力サンプルが不足しています");
            }

            output.Events?.Dispose();
            // Event collections are dropped; the sample is handed to the caller.
            return output.Sample!;
        }

        /// <summary>
        /// Covers three cases. If output still holds the same wrapper, nothing is done. If it holds
        /// a different wrapper over the same native sample, that wrapper is untracked and its
        /// pointer zeroed so its Dispose releases nothing, then it is replaced by the caller's
        /// wrapper. If the transform returned another sample, the caller's unused sample is
        /// released.
        /// </summary>
        private static void ResolveCallerOutputSample(ref TOutputDataBuffer output, IMFSample callerOutputSample)
        {
            if (output.Sample == callerOutputSample)
            {
                return;
            }

            if (output.Sample?.NativePointer == callerOutputSample.NativePointer)
            {
                if (SharpGen.Runtime.Configuration.EnableObjectTracking)
                {
                    SharpGen.Runtime.Diagnostics.ObjectTracker.UnTrack(output.Sample);
                }

                output.Sample.NativePointer = 0;
                output.Sample.Dispose();
                output.Sample = callerOutputSample;
                return;
            }

            callerOutputSample.Dispose();
        }

        /// <summary>
        /// Also called from Process while the lock is already held.
        /// </summary>
        public void Flush()
        {
            using var _ = key.EnterScope();
            mft.ProcessMessage(TMessageType.CommandFlush, 0); // バッファリング済みデータをすべて洗い流す
            mft.ProcessMessage(TMessageType.NotifyStartOfStream, 0); // 新しい入力を受け取る準備ができているか確認する
        }

        /// <summary>
        /// Always the input frame size, independent of Aperture.
        /// </summary>
        public SizeI OutputSize => new(width, height);

        public MFVideoArea Aperture { get; }

        public int Rotation { get; }

        public double PixelAspectRatioX { get; }

        /// <summary>
        /// Subtypes listed as HDR; they are also spread at the head of SupportedInputSubtypes.
        /// </summary>
        public static Guid[] SupportedHDRInputSubtypes { get; } = [
            VideoFormatGuids.Y416,
            VideoFormatGuids.Y216,
            VideoFormatGuids.Y410,
            VideoFormatGuids.Y210,
            VideoFormatGuids.P010,
        ];

        /// <summary>
        /// Alpha-capable subtypes; each entry also appears in SupportedInputSubtypes.
        /// </summary>
        public static Guid[] SupportedHasAlphaInputSubtypes { get; } = [
            VideoFormatGuids.Y416,
            VideoFormatGuids.AYUV,
            VideoFormatGuids.A16B16G16R16F,
            VideoFormatGuids.Argb32,
            new Guid(0x00000020, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71),
        ];

        public static Guid[] SupportedInputSubtypes { get; } = [
            .. SupportedHDRInputSubtypes,
            VideoFormatGuids.AYUV,
            VideoFormatGuids.YUY2,
            VideoFormatGuids.NV12,
            VideoFormatGuids.A16B16G16R16F,
            VideoFormatGuids.Argb32,
            new Guid(0x00000020, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71),
            VideoFormatGuids.A2R10G10B10,
            VideoFormatGuids.Rgb32,
            VideoFormatGuids.FromFourCC("420O"),
            VideoFormatGuids.L16,
            VideoFormatGuids.D16,
            VideoFormatGuids.L8,
        ];

        /// <summary>
        /// Releases the transform collected in the constructor.
        /// </summary>
        public void Dispose()
        {
            disposer.Dispose();
        }

        #region HDRメタデータ処理

        /// <summary>
        /// Reads the reader's first native type. If its transfer function is ST 2084 or UnknownCLG,
        /// that function is written to inType. Primaries default to BT.2020 and nominal range to
        /// 16-235 when the native type lacks them. Any other case, including a missing transfer
        /// function, leaves inType unchanged.
        /// </summary>
        private static void ApplyInputColorInfo(IMFSourceReader reader, IMFMediaType inType)
        {
            using var nativeType = reader.GetNativeMediaType(MFSourceReader.FirstVideoStream, 0);
            if (!MFHelper.TryGetValue<VideoTransferFunction>(nativeType, MediaTypeAttributeKeys.TransferFunction, out var transferFunction)) return;
            if (transferFunction is not (VideoTransferFunction.Function2084 or VideoTransferFunction.UnknownCLG)) return;

            // HDR関連のメタデータをコピー
            inType.Set(MediaTypeAttributeKeys.TransferFunction, transferFunction);
            inType.Set(MediaTypeAttributeKeys.VideoPrimaries, MFHelper.TryGetValue<VideoPrimaries>(nativeType, MediaTypeAttributeKeys.VideoPrimaries, out var videoPrimaries) ? videoPrimaries : VideoPrimaries.Bt2020);
            inType.Set(MediaTypeAttributeKeys.VideoNominalRange, MFHelper.TryGetValue<NominalRange>(nativeType, MediaTypeAttributeKeys.VideoNominalRange, out var videoNominalRange) ? videoNominalRange : NominalRange.Range16_235);
        }

        #endregion

        /// <summary>
        /// Builds a single-buffer sample around a new BGRA texture at the frame size, usable as
        /// render target and shader resource. The local texture and buffer wrappers are released on
        /// return, while the sample keeps the buffer added to it.
        /// </summary>
        private IMFSample CreateOutputSample()
        {
            var desc = new Texture2DDescription
            {
                Width = (uint)width,
                Height = (uint)height,
                MipLevels = 1,
                ArraySize = 1,
                Format = Format.B8G8R8A8_UNorm,
                SampleDescription = new SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                BindFlags = BindFlags.ShaderResource | BindFlags.RenderTarget,
                CPUAccessFlags = CpuAccessFlags.None,
                MiscFlags = ResourceOptionFlags.None
            };

            using var texture = devices.D3D.Device.CreateTexture2D(desc);

            using var buffer = MediaFactory.MFCreateDXGISurfaceBuffer(
                typeof(ID3D11Texture2D).GUID,
                texture, 0, false);

            var maxLen = buffer.MaxLength;
            // Marks the buffer as fully filled to its maximum length.
            buffer.CurrentLength = maxLen;

            var sample = MediaFactory.MFCreateSample();
            sample.AddBuffer(buffer);

            return sample;
        }
    }
}

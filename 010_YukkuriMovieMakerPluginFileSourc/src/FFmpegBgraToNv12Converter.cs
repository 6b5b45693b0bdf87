/*
 * Converts same-sized BGRA GPU textures to NV12 bytes in host memory with a Direct3D 11 video
 * processor. The constructor builds the processor, an NV12 render target, a CPU-readable staging
 * copy and the colour-space settings once for a fixed width and height. Each Convert blits the
 * input into the render target, copies it to staging, maps it, and packs the Y and interleaved UV
 * rows tightly into the caller's array.
 */
using Vortice.Direct3D11;
using Vortice.DXGI;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    /// <summary>
    /// BGRA テクスチャを ID3D11VideoProcessor で NV12 に変換する。
    /// 色空間は「BT.709 full RGB から BT.709 limited YCbCr」前提。
    /// 失敗した場合は例外を投げるだけで、CPU フォールバックは行わない。
    /// </summary>
    public sealed class FFmpegBgraToNv12Converter : IDisposable
    {
        private readonly int width;
        private readonly int height;
        private readonly ID3D11Device device;
        private readonly ID3D11DeviceContext context;
        private readonly ID3D11VideoDevice1 videoDevice;
        private readonly ID3D11VideoContext1 videoContext;
        private readonly ID3D11VideoProcessorEnumerator vpEnumerator;
        private readonly ID3D11VideoProcessor vpProcessor;
        private readonly ID3D11Texture2D nv12Output;
        private readonly ID3D11VideoProcessorOutputView outputView;
        private readonly ID3D11Texture2D nv12Staging;
        private bool disposed;

        public FFmpegBgraToNv12Converter(ID3D11Device device, int width, int height)
        {
            this.width = width;
            this.height = height;
            // QueryInterface adds a COM reference, so this instance owns its own device and
            // context references and releases them in DisposeInternal.
            this.device = device.QueryInterface<ID3D11Device>();
            this.context = this.device.ImmediateContext;

            try
            {
                videoDevice = device.QueryInterfaceOrNull<ID3D11VideoDevice1>()
                    ?? throw new InvalidOperationException("ID3D11VideoDevice1 が利用できません（このGPU/ドライバはGPU NV12変換に非対応）");
                videoContext = context.QueryInterfaceOrNull<ID3D11VideoContext1>()
                    ?? throw new InvalidOperationException("ID3D11VideoContext1 が利用できません（このGPU/ドライバはGPU NV12変換に非対応）");

                // Input and output sizes are equal, so the processor converts format only, without
                // scaling.
                var contentDesc = new VideoProcessorContentDescription
                {
                    InputFrameFormat = VideoFrameFormat.Progressive,
                    InputWidth = (uint)width,
                    InputHeight = (uint)height,
                    OutputWidth = (uint)width,
                    OutputHeight = (uint)height,
                    Usage = VideoUsage.PlaybackNormal,
                };

                vpEnumerator = videoDevice.CreateVideoProcessorEnumerator(contentDesc)
                    ?? throw new InvalidOperationException("CreateVideoProcessorEnumerator が null を返しました");
                // Index 0 selects the enumerator's first rate-conversion mode.
                vpProcessor = videoDevice.CreateVideoProcessor(vpEnumerator, 0)
                    ?? throw new InvalidOperationException("CreateVideoProcessor が null を返しました");

                var nv12Desc = new Texture2DDescription
                {
                    Width = (uint)width,
                    Height = (uint)height,
                    MipLevels = 1,
                    ArraySize = 1,
                    Format = Format.NV12,
                    SampleDescription = new SampleDescription(1, 0),
                    Usage = ResourceUsage.Default,
                    BindFlags = BindFlags.RenderTarget,
                };
                // RenderTarget binding is what allows the processor output view to target this
                // GPU-only texture.
                nv12Output = device.CreateTexture2D(nv12Desc)
                    ?? throw new InvalidOperationException("NV12出力テクスチャの作成に失敗しました");

                var outputViewDesc = new VideoProcessorOutputViewDescription
                {
                    ViewDimension = VideoProcessorOutputViewDimension.Texture2D,
                };
                outputView = videoDevice.CreateVideoProcessorOutputView(nv12Output, vpEnumerator, outputViewDesc)
                    ?? throw new InvalidOperationException("CreateVideoProcessorOutputView が null を返しました");

                var nv12StagingDesc = new Texture2DDescription
                {
                    Width = (uint)width,
                    Height = (uint)height,
                    MipLevels = 1,
                    ArraySize = 1,
                    Format = Format.NV12,
                    SampleDescription = new SampleDescription(1, 0),
                    Usage = ResourceUsage.Staging,
                    BindFlags = BindFlags.None,
                    CPUAccessFlags = CpuAccessFlags.Read,
                };
                // Same size and format as nv12Output, as CopyResource requires, but readable by
                // the CPU through Map.
                nv12Staging = device.CreateTexture2D(nv12StagingDesc)
                    ?? throw new InvalidOperationException("NV12 stagingテクスチャの作成に失敗しました（このGPU/ドライバはNV12 stagingに非対応の可能性）");

                videoContext.VideoProcessorSetStreamColorSpace1(vpProcessor, 0, ColorSpaceType.RgbFullG22NoneP709);
                // The output uses left chroma siting.
                videoContext.VideoProcessorSetOutputColorSpace1(vpProcessor, ColorSpaceType.YcbcrStudioG22LeftP709);
                // Auto processing is off, so the driver applies no extra enhancement beyond the
                // colour conversion.
                videoContext.VideoProcessorSetStreamAutoProcessingMode(vpProcessor, 0, false);
            }
            catch
            {
                // Fields are assigned in creation order and released with null checks, so whatever
                // was built before the failure is freed before rethrowing.
                DisposeInternal();
                throw;
            }
        }

        /// <summary>
        /// BGRAテクスチャをNV12に変換し、destにホスト側バイト列として書き出す。
        /// dest は Y 平面(width*height) + UV 平面(width*height/2) の合計サイズ以上のバッファを渡すこと。
        /// </summary>
        public void Convert(ID3D11Texture2D bgraSource, byte[] dest)
        {
            // A new input view is made for each call and disposed at its end; FourCC 0 takes the
            // format from the texture itself.
            using var inputView = videoDevice.CreateVideoProcessorInputView(bgraSource, vpEnumerator,
                new VideoProcessorInputViewDescription
                {
                    FourCC = 0,
                    ViewDimension = VideoProcessorInputViewDimension.Texture2D,
                    Texture2D = new Texture2DVideoProcessorInputView { MipSlice = 0, ArraySlice = 0 },
                })
                ?? throw new InvalidOperationException("CreateVideoProcessorInputView が null を返しました");

            var stream = new VideoProcessorStream
            {
                Enable = true,
                OutputIndex = 0,
                InputFrameOrField = 0,
                PastFrames = 0,
                FutureFrames = 0,
                InputSurface = inputView,
            };

            // The full frame is used for source, destination and target, so nothing is cropped or
            // moved.
            videoContext.VideoProcessorSetStreamSourceRect(vpProcessor, 0, true, new Vortice.RawRect(0, 0, width, height));
            videoContext.VideoProcessorSetStreamDestRect(vpProcessor, 0, true, new Vortice.RawRect(0, 0, width, height));
            videoContext.VideoProcessorSetOutputTargetRect(vpProcessor, true, new Vortice.RawRect(0, 0, width, height));

            // Output frame 0, from one stream.
            videoContext.VideoProcessorBlt(vpProcessor, outputView, 0, 1, [stream]);

            context.CopyResource(nv12Staging, nv12Output);

            // Mapping for read waits until the GPU has finished the copy above.
            var mapped = context.Map(nv12Staging, 0, MapMode.Read, Vortice.Direct3D11.MapFlags.None);
            try
            {
                var rowPitch = (int)mapped.RowPitch;
                var srcPtr = mapped.DataPointer;

                // rowPitch can exceed width, so only width bytes per row are copied. At 1920 wide
                // with a pitch of 2048, row y is read at 2048*y and written at 1920*y.
                for (var y = 0; y < height; y++)
                    System.Runtime.InteropServices.Marshal.Copy(
                        IntPtr.Add(srcPtr, rowPitch * y), dest, width * y, width);

                // The interleaved UV plane follows height pitched rows of Y. It has height/2 rows
                // of width bytes (width/2 U,V pairs), so 1920x1080 needs 2,073,600 + 1,036,800 =
                // 3,110,400 bytes.
                var srcUv = IntPtr.Add(srcPtr, rowPitch * height);
                var destUvOffset = width * height;
                for (var y = 0; y < height / 2; y++)
                    System.Runtime.InteropServices.Marshal.Copy(
                        IntPtr.Add(srcUv, rowPitch * y), dest, destUvOffset + width * y, width);
            }
            finally
            {
                // Unmap runs even if a copy throws, so the staging texture is not left mapped.
                context.Unmap(nv12Staging, 0);
            }
        }

        /// <summary>
        /// Releases in reverse order of creation, with null checks because a failed constructor may
        /// have built only part of the set.
        /// </summary>
        private void DisposeInternal()
        {
            nv12Staging?.Dispose();
            outputView?.Dispose();
            nv12Output?.Dispose();
            vpProcessor?.Dispose();
            vpEnumerator?.Dispose();
            videoContext?.Dispose();
            videoDevice?.Dispose();
            context?.Dispose();
            device?.Dispose();
        }

        public void Dispose()
        {
            // The flag makes repeated calls release the resources only once.
            if (disposed) return;
            disposed = true;
            DisposeInternal();
        }
    }
}

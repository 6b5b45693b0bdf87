/*
 * Converts BGRA D3D11 textures into NV12 textures with the D3D11 video processor. It maps
 * full-range RGB with gamma 2.2 and BT.709 primaries to studio-range YCbCr BT.709, at one fixed
 * size with no scaling. The constructor builds the enumerator and processor and fixes colour
 * spaces and rectangles. Callers then make an input view per BGRA texture and an output view per
 * NV12 texture and call Convert to blit one into the other. OutputBindFlags tells callers which
 * bind flags to give their NV12 textures.
 */
using Vortice;
using Vortice.Direct3D11;
using Vortice.DXGI;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

internal sealed class Bt709Nv12VideoProcessor : IDisposable
{
    private readonly ID3D11VideoDevice1 videoDevice;
    private readonly ID3D11VideoContext1 videoContext;
    private readonly ID3D11VideoProcessorEnumerator enumerator;
    private readonly ID3D11VideoProcessor processor;

    public Bt709Nv12VideoProcessor(
        ID3D11Device device,
        ID3D11VideoDevice1? videoDevice,
        ID3D11VideoContext1? videoContext,
        int width,
        int height)
    {
        // Missing video interfaces fail construction at once rather than on first use.
        this.videoDevice = videoDevice ?? throw new InvalidOperationException("ID3D11VideoDevice1 が利用できません");
        this.videoContext = videoContext ?? throw new InvalidOperationException("ID3D11VideoContext1 が利用できません");

        // Progressive input with identical input and output sizes, so the processor is set up for
        // colour conversion only.
        enumerator = this.videoDevice.CreateVideoProcessorEnumerator(new VideoProcessorContentDescription
        {
            InputFrameFormat = VideoFrameFormat.Progressive,
            InputWidth = (uint)width,
            InputHeight = (uint)height,
            OutputWidth = (uint)width,
            OutputHeight = (uint)height,
            Usage = VideoUsage.PlaybackNormal,
        });

        // If processor creation fails the constructor throws and Dispose never runs, so the
        // enumerator is released here.
        try
        {
            processor = this.videoDevice.CreateVideoProcessor(enumerator, 0);
        }
        catch
        {
            enumerator.Dispose();
            throw;
        }

        this.videoContext.VideoProcessorSetStreamColorSpace1(processor, 0, ColorSpaceType.RgbFullG22NoneP709);
        this.videoContext.VideoProcessorSetOutputColorSpace1(processor, ColorSpaceType.YcbcrStudioG22LeftP709);
        // Automatic processing is turned off on stream 0 so only the conversion configured here is
        // requested.
        this.videoContext.VideoProcessorSetStreamAutoProcessingMode(processor, 0, false);

        // One rectangle serves as source, destination and target; for 1920x1080 the whole frame
        // maps 1:1.
        var rect = new RawRect(0, 0, width, height);
        this.videoContext.VideoProcessorSetStreamSourceRect(processor, 0, true, rect);
        this.videoContext.VideoProcessorSetStreamDestRect(processor, 0, true, rect);
        this.videoContext.VideoProcessorSetOutputTargetRect(processor, true, rect);

        OutputBindFlags = BindFlags.RenderTarget;
        // VideoEncoder binding is added only when the device reports NV12 encoder support;
        // RenderTarget is always present.
        if ((device.CheckFormatSupport(Format.NV12) & FormatSupport.VideoEncoder) != 0)
        {
            OutputBindFlags |= BindFlags.VideoEncoder;
        }
    }

    public BindFlags OutputBindFlags { get; }

    /// <summary>
    /// Views the texture's first mip and array slice; the texture must match the size given to the
    /// constructor, since the enumerator was built for it.
    /// </summary>
    public ID3D11VideoProcessorInputView CreateInputView(ID3D11Texture2D bgraTexture)
    {
        return videoDevice.CreateVideoProcessorInputView(bgraTexture, enumerator, new VideoProcessorInputViewDescription
        {
            FourCC = 0,
            ViewDimension = VideoProcessorInputViewDimension.Texture2D,
            Texture2D = new Texture2DVideoProcessorInputView
            {
                MipSlice = 0,
                ArraySlice = 0,
            },
        });
    }

    public ID3D11VideoProcessorOutputView CreateOutputView(ID3D11Texture2D nv12Texture)
    {
        return videoDevice.CreateVideoProcessorOutputView(nv12Texture, enumerator, new VideoProcessorOutputViewDescription
        {
            ViewDimension = VideoProcessorOutputViewDimension.Texture2D,
        });
    }

    /// <summary>
    /// Blits a single enabled stream into output frame index 0.
    /// </summary>
    public void Convert(ID3D11VideoProcessorInputView input, ID3D11VideoProcessorOutputView output)
    {
        videoContext.VideoProcessorBlt(processor, output, 0, 1,
        [
            new VideoProcessorStream
            {
                Enable = true,
                InputSurface = input,
            },
        ]);
    }

    /// <summary>
    /// Releases only what this class created; the video device and context passed in are left to
    /// their owner.
    /// </summary>
    public void Dispose()
    {
        processor.Dispose();
        enumerator.Dispose();
    }
}

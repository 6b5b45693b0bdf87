using System;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;
using static Vortice.MediaFoundation.MediaFactory;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;

/// <summary>
/// Converts decoded frames of the given type through the video processor MFT: HDR10 streams to
/// half-float RGBA (what HDRSampleSource reads), the rest to 8-bit RGB32 (what SDRSampleSource reads).
/// </summary>
internal class ColorConverter : IDisposable
{
    private readonly IMFTransform mft;
    private TransformState state = TransformState.NotStart;

    public bool IsHDR { get; }
    public int MaxLuminance { get; }

    public ColorConverter(IGraphicsDevicesAndContext devices, int width, int height, int fpsDenominator, int fpsNumerator, IMFMediaType inputType)
    {
        var detail = new ColorDetail(inputType);
        IsHDR = detail.HDR is not null;
        // Without mastering metadata the tone map assumes a 1000-nit source.
        MaxLuminance = detail.HDR is { MaxMasteringLuminance: > 0 } hdr ? hdr.MaxMasteringLuminance : 1000;

        mft = MFTHelper.CreateTransform(TransformCategoryGuids.VideoProcessor, null, null, EnumFlag.Syncmft | EnumFlag.Localmft | EnumFlag.Sortandfilter)
            ?? throw new NotSupportedException("video processor MFT is not available");
        mft.SetInputType(0, inputType);

        using var outputType = MFCreateMediaType();
        outputType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
        outputType.Set(MediaTypeAttributeKeys.Subtype, IsHDR ? VideoFormatGuids.A16B16G16R16F : VideoFormatGuids.Rgb32);
        outputType.Set(MediaTypeAttributeKeys.FrameSize, ((ulong)(uint)width << 32) | (uint)height);
        outputType.Set(MediaTypeAttributeKeys.FrameRate, ((ulong)(uint)fpsNumerator << 32) | (uint)fpsDenominator);
        outputType.Set(MediaTypeAttributeKeys.InterlaceMode, 2); // progressive
        mft.SetOutputType(0, outputType);

        MFTHelper.NotifyBeginStreaming(mft, ref state);
    }

    /// <summary>
    /// Returns the converted frame, or null when the transform needs more input first.
    /// </summary>
    public IMFSample? ProcessSample(IMFSample sample)
    {
        MFTHelper.ProcessInput(mft, sample, ref state);
        return MFTHelper.TryProcessOutput(mft, out var output) ? output : null;
    }

    public void Dispose()
    {
        MFTHelper.NotifyEndStreaming(mft, ref state);
        mft.Dispose();
    }
}

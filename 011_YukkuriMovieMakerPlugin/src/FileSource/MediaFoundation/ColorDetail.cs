/*
 * Reads a Media Foundation media type's attributes in a single locked pass. It collects the color
 * primaries, transfer function, nominal range, subtype, default stride and any HDR mastering data.
 * Once the loop ends it derives a DXGI color space from the first three and a DXGI pixel format
 * from the subtype. All work happens in the constructor, and the properties are read-only
 * afterwards. HDR mastering data goes into an HDR10 object that exists only when at least one
 * HDR-related attribute is present.
 */
using System.Runtime.InteropServices;
using Vortice.DXGI;
using Vortice.MediaFoundation;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;
class ColorDetail
{
    //https://learn.microsoft.com/ja-jp/windows/win32/medfound/mf-mt-min-mastering-luminance-attribute
    private static readonly Guid MF_MT_MIN_MASTERING_LUMINANCE = Guid.ParseExact("839a4460-4e7e-4b4f-ae79-cc08905c7b27", "D");
    //https://learn.microsoft.com/ja-jp/windows/win32/medfound/mf-mt-max-mastering-luminance-attribute
    private static readonly Guid MF_MT_MAX_MASTERING_LUMINANCE = Guid.ParseExact("d6c6b997-272f-4ca1-8d00-8042111a0ff6", "D");

    public ColorSpaceType ColorSpace { get; }
    /// <summary>
    /// Null unless the media type carries custom primaries or a min or max mastering luminance
    /// attribute.
    /// </summary>
    public HDR10? HDR { get; }
    /// <summary>
    /// Stays Guid.Empty when there is no Subtype attribute; then no mapping branch matches and
    /// DXGIFormat keeps its default of Format.Unknown.
    /// </summary>
    public Guid VideoFormat { get; }
    public Format DXGIFormat { get; }
    /// <summary>
    /// Stays 0 when the media type has no DefaultStride attribute.
    /// </summary>
    public int Stride { get; }

    public unsafe ColorDetail(IMFMediaType mediaType)
    {
        // Unknown is kept for any attribute that is absent, which sends GetColorSpaceType to its
        // final BT.709 branch unless primaries are set.
        var primaries = VideoPrimaries.Unknown;
        var function = VideoTransferFunction.Unknown;
        var range = NominalRange.Unknown;

        // Locking the store keeps Count and the indices passed to GetByIndex consistent during the
        // walk; the finally block unlocks even if an unboxing cast below throws.
        mediaType.LockStore();
        try
        {
            var count = mediaType.Count;
            for (var i = 0; i < count; i++)
            {
                // Values come back boxed, and each branch casts to the type it expects, so a value
                // of another type throws InvalidCastException.
                var value = mediaType.GetByIndex(i, out var key);
                if (key == MediaTypeAttributeKeys.VideoPrimaries)
                {
                    primaries = (VideoPrimaries)value;
                }
                else if (key == MediaTypeAttributeKeys.TransferFunction)
                {
                    function = (VideoTransferFunction)value;
                }
                else if (key == MediaTypeAttributeKeys.YuvMatrix)
                {
                    _ = (VideoTransferMatrix)value;
                }
                else if (key == MediaTypeAttributeKeys.VideoChromaSiting)
                {
                    _ = (VideoChromaSubsampling)value;
                }
                else if (key == MediaTypeAttributeKeys.VideoNominalRange)
                {
                    range = (NominalRange)value;
                }
                else if (key == MediaTypeAttributeKeys.CustomVideoPrimaries)
                {
                    // The ??= pattern shares one HDR10 instance among the three HDR attributes,
                    // whatever order they appear in.
                    HDR ??= new();
                    // The blob is pinned so its raw bytes can be read in place as an
                    // MtCustomVideoPrimaries structure.
                    fixed (byte* p = (byte[])value)
                    {
                        HDR.CustomVideoPrimaries = Marshal.PtrToStructure<MtCustomVideoPrimaries>((nint)p);
                    }
                }
                else if (key == MF_MT_MIN_MASTERING_LUMINANCE)
                {
                    HDR ??= new();
                    HDR.MinMasteringLuminance = (int)value;
                }
                else if (key == MF_MT_MAX_MASTERING_LUMINANCE)
                {
                    HDR ??= new();
                    HDR.MaxMasteringLuminance = (int)value;
                }
                else if (key == MediaTypeAttributeKeys.Subtype)
                {
                    VideoFormat = (Guid)value;
                }
                else if (key == MediaTypeAttributeKeys.DefaultStride)
                {
                    Stride = (int)value;
                }
            }
        }
        finally
        {
            mediaType.UnlockStore();
        }

        // Runs after the loop because the color space depends on three attributes that may appear
        // in any order.
        ColorSpace = GetColorSpaceType(primaries, function, range);

        if (VideoFormat == VideoFormatGuids.Rgb8)
        {
            DXGIFormat = Format.P8;
        }
        else if (VideoFormat == VideoFormatGuids.Rgb555)
        {
            DXGIFormat = Format.B5G5R5A1_UNorm;
        }
        else if (VideoFormat == VideoFormatGuids.Rgb565)
        {
            DXGIFormat = Format.B5G6R5_UNorm;
        }
        else if (VideoFormat == VideoFormatGuids.Rgb24)
        {
            // Rgb24 ends up Unknown, exactly like any subtype not listed here.
            DXGIFormat = Format.Unknown;
        }
        else if (VideoFormat == VideoFormatGuids.Rgb32
            || VideoFormat == VideoFormatGuids.Argb32)
        {
            // Both 32-bit RGB subtypes share one BGRA format.
            DXGIFormat = Format.B8G8R8A8_UNorm;
        }
        else if (VideoFormat == VideoFormatGuids.A2R10G10B10)
        {
            DXGIFormat = Format.R10G10B10A2_UNorm;
        }
        else if (VideoFormat == VideoFormatGuids.A16B16G16R16F)
        {
            DXGIFormat = Format.R16G16B16A16_Float;
        }
        else if (VideoFormat == VideoFormatGuids.AYUV)
        {
            DXGIFormat = Format.AYUV;
        }
        else if (VideoFormat == VideoFormatGuids.Y410)
        {
            DXGIFormat = Format.Y410;
        }
        else if (VideoFormat == VideoFormatGuids.Y416)
        {
            DXGIFormat = Format.Y416;
        }
        else if (VideoFormat == VideoFormatGuids.NV12)
        {
            DXGIFormat = Format.NV12;
        }
        else if (VideoFormat == VideoFormatGuids.P010)
        {
            DXGIFormat = Format.P010;
        }
        else if (VideoFormat == VideoFormatGuids.P016)
        {
            DXGIFormat = Format.P016;
        }
        else if (VideoFormat == VideoFormatGuids.Y420O)
        {
            DXGIFormat = Format.Opaque420;
        }
        else if (VideoFormat == VideoFormatGuids.YUY2)
        {
            DXGIFormat = Format.YUY2;
        }
        else if (VideoFormat == VideoFormatGuids.Y210)
        {
            DXGIFormat = Format.Y210;
        }
        else if (VideoFormat == VideoFormatGuids.Y216)
        {
            DXGIFormat = Format.Y216;
        }
        else if (VideoFormat == VideoFormatGuids.NV11)
        {
            DXGIFormat = Format.NV11;
        }
        else if (VideoFormat == VideoFormatGuids.AI44)
        {
            DXGIFormat = Format.AI44;
        }
    }

    /// <summary>
    /// Chooses by primaries first, then by transfer function and range. For example, BT2020 with
    /// Func2084 gives YcbcrStudioG2084LeftP2020 whatever the range. BT2020 with Func709 and
    /// Normal_0_255 gives YcbcrFullG22LeftP2020.
    /// </summary>
    static ColorSpaceType GetColorSpaceType(VideoPrimaries primaries, VideoTransferFunction function, NominalRange range)
    {
        if (primaries == VideoPrimaries.BT2020)
        {
            //funcが15 ST2084ならHDR10, それ以外はRec2020
            return function switch
            {
                VideoTransferFunction.FuncHLG => 
                //ARIB STD-B67 hybrid loggamma
                    ColorSpaceType.YcbcrStudioGhlgTopLeftP2020,
                VideoTransferFunction.Func2084 =>
                    ColorSpaceType.YcbcrStudioG2084LeftP2020,
                _ =>
                    range switch
                    {
                        NominalRange.Normal_0_255 => ColorSpaceType.YcbcrFullG22LeftP2020,
                        _ => ColorSpaceType.YcbcrStudioG22LeftP2020,
                    },
            };
        }
        else if (primaries == VideoPrimaries.BT470_2_SysBG || primaries == VideoPrimaries.SMPTE170M)
        {
            // PAL (BT470_2_SysBG) and SMPTE170M primaries both resolve to the BT.601 color spaces,
            // and only the range chooses between full and studio.
            return range switch
            {
                NominalRange.Normal_0_255 => ColorSpaceType.YcbcrFullG22LeftP601,
                _ => ColorSpaceType.YcbcrStudioG22LeftP601,
            };
        }
        // Every other case, including Unknown primaries, is treated as BT.709. Unknown primaries,
        // Normal_0_255 and Func709 give YcbcrFullG22NoneP709X601, while any range other than
        // Normal_0_255 gives YcbcrStudioG22LeftP709.
        return range switch
        {
            NominalRange.Normal_0_255 => function switch
            {
                VideoTransferFunction.Func709 => ColorSpaceType.YcbcrFullG22NoneP709X601,
                _ => ColorSpaceType.YcbcrFullG22LeftP709
            },
            _ => ColorSpaceType.YcbcrStudioG22LeftP709,
        };
    }
}

/*
 * Holds HDR mastering data that ColorDetail reads from a media type and converts it into DXGI's
 * HDR10 metadata structure. The structure is rebuilt on every read of Metadata.
 */
using Vortice.MediaFoundation;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;

class HDR10
{
    public MtCustomVideoPrimaries CustomVideoPrimaries { get; set; }
    public int MinMasteringLuminance { get; set; }
    public int MaxMasteringLuminance { get; set; }

    /// <summary>
    /// Each chromaticity is scaled by 50000 and truncated to ushort, so Rx 0.708 becomes 35400.
    /// Luminances are multiplied by 10000, so 1000 becomes 10000000. Both light levels are
    /// constants and do not come from the media type.
    /// </summary>
    public HdrMetadataHdr10Native Metadata => new()
    {
        RedPrimary = (ushort)(CustomVideoPrimaries.Rx * 50000),
        __RedPrimary1 = (ushort)(CustomVideoPrimaries.Ry * 50000),
        GreenPrimary = (ushort)(CustomVideoPrimaries.Gx * 50000),
        __GreenPrimary1 = (ushort)(CustomVideoPrimaries.Gy * 50000),
        BluePrimary = (ushort)(CustomVideoPrimaries.Bx * 50000),
        __BluePrimary1 = (ushort)(CustomVideoPrimaries.By * 50000),
        WhitePoint = (ushort)(CustomVideoPrimaries.Wx * 50000),
        __WhitePoint1 = (ushort)(CustomVideoPrimaries.Wy * 50000),
        MaxMasteringLuminance = (int)(MaxMasteringLuminance * 10000f),
        MinMasteringLuminance = (int)(MinMasteringLuminance * 10000f),
        //適当に設定
        MaxContentLightLevel = 2000,
        MaxFrameAverageLightLevel = 500
    };
}

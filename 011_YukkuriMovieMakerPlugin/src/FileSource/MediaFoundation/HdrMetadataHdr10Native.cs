/*
 * Mirrors an unmanaged HDR10 metadata block with sequential layout: each colour primary and the
 * white point take two ushorts, then two int luminances and two ushort light levels.
 */
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal struct HdrMetadataHdr10Native {
    public ushort RedPrimary;
    public ushort __RedPrimary1;
    public ushort GreenPrimary;
    public ushort __GreenPrimary1;
    public ushort BluePrimary;
    public ushort __BluePrimary1;
    public ushort WhitePoint;
    public ushort __WhitePoint1;
    public int MaxMasteringLuminance;
    public int MinMasteringLuminance;
    public ushort MaxContentLightLevel;
    public ushort MaxFrameAverageLightLevel;
}

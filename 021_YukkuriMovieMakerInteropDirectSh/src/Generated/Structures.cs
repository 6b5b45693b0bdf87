// Declarations the binding's generator (SharpGen, from strmif.h/amvideo.h/wingdi.h) would have
// produced; written by hand from the callers in this folder and in the DirectShow file source.
using System.Drawing;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>RGBQUAD (wingdi.h): one palette entry, 4 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Rgbquad
    {
        public byte RgbBlue;
        public byte RgbGreen;
        public byte RgbRed;
        public byte RgbReserved;
    }

    /// <summary>BITMAPINFOHEADER (wingdi.h), 40 bytes.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Bitmapinfoheader
    {
        public int BiSize;
        public int BiWidth;
        public int BiHeight;
        public short BiPlanes;
        public short BiBitCount;
        public int BiCompression;
        public int BiSizeImage;
        public int BiXPelsPerMeter;
        public int BiYPelsPerMeter;
        public int BiClrUsed;
        public int BiClrImportant;
    }

    /// <summary>VIDEOINFOHEADER (amvideo.h): two RECTs, rates, 100 ns frame time, the bitmap header.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Videoinfoheader
    {
        public Rectangle RcSource;
        public Rectangle RcTarget;
        public int DwBitRate;
        public int DwBitErrorRate;
        public long AvgTimePerFrame;
        public Bitmapinfoheader BmiHeader;
    }

    /// <summary>TIMECODE (strmif.h): frame count, user bits packed in a 64-bit value.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Timecode
    {
        public short WFrameRate;
        public short WFrameFract;
        public int DwFrames;
    }

    /// <summary>TIMECODE_SAMPLE (strmif.h).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TimecodeSample
    {
        public long QwTick;
        public Timecode Timecode;
        public int DwUser;
        public int DwFlags;
    }

    /// <summary>AM_STREAM_INFO (strmif.h).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AmStreamInfo
    {
        public long TStart;
        public long TStop;
        public int DwStartCookie;
        public int DwStopCookie;
        public int DwFlags;
    }
}

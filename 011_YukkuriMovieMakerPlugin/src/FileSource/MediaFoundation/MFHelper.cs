/*
 * Static Media Foundation helpers that open a file as a media source through a source resolver and
 * query that source for an optional seek-info service. They also turn the seek info into a
 * key-frame interval, falling back to one second when none is known.
 */
using System.Runtime.InteropServices;
using Vortice.MediaFoundation;
using static Vortice.MediaFoundation.MediaFactory;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation
{
    internal static class MFHelper
    {
        private const int MF_E_UNSUPPORTED_SERVICE = unchecked((int)0xC00D36BA);

        public static IMFMediaSource CreateSource(string filePath)
        {
            using var sourceResolver = MFCreateSourceResolver();
            return sourceResolver.CreateObjectFromURL(filePath, SourceResolverFlags.MediaSource);
        }
        public static IMFSeekInfo? CreateSeekInfo(IMFMediaSource source)
        {

            var result = MFGetService(source, new Guid(0xdd0ac3d8u, 0x40e3, 0x4128, 0xac, 0x48, 0xc0, 0xad, 0xd0, 0x67, 0xb7, 0x14), typeof(IMFSeekInfo).GUID, out var ptr);
            // An unsupported service is not treated as an error: it becomes a null pointer, so the
            // method returns null instead of throwing.
            if (result.Code == MF_E_UNSUPPORTED_SERVICE)
            {
                ptr = nint.Zero;
            }
            if (ptr == nint.Zero)
            {
                return null;
            }
            return new IMFSeekInfo(ptr);
        }
        public static TimeSpan GetKeyFrameSpan(IMFSeekInfo? info)
        {
            var span = TimeSpan.Zero;
            if (info != null)
            {
                // Asks for the key frames nearest time zero and uses the later one's time as the
                // interval; its 100-ns units match TimeSpan ticks directly.
                info.GetNearestKeyFrames(Guid.Empty, new() { Value = 0L }, out _, out var stop);
                span = TimeSpan.FromTicks((long)stop.Value);
            }
            // A missing seek service or a zero result both end up at one second.
            if (span == TimeSpan.Zero)
            {
                span = TimeSpan.FromSeconds(1);
            }
            return span;
        }
    }
}

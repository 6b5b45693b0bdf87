/*
 * Reads a Matroska (EBML) file just far enough to find the default frame duration of its first
 * video track. TryGetFrameDuration checks the EBML header and skips it. It then uses
 * TryFindMasterElement to reach the Segment, and the Tracks element inside the Segment.
 * TryReadVideoTrackFrameDuration walks the TrackEntry elements and converts the DefaultDuration
 * from nanoseconds to 100 ns ticks. Every helper reads from the one shared stream position, so
 * each call must start exactly at an element's ID. A malformed layout, a missing element or an
 * exception yields false.
 */
using System;
using System.IO;
using System.Linq;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2;

internal static class MatroskaFrameDurationParser
{
    private const ulong IdEbmlHeader = 0x1A45DFA3;
    private const ulong IdSegment = 0x18538067;
    private const ulong IdTracks = 0x1654AE6B;
    private const ulong IdTrackEntry = 0xAE;
    private const ulong IdTrackType = 0x83;
    private const ulong IdDefaultDuration = 0x23E383;
    private const byte TrackTypeVideo = 0x01;
    /// <summary>
    /// Caps a sibling search at 64 MiB past the position where it starts.
    /// </summary>
    private const long MaxScanBytes = 64 * 1024 * 1024;

    public static bool TryGetFrameDuration(string path, out long frameDurationTicks)
    {
        frameDurationTicks = 0;

        try
        {
            using var stream = File.OpenRead(path);
            if (!TryReadElementId(stream, out var id) || id != IdEbmlHeader)
                return false;

            if (!TryReadElementSize(stream, out var headerSize, out _))
                return false;

            // Skips the header's body so the next read is the Segment's ID.
            stream.Position += headerSize;

            if (!TryFindMasterElement(stream, IdSegment, stream.Length, out var segmentEnd))
                return false;

            // Tracks is looked for only within the Segment's content range.
            if (!TryFindMasterElement(stream, IdTracks, segmentEnd, out var tracksEnd))
                return false;

            return TryReadVideoTrackFrameDuration(stream, tracksEnd, out frameDurationTicks);
        }
        catch
        {
            return false;
        }
    }

    private static bool TryFindMasterElement(FileStream stream, ulong targetId, long limit, out long contentEnd)
    {
        contentEnd = 0;

        var searchLimit = Math.Min(limit, stream.Position + MaxScanBytes);
        while (stream.Position < searchLimit)
        {
            if (!TryReadElementId(stream, out var id))
                return false;

            if (!TryReadElementSize(stream, out var size, out var isUnknownSize))
                return false;

            var contentStart = stream.Position;
            // An unknown-size element, or one whose size overruns the limit or wraps around, is
            // treated as ending at the limit.
            var elementEnd = isUnknownSize ? limit : contentStart + size;
            if (elementEnd > limit || elementEnd < contentStart)
                elementEnd = limit;

            if (id == targetId)
            {
                contentEnd = elementEnd;
                return true;
            }

            // An unknown-size element that isn't the target has no known end to skip to, so the
            // search stops.
            if (isUnknownSize)
                return false;

            stream.Position = elementEnd;
        }

        return false;
    }

    private static bool TryReadVideoTrackFrameDuration(FileStream stream, long tracksEnd, out long frameDurationTicks)
    {
        frameDurationTicks = 0;

        while (stream.Position < tracksEnd)
        {
            if (!TryReadElementId(stream, out var id))
                return false;

            if (!TryReadElementSize(stream, out var size, out var isUnknownSize) || isUnknownSize)
                return false;

            var contentStart = stream.Position;
            var contentEnd = contentStart + size;
            if (contentEnd > tracksEnd || contentEnd < contentStart)
                return false;

            if (id == IdTrackEntry)
            {
                if (!TryReadTrackEntry(stream, contentEnd, out var isVideo, out var defaultDurationNs))
                    return false;

                // The first video entry decides the result; non-video entries are skipped and the
                // walk goes on.
                if (isVideo)
                {
                    if (defaultDurationNs == 0)
                        return false;

                    // Rounds to the nearest tick. For example, 41,708,333 ns (23.976 fps) becomes
                    // (41,708,333 + 50) / 100 = 417,083 ticks, and a value under 50 ns gives 0 and
                    // fails.
                    frameDurationTicks = (long)((defaultDurationNs + 50) / 100);
                    return frameDurationTicks > 0;
                }
            }

            stream.Position = contentEnd;
        }

        return false;
    }

    private static bool TryReadTrackEntry(FileStream stream, long entryEnd, out bool isVideo, out ulong defaultDurationNs)
    {
        isVideo = false;
        defaultDurationNs = 0;

        while (stream.Position < entryEnd)
        {
            if (!TryReadElementId(stream, out var id))
                return false;

            if (!TryReadElementSize(stream, out var size, out var isUnknownSize) || isUnknownSize)
                return false;

            var contentStart = stream.Position;
            var contentEnd = contentStart + size;
            if (contentEnd > entryEnd || contentEnd < contentStart)
                return false;

            if (id == IdTrackType)
            {
                // If TrackType can't be read, isVideo keeps its earlier value. A later TrackType
                // element in the same entry overrides an earlier one.
                if (TryReadUInt(stream, size, out var trackType))
                    isVideo = trackType == TrackTypeVideo;
            }
            else if (id == IdDefaultDuration)
            {
                // A size outside 1..8 leaves the duration at 0, and the caller rejects 0.
                TryReadUInt(stream, size, out defaultDurationNs);
            }

            // Seeks to the element's end whatever the read consumed, so a partial read can't
            // misalign the next ID.
            stream.Position = contentEnd;
        }

        return true;
    }

    private static bool TryReadElementId(FileStream stream, out ulong id)
    {
        id = 0;

        var first = stream.ReadByte();
        if (first < 0)
            return false;

        // IDs keep their length-marker bits, as the constants above do. A first byte of 0x1A has
        // three leading zeros, so the ID is 4 bytes wide.
        var width = LeadingZeroLength((byte)first);
        if (width > 4 || width == 0)
            return false;

        id = (ulong)first;
        for (var i = 1; i < width; i++)
        {
            var next = stream.ReadByte();
            if (next < 0)
                return false;
            id = (id << 8) | (byte)next;
        }

        return true;
    }

    private static bool TryReadElementSize(FileStream stream, out long size, out bool isUnknownSize)
    {
        size = 0;
        isUnknownSize = false;

        var first = stream.ReadByte();
        if (first < 0)
            return false;

        var width = LeadingZeroLength((byte)first);
        if (width > 8 || width == 0)
            return false;

        // Strips the length marker. For example, 0x82 has width 1 and gives size 2.
        ulong value = (byte)first & (0xFFu >> width);
        // Unknown size means every data bit is 1, such as 0xFF alone or 0x01 followed by seven
        // 0xFF bytes.
        var unknown = value == (1u << (8 - width)) - 1;
        for (var i = 1; i < width; i++)
        {
            var next = stream.ReadByte();
            if (next < 0)
                return false;

            value = (value << 8) | (byte)next;
            unknown &= (byte)next == 0xFF;
        }

        if (unknown)
        {
            isUnknownSize = true;
            return true;
        }

        // Only possible with 8-byte sizes. Rejecting it keeps the cast to long from going
        // negative.
        if (value > long.MaxValue)
            return false;

        size = (long)value;
        return true;
    }

    private static bool TryReadUInt(FileStream stream, long size, out ulong value)
    {
        value = 0;
        // Reads a big-endian unsigned value of 1 to 8 bytes.
        if (size <= 0 || size > 8)
            return false;

        for (var i = 0L; i < size; i++)
        {
            var next = stream.ReadByte();
            if (next < 0)
                return false;
            value = (value << 8) | (byte)next;
        }

        return true;
    }

    /// <summary>
    /// Gives the 1-based position of the highest set bit, which is the EBML field width. For
    /// example, 0x40 gives 2 and 0x00 gives 0 (invalid).
    /// </summary>
    private static int LeadingZeroLength(byte first)
    {
        for (var i = 1; i <= 8; i++)
        {
            if ((first & (0x80 >> (i - 1))) != 0)
                return i;
        }

        return 0;
    }
}

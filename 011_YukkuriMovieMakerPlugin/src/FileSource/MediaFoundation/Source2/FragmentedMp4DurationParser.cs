using System;
using System.IO;
using System.Linq;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2;

/// <summary>
/// Reads the whole duration of a fragmented MP4 from moov/mvex/mehd (fragment_duration) in the
/// timescale of moov/mvhd. A file without mvex is not fragmented and gives false.
/// </summary>
internal static class FragmentedMp4DurationParser
{
    public static bool TryGetDuration(string path, out TimeSpan duration)
    {
        duration = TimeSpan.Zero;
        try
        {
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            using var reader = new BinaryReader(stream);
            var moov = MP4Box.Root(reader).FindChild("moov");
            var mvhd = moov?.FindChild("mvhd");
            var mehd = moov?.FindChild("mvex")?.FindChild("mehd");
            if (mvhd is null || mehd is null)
                return false;

            // mvhd: version/flags (4), then creation/modification time (4 or 8 each), then timescale (4).
            stream.Seek(mvhd.DataPosition, SeekOrigin.Begin);
            var mvhdVersion = reader.ReadByte();
            stream.Seek(mvhd.DataPosition + (mvhdVersion == 1 ? 20 : 12), SeekOrigin.Begin);
            var timeScale = ReadUInt(reader, 4);

            // mehd: version/flags (4), then fragment_duration (8 bytes in version 1, else 4).
            stream.Seek(mehd.DataPosition, SeekOrigin.Begin);
            var mehdVersion = reader.ReadByte();
            stream.Seek(mehd.DataPosition + 4, SeekOrigin.Begin);
            var fragmentDuration = ReadUInt(reader, mehdVersion == 1 ? 8 : 4);

            if (timeScale == 0 || fragmentDuration == 0)
                return false;
            duration = TimeSpan.FromTicks((long)(fragmentDuration * (decimal)TimeSpan.TicksPerSecond / timeScale));
            return true;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or EndOfStreamException or ArgumentException)
        {
            return false;
        }
    }

    private static ulong ReadUInt(BinaryReader reader, int bytes)
    {
        var data = reader.ReadBytes(bytes);
        if (data.Length != bytes)
            throw new EndOfStreamException();
        return data.Aggregate(0UL, (v, b) => (v << 8) | b);
    }
}

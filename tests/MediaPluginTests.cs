using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg;
using YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2;

namespace YukkuriMovieMaker.Tests;

public class MediaPluginTests
{
    static string TempFile(byte[] data)
    {
        var path = Path.Combine(Path.GetTempPath(), $"ymm-media-{Guid.NewGuid():N}.bin");
        File.WriteAllBytes(path, data);
        return path;
    }

    [Fact]
    public void FFmpegWriterArgs_NormalizeAliasesAndBitRates()
    {
        var s = new FFmpegVideoFileWriterSettings
        {
            VideoBitRateMode = VideoBitRateMode.Custom,
            VideoBitRateControlMode = VideoBitRateControlMode.CBR,
            VideoBitRate = 5000,
            VideoOptions = "-vcodec libx265 -vf scale=640:-1 -an",
            AudioBitRate = AudioBitRate.kb192,
            AudioOptions = "-acodec mp3 -f mp3",
        };
        var v = s.VideoArgs;
        Assert.Equal("5000000", v["b:v"]);
        Assert.Equal("libx265", v["c:v"]);
        Assert.Equal("scale=640:-1", v["filter:v"]);
        Assert.Equal("", v["an"]);
        Assert.Equal("mp4", v["f"]);
        Assert.Contains("-an", s.VideoArgsString.Split(' '));
        Assert.Equal("-b:a 192000 -c:a mp3 -f mp3 -loglevel warning", s.AudioArgsString);

        // binary prefixes: "96Ki" is 96 * 1024, "12KiB" counts bytes, text that does not parse stays.
        s.AudioBitRate = AudioBitRate.None;
        s.AudioOptions = "-b:a 96Ki";
        Assert.Equal("98304", s.AudioArgs["b:a"]);
        s.AudioOptions = "-b 12KiB";
        Assert.Equal("98304", s.AudioArgs["b:a"]);
        s.AudioOptions = "-b:a 5.5M";
        Assert.Equal("5.5M", s.AudioArgs["b:a"]);
    }

    [Fact]
    public void AudioBufferAligner_EmitsFixedChunksAndPadsOnFlush()
    {
        var aligner = new AudioBufferAligner(4, 2);
        var chunks = new List<float[]>();
        aligner.Convert(Enumerable.Range(1, 5).Select(x => (float)x).ToArray(), b => chunks.Add(b.ToArray()));
        Assert.Empty(chunks);
        aligner.Convert(Enumerable.Range(6, 13).Select(x => (float)x).ToArray(), b => chunks.Add(b.ToArray()));
        Assert.Equal(2, chunks.Count);
        Assert.Equal(Enumerable.Range(1, 8).Select(x => (float)x), chunks[0]);
        Assert.Equal(Enumerable.Range(9, 8).Select(x => (float)x), chunks[1]);
        aligner.Convert(null, b => chunks.Add(b.ToArray()));
        Assert.Equal(new float[] { 17, 18, 0, 0, 0, 0, 0, 0 }, chunks[2]);
        aligner.Convert(null, b => chunks.Add(b.ToArray()));
        Assert.Equal(3, chunks.Count);
    }

    static byte[] Box(string type, params byte[][] content)
    {
        var body = content.SelectMany(x => x).ToArray();
        var size = BitConverter.GetBytes((uint)(body.Length + 8)).Reverse();
        return size.Concat(type.Select(c => (byte)c)).Concat(body).ToArray();
    }

    static byte[] BE(uint v) => BitConverter.GetBytes(v).Reverse().ToArray();

    [Fact]
    public void Mp4Boxes_FragmentedDurationAndSampleTable()
    {
        var mvhd = Box("mvhd", [0, 0, 0, 0], BE(0), BE(0), BE(1000), BE(0));
        var mehd = Box("mehd", [0, 0, 0, 0], BE(12500));
        var stts = Box("stts", [0, 0, 0, 0], BE(2), BE(10), BE(1001), BE(1), BE(500));
        var file = Box("ftyp", BE(0)).Concat(Box("moov", mvhd, Box("mvex", mehd), Box("trak", Box("mdia", Box("minf", Box("stbl", stts)))))).ToArray();
        var path = TempFile(file);
        try
        {
            Assert.True(FragmentedMp4DurationParser.TryGetDuration(path, out var d));
            Assert.Equal(TimeSpan.FromSeconds(12.5), d);

            using var reader = new BinaryReader(File.OpenRead(path));
            var box = YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.MP4Box.Root(reader).FindChild("moov")!.FindChild("trak")!.FindChild("mdia")!.FindChild("minf")!.FindChild("stbl")!.FindChild("stts")!;
            var table = YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.MP4Box.ReadTimeToSampleTable(box).ToArray();
            Assert.Equal(new[] { (10u, 1001u), (1u, 500u) }, table.Select(x => (x.SampleCount, x.SampleDelta)));
        }
        finally { File.Delete(path); }

        // without mvex the file is not fragmented
        var plain = TempFile(Box("moov", mvhd));
        try { Assert.False(FragmentedMp4DurationParser.TryGetDuration(plain, out _)); }
        finally { File.Delete(plain); }
    }

    static byte[] Ebml(uint id, params byte[][] content)
    {
        var body = content.SelectMany(x => x).ToArray();
        var idBytes = BitConverter.GetBytes(id).Reverse().SkipWhile(b => b == 0).ToArray();
        return idBytes.Concat(new[] { (byte)(0x80 | body.Length) }).Concat(body).ToArray();
    }

    [Fact]
    public void Matroska_VideoTrackDefaultDuration()
    {
        var audio = Ebml(0xAE, Ebml(0x83, [2]), Ebml(0x23E383, BE(21333333)));
        var video = Ebml(0xAE, Ebml(0x83, [1]), Ebml(0x23E383, BE(41708333)));
        var file = Ebml(0x1A45DFA3, Ebml(0x4282, "webm"u8.ToArray()))
            .Concat(Ebml(0x18538067, Ebml(0x1549A966, [0x80]), Ebml(0x1654AE6B, audio, video))).ToArray();
        var path = TempFile(file);
        try
        {
            Assert.True(MatroskaFrameDurationParser.TryGetFrameDuration(path, out var ticks));
            Assert.Equal(417083, ticks);
        }
        finally { File.Delete(path); }

        var notMkv = TempFile(Box("ftyp", BE(0)));
        try { Assert.False(MatroskaFrameDurationParser.TryGetFrameDuration(notMkv, out _)); }
        finally { File.Delete(notMkv); }
    }

    static byte[] TsPacket(int pid, bool randomAccess, long? pts90k)
    {
        var p = new byte[188];
        Array.Fill(p, (byte)0xFF);
        p[0] = 0x47;
        p[1] = (byte)((pts90k is null ? 0 : 0x40) | (pid >> 8));
        p[2] = (byte)pid;
        p[3] = 0x30; // adaptation field + payload
        p[4] = 1;
        p[5] = (byte)(randomAccess ? 0x40 : 0);
        if (pts90k is long pts)
        {
            var pes = new byte[] { 0, 0, 1, 0xE0, 0, 0, 0x80, 0x80, 5,
                (byte)(0x21 | ((pts >> 29) & 0x0E)), (byte)(pts >> 22), (byte)(0x01 | ((pts >> 14) & 0xFE)), (byte)(pts >> 7), (byte)(0x01 | ((pts << 1) & 0xFE)) };
            pes.CopyTo(p, 6);
        }
        return p;
    }

    [Fact]
    public void MpegTs_FindsLastKeyFrameAtOrBefore()
    {
        var packets = new[]
        {
            TsPacket(0x100, true, 0), TsPacket(0x100, false, 90000), TsPacket(0x100, true, 180000),
            TsPacket(0x100, false, 270000), TsPacket(0x101, true, 200000), TsPacket(0x100, false, 900000),
        }.SelectMany(x => x).ToArray();
        var path = TempFile(packets);
        try
        {
            var index = TsRandomAccessIndex.TryCreate(path, TimeSpan.FromSeconds(10));
            Assert.NotNull(index);
            Assert.True(index!.TryFindKeyFrameAtOrBefore(TimeSpan.FromSeconds(2.5), out var key));
            Assert.Equal(TimeSpan.FromSeconds(2), key);
            Assert.True(index.TryFindKeyFrameAtOrBefore(TimeSpan.FromSeconds(1.5), out key));
            Assert.Equal(TimeSpan.Zero, key);
        }
        finally { File.Delete(path); }

        var notTs = TempFile(new byte[1000]);
        try { Assert.Null(TsRandomAccessIndex.TryCreate(notTs, TimeSpan.FromSeconds(1))); }
        finally { File.Delete(notTs); }
    }
}

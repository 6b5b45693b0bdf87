/*
 * Exercises media plugin helpers without a running encoder or device: argument building for the
 * FFmpeg writer settings, fixed-size audio chunking, keyframe lookup in a synthetic transport
 * stream file, and the native layout of Videoinfo. The last test reaches the nonpublic __Native
 * type and the __MarshalTo method by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;
using YukkuriMovieMaker.Interop.DirectShow;
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg;
using YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2;

namespace YukkuriMovieMaker.Tests;

public class MediaPluginTests
{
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
        // VideoArgs maps option names to values. The custom rate 5000 becomes 5000000 under b:v,
        // -vcodec and -vf are stored as c:v and filter:v, -an gets an empty value, and f is mp4
        // although the options give no -f.
        var v = s.VideoArgs;
        Assert.Equal("5000000", v["b:v"]);
        Assert.Equal("libx265", v["c:v"]);
        Assert.Equal("scale=640:-1", v["filter:v"]);
        Assert.Equal("", v["an"]);
        Assert.Equal("mp4", v["f"]);
        Assert.Contains("-an", s.VideoArgsString.Split(' '));
        // The 192 preset is written as -b:a 192000 ahead of the user options, -acodec becomes
        // -c:a, and -loglevel warning ends the string.
        Assert.Equal("-b:a 192000 -c:a mp3 -f mp3 -loglevel warning", s.AudioArgsString);

        // binary prefixes: "96Ki" is 96 * 1024, "12KiB" counts bytes, text that does not parse stays.
        s.AudioBitRate = AudioBitRate.None;
        s.AudioOptions = "-b:a 96Ki";
        Assert.Equal("98304", s.AudioArgs["b:a"]);
        // -b is stored as b:a, and 12KiB counts bytes: 12 × 1024 × 8 = 98304, the same rate as
        // 96Ki.
        s.AudioOptions = "-b 12KiB";
        Assert.Equal("98304", s.AudioArgs["b:a"]);
        s.AudioOptions = "-b:a 5.5M";
        Assert.Equal("5.5M", s.AudioArgs["b:a"]);
    }

    [Fact]
    public void AudioBufferAligner_EmitsFixedChunksAndPadsOnFlush()
    {
        // Every chunk these arguments produce holds 8 floats, which is 4 × 2.
        var aligner = new AudioBufferAligner(4, 2);
        var chunks = new List<float[]>();
        aligner.Convert(Enumerable.Range(1, 5).Select(x => (float)x).ToArray(), b => chunks.Add(b.ToArray()));
        // Five floats are fewer than one chunk, so they are held back.
        Assert.Empty(chunks);
        aligner.Convert(Enumerable.Range(6, 13).Select(x => (float)x).ToArray(), b => chunks.Add(b.ToArray()));
        // Thirteen more make 18 in all: two chunks of 8 come out, holding 1 to 16, and 17 and 18
        // stay buffered.
        Assert.Equal(2, chunks.Count);
        Assert.Equal(Enumerable.Range(1, 8).Select(x => (float)x), chunks[0]);
        Assert.Equal(Enumerable.Range(9, 8).Select(x => (float)x), chunks[1]);
        // A null input flushes, padding the remainder with zeros to a full chunk. A second flush,
        // with nothing left, adds no chunk.
        aligner.Convert(null, b => chunks.Add(b.ToArray()));
        Assert.Equal(new float[] { 17, 18, 0, 0, 0, 0, 0, 0 }, chunks[2]);
        aligner.Convert(null, b => chunks.Add(b.ToArray()));
        Assert.Equal(3, chunks.Count);
    }

    [Fact]
    public void TsRandomAccessIndex_FindsAKeyFramePastTheFirstBufferOf192BytePackets()
    {
        // 5000 packets of 192 bytes (4-byte prefix, then the 188-byte TS packet): null packets,
        // and at packet 4500 a video PES start with the random access flag and a PTS of 1 s.
        var file = new byte[5000 * 192];
        for (int i = 0; i < 5000; i++)
        {
            var p = i * 192 + 4;
            file.AsSpan(p, 188).Fill(0xFF);
            file[p] = 0x47; file[p + 1] = 0x1F; file[p + 2] = 0xFF; file[p + 3] = 0x10;
        }
        byte[] key = [0x47, 0x41, 0x00, 0x30, 0x01, 0x40, 0x00, 0x00, 0x01, 0xE0, 0x00, 0x00, 0x80, 0x80, 0x05,
            0x21, 0x00, 0x05, 0xBF, 0x21];
        // The copied packet begins at byte 4500 × 192 + 4 = 864004 of the 960000-byte file.
        key.CopyTo(file, 4500 * 192 + 4);
        var path = Path.Combine(Path.GetTempPath(), $"ts-{Guid.NewGuid():N}.m2ts");
        File.WriteAllBytes(path, file);
        try
        {
            var index = TsRandomAccessIndex.TryCreate(path, TimeSpan.FromSeconds(10))!;
            // Searching at 5 s returns the 1 s PTS of that packet, the latest keyframe at or
            // before the time.
            Assert.True(index.TryFindKeyFrameAtOrBefore(TimeSpan.FromSeconds(5), out var keyFrame));
            Assert.Equal(TimeSpan.FromSeconds(1), keyFrame);
        }
        finally { File.Delete(path); }
    }

    /// <summary>
    /// The native video format begins with VIDEOINFOHEADER: the two rectangles, the rates and the
    /// frame time land where that header has them, not on top of one another.
    /// </summary>
    [Fact]
    public void DirectShowVideoinfo_MarshalsTheHeaderFieldsToTheirOwnNativePlaces()
    {
        var info = new Videoinfo
        {
            RcSource = new(1, 2, 3, 4),
            RcTarget = new(5, 6, 7, 8),
            BitRate = 9,
            BitErrorRate = 10,
            AvgTimePerFrame = 333667,
            BmiHeader = new() { BiWidth = 640 },
        };
        var args = new[] { Activator.CreateInstance(typeof(Videoinfo).GetNestedType("__Native", BindingFlags.NonPublic)!)! };
        // The marshalled native value is read from args[0] after Invoke.
        typeof(Videoinfo).GetMethod("__MarshalTo", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(info, args);
        var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(args[0]));
        try
        {
            // The native struct is copied into fresh unmanaged memory and read back as
            // Videoinfoheader, so each field is compared at the offset that header gives it. Fresh
            // memory holds nothing to delete, hence false.
            Marshal.StructureToPtr(args[0], ptr, false);
            var header = Marshal.PtrToStructure<Videoinfoheader>(ptr);
            Assert.Equal((info.RcSource, info.RcTarget, 9, 10, 333667L, 640),
                (header.RcSource, header.RcTarget, header.DwBitRate, header.DwBitErrorRate, header.AvgTimePerFrame, header.BmiHeader.BiWidth));
        }
        finally { Marshal.FreeHGlobal(ptr); }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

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
}

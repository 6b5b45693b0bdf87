/*
 * Exercises the WAV writer, the PNG/WAV writer's switch to a new WAV file, and two WIC file-source
 * plug-ins. Private members are reached through reflection, and objects whose constructors need
 * devices or real files are made uninitialised and given only the fields under test. The plug-in
 * assemblies are loaded by name and their types found by full name. Each test works in its own
 * temporary folder and deletes it in finally.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileWriter.PngWav;
using YukkuriMovieMaker.Project;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>The file-writer and file-source plug-ins (001 PngWav, 012 WIC).</summary>
public class FilePluginTests
{
    /// <summary>
    /// Binding flags that find a member whether it is static or instance, public or private.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    static string NewDir()
    {
        var dir = Path.Combine(Path.GetTempPath(), $"fileplugin-{Guid.NewGuid():N}");
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void WavFileWriter_WritesHeaderAndSamples()
    {
        var dir = NewDir();
        try
        {
            var path = Path.Combine(dir, "a.wav");
            float[] samples = [0.5f, -0.25f, 1f, 0f];
            using (var writer = new WavFileWriter(path, 48000, 2, 32, 3))
            {
                // Room is the 32-bit RIFF size limit minus the 36 header bytes counted in it, at 4
                // bytes a float: (4294967295 − 36) / 4 = 1073741814 samples.
                Assert.Equal((uint.MaxValue - 36L) / 4, writer.GetRemainingWritableSampleCount());
                writer.Write(samples);
                Assert.Equal((uint.MaxValue - 36L) / 4 - 4, writer.GetRemainingWritableSampleCount());
            }

            using var r = new BinaryReader(File.OpenRead(path));
            Assert.Equal("RIFF", Encoding.ASCII.GetString(r.ReadBytes(4)));
            // 36 plus the 16 data bytes of four floats.
            Assert.Equal(36u + 16, r.ReadUInt32());
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(r.ReadBytes(8)));
            Assert.Equal(16, r.ReadInt32());
            // Format tag 3 is IEEE float in the WAV standard, matching the last constructor
            // argument.
            Assert.Equal(3, r.ReadInt16());
            Assert.Equal(2, r.ReadInt16());
            Assert.Equal(48000, r.ReadInt32());
            // Byte rate is 48000 × 2 channels × 4 bytes; block align is 2 × 4 = 8.
            Assert.Equal(48000 * 8, r.ReadInt32());
            Assert.Equal(8, r.ReadInt16());
            Assert.Equal(32, r.ReadInt16());
            Assert.Equal("data", Encoding.ASCII.GetString(r.ReadBytes(4)));
            Assert.Equal(16u, r.ReadUInt32());
            Assert.Equal(samples, Enumerable.Range(0, 4).Select(_ => r.ReadSingle()).ToArray());
            // Nothing trails the data chunk.
            Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void PngWavFileWriter_StartsANewFileWhenTheBlockWouldNotFit()
    {
        var dir = NewDir();
        try
        {
            // The Direct3D devices the constructor makes do not exist here, so the writer is
            // created without it and given the fields WriteAudio reads.
            var writer = (PngWavFileWriter)RuntimeHelpers.GetUninitializedObject(typeof(PngWavFileWriter));
            // Writes a private field by name on the uninitialised writer.
            void SetField(string name, object value) => typeof(PngWavFileWriter).GetField(name, Any)!.SetValue(writer, value);
            SetField("dir", dir);
            SetField("fileName", "out");
            SetField("videoInfo", new VideoInfo());
            SetField("isWavOutputEnabled", true);

            // Both blocks fit, so they go into out_0.wav and no out_1.wav is created yet.
            writer.WriteAudio([0.1f, 0.2f]);
            writer.WriteAudio([0.3f, 0.4f]);
            Assert.False(File.Exists(Path.Combine(dir, "out_1.wav")));

            // Leave room for 3 samples only: a 4-sample block goes whole into the next file.
            var current = (WavFileWriter)typeof(PngWavFileWriter).GetField("wavWriter", Any)!.GetValue(writer)!;
            var length = typeof(WavFileWriter).GetField("dataLength", Any)!;
            var written = (long)length.GetValue(current)!;
            // Leaves 12 bytes below the limit, and 12 / 4 = 3 samples, so the next 4-sample block
            // cannot fit.
            length.SetValue(current, uint.MaxValue - 36L - 12);
            Assert.Equal(3, current.GetRemainingWritableSampleCount());
            writer.WriteAudio([0.5f, 0.6f, 0.7f, 0.8f]);
            // Restores the real byte count on the first writer, 16 for its four floats.
            length.SetValue(current, written);

            // wavWriter now holds the second file's writer, which is disposed before that file is
            // read back.
            var second = (WavFileWriter)typeof(PngWavFileWriter).GetField("wavWriter", Any)!.GetValue(writer)!;
            second.Dispose();
            // The 44-byte header plus the first two blocks, 4 floats or 16 bytes.
            Assert.Equal(44 + 16, new FileInfo(Path.Combine(dir, "out_0.wav")).Length);
            var bytes = File.ReadAllBytes(Path.Combine(dir, "out_1.wav"));
            Assert.Equal(44 + 16, bytes.Length);
            // Data starts at byte 44. The block's first float sits there and its fourth at 44 + 3
            // × 4 = 56, so the whole block went into out_1.wav.
            Assert.Equal(0.5f, BitConverter.ToSingle(bytes, 44));
            Assert.Equal(0.8f, BitConverter.ToSingle(bytes, 56));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void WebpSource_ReadsAnmfDurationsAndMapsTimeToFrames()
    {
        var type = Assembly.Load("YukkuriMovieMaker.Plugin.FileSource.WIC").GetType("YukkuriMovieMaker.Plugin.FileSource.WIC.WICWebpVideoSource")!;
        var dir = NewDir();
        try
        {
            // RIFF/WEBP with a VP8X chunk and three ANMF frames of 100 ms, 0 ms (read as 1) and 250 ms.
            static byte[] Anmf(int ms)
            {
                var body = new byte[16];
                // An ANMF body keeps the frame duration as a 24-bit little-endian value at bytes
                // 12..14, per the WebP container format.
                body[12] = (byte)ms; body[13] = (byte)(ms >> 8); body[14] = (byte)(ms >> 16);
                return [.. "ANMF"u8, .. BitConverter.GetBytes(body.Length), .. body];
            }
            byte[] chunks = [.. "VP8X"u8, .. BitConverter.GetBytes(10), .. new byte[10], .. Anmf(100), .. Anmf(0), .. Anmf(250)];
            // The RIFF size counts the WEBP tag plus the chunks, hence chunks.Length + 4.
            byte[] file = [.. "RIFF"u8, .. BitConverter.GetBytes(chunks.Length + 4), .. "WEBP"u8, .. chunks];
            var path = Path.Combine(dir, "a.webp");
            File.WriteAllBytes(path, file);

            var durations = (List<int>)type.GetMethod("GetFrameDurations", Any)!.Invoke(null, [path])!;
            Assert.Equal([100, 1, 250], durations);

            // A RIFF size that disagrees with the file length is refused.
            file[4]++;
            File.WriteAllBytes(path, file);
            Assert.Null(type.GetMethod("GetFrameDurations", Any)!.Invoke(null, [path]));

            // Built without its constructor and given only frameDurations, the field GetFrameIndex
            // reads.
            var source = RuntimeHelpers.GetUninitializedObject(type);
            type.GetField("frameDurations", Any)!.SetValue(source, durations);
            int Frame(double ms) => (int)type.GetMethod("GetFrameIndex")!.Invoke(source, [TimeSpan.FromMilliseconds(ms)])!;
            // With durations 100, 1 and 250, frame 0 covers up to and including 100 ms and frame 1
            // up to 101 ms. Any later time maps to frame 2, up to 351 ms, the sum of all three
            // durations.
            Assert.Equal(0, Frame(0));
            Assert.Equal(0, Frame(100));
            Assert.Equal(1, Frame(100.5));
            Assert.Equal(1, Frame(101));
            Assert.Equal(2, Frame(102));
            Assert.Equal(2, Frame(351));
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void SequenceSource_TakesTheNumberedRunFromTheChosenFile()
    {
        var type = Assembly.Load("YukkuriMovieMaker.Plugin.FileSource.WIC").GetType("YukkuriMovieMaker.Plugin.FileSource.WIC.WICSequentialImageVideoSource")!;
        var dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // shot5 and shot006 are consecutive despite different zero padding. shot8 follows a
            // gap at 7, shotx has no number and other6 has another prefix.
            foreach (var name in new[] { "shot5.png", "shot006.png", "shot8.png", "shotx.png", "other6.png" })
                File.WriteAllBytes(Path.Combine(dir, name), []);
            var args = new object?[] { Path.Combine(dir, "shot5.png"), 0 };
            // The second argument is an out int, which reflection writes back into args[1].
            Assert.True((bool)type.GetMethod("TryGetIndex", Any)!.Invoke(null, args)!);
            Assert.Equal(5, args[1]);
            // A digit run beyond int range makes TryGetIndex return false.
            Assert.False((bool)type.GetMethod("TryGetIndex", Any)!.Invoke(null, [Path.Combine(dir, "shot99999999999.png"), 0])!);

            // Takes the chosen path and its number and returns the run of files found.
            var files = ((IEnumerable<string>)type.GetMethod("GetFrameFiles", Any)!.Invoke(null, [Path.Combine(dir, "shot5.png"), 5])!).Select(Path.GetFileName);

            // The run starts at the chosen number and stops at the first gap (7).
            Assert.Equal(["shot5.png", "shot006.png"], files);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void SequenceSource_StartsAtTheChosenFileWhenLowerNumbersExist()
    {
        var type = Assembly.Load("YukkuriMovieMaker.Plugin.FileSource.WIC").GetType("YukkuriMovieMaker.Plugin.FileSource.WIC.WICSequentialImageVideoSource")!;
        var dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            foreach (var name in new[] { "shot1.png", "shot2.png", "shot3.png", "shot4.png" })
                File.WriteAllBytes(Path.Combine(dir, name), []);

            var files = ((IEnumerable<string>)type.GetMethod("GetFrameFiles", Any)!.Invoke(null, [Path.Combine(dir, "shot3.png"), 3])!).Select(Path.GetFileName);

            // shot1 and shot2 exist, but the run begins at the chosen shot3.
            Assert.Equal(["shot3.png", "shot4.png"], files);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}

using System.Buffers.Binary;
using System.Reflection;
using System.Text;
using PsdParser;
using PsdParser.AdditionalLayerInformations;
using YukkuriMovieMaker.Plugin.FileSource.Psd;
using YukkuriMovieMaker.Plugin.Tachie.Psd;
using YukkuriMovieMaker.Plugin.Tachie.SimpleTachie;
using Xunit;
using PsdFile = PsdParser.PsdFile;

namespace YukkuriMovieMaker.Tests;

/// <summary>Tachie plug-ins and PSD: the PsdParser stand-in and the plug-ins' own rules.</summary>
public class TachieTests
{
    // A .psd written by hand after the format description: 4x4 RGB, three records bottom-first
    // (body raw, folder divider, eye RLE and hidden) and the folder "face" that opens above them.
    // With bodyMask the body also carries a layer mask over its own bounds, of that value.
    static byte[] BuildPsd(byte? bodyMask = null)
    {
        var ms = new MemoryStream();
        void U8(byte v) => ms.WriteByte(v);
        void I16(short v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteInt16BigEndian(b, v); ms.Write(b); }
        void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32BigEndian(b, v); ms.Write(b); }
        void Ascii(string s) => ms.Write(Encoding.ASCII.GetBytes(s));

        Ascii("8BPS"); I16(1); ms.Write(new byte[6]); I16(3); I32(4); I32(4); I16(8); I16(3);
        I32(0); I32(0);

        // Each record: bounds, channels with their data, blend, opacity, clipping, flags, extra.
        var layers = new (int t, int l, int b, int r, short compression, byte flags, string name, byte[] extra)[]
        {
            (0, 0, 2, 2, 0, 0, "body", []),
            (0, 0, 0, 0, 0, 0, "</Layer group>", Block("lsct", Be(3))),
            (1, 2, 3, 4, 1, 2, "eye", [.. Block("lyid", Be(7)), .. Block("luni", [.. Be(3), .. Encoding.BigEndianUnicode.GetBytes("目_A")])]),
            (0, 0, 0, 0, 0, 0, "face", [.. Block("lsct", [.. Be(1), .. Encoding.ASCII.GetBytes("8BIMmul ")])]),
        };
        byte[] Channel(int w, int h, short compression, byte value)
        {
            var d = new MemoryStream();
            d.Write([(byte)(compression >> 8), (byte)compression]);
            if (compression == 0)
                d.Write(Enumerable.Repeat(value, w * h).ToArray());
            else
            {
                // Each row is one PackBits run: (1 - w) then the byte.
                for (int y = 0; y < h; y++) d.Write([0, 2]);
                for (int y = 0; y < h; y++) d.Write([(byte)(sbyte)(1 - w), value]);
            }
            return d.ToArray();
        }
        var channelData = new List<List<(short id, byte[] data)>>();
        foreach (var x in layers)
        {
            var w = x.r - x.l; var h = x.b - x.t;
            channelData.Add([(-1, Channel(w, h, x.compression, 200)), (0, Channel(w, h, x.compression, 10)), (1, Channel(w, h, x.compression, 20)), (2, Channel(w, h, x.compression, 30))]);
        }
        if (bodyMask is { } maskValue)
            channelData[0].Add((-2, Channel(2, 2, 0, maskValue)));

        var info = new MemoryStream();
        var saved = ms; ms = info;
        I16((short)layers.Length);
        for (int i = 0; i < layers.Length; i++)
        {
            var x = layers[i];
            I32(x.t); I32(x.l); I32(x.b); I32(x.r);
            I16((short)channelData[i].Count);
            foreach (var (id, data) in channelData[i]) { I16(id); I32(data.Length); }
            Ascii("8BIM"); Ascii("norm"); U8(255); U8(0); U8(x.flags); U8(0);
            var nameLength = (x.name.Length + 1 + 3) / 4 * 4;
            // Mask data: its rectangle, default color, flags and two bytes of padding.
            byte[] mask = i == 0 && bodyMask is not null ? [.. Be(x.t), .. Be(x.l), .. Be(x.b), .. Be(x.r), 0, 0, 0, 0] : [];
            I32(4 + mask.Length + 4 + nameLength + x.extra.Length);
            I32(mask.Length); ms.Write(mask); I32(0);
            U8((byte)x.name.Length); Ascii(x.name); ms.Write(new byte[nameLength - 1 - x.name.Length]);
            ms.Write(x.extra);
        }
        foreach (var c in channelData) foreach (var (_, data) in c) ms.Write(data);
        ms = saved;
        I32((int)info.Length + 4 + 4); I32((int)info.Length); ms.Write(info.ToArray()); I32(0);
        return ms.ToArray();

        static byte[] Be(int v) { var b = new byte[4]; BinaryPrimitives.WriteInt32BigEndian(b, v); return b; }
        static byte[] Block(string key, byte[] data) => [.. Encoding.ASCII.GetBytes("8BIM" + key), .. Be(data.Length), .. data];
    }

    static string WritePsd(byte? bodyMask = null)
    {
        var path = Path.Combine(Path.GetTempPath(), $"tachie-{Guid.NewGuid():N}.psd");
        File.WriteAllBytes(path, BuildPsd(bodyMask));
        return path;
    }

    /// <summary>
    /// The simple character shows the face's picture, else the item's default one, and none while
    /// silent (kuchipaku -1) when the item hides then.
    /// </summary>
    [Fact]
    public void SimpleTachie_ShowsTheFacePictureElseTheDefaultAndNoneWhenSilentAndHidden()
    {
        var plugin = new SimpleTachiePlugin();
        var item = plugin.CreateItemParameter();
        var face = plugin.CreateFaceParameter();
        // Sets the fields: the setters validate through attributes of WPF types, which do not load here.
        static void Set(object o, string name, object value) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(o, value);
        var choose = typeof(SimpleTachiePlugin).Assembly.GetType("YukkuriMovieMaker.Plugin.Tachie.SimpleTachie.SimpleTachieSource", true)!
            .GetMethod("GetTachieFilePath", BindingFlags.NonPublic | BindingFlags.Static)!;
        string? Choose(object? f, double kuchipaku) => (string?)choose.Invoke(null, [item, f, kuchipaku]);

        Set(item, "defaultFace", "default.png");
        Assert.Equal("default.png", Choose(null, 0));
        Assert.Equal("default.png", Choose(face, 0));
        Set(face, "face", "smile.png");
        Assert.Equal("smile.png", Choose(face, -1));
        Set(item, "isHiddenWhenNoSpeech", true);
        Assert.Null(Choose(face, -1));
        Assert.Equal("smile.png", Choose(face, 0.5));
    }

    [Fact]
    public void PsdFolder_BuildsTheLayerTreeAndTogglesLayers()
    {
        var path = WritePsd();
        try
        {
            using var psd = new PsdFile(path);
            var root = PsdFolder.Parse(psd);
            Assert.Equal(["face", "body"], root.Items.Select(x => x.Name));
            var face = Assert.IsType<PsdFolder>(root.Items[0]);
            var eye = Assert.IsType<PsdLayer>(Assert.Single(face.Items));
            Assert.Equal("目_A", eye.Name);
            Assert.Equal("i7", eye.Id);
            Assert.Equal("n0", root.Items[1].Id);
            // The hidden bit leaves the eye disabled; the others start enabled.
            Assert.False(eye.IsEnabled);
            Assert.Equal(["n3", "n0"], root.GetEnableItems());

            // An active layer enables its folder; a folder with none goes off.
            root.SetActiveLayers(["i7"]);
            Assert.True(face.IsEnabled);
            Assert.Equal(["i7"], root.GetActiveLayers());
            Assert.Same(eye, root.GetItemFrom("i7"));

            // The layer buffer is premultiplied: 30 * 200 / 255 = 23.
            var buffer = eye.LayerImageBuffer!;
            Assert.Equal((2, 1, 2, 2), (buffer.X, buffer.Y, buffer.Width, buffer.Height));
            Assert.Equal(new byte[] { 23, 15, 7, 200 }, buffer.ToBytes().Take(4));
            Assert.Null(eye.LayerMaskBuffer);
        }
        finally
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Masking leaves the layer's cached image as it was, so the same layer masked again gives the
    /// same pixels: alpha 200 under a mask of 128 is 200 * 128 / 255 = 100 each time.
    /// </summary>
    [Fact]
    public void PsdMaskedLayer_MaskingTwiceGivesTheSamePixels()
    {
        var path = WritePsd(bodyMask: 128);
        try
        {
            using var psd = new PsdFile(path);
            var body = Assert.IsType<PsdLayer>(PsdFolder.Parse(psd).Items[1]);
            var masked = new MaskedLayerImageBuffer(body.LayerImageBuffer!, body.LayerMaskBuffer!);
            Assert.Equal(100, masked.ToBytes()[3]);
            Assert.Equal(100, masked.ToBytes()[3]);
            Assert.Equal(200, body.LayerImageBuffer!.ToBytes()[3]);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void PsdTachie_SwitchAndShiftPickOneSiblingAndSettingsRoundTrip()
    {
        var path = WritePsd();
        try
        {
            using var psd = new PsdFile(path);
            var root = PsdFolder.Parse(psd);
            var shift = new ShiftLayerCommand();
            var @switch = new SwitchLayerCommand();
            var items = root.Items.Select(x => (IPsdItemViewModel<PsdItem>)new PsdItemViewModel<PsdItem>(x, shift, @switch)).ToList();
            shift.Items = items;
            @switch.Items = items;

            @switch.Execute(items[1]);
            Assert.Equal([false, true], items.Select(x => x.IsEnabled));
            // Shifting wraps around the sibling list.
            shift.Execute("1");
            Assert.Equal([true, false], items.Select(x => x.IsEnabled));
            shift.Execute(-1);
            Assert.Equal([false, true], items.Select(x => x.IsEnabled));

            // An animation is active when its first layer is among the shown layers.
            var settings = new PsdFileSettings
            {
                Presets = [new PsdPreset("smile", ["i7", "n0"])],
                EyeAnimations = [new PsdEyeAnimation(["i7", "n3"], 0.5, 3), new PsdEyeAnimation([], 0, 0)],
                MouthAnimations = [new PsdMouthAnimation(["n0"])],
            };
            Assert.Single(settings.GetActiveEyeAnimations(["i7"]));
            Assert.Empty(settings.GetActiveMouthAnimations(["i7"]));

            // Saved beside the .psd as <name>-ymm.json and read back from there.
            settings.SaveFromPsdFilePath(path);
            var jsonPath = Path.Combine(Path.GetDirectoryName(path)!, Path.GetFileNameWithoutExtension(path) + "-ymm.json");
            try
            {
                var loaded = PsdFileSettings.LoadFromPsdFilePath(path);
                Assert.Equal("smile", Assert.Single(loaded.Presets).Name);
                Assert.Equal(["i7", "n0"], loaded.Presets[0].Layers);
                Assert.Equal(3, loaded.EyeAnimations[0].Interval);
                Assert.Same(loaded, PsdFileSettings.LoadFromPsdFilePath(path));
            }
            finally
            {
                File.Delete(jsonPath);
            }
        }
        finally
        {
            File.Delete(path);
        }
    }
}

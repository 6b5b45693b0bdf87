// Stand-in for the PsdParser library (not served by NuGet here): a small reader of the documented
// Photoshop file format (.psd version 1, .psb version 2) with the members 002 and 015 call.
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;
using PsdParser.AdditionalLayerInformations;

namespace PsdParser;

public enum ColorMode : short { Bitmap = 0, Grayscale = 1, Indexed = 2, RGB = 3, CMYK = 4, Multichannel = 7, Duotone = 8, Lab = 9 }

public enum ChannelId : short
{
    Red = 0,
    Green = 1,
    Blue = 2,
    TransparencyMask = -1,
    PixelDataForLayerMask = -2,
    RealUserSuppliedLayerMask = -3,
}

public enum CompressionMethod : short { Raw = 0, RLE = 1, Zip = 2, ZipWithPrediction = 3 }

[Flags]
public enum LayerFlags : byte
{
    None = 0,
    TransparencyProtected = 1,
    // Bit 1 of the record's flags; Photoshop sets it when the layer is hidden.
    Visible = 2,
    Obsolete = 4,
    HasUsefulBit4 = 8,
    PixelDataIrrelevant = 16,
}

public enum BlendMode
{
    PassThrough, Normal, Dissolve, Darken, Multiply, ColorBurn, LinearBurn, DarkerColor,
    Lighten, Screen, ColorDodge, LinearDodge, LighterColor, Overlay, SoftLight, HardLight,
    VividLight, LinearLight, PinLight, HardMix, Difference, Exclusion, Subtract, Divide,
    Hue, Saturation, Color, Luminosity,
}

internal static class BlendModeKeys
{
    static readonly Dictionary<string, BlendMode> map = new()
    {
        ["pass"] = BlendMode.PassThrough, ["norm"] = BlendMode.Normal, ["diss"] = BlendMode.Dissolve,
        ["dark"] = BlendMode.Darken, ["mul "] = BlendMode.Multiply, ["idiv"] = BlendMode.ColorBurn,
        ["lbrn"] = BlendMode.LinearBurn, ["dkCl"] = BlendMode.DarkerColor, ["lite"] = BlendMode.Lighten,
        ["scrn"] = BlendMode.Screen, ["div "] = BlendMode.ColorDodge, ["lddg"] = BlendMode.LinearDodge,
        ["lgCl"] = BlendMode.LighterColor, ["over"] = BlendMode.Overlay, ["sLit"] = BlendMode.SoftLight,
        ["hLit"] = BlendMode.HardLight, ["vLit"] = BlendMode.VividLight, ["lLit"] = BlendMode.LinearLight,
        ["pLit"] = BlendMode.PinLight, ["hMix"] = BlendMode.HardMix, ["diff"] = BlendMode.Difference,
        ["smud"] = BlendMode.Exclusion, ["fsub"] = BlendMode.Subtract, ["fdiv"] = BlendMode.Divide,
        ["hue "] = BlendMode.Hue, ["sat "] = BlendMode.Saturation, ["colr"] = BlendMode.Color,
        ["lum "] = BlendMode.Luminosity,
    };
    public static BlendMode Parse(string key) => map.TryGetValue(key, out var m) ? m : BlendMode.Normal;
}

/// <summary>Big-endian reader over the whole file.</summary>
internal sealed class PsdReader(byte[] data, bool isPsb)
{
    public byte[] Data { get; } = data;
    public bool IsPsb { get; } = isPsb;
    public long Position { get; set; }

    void Need(long n)
    {
        if (n < 0 || Position + n > Data.Length)
            throw new InvalidDataException("Unexpected end of PSD data.");
    }
    public byte ReadByte() { Need(1); return Data[Position++]; }
    public short ReadInt16() { Need(2); var v = BinaryPrimitives.ReadInt16BigEndian(Data.AsSpan((int)Position)); Position += 2; return v; }
    public ushort ReadUInt16() => (ushort)ReadInt16();
    public int ReadInt32() { Need(4); var v = BinaryPrimitives.ReadInt32BigEndian(Data.AsSpan((int)Position)); Position += 4; return v; }
    public uint ReadUInt32() => (uint)ReadInt32();
    public long ReadInt64() { Need(8); var v = BinaryPrimitives.ReadInt64BigEndian(Data.AsSpan((int)Position)); Position += 8; return v; }
    /// <summary>A length that is 4 bytes in .psd and 8 bytes in .psb.</summary>
    public long ReadLength() => IsPsb ? ReadInt64() : ReadUInt32();
    public string ReadAscii(int n) { Need(n); var s = Encoding.ASCII.GetString(Data, (int)Position, n); Position += n; return s; }
    public byte[] ReadBytes(long n) { Need(n); var b = Data.AsSpan((int)Position, (int)n).ToArray(); Position += n; return b; }
    public void Skip(long n) { Need(n); Position += n; }
}

public class PsdHeader
{
    public int Version { get; }
    public int Channels { get; }
    public int Height { get; }
    public int Width { get; }
    public int Depth { get; }
    public ColorMode ColorMode { get; }

    internal PsdHeader(PsdReader r)
    {
        if (r.ReadAscii(4) != "8BPS")
            throw new InvalidDataException("Not a PSD file.");
        Version = r.ReadInt16();
        if (Version is not (1 or 2))
            throw new InvalidDataException($"Unknown PSD version {Version}.");
        r.Skip(6);
        Channels = r.ReadInt16();
        Height = r.ReadInt32();
        Width = r.ReadInt32();
        Depth = r.ReadInt16();
        ColorMode = (ColorMode)r.ReadInt16();
    }
}

public class PsdFile : IDisposable
{
    public PsdHeader Header { get; }
    public LayerAndMaskInformationSection LayerAndMaskInformationSection { get; }

    public PsdFile(string filePath) : this(File.ReadAllBytes(filePath))
    {
    }

    public PsdFile(byte[] data)
    {
        var version = data.Length >= 6 ? BinaryPrimitives.ReadInt16BigEndian(data.AsSpan(4)) : 1;
        var r = new PsdReader(data, version == 2);
        Header = new PsdHeader(r);
        // Color mode data and image resources are skipped.
        r.Skip(r.ReadUInt32());
        r.Skip(r.ReadUInt32());
        LayerAndMaskInformationSection = new LayerAndMaskInformationSection(r, Header);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}

public class LayerAndMaskInformationSection
{
    public LayerInfo LayerInfo { get; }

    internal LayerAndMaskInformationSection(PsdReader r, PsdHeader header)
    {
        var length = r.ReadLength();
        var end = r.Position + length;
        LayerInfo = length > 0 ? new LayerInfo(r, header) : new LayerInfo();
        r.Position = end;
    }
}

public class LayerInfo
{
    public IReadOnlyList<LayerRecordAndImage> Items { get; }

    internal LayerInfo() => Items = [];

    internal LayerInfo(PsdReader r, PsdHeader header)
    {
        var length = r.ReadLength();
        if (length == 0)
        {
            Items = [];
            return;
        }
        var end = r.Position + length;
        // A negative count means the first alpha channel holds the merged transparency.
        int count = Math.Abs((int)r.ReadInt16());
        var records = new List<LayerRecord>(count);
        for (int i = 0; i < count; i++)
            records.Add(new LayerRecord(r));

        // Channel image data follows the records, layer by layer and channel by channel in
        // record order.
        var items = new List<LayerRecordAndImage>(count);
        foreach (var record in records)
        {
            var channels = new List<ChannelImageData>();
            foreach (var (id, channelLength) in record.Channels)
            {
                var start = r.Position;
                var (w, h) = id is ChannelId.PixelDataForLayerMask or ChannelId.RealUserSuppliedLayerMask
                    ? record.MaskSize(id)
                    : (record.Right - record.Left, record.Bottom - record.Top);
                channels.Add(new ChannelImageData(r, id, start, channelLength, w, h, header.Depth));
                r.Position = start + channelLength;
            }
            items.Add(new LayerRecordAndImage(record, new LayerImage(record, channels, header)));
        }
        Items = items;
        r.Position = end;
    }
}

public class LayerRecordAndImage(LayerRecord record, LayerImage image)
{
    public LayerRecord Record { get; } = record;
    public LayerImage Image { get; } = image;
}

public class LayerMaskAndAdjustmentLayerData
{
    public int Top { get; }
    public int Left { get; }
    public int Bottom { get; }
    public int Right { get; }
    public byte DefaultColor { get; }
    public byte Flags { get; }
    public int RealTop { get; }
    public int RealLeft { get; }
    public int RealBottom { get; }
    public int RealRight { get; }

    internal LayerMaskAndAdjustmentLayerData() { }

    internal LayerMaskAndAdjustmentLayerData(PsdReader r, long length)
    {
        var end = r.Position + length;
        Top = r.ReadInt32();
        Left = r.ReadInt32();
        Bottom = r.ReadInt32();
        Right = r.ReadInt32();
        DefaultColor = r.ReadByte();
        Flags = r.ReadByte();
        if (length >= 36)
        {
            // Real flags and real user mask background, then the real user mask rectangle.
            r.Skip(2);
            RealTop = r.ReadInt32();
            RealLeft = r.ReadInt32();
            RealBottom = r.ReadInt32();
            RealRight = r.ReadInt32();
        }
        r.Position = end;
    }
}

public class LayerRecord
{
    public int Top { get; }
    public int Left { get; }
    public int Bottom { get; }
    public int Right { get; }
    public IReadOnlyList<(ChannelId Id, long Length)> Channels { get; }
    public BlendMode BlendMode { get; }
    public byte Opacity { get; }
    /// <summary>True for a clipped (non-base) layer.</summary>
    public bool Clipping { get; }
    public LayerFlags LayerFlags { get; }
    public LayerMaskAndAdjustmentLayerData LayerMaskAndAdjustmentLayerData { get; }
    public string LayerName { get; }
    public IReadOnlyList<AdditionalLayerInformation> AdditionalLayerInformations { get; }

    internal LayerRecord(PsdReader r)
    {
        Top = r.ReadInt32();
        Left = r.ReadInt32();
        Bottom = r.ReadInt32();
        Right = r.ReadInt32();
        int channelCount = r.ReadInt16();
        var channels = new List<(ChannelId, long)>(channelCount);
        for (int i = 0; i < channelCount; i++)
        {
            var id = (ChannelId)r.ReadInt16();
            channels.Add((id, r.ReadLength()));
        }
        Channels = channels;
        if (r.ReadAscii(4) != "8BIM")
            throw new InvalidDataException("Bad blend mode signature.");
        BlendMode = BlendModeKeys.Parse(r.ReadAscii(4));
        Opacity = r.ReadByte();
        Clipping = r.ReadByte() != 0;
        LayerFlags = (LayerFlags)r.ReadByte();
        r.Skip(1);
        var extraLength = r.ReadUInt32();
        var extraEnd = r.Position + extraLength;

        var maskLength = r.ReadUInt32();
        LayerMaskAndAdjustmentLayerData = maskLength > 0 ? new LayerMaskAndAdjustmentLayerData(r, maskLength) : new();
        // Blending ranges are skipped.
        r.Skip(r.ReadUInt32());
        // Pascal string padded to a multiple of 4 bytes, the length byte included.
        var nameLength = r.ReadByte();
        LayerName = Encoding.Latin1.GetString(r.ReadBytes(nameLength));
        var padded = (nameLength + 1 + 3) / 4 * 4;
        r.Skip(padded - nameLength - 1);

        var infos = new List<AdditionalLayerInformation>();
        while (r.Position + 12 <= extraEnd)
        {
            var signature = r.ReadAscii(4);
            if (signature is not ("8BIM" or "8B64"))
                break;
            var key = r.ReadAscii(4);
            long length = r.IsPsb && AdditionalLayerInformation.IsLongKey(key) ? r.ReadInt64() : r.ReadUInt32();
            var start = r.Position;
            infos.Add(AdditionalLayerInformation.Read(r, key, length));
            r.Position = start + length;
        }
        AdditionalLayerInformations = infos;
        r.Position = extraEnd;
    }

    internal (int Width, int Height) MaskSize(ChannelId id)
    {
        var m = LayerMaskAndAdjustmentLayerData;
        return id == ChannelId.RealUserSuppliedLayerMask
            ? (m.RealRight - m.RealLeft, m.RealBottom - m.RealTop)
            : (m.Right - m.Left, m.Bottom - m.Top);
    }
}

/// <summary>One channel of a layer; decoded on first use.</summary>
public class ChannelImageData
{
    readonly PsdReader reader;
    readonly long start;
    readonly long length;
    readonly int depth;
    byte[]? decoded;

    public ChannelId ChannelId { get; }
    public int Width { get; }
    public int Height { get; }
    public CompressionMethod Compression { get; }

    internal ChannelImageData(PsdReader r, ChannelId id, long start, long length, int width, int height, int depth)
    {
        reader = r;
        this.start = start;
        this.length = length;
        this.depth = depth;
        ChannelId = id;
        Width = Math.Max(0, width);
        Height = Math.Max(0, height);
        Compression = length >= 2 ? (CompressionMethod)BinaryPrimitives.ReadInt16BigEndian(r.Data.AsSpan((int)start)) : CompressionMethod.Raw;
    }

    /// <summary>Fills buffer with row y of the channel, 8 bits a pixel.</summary>
    public void ReadLine(byte[] buffer, int y)
    {
        var data = Read();
        if (y < 0 || y >= Height)
            throw new ArgumentOutOfRangeException(nameof(y));
        Array.Copy(data, (long)y * Width, buffer, 0, Math.Min(buffer.Length, Width));
    }

    /// <summary>The whole channel, Width*Height bytes, 8 bits a pixel.</summary>
    public byte[] Read()
    {
        return decoded ??= Decode();
    }

    byte[] Decode()
    {
        int bytesPerSample = Math.Max(1, depth / 8);
        int rowBytes = depth == 1 ? (Width + 7) / 8 : Width * bytesPerSample;
        var raw = new byte[(long)rowBytes * Height];
        if (length >= 2 && raw.Length > 0)
        {
            var r = new PsdReader(reader.Data, reader.IsPsb) { Position = start + 2 };
            var end = start + length;
            switch (Compression)
            {
                case CompressionMethod.Raw:
                    Array.Copy(reader.Data, r.Position, raw, 0, Math.Min(raw.Length, end - r.Position));
                    break;
                case CompressionMethod.RLE:
                    {
                        var counts = new long[Height];
                        for (int i = 0; i < Height; i++)
                            counts[i] = reader.IsPsb ? r.ReadUInt32() : r.ReadUInt16();
                        for (int i = 0; i < Height; i++)
                        {
                            var rowEnd = r.Position + counts[i];
                            UnpackBits(reader.Data, r.Position, rowEnd, raw, (long)i * rowBytes, rowBytes);
                            r.Position = rowEnd;
                        }
                        break;
                    }
                case CompressionMethod.Zip:
                case CompressionMethod.ZipWithPrediction:
                    {
                        using var zs = new ZLibStream(new MemoryStream(reader.Data, (int)r.Position, (int)(end - r.Position)), CompressionMode.Decompress);
                        int read = 0;
                        while (read < raw.Length)
                        {
                            var n = zs.Read(raw, read, raw.Length - read);
                            if (n == 0) break;
                            read += n;
                        }
                        if (Compression == CompressionMethod.ZipWithPrediction)
                            Unpredict(raw, rowBytes, bytesPerSample);
                        break;
                    }
            }
        }
        return To8Bit(raw, rowBytes);
    }

    static void UnpackBits(byte[] src, long pos, long end, byte[] dst, long dstPos, int count)
    {
        long dstEnd = dstPos + count;
        while (pos < end && dstPos < dstEnd)
        {
            var n = (sbyte)src[pos++];
            if (n >= 0)
            {
                // n+1 literal bytes follow.
                for (int i = 0; i <= n && pos < end && dstPos < dstEnd; i++)
                    dst[dstPos++] = src[pos++];
            }
            else if (n != -128)
            {
                // The next byte repeated 1-n times.
                if (pos >= end) break;
                var b = src[pos++];
                for (int i = 0; i < 1 - n && dstPos < dstEnd; i++)
                    dst[dstPos++] = b;
            }
        }
    }

    void Unpredict(byte[] raw, int rowBytes, int bytesPerSample)
    {
        for (int y = 0; y < Height; y++)
        {
            long o = (long)y * rowBytes;
            if (bytesPerSample == 1)
            {
                for (int x = 1; x < rowBytes; x++)
                    raw[o + x] += raw[o + x - 1];
            }
            else if (bytesPerSample == 2)
            {
                for (int x = 1; x < Width; x++)
                {
                    var prev = (raw[o + (x - 1) * 2] << 8) | raw[o + (x - 1) * 2 + 1];
                    var cur = (raw[o + x * 2] << 8) | raw[o + x * 2 + 1];
                    var v = (ushort)(prev + cur);
                    raw[o + x * 2] = (byte)(v >> 8);
                    raw[o + x * 2 + 1] = (byte)v;
                }
            }
            // 32-bit prediction (byte planes) is left as read.
        }
    }

    byte[] To8Bit(byte[] raw, int rowBytes)
    {
        if (depth == 8)
            return raw;
        var result = new byte[(long)Width * Height];
        for (int y = 0; y < Height; y++)
        {
            for (int x = 0; x < Width; x++)
            {
                long o = (long)y * rowBytes;
                result[(long)y * Width + x] = depth switch
                {
                    1 => (byte)(((raw[o + x / 8] >> (7 - x % 8)) & 1) == 0 ? 255 : 0),
                    16 => raw[o + x * 2],
                    32 => (byte)Math.Clamp(BinaryPrimitives.ReadSingleBigEndian(raw.AsSpan((int)(o + x * 4))) * 255f, 0, 255),
                    _ => raw[o + x],
                };
            }
        }
        return result;
    }
}

public class LayerImage
{
    readonly LayerRecord record;
    readonly PsdHeader header;

    public IReadOnlyList<ChannelImageData> ChannelImages { get; }

    internal LayerImage(LayerRecord record, IReadOnlyList<ChannelImageData> channels, PsdHeader header)
    {
        this.record = record;
        this.header = header;
        ChannelImages = channels;
    }

    /// <summary>The layer's pixels within its bounds as BGRA, 4 bytes a pixel, not premultiplied.</summary>
    public byte[] Read()
    {
        int width = Math.Max(0, record.Right - record.Left);
        int height = Math.Max(0, record.Bottom - record.Top);
        var result = new byte[checked(width * height * 4)];
        byte[]? Channel(ChannelId id)
        {
            var c = ChannelImages.FirstOrDefault(x => x.ChannelId == id);
            return c is null || c.Width != width || c.Height != height ? null : c.Read();
        }
        var alpha = Channel(ChannelId.TransparencyMask);
        byte[]? r, g, b;
        if (header.ColorMode is ColorMode.Grayscale or ColorMode.Duotone or ColorMode.Bitmap)
        {
            r = g = b = Channel(ChannelId.Red);
        }
        else if (header.ColorMode == ColorMode.CMYK)
        {
            var c = Channel((ChannelId)0); var m = Channel((ChannelId)1); var y = Channel((ChannelId)2); var k = Channel((ChannelId)3);
            r = new byte[width * height]; g = new byte[width * height]; b = new byte[width * height];
            for (int i = 0; i < r.Length; i++)
            {
                // Photoshop stores CMYK inverted: 255 is no ink.
                int kk = k?[i] ?? 255;
                r[i] = (byte)((c?[i] ?? 255) * kk / 255);
                g[i] = (byte)((m?[i] ?? 255) * kk / 255);
                b[i] = (byte)((y?[i] ?? 255) * kk / 255);
            }
        }
        else
        {
            r = Channel(ChannelId.Red);
            g = Channel(ChannelId.Green);
            b = Channel(ChannelId.Blue);
        }
        for (int i = 0, p = 0; i < width * height; i++, p += 4)
        {
            result[p] = b?[i] ?? 0;
            result[p + 1] = g?[i] ?? 0;
            result[p + 2] = r?[i] ?? 0;
            result[p + 3] = alpha?[i] ?? 255;
        }
        return result;
    }
}

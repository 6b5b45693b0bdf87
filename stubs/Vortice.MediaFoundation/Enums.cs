// Stand-in for Vortice.MediaFoundation (not served by NuGet here): the enums, constants and small
// structs the project uses, with Media Foundation's values. Some enums carry two names for one value
// because the project's code was written against more than one Vortice release.
using SharpGen.Runtime;

namespace Vortice.MediaFoundation;

public enum VideoPrimaries
{
    Unknown = 0, Reserved = 1,
    BT709 = 2, Bt709 = 2,
    BT470_2_SysM = 3, BT470_2_SysBG = 4, SMPTE170M = 5, SMPTE240M = 6, EBU3213 = 7, SMPTE_C = 8,
    BT2020 = 9, Bt2020 = 9,
    XYZ = 10, DCI_P3 = 11, ACES = 12, Display_P3 = 13,
}

public enum VideoTransferFunction
{
    Unknown = 0, Func10 = 1, Func18 = 2, Func20 = 3, Func22 = 4,
    Func709 = 5, Function709 = 5,
    Func240M = 6,
    FuncSRGB = 7, FunctionSRGB = 7, Srgb = 7,
    Func28 = 8, FuncLog_100 = 9, FuncLog_316 = 10, Func709_sym = 11, Func2020_const = 12, Func2020 = 13, Func26 = 14,
    Func2084 = 15, Function2084 = 15, Bt2100_PQ = 15,
    FuncHLG = 16, Bt2100_HLG = 16, UnknownCLG = 16,
    Func10_rel = 17,
}

public enum NominalRange
{
    Unknown = 0,
    Normal = 1, Range0_255 = 1, Normal_0_255 = 1,
    Wide = 2, Range16_235 = 2, Wide_16_235 = 2,
    Range48_208 = 3, Range64_127 = 4,
}

public enum VideoTransferMatrix
{
    Unknown = 0, BT709 = 1, BT601 = 2, SMPTE240M = 3, BT2020_10 = 4, BT2020_12 = 5,
}

[Flags]
public enum VideoChromaSubsampling
{
    Unknown = 0, ProgressiveChroma = 0x8, Horizontally_Cosited = 0x4, Vertically_Cosited = 0x2, Vertically_AlignedChromaPlanes = 0x1,
    MPEG2 = 0x5, MPEG1 = 0x1, DV_PAL = 0x6, Cosited = 0x7,
}

public enum VideoInterlaceMode
{
    Unknown = 0, Progressive = 2, FieldInterleavedUpperFirst = 3, FieldInterleavedLowerFirst = 4,
    FieldSingleUpper = 5, FieldSingleLower = 6, MixedInterlaceOrProgressive = 7,
}

public enum TMessageType
{
    CommandFlush = 0, MessageCommandFlush = 0,
    CommandDrain = 1, MessageCommandDrain = 1,
    SetD3DManager = 2, MessageSetD3DManager = 2,
    DropSamples = 3, MessageDropSamples = 3,
    CommandTick = 4, MessageCommandTick = 4,
    NotifyBeginStreaming = 0x10000000, MessageNotifyBeginStreaming = 0x10000000,
    NotifyEndStreaming = 0x10000001, MessageNotifyEndStreaming = 0x10000001,
    NotifyEndOfStream = 0x10000002, MessageNotifyEndOfStream = 0x10000002,
    NotifyStartOfStream = 0x10000003, MessageNotifyStartOfStream = 0x10000003,
    NotifyReleaseResources = 0x10000004, NotifyReacquireResources = 0x10000005,
    NotifyEvent = 0x10000006, CommandSetOutputStreamState = 0x10000007, CommandFlushOutputStream = 0x10000008,
    CommandMarker = 0x20000000,
}

[Flags]
public enum ProcessOutputFlags { None = 0, DiscardWhenNoBuffer = 1, RegenerateLastOutput = 2 }

[Flags]
public enum ProcessOutputStatus { None = 0, NewStreams = 0x100 }

[Flags]
public enum OutputStreamInfoFlags
{
    None = 0, WholeSamples = 0x1, SingleSamplePerBuffer = 0x2, FixedSampleSize = 0x4, Discardable = 0x8,
    Optional = 0x10, ProvidesSamples = 0x100, CanProvideSamples = 0x200, LazyRead = 0x400, Removable = 0x800,
}

[Flags]
public enum EnumFlag
{
    None = 0, Syncmft = 0x1, Asyncmft = 0x2, Hardware = 0x4, Fieldofuse = 0x8, Localmft = 0x10,
    TranscodeOnly = 0x20, Sortandfilter = 0x40, SortandfilterApprovedOnly = 0xC0, SortandfilterWebPlugins = 0x140, All = 0x3F,
}

[Flags]
public enum SourceReaderFlag
{
    None = 0, Error = 0x1, EndOfStream = 0x2, NewStream = 0x4, NativeMediaTypeChanged = 0x10,
    CurrentMediaTypeChanged = 0x20, StreamTick = 0x100, AllEffectsRemoved = 0x200,
}

[Flags]
public enum SourceResolverFlags
{
    None = 0, MediaSource = 0x1, ByteStream = 0x2, ContentDoesNotHaveToMatchExtensionOrMimeType = 0x10,
    KeepByteStreamAliveOnShutdown = 0x20, DisableLocalPlugins = 0x40, PluginControlPolicyApprovedOnly = 0x80,
    PluginControlPolicyWebOnly = 0x100, PluginControlPolicyWebOnlyEdgemode = 0x200, EnableStorePlugins = 0x400,
    Read = 0x10000, Write = 0x20000,
}

/// <summary>Stream index constants of the source reader (MF_SOURCE_READER_*).</summary>
public static class SourceReader
{
    public const int FirstVideoStream = unchecked((int)0xFFFFFFFC);
    public const int AllStreams = unchecked((int)0xFFFFFFFE);
    public const int MediasourceStream = unchecked((int)0xFFFFFFFF);
}

public static class ResultCode
{
    public static readonly Result TransformNeedMoreInput = new(unchecked((int)0xC00D6D72));
    public static readonly Result TransformStreamChange = new(unchecked((int)0xC00D6D61));
}

/// <summary>The spelling of ComContext's in-process member that older SharpGen releases used (and 010 calls).</summary>
public static class ComContextExtensions
{
    extension(ComContext)
    {
        public static ComContext InProcServer => ComContext.InprocServer;
    }
}

public struct MtCustomVideoPrimaries
{
    public float fRx, fRy, fGx, fGy, fBx, fBy, fWx, fWy;
    public float Rx { get => fRx; set => fRx = value; }
    public float Ry { get => fRy; set => fRy = value; }
    public float Gx { get => fGx; set => fGx = value; }
    public float Gy { get => fGy; set => fGy = value; }
    public float Bx { get => fBx; set => fBx = value; }
    public float By { get => fBy; set => fBy = value; }
    public float Wx { get => fWx; set => fWx = value; }
    public float Wy { get => fWy; set => fWy = value; }
}

public struct TRegisterTypeInfo
{
    public Guid GuidMajorType;
    public Guid GuidSubtype;
}

public struct OutputStreamInfo
{
    public int Flags;
    public int Size;
    public int Alignment;
}

public struct TOutputDataBuffer
{
    public int StreamID;
    public IMFSample Sample;
    public int Status;
    public IMFCollection Events;
}

// Stand-in for Vortice.MediaFoundation (not served by NuGet here): the COM wrappers and MediaFactory
// calls the project makes. Media Foundation is part of Windows: every call that would reach it throws
// PlatformNotSupportedException, so no media is ever produced here.
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using SharpGen.Runtime.Win32;

namespace Vortice.MediaFoundation;

/// <summary>
/// Declares the Media Foundation wrappers and MediaFactory entry points that the project compiles
/// against. Apart from the constructors and the AttributeKey struct, every member here throws the
/// exception built by NotSupported, whereas the real Vortice wrappers call into native Media
/// Foundation. No COM object is ever created here, so code past the first MediaFactory call never
/// runs.
/// </summary>
internal static class MF
{
    public static PlatformNotSupportedException NotSupported() => new("Media Foundation is available on Windows only.");
}

/// <summary>A typed attribute key: a GUID whose value has the type T.</summary>
public readonly struct AttributeKey<T>
{
    public AttributeKey(Guid guid) => Guid = guid;
    public AttributeKey(string guid) => Guid = new Guid(guid);
    public Guid Guid { get; }
    public Type Type => typeof(T);
    public static implicit operator Guid(AttributeKey<T> key) => key.Guid;
    public override string ToString() => Guid.ToString();
}

public static class MediaFactory
{
    public static void MFStartup(bool useLightVersion = false) => throw MF.NotSupported();
    public static IMFAttributes MFCreateAttributes(int initialSize) => throw MF.NotSupported();
    public static IMFMediaType MFCreateMediaType() => throw MF.NotSupported();
    public static IMFMediaType MFCreateVideoMediaTypeFromSubtype(Guid subtype) => throw MF.NotSupported();
    public static IMFSample MFCreateSample() => throw MF.NotSupported();
    public static IMFMediaBuffer MFCreateMemoryBuffer(int maxLength) => throw MF.NotSupported();
    public static IMFMediaBuffer MFCreateDXGISurfaceBuffer(Guid riid, IUnknown surface, int subresourceIndex, bool bottomUpWhenLinear) => throw MF.NotSupported();
    public static IMFDXGIDeviceManager MFCreateDXGIDeviceManager() => throw MF.NotSupported();
    public static IMFSourceResolver MFCreateSourceResolver() => throw MF.NotSupported();
    public static IMFSourceReader MFCreateSourceReaderFromMediaSource(IMFMediaSource mediaSource, IMFAttributes? attributes) => throw MF.NotSupported();
    public static IMFSourceReader MFCreateSourceReaderFromURL(string url, IMFAttributes? attributes) => throw MF.NotSupported();
    public static IMFMediaSink MFCreateAudioRenderer(IMFAttributes? audioAttributes) => throw MF.NotSupported();
    public static IMFSinkWriter MFCreateSinkWriterFromMediaSink(IMFMediaSink mediaSink, IMFAttributes? attributes = null) => throw MF.NotSupported();
    public static IMFSinkWriter MFCreateSinkWriterFromURL(string? outputURL, IMFByteStream? byteStream, IMFAttributes? attributes) => throw MF.NotSupported();
    /// <summary>
    /// The real call hands back a Result, but this stub throws before any Result exists, so a
    /// caller that checks the Result for a failure code gets an exception instead.
    /// </summary>
    public static Result MFGetService(IUnknown @object, Guid guidService, Guid riid, out nint service) => throw MF.NotSupported();
    public static void MFTEnumEx(Guid guidCategory, int flags, TRegisterTypeInfo? inputType, TRegisterTypeInfo? outputType, out nint activate, out int numMFTActivate) => throw MF.NotSupported();
}

[Guid("2cd2d921-c447-44a7-a13c-4adabfc247e3")]
public class IMFAttributes : ComObject
{
    public IMFAttributes(nint nativePtr) : base(nativePtr) { }

    public int Count => throw MF.NotSupported();
    public T Get<T>(AttributeKey<T> key) => throw MF.NotSupported();
    public T Get<T>(Guid guidKey) => throw MF.NotSupported();
    public void Set<T>(AttributeKey<T> key, T value) => throw MF.NotSupported();
    public void Set<T>(Guid guidKey, T value) => throw MF.NotSupported();
    public void CopyAllItems(IMFAttributes dest) => throw MF.NotSupported();
    public void LockStore() => throw MF.NotSupported();
    public void UnlockStore() => throw MF.NotSupported();

    /// <summary>The value at index (boxed: int, long, double, Guid, string, byte[] or a COM object) and its key.</summary>
    public object GetByIndex(int index, out Guid guidKey) => throw MF.NotSupported();
}

[Guid("44ae0fa8-ea31-4109-8d2e-4cae4997c555")]
public class IMFMediaType : IMFAttributes
{
    public IMFMediaType(nint nativePtr) : base(nativePtr) { }
    public bool IsCompressedFormat => throw MF.NotSupported();
}

[Guid("7fee9e9a-4a89-47a6-899c-b6a53a70fb67")]
public class IMFActivate : IMFAttributes
{
    public IMFActivate(nint nativePtr) : base(nativePtr) { }
    public ComObject ActivateObject(Guid riid) => throw MF.NotSupported();
}

[Guid("5bc8a76b-869a-46a3-9b03-fa218a66aebe")]
public class IMFCollection : ComObject
{
    public IMFCollection(nint nativePtr) : base(nativePtr) { }
}

[Guid("c40a00f2-b93a-4d80-ae8c-5a1c634f58e4")]
public class IMFSample : IMFAttributes
{
    public IMFSample(nint nativePtr) : base(nativePtr) { }
    public long SampleTime { get => throw MF.NotSupported(); set => throw MF.NotSupported(); }
    public long SampleDuration { get => throw MF.NotSupported(); set => throw MF.NotSupported(); }
    public IMFMediaBuffer GetBufferByIndex(int index) => throw MF.NotSupported();
    public IMFMediaBuffer ConvertToContiguousBuffer() => throw MF.NotSupported();
    public void AddBuffer(IMFMediaBuffer buffer) => throw MF.NotSupported();
}

[Guid("045fa593-8799-42b8-bc8d-8968c6453507")]
public class IMFMediaBuffer : ComObject
{
    public IMFMediaBuffer(nint nativePtr) : base(nativePtr) { }
    public int CurrentLength { get => throw MF.NotSupported(); set => throw MF.NotSupported(); }
    public int MaxLength => throw MF.NotSupported();
    public void Lock(out nint buffer, out int maxLength, out int currentLength) => throw MF.NotSupported();
    public void Unlock() => throw MF.NotSupported();
}

[Guid("e7174cfa-1c9e-48b1-8866-626226bfc258")]
public class IMFDXGIBuffer : ComObject
{
    public IMFDXGIBuffer(nint nativePtr) : base(nativePtr) { }
    public nint GetResource(Guid riid) => throw MF.NotSupported();
}

[Guid("eb533d5d-2db6-40f8-97a9-494692014f07")]
public class IMFDXGIDeviceManager : ComObject
{
    public IMFDXGIDeviceManager(nint nativePtr) : base(nativePtr) { }
    public void ResetDevice(IUnknown device) => throw MF.NotSupported();
}

[Guid("bf94c121-5b05-4e6f-8000-ba598961414d")]
public class IMFTransform : ComObject
{
    public IMFTransform(nint nativePtr) : base(nativePtr) { }
    public IMFAttributes Attributes => throw MF.NotSupported();
    public OutputStreamInfo GetOutputStreamInfo(int outputStreamID) => throw MF.NotSupported();
    public IMFMediaType GetOutputAvailableType(int outputStreamID, int typeIndex) => throw MF.NotSupported();
    public IMFMediaType GetOutputCurrentType(int outputStreamID) => throw MF.NotSupported();
    public void SetInputType(int inputStreamID, IMFMediaType? type, int flags = 0) => throw MF.NotSupported();
    public void SetOutputType(int outputStreamID, IMFMediaType? type, int flags = 0) => throw MF.NotSupported();
    public void ProcessMessage(TMessageType message, nuint param = 0) => throw MF.NotSupported();
    public void ProcessInput(int streamID, IMFSample sample, int inputStreamFlags) => throw MF.NotSupported();
    /// <summary>
    /// This stub throws here too, so no Result or status reaches a caller that loops on
    /// ProcessOutput until it reports that more input is needed.
    /// </summary>
    public Result ProcessOutput(ProcessOutputFlags flags, int outputBufferCount, ref TOutputDataBuffer outputSamples, out ProcessOutputStatus status) => throw MF.NotSupported();
}

[Guid("279a808d-aec7-40c8-9c6b-a6b492c78a66")]
public class IMFMediaSource : ComObject
{
    public IMFMediaSource(nint nativePtr) : base(nativePtr) { }
    public IMFPresentationDescriptor CreatePresentationDescriptor() => throw MF.NotSupported();
}

[Guid("03cb2711-24d7-4db6-a17f-f3a7a479a536")]
public class IMFPresentationDescriptor : IMFAttributes
{
    public IMFPresentationDescriptor(nint nativePtr) : base(nativePtr) { }
    public int StreamDescriptorCount => throw MF.NotSupported();
    public void GetStreamDescriptorByIndex(int index, out RawBool selected, out IMFStreamDescriptor descriptor) => throw MF.NotSupported();
}

[Guid("56c03d9c-9dbb-45f5-ab4b-d80f47c05938")]
public class IMFStreamDescriptor : IMFAttributes
{
    public IMFStreamDescriptor(nint nativePtr) : base(nativePtr) { }
    public IMFMediaTypeHandler MediaTypeHandler => throw MF.NotSupported();
}

[Guid("26afea53-d9ed-42b5-ab80-e64f9ee34779")]
public class IMFSeekInfo : ComObject
{
    public IMFSeekInfo(nint nativePtr) : base(nativePtr) { }
    public void GetNearestKeyFrames(Guid timeFormat, Variant startPosition, out Variant previousKeyFrame, out Variant nextKeyFrame) => throw MF.NotSupported();
}

[Guid("ad4c1b00-4bf7-422f-9175-756693d9130d")]
public class IMFByteStream : ComObject
{
    public IMFByteStream(nint nativePtr) : base(nativePtr) { }
}

[Guid("fbe5a32d-a497-4b61-bb85-97b1a848a6e3")]
public class IMFSourceResolver : ComObject
{
    public IMFSourceResolver(nint nativePtr) : base(nativePtr) { }
    public IMFMediaSource CreateObjectFromURL(string url, SourceResolverFlags flags, IPropertyStore? props = null) => throw MF.NotSupported();
}

[Guid("70ae66f2-c809-4e4f-8915-bdcb406b7993")]
public class IMFSourceReader : ComObject
{
    public IMFSourceReader(nint nativePtr) : base(nativePtr) { }
    public void SetStreamSelection(int streamIndex, bool selected) => throw MF.NotSupported();
    public IMFMediaType GetNativeMediaType(int streamIndex, int mediaTypeIndex) => throw MF.NotSupported();
    public IMFMediaType GetCurrentMediaType(int streamIndex) => throw MF.NotSupported();
    public void SetCurrentMediaType(int streamIndex, IMFMediaType mediaType) => throw MF.NotSupported();
    public void SetCurrentPosition(Guid guidTimeFormat, Variant position) => throw MF.NotSupported();
    public void ReadSample(int streamIndex, int controlFlags, out int actualStreamIndex, out SourceReaderFlag streamFlags, out long timestamp, out IMFSample sample) => throw MF.NotSupported();
    public Variant GetPresentationAttribute(int streamIndex, Guid guidAttribute) => throw MF.NotSupported();
}

[Guid("6ef2a660-47c0-4666-b13d-cbb717f2fa2c")]
public class IMFMediaSink : ComObject
{
    public IMFMediaSink(nint nativePtr) : base(nativePtr) { }
    public IMFStreamSink GetStreamSinkByIndex(int index) => throw MF.NotSupported();
    public IMFPresentationClock PresentationClock { get => throw MF.NotSupported(); set => throw MF.NotSupported(); }
    public void Shutdown() => throw MF.NotSupported();
}

[Guid("0a97b3cf-8e7c-4a3d-8f8c-0c843dc247fb")]
public class IMFStreamSink : ComObject
{
    public IMFStreamSink(nint nativePtr) : base(nativePtr) { }
    public IMFMediaTypeHandler MediaTypeHandler => throw MF.NotSupported();
}

[Guid("e93dcf6c-4b07-4e1e-8123-aa16ed6eadf5")]
public class IMFMediaTypeHandler : ComObject
{
    public IMFMediaTypeHandler(nint nativePtr) : base(nativePtr) { }
    public int MediaTypeCount => throw MF.NotSupported();
    public IMFMediaType GetMediaTypeByIndex(int index) => throw MF.NotSupported();
    public IMFMediaType CurrentMediaType { get => throw MF.NotSupported(); set => throw MF.NotSupported(); }
}

[Guid("3137f1cd-fe5e-4805-a5d8-fb477448cb3d")]
public class IMFSinkWriter : ComObject
{
    public IMFSinkWriter(nint nativePtr) : base(nativePtr) { }
    public int AddStream(IMFMediaType targetMediaType) => throw MF.NotSupported();
    public void SetInputMediaType(int streamIndex, IMFMediaType inputMediaType, IMFAttributes? encodingParameters = null) => throw MF.NotSupported();
    public void BeginWriting() => throw MF.NotSupported();
    public void WriteSample(int streamIndex, IMFSample sample) => throw MF.NotSupported();
    public void Flush(int streamIndex) => throw MF.NotSupported();
    public void Finalize_() => throw MF.NotSupported();
}

[Guid("868ce85c-8ea9-4f55-ab82-b009a910a805")]
public class IMFPresentationClock : ComObject
{
    public IMFPresentationClock(nint nativePtr) : base(nativePtr) { }
    public long Time => throw MF.NotSupported();
    public void Start(long clockStartOffset) => throw MF.NotSupported();
    public void Stop() => throw MF.NotSupported();
}

[Guid("88ddcd21-03c3-4275-91ed-55ee3929328f")]
public class IMFRateControl : ComObject
{
    public IMFRateControl(nint nativePtr) : base(nativePtr) { }
    public void SetRate(bool thin, float rate) => throw MF.NotSupported();
    public void GetRate(ref RawBool thin, out float rate) => throw MF.NotSupported();
}

[Guid("089edf13-cf71-4338-8d13-9e569dbdc319")]
public class IMFSimpleAudioVolume : ComObject
{
    public IMFSimpleAudioVolume(nint nativePtr) : base(nativePtr) { }
    public float MasterVolume { get => throw MF.NotSupported(); set => throw MF.NotSupported(); }
}

// Stand-in for Vortice.XAudio2 (not served by NuGet here): the members the project calls; the sound device works on Windows only.
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using Vortice.Multimedia;

namespace Vortice.XAudio2;

/// <summary>
/// Declares the XAudio2 engine and voice wrappers that the project calls. Creating the engine or a
/// voice throws PlatformNotSupportedException, and so do the voice methods. AudioBuffer still
/// allocates and frees real unmanaged memory without a device.
/// </summary>
public enum ProcessorSpecifier : uint
{
    Processor1 = 1,
    Processor2 = 2,
    AnyProcessor = 0xFFFFFFFF,
    DefaultProcessor = 0,
    UseDefaultProcessor = 0,
}

[Flags]
public enum VoiceFlags : uint
{
    None = 0,
    NoPitch = 0x2,
    NoSampleRateConversition = 0x4,
    UseFilter = 0x8,
}

[Flags]
public enum BufferFlags : uint
{
    None = 0,
    EndOfStream = 0x40,
}

public struct VoiceState
{
    public nint Context;
    public int BuffersQueued;
    public ulong SamplesPlayed;
}

public struct EffectDescriptor
{
}

public static class XAudio2
{
    /// <summary>XAudio2 is a Windows component; there is no sound device to open here.</summary>
    public static IXAudio2 XAudio2Create(ProcessorSpecifier processor = ProcessorSpecifier.DefaultProcessor, bool registerCallback = true)
        => throw new PlatformNotSupportedException("XAudio2 is available on Windows only.");
}

[Guid("2b02e3cf-2e0b-4ec3-be45-1b2a3fe7210d")]
public class IXAudio2 : ComObject
{
    public IXAudio2(nint nativePtr) : base(nativePtr) { }

    public IXAudio2MasteringVoice CreateMasteringVoice(int inputChannels = 0, int inputSampleRate = 0, AudioStreamCategory category = AudioStreamCategory.GameEffects, string? deviceId = null, EffectDescriptor[]? effectDescriptors = null)
        => throw new PlatformNotSupportedException("XAudio2 is available on Windows only.");

    public IXAudio2SourceVoice CreateSourceVoice(WaveFormat sourceFormat, VoiceFlags flags = VoiceFlags.None, float maxFrequencyRatio = 1.0f, bool registerCallback = false, EffectDescriptor[]? effectDescriptors = null)
        => throw new PlatformNotSupportedException("XAudio2 is available on Windows only.");
}

public class IXAudio2Voice : CppObject
{
    public IXAudio2Voice(nint nativePtr) : base(nativePtr) { }

    public void SetVolume(float volume, int operationSet = 0) => throw new PlatformNotSupportedException();
    /// <summary>
    /// This does nothing and does not throw, while the real method destroys the native voice, so
    /// cleanup paths still run here.
    /// </summary>
    public void DestroyVoice() { }
}

public class IXAudio2MasteringVoice : IXAudio2Voice
{
    public IXAudio2MasteringVoice(nint nativePtr) : base(nativePtr) { }
}

public class IXAudio2SourceVoice : IXAudio2Voice
{
    public IXAudio2SourceVoice(nint nativePtr) : base(nativePtr) { }

    public VoiceState State => throw new PlatformNotSupportedException();
    public void Start(int operationSet = 0) => throw new PlatformNotSupportedException();
    public void Stop(int operationSet = 0) => throw new PlatformNotSupportedException();
    public void FlushSourceBuffers() => throw new PlatformNotSupportedException();
    public void SetFrequencyRatio(float ratio, int operationSet = 0) => throw new PlatformNotSupportedException();
    public void SubmitSourceBuffer(AudioBuffer buffer, nint bufferWMA = 0) => throw new PlatformNotSupportedException();
}

/// <summary>A block of native memory handed to a source voice; allocating it needs no device.</summary>
public sealed class AudioBuffer : IDisposable
{
    public AudioBuffer(int sizeInBytes, BufferFlags flags = BufferFlags.EndOfStream)
    {
        AudioDataPointer = Marshal.AllocHGlobal(sizeInBytes);
        AudioBytes = sizeInBytes;
        Flags = flags;
    }

    public BufferFlags Flags { get; set; }
    public int AudioBytes { get; set; }
    public nint AudioDataPointer { get; private set; }

    public void Dispose()
    {
        if (AudioDataPointer != 0)
        {
            Marshal.FreeHGlobal(AudioDataPointer);
            AudioDataPointer = 0;
        }
    }
}

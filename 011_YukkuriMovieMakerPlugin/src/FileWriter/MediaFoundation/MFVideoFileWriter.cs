using System;
using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileWriter;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

/// <summary>
/// Encodes the exported frames to H.264 and the sound to AAC through a Media Foundation sink
/// writer into one MP4 file. Frames come in as BGRA (RGB32), sound as interleaved float stereo,
/// which is written as 16-bit PCM, the input the AAC encoder takes.
/// </summary>
internal sealed class MFVideoFileWriter : IVideoFileWriter2
{
    // MF_MT_AVG_BITRATE, MF_MT_MPEG2_PROFILE, MF_MT_MPEG2_LEVEL, MF_MT_AAC_AUDIO_PROFILE_LEVEL_INDICATION
    static readonly Guid AvgBitrate = new("20332624-fb0d-4d9e-bd0d-cbf6786c102e");
    static readonly Guid Mpeg2Profile = new("ad76a80b-2d5c-4e0b-b375-64e520137036");
    static readonly Guid Mpeg2Level = new("96f66574-11c5-4015-8666-bff516436da7");
    static readonly Guid AacProfileLevel = new("7632f0e6-9538-4d61-acda-ea29c8c14456");
    // MFAudioFormat_AAC (WAVE_FORMAT_MPEG_HEAAC)
    static readonly Guid AudioFormatAac = new("00001610-0000-0010-8000-00aa00389b71");

    const int Channels = 2;

    readonly IMFSinkWriter writer;
    readonly int videoStream;
    readonly int audioStream;
    readonly int width;
    readonly int height;
    readonly int fps;
    readonly int hz;
    long frameCount;
    long audioSampleCount;
    byte[] videoBuffer = [];

    public VideoFileWriterSupportedStreams SupportedStreams => VideoFileWriterSupportedStreams.Both;

    public MFVideoFileWriter(string file, MFVideoFileWriterSettings settings)
    {
        width = settings.Width;
        height = settings.Height;
        fps = settings.FPS;
        hz = settings.Hz;

        MediaFactory.MFStartup();
        using var attributes = MediaFactory.MFCreateAttributes(1);
        attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms, settings.IsHardwareAcceleration ? 1 : 0);
        writer = MediaFactory.MFCreateSinkWriterFromURL(file, null, attributes);

        using (var output = MediaFactory.MFCreateMediaType())
        {
            output.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
            output.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.H264);
            output.Set(AvgBitrate, settings.VideoBitRate * 1000);
            output.Set(MediaTypeAttributeKeys.InterlaceMode, 2); // progressive
            output.Set(MediaTypeAttributeKeys.FrameSize, Pack(width, height));
            output.Set(MediaTypeAttributeKeys.FrameRate, Pack(fps, 1));
            output.Set(MediaTypeAttributeKeys.PixelAspectRatio, Pack(1, 1));
            if (settings.H264Profile is not H264Profile.Auto)
                output.Set(Mpeg2Profile, (int)settings.H264Profile);
            if (settings.H264Level is not H264Level.Auto)
                output.Set(Mpeg2Level, (int)settings.H264Level);
            videoStream = writer.AddStream(output);
        }
        using (var input = MediaFactory.MFCreateMediaType())
        {
            input.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
            input.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.Rgb32);
            input.Set(MediaTypeAttributeKeys.InterlaceMode, 2);
            input.Set(MediaTypeAttributeKeys.FrameSize, Pack(width, height));
            input.Set(MediaTypeAttributeKeys.FrameRate, Pack(fps, 1));
            input.Set(MediaTypeAttributeKeys.PixelAspectRatio, Pack(1, 1));
            input.Set(MediaTypeAttributeKeys.DefaultStride, width * 4);
            writer.SetInputMediaType(videoStream, input);
        }

        using (var output = MediaFactory.MFCreateMediaType())
        {
            output.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
            output.Set(MediaTypeAttributeKeys.Subtype, AudioFormatAac);
            output.Set(MediaTypeAttributeKeys.AudioBitsPerSample, 16);
            output.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, hz);
            output.Set(MediaTypeAttributeKeys.AudioNumChannels, Channels);
            output.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, (int)settings.AudioBitRate * 1000 / 8);
            output.Set(AacProfileLevel, (int)settings.AACProfile);
            audioStream = writer.AddStream(output);
        }
        using (var input = MediaFactory.MFCreateMediaType())
        {
            input.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
            input.Set(MediaTypeAttributeKeys.Subtype, AudioFormatGuids.Pcm);
            input.Set(MediaTypeAttributeKeys.AudioBitsPerSample, 16);
            input.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, hz);
            input.Set(MediaTypeAttributeKeys.AudioNumChannels, Channels);
            input.Set(MediaTypeAttributeKeys.AudioBlockAlignment, Channels * 2);
            input.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, hz * Channels * 2);
            writer.SetInputMediaType(audioStream, input);
        }

        writer.BeginWriting();
    }

    static ulong Pack(int high, int low) => ((ulong)(uint)high << 32) | (uint)low;

    public void WriteVideo(ID2D1Bitmap1 frame)
    {
        frame.ToBytes(ref videoBuffer);
        var time = frameCount * TimeSpan.TicksPerSecond / fps;
        frameCount++;
        var next = frameCount * TimeSpan.TicksPerSecond / fps;
        Write(videoStream, videoBuffer, time, next - time);
    }

    public void WriteAudio(float[] samples)
    {
        var pcm = new byte[samples.Length * 2];
        for (var i = 0; i < samples.Length; i++)
        {
            var v = (short)Math.Clamp(samples[i] * 32767f, short.MinValue, short.MaxValue);
            pcm[i * 2] = (byte)v;
            pcm[i * 2 + 1] = (byte)(v >> 8);
        }
        var time = audioSampleCount * TimeSpan.TicksPerSecond / hz;
        audioSampleCount += samples.Length / Channels;
        var next = audioSampleCount * TimeSpan.TicksPerSecond / hz;
        Write(audioStream, pcm, time, next - time);
    }

    void Write(int stream, byte[] data, long time, long duration)
    {
        if (data.Length == 0)
            return;
        using var buffer = MediaFactory.MFCreateMemoryBuffer(data.Length);
        buffer.Lock(out var ptr, out _, out _);
        try
        {
            Marshal.Copy(data, 0, ptr, data.Length);
        }
        finally
        {
            buffer.Unlock();
        }
        buffer.CurrentLength = data.Length;
        using var sample = MediaFactory.MFCreateSample();
        sample.AddBuffer(buffer);
        sample.SampleTime = time;
        sample.SampleDuration = duration;
        writer.WriteSample(stream, sample);
    }

    bool disposed;
    public void Dispose()
    {
        if (disposed) return;
        disposed = true;
        try
        {
            writer.Finalize_();
        }
        finally
        {
            writer.Dispose();
        }
    }
}

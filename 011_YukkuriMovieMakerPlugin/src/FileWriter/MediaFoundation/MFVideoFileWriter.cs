/*
 * Writes the exported video and sound into one MP4 through a Media Foundation sink writer. The
 * constructor starts Media Foundation, declares the H.264 stream and, unless the FFmpeg path is
 * chosen, the AAC stream, then calls BeginWriting, so the writer is ready before any frame
 * arrives. WriteVideo and WriteAudio turn their input into bytes and derive timestamps from
 * running counters, then hand the bytes to Write, which wraps them in a Media Foundation sample.
 * Dispose must come last: it finalizes the file, releases the GPU objects and, on the FFmpeg path,
 * joins the separate sound afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using Vortice.Direct3D11;
using Vortice.DXGI;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileWriter;

namespace YukkuriMovieMaker.Plugin.FileWriter.MediaFoundation;

/// <summary>
/// Encodes the exported frames to H.264 and the sound to AAC through a Media Foundation sink
/// writer into one MP4 file. Frames come in as BGRA (RGB32), sound as interleaved float stereo,
/// which is written as 16-bit PCM, the input the AAC encoder takes. With the FFmpeg AAC encoder
/// the sink writer writes the video alone and FFmpeg encodes the sound and joins both at the end.
/// With hardware acceleration the frames are turned into BT.709 NV12 on the GPU first.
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
    // CODECAPI_AVEncCommonRateControlMode, _AVEncCommonQuality, _AVEncCommonQualityVsSpeed,
    // _AVEncNumWorkerThreads, _AVEncVideoMinQP, _AVEncVideoMaxQP, _AVEncMPVGOPSize,
    // _AVEncMPVDefaultBPictureCount, _AVEncH264CABACEnable: the encoder's parameters
    static readonly Guid RateControlMode = new("1c0608e9-370c-4710-8a58-cb6181c42423");
    static readonly Guid CommonQuality = new("fcbf57a3-7ea5-4b0c-9644-69b40c39c391");
    static readonly Guid QualityVsSpeed = new("98332df8-03cd-476b-89fa-3f9e442dec9f");
    static readonly Guid NumWorkerThreads = new("b0c8bf60-16f7-4951-a30b-1db1609293d6");
    static readonly Guid MinQP = new("0ee22c6a-a37c-4568-b5f1-9d4c2b3ab886");
    static readonly Guid MaxQP = new("3daf6f66-a6a7-45e0-a8e5-f2743f46a3a2");
    static readonly Guid GopSize = new("95f31b26-95a4-41aa-9303-246a7fc6eef1");
    static readonly Guid BPictureCount = new("8d390aac-dc5c-4200-b57f-814d04babab2");
    static readonly Guid CabacEnable = new("ee6cad62-d305-4248-a50e-e1b255f7caf8");
    /// <summary>The MF AAC encoder crackles on peaks at full scale; the fix keeps them below it.</summary>
    const float AudioCrapFixPeak = 0.98f;

    /// <summary>
    /// Sound is interleaved stereo, so one sample frame is two floats; this count sets the block
    /// alignment, the frame counting in WriteAudio and FFmpeg's -ac.
    /// </summary>
    const int Channels = 2;

    /// <summary>
    /// Owned by this instance and released in Dispose after Finalize_.
    /// </summary>
    readonly IMFSinkWriter writer;
    readonly int videoStream;
    /// <summary>
    /// Stays -1 on the FFmpeg path, where WriteAudio returns before Write is reached.
    /// </summary>
    readonly int audioStream;
    readonly int width;
    readonly int height;
    readonly int fps;
    readonly int hz;
    readonly string file;
    readonly bool isNv12;
    readonly bool isAudioCrapFixEnabled;
    // With the FFmpeg AAC encoder: the video-only file, the raw sound and FFmpeg's AAC bit rate.
    readonly string? videoTempFile;
    readonly string? audioTempFile;
    readonly FileStream? audioTemp;
    readonly int audioBitRate;
    /// <summary>
    /// The NV12 objects stay null until the first frame reaches ToNv12 and are only created when
    /// isNv12 is set.
    /// </summary>
    Bt709Nv12VideoProcessor? nv12Processor;
    ID3D11Device? device;
    ID3D11DeviceContext? context;
    ID3D11VideoDevice1? videoDevice;
    ID3D11VideoContext1? videoContext;
    ID3D11Texture2D? nv12Texture;
    ID3D11Texture2D? nv12Staging;
    ID3D11VideoProcessorOutputView? nv12View;
    /// <summary>
    /// Timestamps are derived from these counters, not summed from durations, so rounding never
    /// accumulates.
    /// </summary>
    long frameCount;
    long audioSampleCount;
    /// <summary>
    /// Reused for every frame; on the NV12 path ToNv12 sizes it once to width * height * 3 / 2
    /// bytes.
    /// </summary>
    byte[] videoBuffer = [];

    public VideoFileWriterSupportedStreams SupportedStreams => VideoFileWriterSupportedStreams.Both;

    public MFVideoFileWriter(string file, MFVideoFileWriterSettings settings)
    {
        width = settings.Width;
        height = settings.Height;
        fps = settings.FPS;
        hz = settings.Hz;
        this.file = file;
        isNv12 = settings.IsHardwareAcceleration;
        isAudioCrapFixEnabled = settings.IsAudioCrapFixEnabled;
        audioBitRate = (int)settings.AudioBitRate;
        if (settings.IsFFmpegAACEncoderEnabled)
        {
            // For an output "out.mp4" the temporary files are "out.mp4.video.mp4" and
            // "out.mp4.audio.tmp", next to the output.
            videoTempFile = file + ".video.mp4";
            audioTempFile = file + ".audio.tmp";
            audioTemp = new FileStream(audioTempFile, FileMode.Create);
        }

        // Media Foundation must be started before any of its objects are created below.
        MediaFactory.MFStartup();
        using var attributes = MediaFactory.MFCreateAttributes(1);
        attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms, settings.IsHardwareAcceleration ? 1 : 0);
        // On the FFmpeg path the sink writer only produces the video-only temporary file; FFmpeg
        // writes the final file.
        writer = MediaFactory.MFCreateSinkWriterFromURL(videoTempFile ?? file, null, attributes);

        using (var output = MediaFactory.MFCreateMediaType())
        {
            output.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
            output.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.H264);
            // The bit rate attribute is in bits per second, so a setting of 8000 becomes
            // 8,000,000.
            output.Set(AvgBitrate, settings.VideoBitRate * 1000);
            output.Set(MediaTypeAttributeKeys.InterlaceMode, 2); // progressive
            // Width goes into the high 32 bits and height into the low: 1920x1080 packs as (1920
            // << 32) | 1080.
            output.Set(MediaTypeAttributeKeys.FrameSize, Pack(width, height));
            // The rate is fps over 1, so only whole frame rates can be expressed.
            output.Set(MediaTypeAttributeKeys.FrameRate, Pack(fps, 1));
            output.Set(MediaTypeAttributeKeys.PixelAspectRatio, Pack(1, 1));
            // Auto leaves the attribute unset so the encoder picks the profile or level itself.
            if (settings.H264Profile is not H264Profile.Auto)
                output.Set(Mpeg2Profile, (int)settings.H264Profile);
            if (settings.H264Level is not H264Level.Auto)
                output.Set(Mpeg2Level, (int)settings.H264Level);
            videoStream = writer.AddStream(output);
        }
        using (var input = MediaFactory.MFCreateMediaType())
        {
            input.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
            // The input subtype must match the bytes WriteVideo supplies: NV12 from ToNv12,
            // otherwise BGRA from ToBytes.
            input.Set(MediaTypeAttributeKeys.Subtype, isNv12 ? VideoFormatGuids.NV12 : VideoFormatGuids.Rgb32);
            input.Set(MediaTypeAttributeKeys.InterlaceMode, 2);
            input.Set(MediaTypeAttributeKeys.FrameSize, Pack(width, height));
            input.Set(MediaTypeAttributeKeys.FrameRate, Pack(fps, 1));
            input.Set(MediaTypeAttributeKeys.PixelAspectRatio, Pack(1, 1));
            // NV12's Y plane has one byte per pixel and RGB32 four; videoBuffer is packed with
            // exactly this stride.
            input.Set(MediaTypeAttributeKeys.DefaultStride, isNv12 ? width : width * 4);
            // The encoder takes the settings of the config view.
            using var parameters = MediaFactory.MFCreateAttributes(9);
            parameters.Set(RateControlMode, (int)settings.VideoBitRateControlMode);
            if (settings.VideoBitRateControlMode is VideoBitRateControlMode.Quality)
                parameters.Set(CommonQuality, settings.VideoQuality);
            // The speed runs the other way from the encoder's quality against speed.
            parameters.Set(QualityVsSpeed, 100 - settings.EncodeSpeed);
            // Zero or less leaves the encoder's own default.
            if (settings.NumberOfThreads > 0)
                parameters.Set(NumWorkerThreads, settings.NumberOfThreads);
            parameters.Set(MinQP, settings.MinQP);
            parameters.Set(MaxQP, settings.MaxQP);
            if (settings.GOPSize > 0)
                parameters.Set(GopSize, settings.GOPSize);
            parameters.Set(BPictureCount, settings.BFrameCount);
            parameters.Set(CabacEnable, settings.IsCABACEnabled ? 1 : 0);
            writer.SetInputMediaType(videoStream, input, parameters);
        }

        // Without an audio stream the writer is started here; the raw sound goes to audioTemp
        // instead.
        if (audioTemp is not null)
        {
            audioStream = -1;
            writer.BeginWriting();
            return;
        }

        using (var output = MediaFactory.MFCreateMediaType())
        {
            output.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);
            output.Set(MediaTypeAttributeKeys.Subtype, AudioFormatAac);
            output.Set(MediaTypeAttributeKeys.AudioBitsPerSample, 16);
            output.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, hz);
            output.Set(MediaTypeAttributeKeys.AudioNumChannels, Channels);
            // The setting is in kilobits per second; 192 becomes 192 * 1000 / 8 = 24,000 bytes per
            // second.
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
            // Two channels of two bytes give a block of 4 bytes; at 48,000 Hz that is 192,000
            // bytes per second.
            input.Set(MediaTypeAttributeKeys.AudioBlockAlignment, Channels * 2);
            input.Set(MediaTypeAttributeKeys.AudioAvgBytesPerSecond, hz * Channels * 2);
            writer.SetInputMediaType(audioStream, input);
        }

        // BeginWriting may only be called after every stream and input type is set, and before the
        // first WriteSample.
        writer.BeginWriting();
    }

    /// <summary>
    /// Casting to uint first keeps a negative int from sign-extending into the high half.
    /// </summary>
    static ulong Pack(int high, int low) => ((ulong)(uint)high << 32) | (uint)low;

    public void WriteVideo(ID2D1Bitmap1 frame)
    {
        if (isNv12)
            ToNv12(frame);
        else
            frame.ToBytes(ref videoBuffer);
        // Times are in 100-nanosecond ticks: at 30 fps frames start at 0, 333333, 666666 and
        // 1000000, so the durations come out as 333333, 333333 and 333334.
        var time = frameCount * TimeSpan.TicksPerSecond / fps;
        frameCount++;
        var next = frameCount * TimeSpan.TicksPerSecond / fps;
        Write(videoStream, videoBuffer, time, next - time);
    }

    /// <summary>
    /// Turns the frame into BT.709 NV12 on the frame's device and reads it back into videoBuffer:
    /// the Y plane, then the interleaved UV plane at half height.
    /// </summary>
    void ToNv12(ID2D1Bitmap1 frame)
    {
        using var surface = frame.Surface;
        using var texture = surface.QueryInterface<ID3D11Texture2D>();
        // The device is taken from the first frame so the video processor and textures share the
        // device that rendered it.
        if (nv12Processor is null)
        {
            device = texture.Device;
            context = device.ImmediateContext;
            videoDevice = device.QueryInterfaceOrNull<ID3D11VideoDevice1>();
            videoContext = context.QueryInterfaceOrNull<ID3D11VideoContext1>();
            nv12Processor = new Bt709Nv12VideoProcessor(device, videoDevice, videoContext, width, height);
            var description = new Texture2DDescription
            {
                Width = (uint)width,
                Height = (uint)height,
                MipLevels = 1,
                ArraySize = 1,
                Format = Format.NV12,
                SampleDescription = new SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                BindFlags = nv12Processor.OutputBindFlags,
            };
            nv12Texture = device.CreateTexture2D(description);
            nv12View = nv12Processor.CreateOutputView(nv12Texture);
            // The CPU cannot map a default-usage texture, so the same description is reused for a
            // staging copy with CPU read access.
            description.Usage = ResourceUsage.Staging;
            description.BindFlags = BindFlags.None;
            description.CPUAccessFlags = CpuAccessFlags.Read;
            nv12Staging = device.CreateTexture2D(description);
            // For 1920x1080 this is 2,073,600 Y bytes plus 1,036,800 UV bytes, 3,110,400 in all.
            videoBuffer = new byte[width * height * 3 / 2];
        }
        using (var input = nv12Processor.CreateInputView(texture))
            nv12Processor.Convert(input, nv12View!);
        // The converted frame is copied to the staging texture before mapping, since only that one
        // is readable.
        context!.CopyResource(nv12Staging!, nv12Texture!);
        var mapped = context.Map(nv12Staging!, 0, MapMode.Read);
        try
        {
            // The UV rows follow the height Y rows at the same pitch.
            for (var y = 0; y < height * 3 / 2; y++)
                Marshal.Copy(mapped.DataPointer + y * (int)mapped.RowPitch, videoBuffer, y * width, width);
        }
        finally
        {
            context.Unmap(nv12Staging!, 0);
        }
    }

    public void WriteAudio(float[] samples)
    {
        if (audioTemp is not null)
        {
            // The floats are written in the machine's byte order, which the mux reads as f32le.
            audioTemp.Write(MemoryMarshal.Cast<float, byte>(samples.AsSpan()));
            return;
        }
        var pcm = new byte[samples.Length * 2];
        var peak = isAudioCrapFixEnabled ? AudioCrapFixPeak : 1f;
        for (var i = 0; i < samples.Length; i++)
        {
            // The inner clamp limits the peak and the outer one keeps the product in short range;
            // 1.2 becomes 0.98 * 32767 = 32111 with the fix and 32767 without it.
            var v = (short)Math.Clamp(Math.Clamp(samples[i], -peak, peak) * 32767f, short.MinValue, short.MaxValue);
            // Low byte first, the little-endian order 16-bit PCM uses.
            pcm[i * 2] = (byte)v;
            pcm[i * 2 + 1] = (byte)(v >> 8);
        }
        var time = audioSampleCount * TimeSpan.TicksPerSecond / hz;
        // The counter advances by sample frames: at 48,000 Hz, 1024 floats are 512 frames, giving
        // a first duration of 106666 ticks and a second of 106667.
        audioSampleCount += samples.Length / Channels;
        var next = audioSampleCount * TimeSpan.TicksPerSecond / hz;
        Write(audioStream, pcm, time, next - time);
    }

    void Write(int stream, byte[] data, long time, long duration)
    {
        // An empty buffer produces no sample and leaves the stream untouched.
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
        // The sink writer reads only CurrentLength bytes, so it must be set after the copy.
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
        // Repeated calls do nothing, so the file is finalized and muxed at most once.
        if (disposed) return;
        disposed = true;
        try
        {
            // Finalize_ completes the MP4; the finally block releases everything even if it
            // throws.
            writer.Finalize_();
        }
        finally
        {
            writer.Dispose();
            nv12View?.Dispose();
            nv12Staging?.Dispose();
            nv12Texture?.Dispose();
            nv12Processor?.Dispose();
            videoContext?.Dispose();
            videoDevice?.Dispose();
            context?.Dispose();
            device?.Dispose();
            // The raw sound file is closed here, before FFmpeg opens it.
            audioTemp?.Dispose();
        }
        // The mux runs only after the sink writer has closed the video file; it is skipped if
        // Finalize_ throws.
        if (audioTemp is not null)
            MuxWithFFmpegAac();
    }

    /// <summary>
    /// Encodes the raw sound with FFmpeg's AAC encoder and joins it with the video-only file into
    /// the output; the two temporary files are deleted afterwards.
    /// </summary>
    void MuxWithFFmpegAac()
    {
        try
        {
            // The raw sound has no header, so its format, rate and channel count are given before
            // its input; the video stream is copied unchanged and -y overwrites an existing
            // output.
            var args = $"-i \"{videoTempFile}\" -f f32le -ar {hz} -ac {Channels} -i \"{audioTempFile}\" -map 0:v -map 1:a -c:v copy -c:a aac -b:a {audioBitRate}k -loglevel warning -y \"{file}\"";
            using var process = Process.Start(new ProcessStartInfo(FileSource.FFmpeg.FFmpegVideoFileWriterPlugin.GetFFmpegExePath(), args)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true,
            })!;
            // Reading standard error to its end before waiting keeps FFmpeg from blocking on a
            // full pipe.
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            // A nonzero exit raises an exception carrying FFmpeg's warnings and errors.
            if (process.ExitCode != 0)
                throw new InvalidOperationException("FFmpeg mux process error: " + error);
        }
        finally
        {
            // Both temporary files are removed whether or not FFmpeg succeeded.
            File.Delete(videoTempFile!);
            File.Delete(audioTempFile!);
        }
    }
}

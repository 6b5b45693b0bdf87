/*
 * Plays interleaved stereo float samples through WASAPI shared mode using NAudio. WriteBuffer
 * turns the samples into bytes and queues them in a BufferedWaveProvider, which the output device
 * reads from. CanWrite asks callers to stop writing once that buffer is 80% full. Position is the
 * time passed to Play plus the device's played time, and the last value is kept while stopped.
 */
using NAudio.CoreAudioApi;
using NAudio.Utils;
using NAudio.Wave;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Audio;

class WSAPIAudioRenderer : IAudioRenderer, IDisposable
{
    /// <summary>
    /// The sample rate follows the device's shared-mode output format, and the buffered provider
    /// below is built to match it.
    /// </summary>
    public int Hz => wasapiOut.OutputWaveFormat.SampleRate;

    public int Ch { get; } = 2;
    public bool IsPlaying { get; private set; }

    TimeSpan positionCache = TimeSpan.Zero;
    TimeSpan startFrom;
    public TimeSpan Position
    {
        get
        {
            if (IsPlaying is false)
            {
                return positionCache;
            }
            else
            {
                return positionCache = startFrom + wasapiOut.GetPositionTimeSpan();
            }
        }
    }
    public double Volume
    {
        get => wasapiOut.AudioStreamVolume.GetChannelVolume(0);
        set
        {
            // Volume is given as 0 to 100 and set as 0 to 1 on both stereo channels.
            wasapiOut.AudioStreamVolume.SetChannelVolume(0, (float)(value / 100d));
            wasapiOut.AudioStreamVolume.SetChannelVolume(1, (float)(value / 100d));
        }
    }

    public double PlaybackRate { get; set; }

    public int BufferCounts { get; set; }

    private readonly CustomWasapiOut wasapiOut;
    private readonly BufferedWaveProvider bufferedWaveProvider;
    private byte[] bytes = [];

    public WSAPIAudioRenderer()
    {
        wasapiOut = new CustomWasapiOut(AudioClientShareMode.Shared, 200);
        // With ReadFully off, reads return only the bytes actually buffered instead of padding
        // with silence.
        bufferedWaveProvider = new BufferedWaveProvider(WaveFormat.CreateIeeeFloatWaveFormat(wasapiOut.OutputWaveFormat.SampleRate, 2))
        {
            ReadFully = false
        };

        wasapiOut.Init(bufferedWaveProvider);
    }

    public void Play(TimeSpan from)
    {
        startFrom = from;
        IsPlaying = true;
        wasapiOut.Play();
    }

    public Task StopAsync()
    {
        wasapiOut.Stop();
        IsPlaying = false;

        // Drops queued samples so audio written before the stop is not heard after the next Play.
        bufferedWaveProvider.ClearBuffer();
        return Task.CompletedTask;
    }

    public bool CanWrite()
    {
        // Writable below 80% of capacity: with a 100000-byte buffer, writes are allowed while
        // under 80000 bytes are queued.
        return bufferedWaveProvider.BufferedBytes < bufferedWaveProvider.BufferLength * 4 / 5;
    }

    public void WriteBuffer(float[] buffer)
    {
        // Four bytes per float; the byte array is reused while buffer sizes stay the same.
        if (bytes.Length != buffer.Length * 4)
        {
            bytes = new byte[buffer.Length * 4];
        }
        Buffer.BlockCopy(buffer, 0, bytes, 0, bytes.Length);
        bufferedWaveProvider.AddSamples(bytes, 0, bytes.Length);
    }

    public void Dispose()
    {
        wasapiOut.Dispose();
    }
}

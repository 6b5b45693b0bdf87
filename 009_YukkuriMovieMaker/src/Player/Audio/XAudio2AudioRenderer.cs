/*
 * Plays 48 kHz stereo float samples through XAudio2. The constructor creates the engine and
 * mastering voice, retrying the voice. Each Play creates a new source voice and applies the stored
 * volume and rate. WriteBuffer submits sample buffers, reusing those the voice has finished, and
 * Stop or StopAsync flush, wait for the queue to drain and dispose the voice. Position counts
 * samples played from the Play start time. Every native object is registered with a
 * DisposeCollector, which releases what remains on Dispose.
 */
using System.Runtime.InteropServices;
using Vortice.XAudio2;
using YukkuriMovieMaker.Commons;
using AudioBuffer = Vortice.XAudio2.AudioBuffer;

namespace YukkuriMovieMaker.Player.Audio;

class XAudio2AudioRenderer : IAudioRenderer, IDisposable
{
    /// <summary>
    /// Fixed rate, used both for the source voice format and for converting played samples to time.
    /// </summary>
    public int Hz { get; } = 48000;
    public int Ch { get; } = 2;
    public bool IsPlaying { get; private set; }
    private TimeSpan positionCache = TimeSpan.Zero;
    private readonly DisposeCollector disposer = new();
    private TimeSpan playFrom;
    public TimeSpan Position
    {
        get
        {
            if (IsPlaying is false)
            {
                return positionCache;
            }
            if (source?.State is not VoiceState state)
            {
                return positionCache;
            }

            // For example, 24000 samples played at 48000 Hz gives playFrom plus 0.5 s.
            positionCache = playFrom + TimeSpan.FromSeconds(state.SamplesPlayed / (double)Hz);
            return positionCache;
        }
    }

    /// <summary>
    /// CanWrite allows another write while queued buffers are at most this count.
    /// </summary>
    public int BufferCounts { get; set; } = 10;

    private IXAudio2? device;
    private IXAudio2MasteringVoice? master;
    private IXAudio2SourceVoice? source;

    double volume = 100;
    public double Volume
    {
        get => volume;
        set
        {
            // Unchanged values return early. A new value is stored even with no voice, and Play
            // applies it later.
            if (volume is double val && val == value)
            {
                return;
            }
            volume = value;
            source?.SetVolume((float)(value / 100));
        }
    }

    double playbackRate = 100;
    public double PlaybackRate
    {
        get => playbackRate;
        set
        {
            if (playbackRate is double val && val == value)
            {
                return;
            }

            playbackRate = value;

            // A rate of 100 gives ratio 1.0 and 200 gives 2.0; the voice is created with a maximum
            // ratio of 16.
            source?.SetFrequencyRatio((float)(playbackRate / 100), 0);
        }
    }

    public XAudio2AudioRenderer() : base()
    {
        device = XAudio2.XAudio2Create(ProcessorSpecifier.DefaultProcessor, false);
        disposer.Collect(device);

        // Up to eleven attempts at 100 ms intervals: failures at i from 0 to 9 retry, and the next
        // failure rethrows.
        int i = 0;
        while (true)
        {
            try
            {
                master = device.CreateMasteringVoice(0, 0, Vortice.Multimedia.AudioStreamCategory.Media, "", null);
                disposer.Collect(master);
                break;
            }
            catch
            {
                master?.DestroyVoice();
                master?.Dispose();
                Thread.Sleep(100);
                if (i >= 10)
                {
                    throw;
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Submitted buffers in submission order. The voice plays them in that order, so finished
    /// buffers are at the head.
    /// </summary>
    Queue<AudioBuffer> audioBuffers = [];

    public bool CanWrite()
    {
        // Needs a live source voice, so it is valid only between Play and Stop.
        return source!.State.BuffersQueued <= BufferCounts;
    }

    public void WriteBuffer(float[] buffer)
    {
        int bytesPerSample = 4;
        int bytes = bytesPerSample * buffer.Length;
        AudioBuffer? audioBuffer = null;
        // With 3 buffers tracked but 2 still queued, the oldest has finished and is reused.
        if (source!.State.BuffersQueued < audioBuffers.Count)
        {
            audioBuffer = audioBuffers.Dequeue();
        }
        // A finished buffer of the wrong size is disposed and a new one is allocated below.
        if (audioBuffer is not null && audioBuffer.AudioBytes != bytes)
        {
            disposer.RemoveAndDispose(ref audioBuffer!);
        }

        if (audioBuffer is null)
        {
            audioBuffer = new AudioBuffer(bytes, BufferFlags.None);
            disposer.Collect(audioBuffer);
        }
        // Copies the floats into the buffer's unmanaged memory before submitting it.
        Marshal.Copy(buffer, 0, audioBuffer.AudioDataPointer, buffer.Length);

        source!.SubmitSourceBuffer(audioBuffer);

        audioBuffers.Enqueue(audioBuffer);

    }

    public void Play(TimeSpan from)
    {
        playFrom = from;
        positionCache = from;
        // Each Play gets a fresh voice, because Stop disposes the previous one.
        source = device!.CreateSourceVoice(Vortice.Multimedia.WaveFormat.CreateIeeeFloatWaveFormat(Hz, Ch), VoiceFlags.None, 16f, false, null);
        disposer.Collect(source);
        source.SetVolume((float)(volume / 100));
        source.SetFrequencyRatio((float)(playbackRate / 100), 0);

        source.Start();
        IsPlaying = true;
    }

    public async Task StopAsync()
    {
        // Resets only the stored values; the next Play applies 100 to the new voice.
        volume = 100;
        playbackRate = 100;
        IsPlaying = false;
        positionCache = Position;
        // Stops and flushes, then polls every 16 ms until no buffers are queued before the voice
        // is disposed.
        source?.Stop();
        source?.FlushSourceBuffers();

        while (source?.State.BuffersQueued > 0)
        {
            await Task.Delay(16);
        }

        source?.Dispose();
        source = null;
    }

    /// <summary>
    /// Blocking counterpart of StopAsync, used by Dispose.
    /// </summary>
    public void Stop()
    {
        volume = 100;
        playbackRate = 100;
        IsPlaying = false;
        positionCache = Position;
        source?.Stop();
        source?.FlushSourceBuffers();

        while (source?.State.BuffersQueued > 0)
        {
            Thread.Sleep(16);
        }

        source?.Dispose();
        source = null;
    }

    /// <summary>
    /// Voices are destroyed before they are removed from the collector and disposed; after Stop the
    /// source is usually already null.
    /// </summary>
    private void ReleaseResources()
    {
        source?.DestroyVoice();
        master?.DestroyVoice();
        if (source != null)
        {
            disposer.RemoveAndDispose(ref source);
        }
        if (master != null)
        {
            disposer.RemoveAndDispose(ref master);
        }
    }

    #region IDisposable

    private bool disposedValue = false;

    /// <summary>
    /// Only the first call does work; later calls see disposedValue and return.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                Stop();
                ReleaseResources();
                disposer.Dispose();
            }

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
    }

    #endregion
}

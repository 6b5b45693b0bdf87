/*
 * CreateFileAsync runs the export on a thread-pool thread. Every disposable it creates (the
 * writer, the graphics devices and context, and the video and audio timeline sources) goes into
 * one DisposeCollector, so they are released only when Dispose is called, not when the export
 * ends. Each frame is first checked for cancellation. The frame is then drawn into a single reused
 * bitmap if the writer takes video, and its audio samples are read and handed to the writer if it
 * takes audio. Progress is reported after each frame.
 */
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.FileWriter;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.VideoFileWriter
{
    /// <summary>
    /// Exports a scene through a file-writer plug-in: for each frame the timeline is updated for
    /// export and drawn into a bitmap, which goes to the writer with that frame's share of the
    /// mixed audio.
    /// </summary>
    class VideoFileWriter : IDisposable
    {
        readonly Scene scene;
        readonly IVideoFileWriterPlugin plugin;
        readonly string file;
        /// <summary>
        /// Owns everything CreateFile creates; freed in Dispose.
        /// </summary>
        readonly DisposeCollector disposer = new();

        public VideoFileWriter(Scene scene, IVideoFileWriterPlugin plugin, string file)
        {
            this.scene = scene;
            this.plugin = plugin;
            this.file = file;
        }

        public Task CreateFileAsync(ProgressMessage progress, CancellationToken token)
        {
            // If the token is already cancelled, the task ends as cancelled without calling
            // CreateFile. Later cancellation surfaces from ThrowIfCancellationRequested inside the
            // loop.
            return Task.Run(() => CreateFile(progress, token), token);
        }

        void CreateFile(ProgressMessage progress, CancellationToken token)
        {
            var videoInfo = scene.Timeline.VideoInfo;
            var length = scene.Timeline.Length;

            // The writer is tracked for disposal only if it implements IDisposable.
            var writer = plugin.CreateVideoFileWriter(file, videoInfo);
            if (writer is IDisposable d)
                disposer.Collect(d);

            // Video is written only when the writer implements IVideoFileWriter2 and declares the
            // video stream. Audio needs only the flag, so an audio-only writer skips all drawing.
            var writesVideo = writer is IVideoFileWriter2 && writer.SupportedStreams.HasFlag(VideoFileWriterSupportedStreams.Video);
            var writesAudio = writer.SupportedStreams.HasFlag(VideoFileWriterSupportedStreams.Audio);

            var devices = new GraphicsDevices();
            disposer.Collect(devices);
            var context = devices.CreateContext();
            disposer.Collect(context);

            var video = new TimelineSource(context, scene);
            disposer.Collect(video);
            var audio = new Player.Audio.TimelineSource(scene);
            disposer.Collect(audio);

            // BGRA with premultiplied alpha at 96 DPI, usable as a draw target.
            var bitmapProperties = new BitmapProperties1(
                new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied),
                96, 96, BitmapOptions.Target);
            // One bitmap is reused for every frame. The stride is 4 bytes per pixel, so 1920 wide
            // gives 7680. It is disposed when CreateFile returns, ahead of the collected objects.
            using var frameBuffer = context.DeviceContext.CreateBitmap(new SizeI(videoInfo.Width, videoInfo.Height), 0, videoInfo.Width * 4, bitmapProperties);

            long writtenSamples = 0;
            // Frames 0 to length − 1; a length of zero or less writes nothing and reports no
            // progress.
            for (int frame = 0; frame < length; frame++)
            {
                token.ThrowIfCancellationRequested();

                if (writesVideo)
                {
                    // Updates the timeline for export at the frame's time before its output is
                    // drawn.
                    video.Update(videoInfo.GetTimeFrom(frame), TimelineSourceUsage.Exporting);
                    var dc = context.DeviceContext;
                    dc.Target = frameBuffer;
                    dc.BeginDraw();
                    // Opaque black is cleared first, so transparent parts of the scene come out
                    // black in the file.
                    dc.Clear(new Color4(0, 0, 0, 1));
                    // The timeline output is drawn with its origin moved to the bitmap centre, so
                    // content laid out around (0, 0) fills the frame.
                    dc.DrawImage(video.Output, new System.Numerics.Vector2(videoInfo.Width / 2f, videoInfo.Height / 2f));
                    dc.EndDraw();
                    // The bitmap is detached as target before the writer reads it.
                    dc.Target = null!;
                    ((IVideoFileWriter2)writer).WriteVideo(frameBuffer);
                }

                if (writesAudio)
                {
                    // Counts samples per channel; the buffer holds them interleaved. For example,
                    // at 48000 Hz and 30 fps with Channel 2, that is 1600 samples and 3200 floats.
                    var samples = GetAudioSampleCount(frame, videoInfo.FPS, audio.Hz, writtenSamples);
                    var buffer = new float[samples * Player.Audio.AudioStreamBase.Channel];
                    var read = audio.Read(buffer, 0, buffer.Length);
                    // A short read leaves the rest of the buffer as silence, so every frame still
                    // gets its full share.
                    if (read < buffer.Length)
                        Array.Clear(buffer, read, buffer.Length - read);
                    writer.WriteAudio(buffer);
                    // Advances by what was asked for, not by what was read, so the next frame's
                    // count stays aligned with the timeline.
                    writtenSamples += samples;
                }

                progress.Report((double)(frame + 1) / length, $"{frame + 1} / {length}");
            }
        }

        /// <summary>
        /// Samples (per channel) that belong to one frame: the audio up to the end of the frame
        /// minus what was already written, so rounding never drifts (44100 Hz at 30 fps gives 1470
        /// each frame; at 48000 Hz and 29 fps the frames take 1655 or 1656).
        /// </summary>
        internal static int GetAudioSampleCount(int frame, int fps, int hz, long writtenSamples)
        {
            // Computed in long because (frame + 1) × hz passes int.MaxValue on long exports, for
            // example 48000 Hz beyond about 44,700 frames. Max(0, …) keeps a frame whose end lies
            // before the samples already written at zero.
            var end = (long)(frame + 1) * hz / fps;
            return (int)Math.Max(0, end - writtenSamples);
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}

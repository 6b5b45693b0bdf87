/*
 * Encodes a render by piping raw audio and video into separate ffmpeg processes. The constructor
 * starts one process per stream: float32 stereo PCM goes to one stdin and BGRA frames to the
 * other. A stream whose args set format "null" gets no process, and writes to it are ignored. When
 * both streams are real, each encodes to a temp file next to the target. A third process,
 * configured here but not yet started, then copies both into the final file. Dispose closes the
 * inputs, waits for the encoders, runs the mux and deletes the temp files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileWriter;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg
{
    internal class FFmpegVideoFileWriter : IDisposable, IVideoFileWriter2
    {
        public VideoFileWriterSupportedStreams SupportedStreams => VideoFileWriterSupportedStreams.Both;

        /// <summary>
        /// Each process appends its stderr lines to its prefix, so the exception thrown on a write
        /// or mux failure carries ffmpeg's own output.
        /// </summary>
        private string audioProcessError = "FFmpeg audio process error: ";
        private string videoProcessError = "FFmpeg video process error: ";
        private string muxProcessError = "FFmpeg mux process error: ";

        private readonly Process? audioProcess;
        private readonly Process? videoProcess;
        private readonly Process? muxProcess;
        private readonly Stream? audioStream;
        private readonly Stream? videoStream;
        private readonly bool hasTempFiles;
        private readonly string audioTempFile;
        private readonly string videoTempFile;

        public FFmpegVideoFileWriter(string file, FFmpegVideoFileWriterSettings settings)
        {
            var exepath = FFmpegVideoFileWriterPlugin.GetFFmpegExePath();
            var isAudioNullOutput = settings.AudioArgs.TryGetValue("f", out var audioOutputFormat) && audioOutputFormat == "null";
            var isVideoNullOutput = settings.VideoArgs.TryGetValue("f", out var videoOutputFormat) && videoOutputFormat == "null";
            // Temp files are needed only when both streams produce output; with one null stream,
            // the other process writes straight to file. For example, "out.mp4" becomes
            // "out.mp4.audio.tmp" and "out.mp4.video.tmp".
            hasTempFiles = !isAudioNullOutput && !isVideoNullOutput;
            audioTempFile = hasTempFiles ? $"{file}.audio.tmp" : file;
            videoTempFile = hasTempFiles ? $"{file}.video.tmp" : file;

            // The input format must match what WriteAudio sends: interleaved 32-bit little-endian
            // floats, two channels, at settings.Hz, read from stdin.
            var audioArgs = $"-f f32le -ar {settings.Hz} -ac 2 -i - {settings.AudioArgsString} -y \"{audioTempFile}\"";
            // Each frame written must be exactly Width × Height × 4 bytes of BGRA, or ffmpeg will
            // misalign later frames.
            var videoArgs = $"-f rawvideo -pix_fmt bgra -s {settings.Width}x{settings.Height} -r {settings.FPS} -i - {settings.VideoArgsString} -y \"{videoTempFile}\"";
            // -c copy remuxes both streams without encoding them again.
            var muxArgs = $"-i \"{audioTempFile}\" -i \"{videoTempFile}\" -c copy -loglevel warning -y \"{file}\"";

#pragma warning disable IDISP003 // プロセスを削除します。
            if (!isAudioNullOutput)
            {
                audioProcess = new Process()
                {
                    StartInfo = new ProcessStartInfo(exepath, audioArgs)
                    {
                        RedirectStandardInput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardError = true,
                    }
                };
                audioProcess.ErrorDataReceived += (s, e) =>
                {
                    Log.Default.Write("FFmpeg audio process / " + e.Data);
                    audioProcessError += e.Data;
                };
                audioProcess.Start();
                // Stderr is only read once BeginErrorReadLine is called; the handler above then
                // runs on another thread for each line.
                audioProcess.BeginErrorReadLine();
                audioStream = audioProcess.StandardInput.BaseStream;
            }

            if (!isVideoNullOutput)
            {
                videoProcess = new Process()
                {
                    StartInfo = new ProcessStartInfo(exepath, videoArgs)
                    {
                        RedirectStandardInput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardError = true,
                    }
                };
                videoProcess.ErrorDataReceived += (s, e) =>
                {
                    Log.Default.Write("FFmpeg video process / " + e.Data);
                    videoProcessError += e.Data;
                };
                videoProcess.Start();
                videoProcess.BeginErrorReadLine();
                videoStream = videoProcess.StandardInput.BaseStream;
            }

            // Muxing can only start after both encoders have finished their files, so the process
            // is only built here and started in Dispose.
            if (hasTempFiles)
            {
                muxProcess = new Process()
                {
                    StartInfo = new ProcessStartInfo(exepath, muxArgs)
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardError = true,
                    }
                };
                muxProcess.ErrorDataReceived += (s, e) =>
                {
                    Log.Default.Write("FFmpeg mux process / " + e.Data);
                    muxProcessError += e.Data;
                };
            }
#pragma warning restore IDISP003 // プロセスを削除します。
        }

        public void WriteAudio(float[] samples)
        {
            if (audioStream == null) return;
            // Reinterprets the float array as bytes without copying. The byte order is the host's,
            // which matches f32le on little-endian machines.
            var bytes = MemoryMarshal.Cast<float, byte>(samples.AsSpan());
            try
            {
                audioStream.Write(bytes);
            }
            catch(Exception e)
            {
                throw new InvalidOperationException(audioProcessError, e);
            }
        }

        /// <summary>
        /// Passed by ref to ToBytes so one array can serve every frame.
        /// </summary>
        private byte[] buffer = [];
        public void WriteVideo(ID2D1Bitmap1 frame)
        {
            if (videoStream == null) return;
            try
            {
                frame.ToBytes(ref buffer);
                videoStream.Write(buffer);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(videoProcessError, e);
            }
        }

        public void Dispose()
        {
            // The order matters. Closing stdin tells ffmpeg its input has ended. Waiting for exit
            // then ensures the temp files are complete before the mux reads them.
            audioStream?.Flush();
            videoStream?.Flush();
            audioStream?.Dispose();
            videoStream?.Dispose();
            audioProcess?.WaitForExit();
            videoProcess?.WaitForExit();
            videoProcess?.Dispose();
            audioProcess?.Dispose();
            try
            {
                // A failure to start or run the mux is rethrown with the collected mux stderr.
                muxProcess?.Start();
                muxProcess?.BeginErrorReadLine();
                muxProcess?.WaitForExit();
                muxProcess?.Dispose();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(muxProcessError, e);
            }
            // This runs only after the mux succeeds; if the mux throws, the temp files are left in
            // place.
            if (hasTempFiles)
            {
                if (File.Exists(audioTempFile)) File.Delete(audioTempFile);
                if (File.Exists(videoTempFile)) File.Delete(videoTempFile);
            }
        }
    }
}

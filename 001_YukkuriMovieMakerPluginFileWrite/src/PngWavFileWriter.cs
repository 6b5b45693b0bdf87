/*
 * Writes a render to a directory as numbered PNG images for video frames and numbered WAV files
 * for audio. Each WriteVideo call encodes one Direct2D bitmap through WIC into its own file, named
 * from the base name plus an index that goes up by one per frame. Audio batches are appended to
 * the current WAV writer, which is swapped for a new indexed file whenever it cannot hold the next
 * batch. SupportedStreams reports the two enable flags, and calling a write method for a disabled
 * stream throws. The graphics devices made at construction feed the PNG encoder and are released
 * on Dispose together with any open WAV writer.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using Vortice.DXGI;
using System.IO;
using Vortice.WIC;
using Vortice.DCommon;
using PixelFormat = Vortice.DCommon.PixelFormat;
using AlphaMode = Vortice.DCommon.AlphaMode;

namespace YukkuriMovieMaker.Plugin.FileWriter.PngWav
{
	public class PngWavFileWriter : IVideoFileWriter2
	{
		private readonly bool isPngOutputEnabled;
		private readonly bool isWavOutputEnabled;
		private readonly string dir;
		private readonly string fileName;
		private readonly VideoInfo videoInfo;
		private readonly GraphicsDevices devices = new();
		private readonly GraphicsDevicesAndContext devicesAndContext;
		private WavFileWriter? wavWriter;
		private int wavFileIndex = 0;
		private int pngFileIndex = 0;

		/// <summary>
		/// With both flags on this gives Video | Audio; with only PNG on it gives Video alone.
		/// </summary>
		public VideoFileWriterSupportedStreams SupportedStreams => (isPngOutputEnabled ? VideoFileWriterSupportedStreams.Video : VideoFileWriterSupportedStreams.None) | (isWavOutputEnabled ? VideoFileWriterSupportedStreams.Audio : VideoFileWriterSupportedStreams.None);

		public PngWavFileWriter(string dir, string fileName, VideoInfo videoInfo, bool isPngOutputEnabled, bool isWavOutputEnabled)
		{
			this.dir = dir;
			this.fileName = fileName;
			devicesAndContext = new GraphicsDevicesAndContext(devices);
			this.videoInfo = videoInfo;
			this.isPngOutputEnabled = isPngOutputEnabled;
			this.isWavOutputEnabled = isWavOutputEnabled;
		}

		public void WriteAudio(float[] samples)
		{
			if (!isWavOutputEnabled)
				throw new NotImplementedException();

			// A batch is never split: if it needs more samples than the current file has room for,
			// all of it goes into a new file, e.g. movie_0.wav and then movie_1.wav.
			if (wavWriter is null || wavWriter.GetRemainingWritableSampleCount() < samples.Length)
			{
				wavWriter?.Dispose();
				wavWriter = new WavFileWriter(Path.Combine(dir, $"{fileName}_{wavFileIndex}.wav"), videoInfo.Hz, 2, 32, 3);
				wavFileIndex++;
			}
			wavWriter?.Write(samples);
		}

		public void WriteVideo(ID2D1Bitmap1 bitmap)
		{
			if (!isPngOutputEnabled)
				throw new NotImplementedException();

			// The index goes up before the file is written, so a frame that fails still uses its
			// number; frames come out as name_0.png, name_1.png and so on.
			var path = Path.Combine(dir, $"{fileName}_{pngFileIndex}.png");
			pngFileIndex++;
			// FileMode.Create overwrites any file already at this path.
			using var fs = new FileStream(path, FileMode.Create);
			using var factory = new IWICImagingFactory2();
			using var encoder = factory.CreateEncoder(ContainerFormatGuids.Png);
			// The image encoder is bound to this writer's own Direct2D device.
			using var imageEncoder = factory.CreateImageEncoder(this.devices.D2D.Device);

			encoder.Initialize(fs, BitmapEncoderCacheOption.NoCache);

			var iWICBitmapFrameEncode = encoder.CreateNewFrame(out var bag);
			try
			{
				iWICBitmapFrameEncode.Initialize(null);
				// Output size comes from videoInfo, not from the bitmap, with 8-bit BGRA
				// premultiplied pixels at 96 DPI.
				var param = new WICImageParameters()
				{
					PixelFormat = new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
					DpiX = 96.0f,
					DpiY = 96.0f,
					Top = 0.0f,
					Left = 0.0f,
					PixelWidth = this.videoInfo.Width,
					PixelHeight = this.videoInfo.Height,
				};
				imageEncoder.WriteFrame(bitmap, iWICBitmapFrameEncode, ref param);

				// The frame must be committed before the encoder, and the stream is flushed only
				// after both.
				iWICBitmapFrameEncode.Commit();
				encoder.Commit();
				fs.Flush();
			}
			finally
			{
				// These run even if encoding throws; the using-declared factory, encoders and
				// stream are released when the method returns.
				bag?.Dispose();
				iWICBitmapFrameEncode?.Dispose();
			}
		}

		#region IDisposable Support
		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			// The flag turns later Dispose calls into no-ops; the context is released before the
			// devices it was built from.
			if (!disposedValue)
			{
				wavWriter?.Dispose();
				devicesAndContext?.Dispose();
				devices?.Dispose();
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}

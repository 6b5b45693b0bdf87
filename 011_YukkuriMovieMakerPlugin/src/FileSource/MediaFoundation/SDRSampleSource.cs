using System;
using Vortice.Direct2D1;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;
/// <summary>
/// Copies 8-bit BGRA frames (the RGB32 output of the source reader) into a bitmap exposed as Output.
/// </summary>
internal class SDRSampleSource : ISampleSource
{
	private readonly DisposeCollector disposer = new();
	private readonly int width;
	private readonly int height;

	private readonly ID2D1Bitmap bitmap;

	public ID2D1Image Output { get; }

	private bool isRendered = true;

	public SDRSampleSource(IGraphicsDevicesAndContext devices, int width, int height)
	{
		this.width = width;
		this.height = height;

		// Four bytes per pixel, so Process and Clear copy rows with a pitch of width * 4.
		bitmap = devices.DeviceContext.CreateEmptyBitmap(width, height, BitmapOptions.None, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
		disposer.Collect(bitmap);
		Output = bitmap;
	}

	public void Process(IMFSample sample)
	{
		using var buffer = sample.ConvertToContiguousBuffer();
		buffer.Lock(out var ptr, out var _, out var _);
		try
		{
			bitmap.CopyFromMemory(ptr, width * 4);
			isRendered = true;
		}
		finally
		{
			buffer.Unlock();
		}
	}

	public void Clear()
	{
		if (isRendered)
		{
			bitmap.CopyFromMemory(new byte[width * height * 4], width * 4);
		}
		isRendered = false;
	}

	#region IDisposable
	private bool disposedValue;
	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue)
		{
			if (disposing)
			{
				disposer.Dispose();
			}
			disposedValue = true;
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
	#endregion
}

/*
 * Converts HDR video frames into 8-bit SDR images through a Direct2D effect chain built once in
 * the constructor. The half-float frame bitmap feeds a tone mapper, then a white-level adjustment,
 * then a color-management effect, and Render draws that result into the bitmap exposed as Output.
 * Process copies one Media Foundation sample into the input bitmap and renders at once, while
 * Clear blanks the output. Both use the same device context and the isRendered flag, and the
 * dispose collector owns every effect and bitmap.
 */
using System;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;
internal class HDRSampleSource : ISampleSource
{
	private readonly DisposeCollector disposer = new();
	private readonly IGraphicsDevicesAndContext devices;
	private readonly int width;
	private readonly int height;

	private readonly ID2D1Bitmap bitmap;
	private readonly HdrToneMap hdrToneMapEffect;
	private readonly WhiteLevelAdjustment whiteLevelAdjustmentEffect;
	private readonly ColorManagement colorManagementEffect;
	private readonly ID2D1Bitmap output;

	public ID2D1Image Output { get; }

	/// <summary>
	/// Starts true so the first Clear zeroes the output before anything is drawn; after that, Clear
	/// zeroes it only once after each rendered frame.
	/// </summary>
	private bool isRendered = true;

	public HDRSampleSource(IGraphicsDevicesAndContext devices, int width, int height, int maxLuminance)
	{
		this.width = width;
		this.height = height;

		this.devices = devices;

		bitmap = devices.DeviceContext.CreateNotInitializedBitmap(width, height, BitmapOptions.Target, Vortice.DXGI.Format.R16G16B16A16_Float);
		disposer.Collect(bitmap);
		hdrToneMapEffect = new HdrToneMap(devices.DeviceContext);
		disposer.Collect(hdrToneMapEffect);
		// Maps the source peak luminance (maxLuminance) down to a 100-nit SDR range.
		hdrToneMapEffect.DisplayMode = HdrToneMapDisplayMode.Sdr;
		hdrToneMapEffect.SetInput(0, bitmap, true);
		hdrToneMapEffect.InputMaxLuminance = maxLuminance;
		hdrToneMapEffect.OutputMaxLuminance = 100;

		whiteLevelAdjustmentEffect = new WhiteLevelAdjustment(devices.DeviceContext);
		disposer.Collect(whiteLevelAdjustmentEffect);
		// Raises the 100-nit white to 125, which brightens the tone-mapped image by 25%.
		whiteLevelAdjustmentEffect.InputWhiteLevel = 100;
		whiteLevelAdjustmentEffect.OutputWhiteLevel = 125;
		using (var effectOutput = hdrToneMapEffect.Output)
			whiteLevelAdjustmentEffect.SetInput(0, effectOutput, true);

		colorManagementEffect = new ColorManagement(devices.DeviceContext);
		disposer.Collect(colorManagementEffect);
		using (var effectOutput = whiteLevelAdjustmentEffect.Output)
			colorManagementEffect.SetInput(0, effectOutput, true);

		// Converts from linear-gamma (G10) Rec.709 to gamma 2.2 Rec.709, so the result is
		// gamma-encoded before it is stored in 8-bit channels.
		using var sourceColorContext = devices.DeviceContext.CreateColorContextFromDxgiColorSpace(ColorSpaceType.RgbFullG10NoneP709);
		using var destinationColorContext = devices.DeviceContext.CreateColorContextFromDxgiColorSpace(ColorSpaceType.RgbFullG22NoneP709);

		colorManagementEffect.SourceColorContext = sourceColorContext;
		colorManagementEffect.DestinationColorContext = destinationColorContext;
		
		output = devices.DeviceContext.CreateEmptyBitmap(width, height, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
		disposer.Collect(output);
		Output = output;
	}


	public void Process(IMFSample sample)
	{
		using var buffer = sample.ConvertToContiguousBuffer();
		buffer.Lock(out var ptr, out var _, out var _);
		try
		{
			// Row pitch is 8 bytes per pixel (four 16-bit float channels), so 1920 pixels wide
			// gives 15360 bytes; the sample's data has to match this pitch and the bitmap's
			// height.
			bitmap.CopyFromMemory(ptr, width * 8);
			isRendered = true;
		}
		finally
		{
			buffer.Unlock();
		}
		Render();
	}
	public void Clear()
	{
		if (isRendered)
		{
			// A zeroed array of width*height*4 bytes makes every BGRA pixel transparent black,
			// with a pitch of 4 bytes per pixel.
			output.CopyFromMemory(new byte[width * height * 4], width * 4);
		}
		isRendered = false;
	}

	private void Render()
	{
		var dc = devices.DeviceContext;
		dc.Target = output;

		dc.BeginDraw();

		// Clear(null) wipes the target to transparent first, so no earlier frame shows through the
		// SourceOver draw.
		dc.Clear(null);

		using var commandList = colorManagementEffect.Output;
		dc.DrawImage(commandList, InterpolationMode.Linear, Vortice.Direct2D1.CompositeMode.SourceOver);

		dc.EndDraw();

		// The target is unbound again so the shared device context does not keep drawing into this
		// bitmap.
		dc.Target = null;
	}
	#region IDisposable
	private bool disposedValue;
	protected virtual void Dispose(bool disposing)
	{
		if (!disposedValue)
		{
			if (disposing)
			{
				// Inputs and color contexts are detached from the effects before the collector
				// disposes the effects and bitmaps they refer to.
				hdrToneMapEffect.SetInput(0, null, true);
				whiteLevelAdjustmentEffect.SetInput(0, null, true);
				colorManagementEffect.SetInput(0, null, true);
				colorManagementEffect.DestinationColorContext = null;
				colorManagementEffect.SourceColorContext = null;
				disposer?.Dispose();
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

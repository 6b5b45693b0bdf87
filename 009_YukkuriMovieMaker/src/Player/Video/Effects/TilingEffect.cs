/*
 * Repeats the input image in a grid of X by Y copies. It does this with a Direct2D chain of four
 * effects: crop, then tile, then crop, then a translation. CreateEffect builds and links the
 * chain, and setInput feeds the first crop. Update relies on CreateEffect having run. It rewrites
 * the rectangles and the offset only when the tile counts or the pixel-truncated input bounds
 * differ from the previous call, and it rewrites the interpolation mode only when that mode
 * changes.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using static Vortice.Direct2D1.AffineTransform2DInterpolationMode;

namespace YukkuriMovieMaker.Player.Video.Effects
{
	public class TilingEffect : VideoEffectProcessorBase
	{
		readonly YukkuriMovieMaker.Project.Effects.TilingEffect item;
		readonly IGraphicsDevicesAndContext devices;
		Crop? inputCropEffect;
		Tile? tileEffect;
		Crop? outputCropEffect;
		AffineTransform2D? centeringEffect;
		/// <summary>
		/// Makes the first Update set every effect property, whatever the cached values below hold.
		/// </summary>
		bool isFirst = true;
		RawRectF inputBounds;
		double x = 0; double y = 0;
		AffineTransform2DInterpolationMode interpolationMode;

		public TilingEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.TilingEffect item) : base(devices)
		{
			this.item = item;
			this.devices = devices;
		}

		public override DrawDescription Update(EffectDescription effectDescription)
		{
			var frame = effectDescription.ItemPosition.Frame;
			var length = effectDescription.ItemDuration.Frame;
			var fps = effectDescription.FPS;
			// The counts are truncated toward zero, so an X of 2.7 gives 2 columns.
			var xx = (int)item.X.GetValue(frame, length, fps);
			var yy = (int)item.Y.GetValue(frame, length, fps);
			var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

			var inputBounds = devices.DeviceContext.GetImageLocalBounds(input);
			// Truncating to whole pixels means the change check below and every rectangle work on
			// integer edges.
			inputBounds = new RawRectF((int)inputBounds.Left, (int)inputBounds.Top, (int)inputBounds.Right, (int)inputBounds.Bottom);

			if (isFirst || this.x != xx || this.y != yy ||
				this.inputBounds.Left != inputBounds.Left ||
				this.inputBounds.Top != inputBounds.Top ||
				this.inputBounds.Right != inputBounds.Right ||
				this.inputBounds.Bottom != inputBounds.Bottom)
			{
				inputCropEffect!.Rectangle = new System.Numerics.Vector4(inputBounds.Left, inputBounds.Top, inputBounds.Right, inputBounds.Bottom);
				tileEffect!.Rectangle = new(inputBounds.Left, inputBounds.Top, inputBounds.Right, inputBounds.Bottom);
				// The output keeps xx by yy input sizes, starting at the input's top-left. For
				// example, bounds (-50,-50,50,50) with xx=3 and yy=2 give (-50,-50,250,150).
				outputCropEffect!.Rectangle = new(inputBounds.Left, inputBounds.Top, inputBounds.Left + (inputBounds.Right - inputBounds.Left) * xx, inputBounds.Top + (inputBounds.Bottom - inputBounds.Top) * yy);
				// This shifts the grid back over the input's position. Continuing the example, the
				// shift is (-100,-50), so the result spans (-150,-100,150,50) and stays centered
				// on the origin.
				centeringEffect!.TransformMatrix = System.Numerics.Matrix3x2.CreateTranslation(inputBounds.Left * (xx - 1), inputBounds.Top * (yy - 1));
			}
			if (isFirst || this.interpolationMode != interpolationMode)
			{
				centeringEffect!.InterPolationMode = interpolationMode;
			}
			isFirst = false;
			x = xx;
			y = yy;
			this.inputBounds = inputBounds;
			this.interpolationMode = interpolationMode;
			return effectDescription.DrawDescription;
		}

		protected override void ClearEffectChain()
		{
			tileEffect?.SetInput(0, null, true);
			outputCropEffect?.SetInput(0, null, true);
			centeringEffect?.SetInput(0, null, true);
		}

		protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
		{
			var dc = devices.DeviceContext;
			inputCropEffect = new(dc);
			disposer.Collect(inputCropEffect);
			tileEffect = new(dc);
			disposer.Collect(tileEffect);
			outputCropEffect = new(dc);
			disposer.Collect(outputCropEffect);
			centeringEffect = new(dc);
			disposer.Collect(centeringEffect);

			// Each temporary Output handle is disposed once it is linked to the next stage. Only
			// the final output is kept and registered with the disposer.
			using (var inputImage = inputCropEffect.Output)
				tileEffect.SetInput(0, inputImage, true);
			using (var tileImage = tileEffect.Output)
				outputCropEffect.SetInput(0, tileImage, true);
			using (var outputImage = outputCropEffect.Output)
				centeringEffect.SetInput(0, outputImage, true);
			ID2D1Image output = centeringEffect.Output;
			disposer.Collect(output);
			return output;
		}

		protected override void setInput(ID2D1Image input)
		{
			inputCropEffect?.SetInput(0, input, true);
		}
	}
}

/*
 * Tints the input with the item's Color using a Direct2D Tint effect. The color is pushed to the
 * effect only on the first Update or when it changes. Update dereferences the effect, so
 * CreateEffect must have run first.
 */
using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
	public class TintEffect : VideoEffectProcessorBase
	{
		readonly YukkuriMovieMaker.Project.Effects.TintEffect item;
		bool isFirst = true;
		Color color;
		Tint? effect;

		public TintEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.TintEffect item) : base(devices)
		{
			this.item = item;
		}

		protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
		{
			effect = new Tint(devices.DeviceContext);
			disposer.Collect(effect);
			var output = effect.Output;
			disposer.Collect(output);
			return output;
		}

		protected override void setInput(ID2D1Image input)
		{
			effect?.SetInput(0, input, true);
		}

		protected override void ClearEffectChain()
		{
			SetInput(null);
		}

		public override DrawDescription Update(EffectDescription effectDescription)
		{
			var color = item.Color;
			if (isFirst || this.color != color)
			{
				// The channels are scaled to 0–1 and then multiplied by alpha. For example, R=255
				// with A=128 becomes (1,0,0,1)×128/255 ≈ (0.502,0,0,0.502).
				effect!.Color = new Vector4(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, 1.0f) * (float)color.A / 255.0f;
			}
			isFirst = false;
			this.color = color;
			return effectDescription.DrawDescription;
		}
	}
}

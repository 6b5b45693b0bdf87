/*
 * CreateEffect builds a fixed graph once: the input feeds three ColorMatrix effects, each feeds an
 * AffineTransform2D, and a Plus Composite adds the three. Update reads Strength for the current
 * frame, finds the input's centre and rewrites the scale matrices on the first call or when either
 * value changed. ClearEffectChain detaches the source and every internal link.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    /// <summary>
    /// Chromatic aberration from built-in effects: the red, green and blue channels are split
    /// (each carrying a third of the alpha), red is enlarged and blue shrunk by Strength percent
    /// about the image centre, and the three are added back together.
    /// </summary>
    class ChromaticAberration : VideoEffectProcessorBase
    {
        readonly Project.Effects.ChromaticAberrationEffect item;
        /// <summary>
        /// One entry per channel in red, green, blue order; index i is used in both arrays and as
        /// the composite input slot.
        /// </summary>
        readonly ColorMatrix?[] channels = new ColorMatrix?[3];
        readonly AffineTransform2D?[] transforms = new AffineTransform2D?[3];
        Composite? composite;
        /// <summary>
        /// isFirst, strength and center cache the last applied state so the matrices are only set
        /// when something changed.
        /// </summary>
        bool isFirst = true;
        double strength;
        Vector2 center;

        public ChromaticAberration(IGraphicsDevicesAndContext devices, Project.Effects.ChromaticAberrationEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var dc = devices.DeviceContext;
            composite = new Composite(dc) { Mode = CompositeMode.Plus };
            disposer.Collect(composite);
            composite.SetInputCount(3);
            for (int i = 0; i < 3; i++)
            {
                // Row i of the 5x4 matrix keeps only colour channel i, and alpha is multiplied by
                // 1/3 so the three alphas add back to the original under Plus.
                var channel = new ColorMatrix(dc)
                {
                    Matrix = new Matrix5x4(
                        i == 0 ? 1 : 0, 0, 0, 0,
                        0, i == 1 ? 1 : 0, 0, 0,
                        0, 0, i == 2 ? 1 : 0, 0,
                        0, 0, 0, 1f / 3,
                        0, 0, 0, 0),
                };
                disposer.Collect(channel);
                channels[i] = channel;

                var transform = new AffineTransform2D(dc);
                disposer.Collect(transform);
                transforms[i] = transform;
                using (var channelOutput = channel.Output)
                    transform.SetInput(0, channelOutput, true);
                using (var transformOutput = transform.Output)
                    composite.SetInput(i, transformOutput, true);
            }
            var output = composite.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            foreach (var channel in channels)
                channel?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Detaches the source first, then the links between the internal effects.
            SetInput(null);
            for (int i = 0; i < 3; i++)
            {
                transforms[i]?.SetInput(0, null, true);
                composite?.SetInput(i, null, true);
            }
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var strength = item.Strength.GetValue(effectDescription.ItemPosition.Frame, effectDescription.ItemDuration.Frame, effectDescription.FPS);
            var center = Vector2.Zero;
            if (input is not null)
            {
                // Centre of the input's local bounds; for bounds from 0 to 200 wide it is 100, so
                // scaling keeps that point fixed.
                var b = devices.DeviceContext.GetImageLocalBounds(input);
                center = new Vector2((b.Left + b.Right) / 2, (b.Top + b.Bottom) / 2);
            }
            // Compared before the cache is updated below, so the first frame always sets the
            // matrices even if strength is 0.
            if (isFirst || this.strength != strength || this.center != center)
            {
                // Strength is a percentage: 10 gives s = 0.1, so red is scaled by 1.1 and blue by
                // 0.9 about the centre, while green stays as it is.
                var s = (float)(strength / 100);
                transforms[0]!.TransformMatrix = Matrix3x2.CreateScale(1 + s, center);
                transforms[1]!.TransformMatrix = Matrix3x2.Identity;
                // Blue's scale is floored at 0, so a strength above 100 shrinks blue to a point
                // rather than flipping it.
                transforms[2]!.TransformMatrix = Matrix3x2.CreateScale(Math.Max(0, 1 - s), center);
            }
            isFirst = false;
            this.strength = strength;
            this.center = center;
            return effectDescription.DrawDescription;
        }
    }
}

/*
 * Wraps a one-input Direct2D pixel shader. The public Size reaches EffectImpl by property index,
 * and EffectImpl clamps it and keeps it in a constant buffer beside the current input rect. The
 * buffer is re-sent to the shader whenever either value changes. Rect mapping refreshes the stored
 * input rect and asks for input reaching Size pixels past every edge of the output.
 */
using System.Runtime.InteropServices;
using System.Numerics;
using System.Windows;
using Vortice;
using Vortice.Direct2D1;
using static YukkuriMovieMaker.Player.Video.Effects.CustomEffects.CircleMosaic.EffectImpl;
using Vortice.Mathematics;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    /// <summary>
    /// A mosaic of round cells of Size pixels: the same inputs as <see cref="Mosaic"/>, drawn by the
    /// CircleMosaic shader.
    /// </summary>
    internal sealed class CircleMosaic : D2D1CustomShaderEffectBase
    {
        public CircleMosaic(Commons.IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        /// <summary>
        /// Goes through the effect property index, so a value set here passes the 1 to 5000 clamp
        /// in EffectImpl.
        /// </summary>
        public float Size
        {
            get => GetFloatValue((int)Properties.Size);
            set => SetValue((int)Properties.Size, value);
        }

        [CustomEffect(1)]
        internal unsafe class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            {
                Size,
            }

            /// <summary>
            /// The buffer is copied to the shader as raw bytes, so field order and sizes must stay
            /// in step with the shader's constant buffer.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            struct ConstantBuffer
            {
                public RawRect InputRect;
                public float Size;
            }

            private ConstantBuffer constants = new();

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Size)]
            public float Size
            {
                get => constants.Size;
                set
                {
                    // For example, 0 is kept as 1 and 8000 as 5000, and the new value is pushed at
                    // once.
                    constants.Size = MathHelper.Clamp(value, 1f, 5000f);
                    UpdateConstants();
                }
            }

            public EffectImpl() : base(ShaderResourceUri.Get("CircleMosaic"))
            {
            }

            protected override void UpdateConstants()
            {
                // Nothing is sent while drawInformation is null.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                base.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);

                // Re-uploads only when inputRect, as it stands after the base mapping, differs
                // from the stored rect, so repeated mapping of the same area sends nothing.
                if (!constants.InputRect.Equals(inputRect))
                {
                    constants.InputRect = inputRect;
                    UpdateConstants();
                }
            }

            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                // Size is truncated to an int: with Size 20.7, an output of (0,0,100,100) asks for
                // input (-20,-20,120,120). The clamp keeps the margin at least 1.
                inputRects[0] = new RawRect(
                    outputRect.Left - (int)Size,
                    outputRect.Top - (int)Size,
                    outputRect.Right + (int)Size,
                    outputRect.Bottom + (int)Size
                );
            }
        }
    }
}

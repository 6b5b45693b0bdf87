/*
 * Wraps the "PolarTransform" pixel-shader effect with Core and Twist parameters. EffectImpl keeps
 * them in a constant buffer together with the clamped input rectangle and a computed output size,
 * and uploads the buffer when these change. The output is a square centred on the origin, sized
 * from the input's width and height and from Core. Every output region requests the whole stored
 * input rectangle, so MapInputRectsToOutputRect must run before MapOutputRectToInputRects.
 */
using System.Runtime.InteropServices;
using System.Numerics;
using System.Windows;
using Vortice;
using Vortice.Direct2D1;
using static YukkuriMovieMaker.Player.Video.Effects.CustomEffects.PolarTransform.EffectImpl;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class PolarTransform : D2D1CustomShaderEffectBase
    {
        public PolarTransform(Commons.IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public float Core
        {
            get => GetFloatValue((int)Properties.Core);
            set => SetValue((int)Properties.Core, value);
        }

        public float Twist
        {
            get => GetFloatValue((int)Properties.Twist);
            set => SetValue((int)Properties.Twist, value);
        }

        [CustomEffect(1)]
        internal unsafe class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            {
                Core,
                Twist,
            }

            /// <summary>
            /// InputRect and OutputSize are filled in by MapInputRectsToOutputRect rather than by
            /// properties. The field order must match the shader.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct ConstantBuffer
            {
                public RawRect InputRect;
                public float OutputSize;

                public float Core;
                public float Twist;
            }

            private ConstantBuffer constants = new();

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Core)]
            public float Core
            {
                get => constants.Core;
                // Each setter stores the value and re-uploads the buffer; with no drawInformation
                // yet, the value only waits in constants.
                set
                {
                    constants.Core = value;
                    UpdateConstants();
                }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Twist)]
            public float Twist
            {
                get => constants.Twist;
                set
                {
                    constants.Twist = value;
                    UpdateConstants();
                }
            }

            public EffectImpl() : base(ShaderResourceUri.Get("PolarTransform"))
            {
            }

            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                // The first input rectangle is clamped before use, and the result is stored in
                // inputRect for the reverse mapping.
                inputRect = ClampInputRect(inputRects[0]);

                // Half side = (width + height + Core·π) / π. Width 300, height 200 and Core 0 give
                // about 159.15; Core 100 gives about 259.15.
                var outputSize = ((inputRect.Right - inputRect.Left) + ((inputRect.Bottom - inputRect.Top) + Core * float.Pi)) * 2 / (float.Pi * 2);

                // The casts truncate, so 159.15 yields the square (-159,-159,159,159).
                outputRect = new((int)-outputSize, (int)-outputSize, (int)outputSize, (int)outputSize);
                outputOpaqueSubRect = default;

                // The shader gets the full side, twice the half side (about 318.3 in the example).
                // The buffer is re-uploaded only when the rectangle or that value has changed.
                if (!constants.InputRect.Equals(inputRect) || constants.OutputSize != outputSize * 2)
                {
                    constants.InputRect = inputRect;
                    constants.OutputSize = outputSize * 2;

                    UpdateConstants();
                }
            }

            /// <summary>
            /// Ignores the requested region and asks for the whole input rectangle stored by the
            /// last forward mapping.
            /// </summary>
            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                inputRects[0] = inputRect;
            }
        }
    }
}

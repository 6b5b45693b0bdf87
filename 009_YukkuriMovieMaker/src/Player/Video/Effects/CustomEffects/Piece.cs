/*
 * Wraps the "Piece" pixel-shader effect, which takes four 2D points. The outer class forwards each
 * point by index to EffectImpl, which stores the points in a constant buffer and uploads it to the
 * shader on every change. The output rectangle is the input rectangle cut down to the axis-aligned
 * bounding box of the four points, so nothing is produced outside that box.
 */
using System.Runtime.InteropServices;
using System.Numerics;
using System.Windows;
using Vortice;
using Vortice.Direct2D1;
using static YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Piece.EffectImpl;
using System.Linq;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class Piece : D2D1CustomShaderEffectBase
    {
        public Piece(Commons.IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public Vector2 P1
        {
            get => GetVector2Value((int)Properties.P1);
            set => SetValue((int)Properties.P1, value);
        }

        public Vector2 P2
        {
            get => GetVector2Value((int)Properties.P2);
            set => SetValue((int)Properties.P2, value);
        }

        public Vector2 P3
        {
            get => GetVector2Value((int)Properties.P3);
            set => SetValue((int)Properties.P3, value);
        }

        public Vector2 P4
        {
            get => GetVector2Value((int)Properties.P4);
            set => SetValue((int)Properties.P4, value);
        }

        [CustomEffect(1)]
        internal unsafe class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            /// <summary>
            /// These indices link the outer Vector2 getters and setters to the CustomEffectProperty
            /// attributes below; they must stay in step.
            /// </summary>
            public enum Properties
            {
                P1,
                P2,
                P3,
                P4,
            }

            /// <summary>
            /// Four Vector2 values, 32 bytes in all, in P1 to P4 order to match the shader.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct ConstantBuffer
            {
                public Vector2 P1;
                public Vector2 P2;
                public Vector2 P3;
                public Vector2 P4;
            }

            private ConstantBuffer constants = new();

            [CustomEffectProperty(PropertyType.Vector2, (int)Properties.P1)]
            public Vector2 P1
            {
                get => constants.P1;
                // Every setter stores the point and re-uploads the buffer; while drawInformation
                // is null the upload is skipped and the point waits in constants.
                set
                {
                    constants.P1 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, (int)Properties.P2)]
            public Vector2 P2
            {
                get => constants.P2;
                set
                {
                    constants.P2 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, (int)Properties.P3)]
            public Vector2 P3
            {
                get => constants.P3;
                set
                {
                    constants.P3 = value;
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Vector2, (int)Properties.P4)]
            public Vector2 P4
            {
                get => constants.P4;
                set
                {
                    constants.P4 = value;
                    UpdateConstants();
                }
            }

            public EffectImpl() : base(ShaderResourceUri.Get("Piece"))
            {
            }

            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            /// <summary>
            /// Takes the minimum and maximum X and Y of the four points and intersects that box
            /// with the input. For example, input (0,0,1920,1080) with points (100,50), (500,60),
            /// (480,400) and (90,390) gives (100,50,500,400).
            /// </summary>
            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                var inputRect = inputRects[0];
                // P1 to P4 here read the implementation's own stored constants.
                var v = new Vector2[] { P1, P2, P3, P4 };
                // Math.Max and Math.Min compare the int bounds with float coordinates, and the
                // cast truncates toward zero, so 100.7 becomes 100 and -0.5 becomes 0.
                var output = new RawRect(
                    (int)Math.Max(inputRect.Left, v.Select(x => x.X).Min()),
                    (int)Math.Max(inputRect.Top, v.Select(x => x.Y).Min()),
                    (int)Math.Min(inputRect.Right, v.Select(x => x.X).Max()),
                    (int)Math.Min(inputRect.Bottom, v.Select(x => x.Y).Max())
                );
                outputRect = output;
                // No part of the output is reported as opaque.
                outputOpaqueSubRect = default;
            }
        }
    }
}

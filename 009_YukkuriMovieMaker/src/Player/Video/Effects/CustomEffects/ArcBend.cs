/*
 * Bends the input image along an arc. The outer class exposes three float properties that forward
 * by index to the inner effect implementation, which copies them into a constant buffer for the
 * pixel shader. When MapInputRectsToOutputRect is called, it clamps the input rectangle, stores it
 * in the same buffer, and maps the rectangle's edges through the bend to find the output bounds.
 * It remembers that output rectangle so MapInvalidRect can return it, and
 * MapOutputRectToInputRects always asks for the stored input rectangle.
 */
using System;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    // 画像を軸に沿って円弧状に曲げるエフェクト。
    internal sealed class ArcBend : D2D1CustomShaderEffectBase
    {
        public ArcBend(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        /// <summary>
        /// Total arc angle in radians used by the bounds calculation; a magnitude below BendEpsilon
        /// leaves the output rectangle equal to the input rectangle.
        /// </summary>
        public float BendAngle
        {
            get => GetFloatValue((int)EffectImpl.Properties.BendAngle);
            set => SetValue((int)EffectImpl.Properties.BendAngle, value);
        }

        /// <summary>
        /// Direction of the bend axis in radians; 0 runs the axis along x, and π/2 runs it along y.
        /// </summary>
        public float AxisAngle
        {
            get => GetFloatValue((int)EffectImpl.Properties.AxisAngle);
            set => SetValue((int)EffectImpl.Properties.AxisAngle, value);
        }

        /// <summary>
        /// Position along the axis that stays fixed, as a fraction of the wrapped length: 0.5 keeps
        /// the centre in place and 0 keeps the leading edge.
        /// </summary>
        public float Anchor
        {
            get => GetFloatValue((int)EffectImpl.Properties.Anchor);
            set => SetValue((int)EffectImpl.Properties.Anchor, value);
        }

        [CustomEffect(1)]
        class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            const float BendEpsilon = 1e-4f;

            public enum Properties
            {
                BendAngle,
                AxisAngle,
                Anchor,
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.BendAngle)]
            public float BendAngle
            {
                get => constants.BendAngle;
                // Each setter uploads the whole buffer again, so a change reaches the shader as
                // soon as drawInformation exists.
                set { constants.BendAngle = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.AxisAngle)]
            public float AxisAngle
            {
                get => constants.AxisAngle;
                set { constants.AxisAngle = value; UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Anchor)]
            public float Anchor
            {
                get => constants.Anchor;
                set { constants.Anchor = value; UpdateConstants(); }
            }

            ConstantBuffer constants;

            // 出力矩形が入力から決まらないため前回の出力矩形を持つ。
            // 引数クランプ等で MapInputRectsToOutputRect が呼ばれる前に無効矩形が来ても、最後の出力矩形を返す。
            Vortice.RawRect lastOutputRect = new(
                -1000000, -1000000,
                1000000, 1000000);

            public EffectImpl() : base(ShaderResourceUri.Get("ArcBend"))
            {
            }

            /// <summary>
            /// Before drawInformation is assigned this does nothing; values set earlier stay in
            /// constants and go out with the next call.
            /// </summary>
            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            public override void MapInputRectsToOutputRect(
                Vortice.RawRect[] inputRects,
                Vortice.RawRect[] inputOpaqueSubRects,
                out Vortice.RawRect outputRect,
                out Vortice.RawRect outputOpaqueSubRect)
            {
                inputRect = ClampInputRect(inputRects[0]);
                // > The output of an effect is always full of alpha values (that is, never opaque).
                // https://learn.microsoft.com/en-us/windows/win32/api/d2d1_1/nf-d2d1_1-id2d1effectimpl-maprectstoopaquerect?redirectedfrom=MSDN#return-value
                outputOpaqueSubRect = default;

                // Re-upload only when the clamped rectangle changed, because the shader reads it
                // from the buffer.
                if (!constants.InputRect.Equals(inputRect))
                {
                    constants.InputRect = inputRect;
                    UpdateConstants();
                }

                var width = inputRect.Right - inputRect.Left;
                var height = inputRect.Bottom - inputRect.Top;
                var theta = constants.BendAngle;
                // A near-zero bend or an empty input returns the input rectangle, which also
                // avoids dividing by theta (or by a zero length) below.
                if (MathF.Abs(theta) < BendEpsilon || width <= 0 || height <= 0)
                {
                    lastOutputRect = outputRect = inputRect;
                    return;
                }

                var cx = (inputRect.Left + inputRect.Right) * 0.5f;
                var cy = (inputRect.Top + inputRect.Bottom) * 0.5f;
                var ca = MathF.Cos(constants.AxisAngle);
                var sa = MathF.Sin(constants.AxisAngle);
                // Extent of the input projected on the axis: a 200×100 image gives 200 at axis
                // angle 0 and 100 at π/2.
                var lWrap = width * MathF.Abs(ca) + height * MathF.Abs(sa);
                // Radius at which an arc of length lWrap spans theta radians: 200 at π gives r ≈
                // 63.66; a negative theta gives a negative radius.
                var r = lWrap / theta;
                // Axis coordinate of the fixed line: anchor 0.5 gives 0, and anchor 0 gives
                // -lWrap/2.
                var s0 = (constants.Anchor - 0.5f) * lWrap;

                var minX = float.MaxValue;
                var minY = float.MaxValue;
                var maxX = float.MinValue;
                var maxY = float.MinValue;

                void Accumulate(float bx, float by)
                {
                    // Turn the offset from the centre into axis coordinates: s runs along the axis
                    // and t runs across it.
                    var s = bx * ca + by * sa;
                    var t = -bx * sa + by * ca;
                    var angle = (s - s0) / lWrap * theta;
                    var height2 = r - t;
                    // A point with s = s0 lands on (s0, t) and does not move; other points swing
                    // round a centre at distance r from the axis.
                    var x2 = s0 + height2 * MathF.Sin(angle);
                    var y2 = r - height2 * MathF.Cos(angle);

                    // Rotate back to image orientation and add the centre.
                    var px = cx + (x2 * ca - y2 * sa);
                    var py = cy + (x2 * sa + y2 * ca);
                    if (px < minX) minX = px;
                    if (py < minY) minY = py;
                    if (px > maxX) maxX = px;
                    if (py > maxY) maxY = py;
                }

                var halfW = width * 0.5f;
                var halfH = height * 0.5f;

                // 矩形の境界を密にサンプルして軸に沿った伸張部分も包む
                const int samples = 128;
                // Takes 129 evenly spaced points on each of the four edges, with one index i
                // serving all four edges; the bounds are only as fine as this spacing.
                for (var i = 0; i <= samples; i++)
                {
                    var bx = -halfW + width * i / samples;
                    var by = -halfH + height * i / samples;
                    Accumulate(bx, -halfH);  // 上端
                    Accumulate(bx, halfH);   // 下端
                    Accumulate(-halfW, by);  // 左端
                    Accumulate(halfW, by);   // 右端
                }

                // Rounds outward to whole pixels, then adds one pixel on every side.
                outputRect = new Vortice.RawRect(
                    (int)MathF.Floor(minX) - 1,
                    (int)MathF.Floor(minY) - 1,
                    (int)MathF.Ceiling(maxX) + 1,
                    (int)MathF.Ceiling(maxY) + 1);
                lastOutputRect = outputRect;
            }

            /// <summary>
            /// Every output region asks for the full input rectangle stored by the last
            /// MapInputRectsToOutputRect call, since the bend moves pixels across the whole
            /// rectangle.
            /// </summary>
            public override void MapOutputRectToInputRects(Vortice.RawRect outputRect, Vortice.RawRect[] inputRects)
            {
                inputRects[0] = inputRect;
            }

            /// <summary>
            /// Any change in the input invalidates the whole last output rectangle, because one
            /// changed pixel can land anywhere along the arc.
            /// </summary>
            public override Vortice.RawRect MapInvalidRect(int inputIndex, Vortice.RawRect invalidInputRect)
            {
                return lastOutputRect;
            }

            /// <summary>
            /// The field order sets the bytes sent to the pixel shader: the rectangle's four ints
            /// first, then the three floats.
            /// </summary>
            struct ConstantBuffer
            {
                public Vortice.RawRect InputRect;
                public float BendAngle;
                public float AxisAngle;
                public float Anchor;
            }
        }
    }
}

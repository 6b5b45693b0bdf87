/*
 * Wraps a two-input Direct2D pixel shader effect and tells Direct2D which region of each input it
 * needs and which region it can draw. The outer class exposes typed properties that pass through
 * the effect's indexed property system to EffectImpl. EffectImpl's setters copy each value into
 * one ConstantBuffer and upload it to the shader. Mode picks one of three region rules shared by
 * both rectangle-mapping methods: 0 pads by the scale magnitudes, 1 bounds a scale about the
 * center together with its inverse, and 2 bounds a circle around the center. Left, Top, Right and
 * Bottom limit how much of input 0 is requested, while input 1 is always requested over exactly
 * the output area.
 */
using Vortice;
using System.Numerics;
using System.Windows;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

/// <summary>
/// Holds no state of its own; every property reads from or writes to the effect instance created in
/// the constructor.
/// </summary>
internal sealed class DisplacementMap : D2D1CustomShaderEffectBase
{
    public DisplacementMap(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
    {

    }
    /// <summary>
    /// Each wrapper property uses the matching Properties value as its index. That enum order is
    /// the only link between these accessors and the attributed properties in EffectImpl.
    /// </summary>
    public float XScale
    {
        get => GetFloatValue((int)EffectImpl.Properties.XScale);
        set => SetValue((int)EffectImpl.Properties.XScale, value);
    }
    public float YScale
    {
        get => GetFloatValue((int)EffectImpl.Properties.YScale);
        set => SetValue((int)EffectImpl.Properties.YScale, value);
    }
    public float CenterX
    {
        get => GetFloatValue((int)EffectImpl.Properties.CenterX);
        set => SetValue((int)EffectImpl.Properties.CenterX, value);
    }
    public float CenterY
    {
        get => GetFloatValue((int)EffectImpl.Properties.CenterY);
        set => SetValue((int)EffectImpl.Properties.CenterY, value);
    }

    public float Left
    {
        get => GetFloatValue((int)EffectImpl.Properties.Left);
        set => SetValue((int)EffectImpl.Properties.Left, value);
    }

    public float Top
    {
        get => GetFloatValue((int)EffectImpl.Properties.Top);
        set => SetValue((int)EffectImpl.Properties.Top, value);
    }

    public float Right
    {
        get => GetFloatValue((int)EffectImpl.Properties.Right);
        set => SetValue((int)EffectImpl.Properties.Right, value);
    }

    public float Bottom
    {
        get => GetFloatValue((int)EffectImpl.Properties.Bottom);
        set => SetValue((int)EffectImpl.Properties.Bottom, value);
    }

    /// <summary>
    /// Selects the region rule in both mapping methods. Any value other than 0, 1 or 2 makes those
    /// methods throw NotImplementedException.
    /// </summary>
    public int Mode
    {
        get => GetIntValue((int)EffectImpl.Properties.Mode);
        set => SetValue((int)EffectImpl.Properties.Mode, value);
    }



    /// <summary>
    /// The argument 2 declares two inputs, matching GetInputCount and the two indices filled in
    /// MapOutputRectToInputRects.
    /// </summary>
    [CustomEffect(2)]
    private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        /// <summary>
        /// The only store for the shader parameters. Each setter changes one field and re-uploads
        /// the whole struct. The mapping methods read these values either through the properties or
        /// directly, and both routes give the same value.
        /// </summary>
        private ConstantBuffer constants;

        [CustomEffectProperty(PropertyType.Float, (int)Properties.XScale)]
        public float XScale
        {
            get => constants.XScale;
            set { constants.XScale = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.YScale)]
        public float YScale
        {
            get => constants.YScale;
            set { constants.YScale = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.CenterX)]
        public float CenterX
        {
            get => constants.CenterX;
            set { constants.CenterX = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.CenterY)]
        public float CenterY
        {
            get => constants.CenterY;
            set { constants.CenterY = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Left)]
        public float Left
        {
            get => constants.Left;
            set { constants.Left = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Top)]
        public float Top
        {
            get => constants.Top;
            set { constants.Top = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Right)]
        public float Right
        {
            get => constants.Right;
            set { constants.Right = value; UpdateConstants(); }
        }


        [CustomEffectProperty(PropertyType.Float, (int)Properties.Bottom)]
        public float Bottom
        {
            get => constants.Bottom;
            set { constants.Bottom = value; UpdateConstants(); }
        }

        [CustomEffectProperty(PropertyType.Int32, (int)Properties.Mode)]
        public int Mode
        {
            get => constants.Mode;
            set { constants.Mode = value; UpdateConstants(); }
        }

        /// <summary>
        /// The shader is loaded from the resource that ShaderResourceUri.Get returns for this name.
        /// </summary>
        public EffectImpl() : base(ShaderResourceUri.Get("DisplacementMap")) { }

#pragma warning disable CS0649
        /// <summary>
        /// Passed by ref to SetPixelShaderConstantBuffer, so the field order and field types define
        /// the layout the pixel shader reads. Reordering these fields changes which value the
        /// shader sees in each slot.
        /// </summary>
        private struct ConstantBuffer
        {
            public float XScale;

            public float YScale;

            public float CenterX;

            public float CenterY;

            public float Left;

            public float Top;

            public float Right;

            public float Bottom;

            public int Mode;
        }
#pragma warning restore CS0649

        /// <summary>
        /// Members take the values 0 to 8 in declaration order and serve as indices for both the
        /// wrapper and the attributes. Inserting or reordering a member shifts every index after
        /// it.
        /// </summary>
        public enum Properties
        {
            XScale,
            YScale,
            CenterX,
            CenterY,
            Left,
            Top,
            Right,
            Bottom,
            Mode,
        }

        protected override void UpdateConstants()
        {
            // When drawInformation is null the upload is skipped, but the new value still stays in
            // constants.
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

        /// <summary>
        /// Derives the output bounds from input 0 alone. The opaque sub-rect is left empty, so none
        /// of the output is reported as opaque.
        /// </summary>
        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            outputOpaqueSubRect = new RawRect();
            if (Mode == 0)
            {
                // Pads each side by the absolute scale rounded up. With XScale -3.2 the pad is 4,
                // so input (0,0,100,100) with the same YScale becomes (-4,-4,104,104).
                int offsetX = (int)Math.Ceiling(Math.Abs(XScale));
                int offsetY = (int)Math.Ceiling(Math.Abs(YScale));
                outputRect = new RawRect(
                    inputRects[0].Left - offsetX,
                    inputRects[0].Top - offsetY,
                    inputRects[0].Right + offsetX,
                    inputRects[0].Bottom + offsetY);
            }
            else if (Mode == 1)
            {
                var rect = inputRects[0];
                Vector2[] rectPoints =
                [
                        new((float)rect.Left, (float)rect.Top),
                        new((float)rect.Right, (float)rect.Top),
                        new((float)rect.Left, (float)rect.Bottom),
                        new((float)rect.Right, (float)rect.Bottom),
                ];

                // matrix1 scales about (CenterX, CenterY) and matrix2 scales by the reciprocal.
                // The bounds therefore cover the corners both enlarged and shrunk: with XScale 2
                // and center 0, x = 100 maps to both 200 and 50.
                var matrix1 = Matrix3x2.CreateScale(XScale, YScale, new Vector2(CenterX, CenterY));
                var matrix2 = Matrix3x2.CreateScale(1 / XScale, 1 / YScale, new Vector2(CenterX, CenterY));


                var r = rectPoints.Select(p => Vector2.Transform(p, matrix1))
                    .Concat(rectPoints.Select(p => Vector2.Transform(p, matrix2)))
                    .ToArray();

                // Casting to int truncates toward zero, so fractional extremes are not rounded
                // outward.
                outputRect = new RawRect(
                    (int)r.Min(p => p.X),
                    (int)r.Min(p => p.Y),
                    (int)r.Max(p => p.X),
                    (int)r.Max(p => p.Y)
                );
            }
            else if (Mode == 2)
            {
                var rect = inputRects[0];
                Vector2[] rectPoints =
                [
                        new((float)rect.Left, (float)rect.Top),
                        new((float)rect.Right, (float)rect.Top),
                        new((float)rect.Left, (float)rect.Bottom),
                        new((float)rect.Right, (float)rect.Bottom),
                ];
                // The radius is the distance from the center to the farthest input corner. For
                // input (0,0,100,100) and center (50,50) it is about 70.71, which truncates to the
                // square (-20,-20,120,120).
                var max = rectPoints.Select(p => p - new Vector2(CenterX, CenterY))
                    .Select(p => p.Length())
                    .Max();

                outputRect = new RawRect(
                    (int)(CenterX - max),
                    (int)(CenterY - max),
                    (int)(CenterX + max),
                    (int)(CenterY + max)
                );
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Fills the input regions needed for a given output area. Input 0 gets a rect that depends
        /// on Mode, and input 1 gets outputRect unchanged.
        /// </summary>
        public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
        {

            if (Mode == 0)
            {
                // Uses the same padding as the forward mapping, then limits the result to the
                // Left..Right and Top..Bottom bounds through GetCroppedInputRect.
                int offsetX = (int)Math.Ceiling(Math.Abs(XScale));
                int offsetY = (int)Math.Ceiling(Math.Abs(YScale));
                var croppingRect = new RawRect(
                    outputRect.Left - offsetX,
                    outputRect.Top - offsetY,
                    outputRect.Right + offsetX,
                    outputRect.Bottom + offsetY);
                inputRects[0] = GetCroppedInputRect(croppingRect);
            }
            else if (Mode == 1)
            {
                // Modes 1 and 2 ignore outputRect and request the whole bounded box, widened
                // outward to whole pixels plus one more on each side.
                inputRects[0] = new RawRect(
                    (int)Math.Floor(constants.Left) - 1,
                    (int)Math.Floor(constants.Top) - 1,
                    (int)Math.Ceiling(constants.Right) + 1,
                    (int)Math.Ceiling(constants.Bottom) + 1);
            }
            else if (Mode == 2)
            {
                inputRects[0] = new RawRect(
                    (int)Math.Floor(constants.Left) - 1,
                    (int)Math.Floor(constants.Top) - 1,
                    (int)Math.Ceiling(constants.Right) + 1,
                    (int)Math.Ceiling(constants.Bottom) + 1);
            }
            else
            {
                throw new NotImplementedException();
            }
            inputRects[1] = outputRect;
        }

        /// <summary>
        /// Intersects rawRect with the bounds after they are widened by floor, ceiling and one
        /// pixel. Returns an empty rect when the two do not overlap.
        /// </summary>
        private RawRect GetCroppedInputRect(RawRect rawRect)
        {
            // The overlap test compares against the unwidened float bounds, not the padded
            // integers used below.
            if (rawRect.Right < Left || Right < rawRect.Left || rawRect.Bottom < Top || Bottom < rawRect.Top)
            {
                return new RawRect(0, 0, 0, 0);
            }

            // Sorting both intervals' ends and taking the middle pair yields their overlap. For
            // example, Left 10.5 and Right 100.2 become 9 and 102; with rawRect spanning 50..200
            // the sorted xs are 9, 50, 102, 200, so the result spans 50 to 102.
            int[] xs = [(int)Math.Floor(Left) - 1, (int)Math.Ceiling(Right) + 1, rawRect.Left, rawRect.Right];
            int[] ys = [(int)Math.Floor(Top) - 1, (int)Math.Ceiling(Bottom) + 1, rawRect.Top, rawRect.Bottom];

            Array.Sort(xs);
            Array.Sort(ys);

            return new RawRect(xs[1], ys[1], xs[2], ys[2]);
        }


        /// <summary>
        /// Must agree with the CustomEffect(2) attribute and with the two slots written in
        /// MapOutputRectToInputRects.
        /// </summary>
        public override int GetInputCount() => 2;
    }
}

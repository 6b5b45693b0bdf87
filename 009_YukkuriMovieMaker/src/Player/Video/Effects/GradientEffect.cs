/*
 * Paints a gradient over a video item's image, blends it with that image, and keeps the result
 * only where the item has alpha. Each Update copies the input into an offscreen bitmap sized to
 * the input's world bounds. It rebuilds a gradient command list only when a gradient parameter
 * changes, and rebuilds a blend command list (bitmap, then gradient on top) when the gradient or
 * the blend mode changed. The AlphaMask takes the blend list as its image and the bitmap as its
 * mask, and an AffineTransform2D moves the masked result from bitmap space back to the input's
 * position. The fields keep the last call's values so unchanged frames reuse the cached lists.
 */
using System.Collections.Immutable;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Project.Effects;
using ExtendMode = YukkuriMovieMaker.Brush.ExtendMode;
using GradientStop = Vortice.Direct2D1.GradientStop;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class GradientEffect : VideoEffectProcessorBase
    {
        private YukkuriMovieMaker.Project.Effects.GradientEffect item;
        private readonly ID2D1DeviceContext6 deviceContext;
        private readonly GradientStopComparer gradientStopComparer;
        private ID2D1CommandList? gradientCommandList;
        private AlphaMask? alphaMaskEffect;
        private ID2D1CommandList? blendCommandList;
        private ID2D1Bitmap? inputBitmap;
        /// <summary>
        /// True until the first Update finishes, so that call builds the bitmap, both command lists
        /// and the transform settings whatever the cached values hold.
        /// </summary>
        private bool isFirst;
        /// <summary>
        /// World bounds of the input seen by the last Update; a change recreates the bitmap and
        /// redraws the gradient.
        /// </summary>
        private RawRectF inputRect;
        private ImmutableList<YukkuriMovieMaker.Brush.GradientStop> stops;
        private ExtendMode extendMode;
        private GradientType gradientType;
        private double x;
        private double y;
        private double opacity;
        private double size;
        private double rotation;
        private YukkuriMovieMaker.Project.Blend blend;
        private AffineTransform2D? centeringEffect;
        private AffineTransform2DInterpolationMode interpolationMode;

        public GradientEffect(Commons.IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.GradientEffect item) : base(devices)
        {
            this.item = item;
            deviceContext = devices.DeviceContext;
            gradientStopComparer = new GradientStopComparer();
            isFirst = true;
            stops = [];
        }

        /// <summary>
        /// Builds the fixed chain AlphaMask → AffineTransform2D and returns the transform's output;
        /// Update fills the mask's two inputs later.
        /// </summary>
        protected override ID2D1Image CreateEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            alphaMaskEffect = new AlphaMask(devices.DeviceContext);
            disposer.Collect(alphaMaskEffect);

            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            {
                using var alphaMaskEffectOutput = alphaMaskEffect.Output;
                centeringEffect.SetInput(0, alphaMaskEffectOutput, true);
            }
            var result = centeringEffect.Output;
            disposer.Collect(result);

            return result;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var currentStopsArray = item.Stops;

            var currentGradientType = item.GradientType;

            var currentX = item.X.GetValue(frame, length, fps);
            var currentY = item.Y.GetValue(frame, length, fps);
            var currentOpacity = item.Opacity.GetValue(frame, length, fps);
            var currentSize = item.Size.GetValue(frame, length, fps);
            var currentRotation = item.Rotation.GetValue(frame, length, fps);
            var currentBlend = item.Blend;

            // input is inherited from the base class, and setInput below does nothing, so the
            // current input image is read here on every call.
            var currentInputRect = deviceContext.GetImageWorldBounds(input);
            var currentExtendMode = item.ExtendMode;
            var currentInterpolationMode = Player.Video.InterpolationModeEx.ToTransform2D(effectDescription.DrawDescription.ZoomInterpolationMode);

            // A new bitmap is needed whenever the bounds move or resize, e.g. bounds
            // (-100,-50)-(100,50) give a 200×100 bitmap.
            if (isFirst || currentInputRect != inputRect)
            {
                if (inputBitmap != null)
                    disposer.RemoveAndDispose(ref inputBitmap);
                var bitmapProperties = new BitmapProperties1(
                    new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied),
                    96f,
                    96f,
                    BitmapOptions.Target);

                // Ceiling rounds fractional sizes up (a width of 10.2 gives 11) and the clamp
                // keeps each side between 1 pixel and the device's maximum bitmap size, so empty
                // bounds still get a 1×1 bitmap.
                inputBitmap = deviceContext.CreateBitmap(
                    new((int)Math.Clamp(Math.Ceiling(currentInputRect.Right - currentInputRect.Left), 1, deviceContext.MaximumBitmapSize)
                            , (int)Math.Clamp(Math.Ceiling(currentInputRect.Bottom - currentInputRect.Top), 1, deviceContext.MaximumBitmapSize)),
                    nint.Zero,
                    0,
                    bitmapProperties);
                disposer.Collect(inputBitmap);

                // Input 1 of the AlphaMask is the mask, so the gradient survives only where the
                // copied input has alpha.
                alphaMaskEffect.SetInput(1, inputBitmap, true);
                // Drawing into the bitmap shifts the input by (-Left, -Top); this translation
                // undoes that shift, e.g. Left=-100, Top=-50 moves the result back by (-100, -50).
                centeringEffect.TransformMatrix = System.Numerics.Matrix3x2.CreateTranslation(currentInputRect.Left, currentInputRect.Top);
            }

            if (isFirst || interpolationMode != currentInterpolationMode)
            {
                centeringEffect.InterPolationMode = currentInterpolationMode;
            }

            // The bitmap is repainted on every call, while the command lists that draw it are
            // rebuilt only when parameters change.
            deviceContext.Target = inputBitmap;
            deviceContext.BeginDraw();
            deviceContext.Clear(null);
            // Drawing at (-Left, -Top) puts the input's top-left corner at the bitmap's origin.
            deviceContext.DrawImage(input, new System.Numerics.Vector2(-currentInputRect.Left, -currentInputRect.Top), Vortice.Direct2D1.InterpolationMode.Linear, CompositeMode.SourceOver);
            deviceContext.EndDraw();
            deviceContext.Target = null;

            bool redrawed = false;

            // Any change to bounds, gradient type, stops, extend mode, position, opacity, size or
            // rotation replaces the gradient list; the blend mode alone does not.
            if (isFirst
                || inputRect != currentInputRect
                || gradientType != currentGradientType
                || !stops.SequenceEqual(currentStopsArray, gradientStopComparer)
                || extendMode != currentExtendMode
                || x != currentX
                || y != currentY
                || opacity != currentOpacity
                || size != currentSize
                || rotation != currentRotation
                )
            {
                if (gradientCommandList != null)
                    disposer.RemoveAndDispose(ref gradientCommandList);

                // A gradient type other than Linear, Round or Convex throws NotSupportedException.
                gradientCommandList = currentGradientType switch
                {
                    GradientType.Linear => CreateLinearGradientImage(currentStopsArray, currentExtendMode, currentX, currentY, currentOpacity, currentSize, currentRotation, ref currentInputRect),
                    GradientType.Round => CreateRadialGradientImage(currentStopsArray, currentExtendMode, currentX, currentY, currentOpacity, currentSize, ref currentInputRect),
                    GradientType.Convex => CreateConvexGradientImage(currentStopsArray, currentExtendMode, currentX, currentY, currentOpacity, currentSize, currentRotation, ref currentInputRect),
                    _ => throw new NotSupportedException($"NotSupportedGradientType : {currentGradientType}"),
                };
                disposer.Collect(gradientCommandList);

                redrawed = true;
            }

            if (isFirst || redrawed || blend != currentBlend)
            {
                // Detaches the old blend list from the AlphaMask before that list is disposed just
                // below.
                alphaMaskEffect.SetInput(0, null, true);

                if (blendCommandList != null)
                    disposer.RemoveAndDispose(ref blendCommandList);
                blendCommandList = deviceContext.CreateCommandList();
                disposer.Collect(blendCommandList);
                deviceContext.Target = blendCommandList;
                deviceContext.BeginDraw();
                deviceContext.Clear(null);

                // The input is drawn first so the gradient is composited or blended on top of it.
                deviceContext.DrawImage(inputBitmap, Vortice.Direct2D1.InterpolationMode.Linear, CompositeMode.SourceOver);

                // Blend values that map to a Direct2D composite mode are drawn with that mode; the
                // others go through BlendImage with the matching blend mode.
                if (currentBlend.IsCompositionEffect())
                {
                    deviceContext.DrawImage(gradientCommandList, Vortice.Direct2D1.InterpolationMode.Linear, currentBlend.ToD2DCompositionMode());
                }
                else
                {
                    deviceContext.BlendImage(
                        gradientCommandList,
                        currentBlend.ToD2DBlendMode(),
                        null,
                        null,
                        Vortice.Direct2D1.InterpolationMode.Linear);
                }
                deviceContext.EndDraw();
                deviceContext.Target = null;
                // A Direct2D command list must be closed before it can be used as an image input.
                blendCommandList.Close();

                alphaMaskEffect.SetInput(0, blendCommandList, true);
            }

            // After both assignments the border mode is Soft on every call.
            centeringEffect.BorderMode = BorderMode.Hard;
            centeringEffect.BorderMode = BorderMode.Soft;

            isFirst = false;
            inputRect = currentInputRect;
            // Clones of the stops are kept so the next call's SequenceEqual with
            // gradientStopComparer compares against the values seen here.
            stops = [.. currentStopsArray
                        .Select(x => x.Clone())];
            gradientType = currentGradientType;
            this.x = currentX;
            this.y = currentY;
            this.opacity = currentOpacity;
            this.size = currentSize;
            this.rotation = currentRotation;
            blend = currentBlend;
            interpolationMode = currentInterpolationMode;
            extendMode = currentExtendMode;

            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// Converts byte color channels to the 0–1 floats Direct2D uses, e.g. 255 → 1.0 and 128 →
        /// about 0.502; offsets are passed through as floats.
        /// </summary>
        private static GradientStop[] CreateGradientStops(ImmutableList<YukkuriMovieMaker.Brush.GradientStop> stops)
        {
            return stops.Select(x =>
            {
                var position = (float)x.Offset;
                var color = new Color4(x.Color.R / (float)byte.MaxValue, x.Color.G / (float)byte.MaxValue, x.Color.B / (float)byte.MaxValue, x.Color.A / (float)byte.MaxValue);
                return new GradientStop(position, color);
            })
            .ToArray();
        }

        /// <summary>
        /// A circle of radius size/2 around the origin, moved by the brush transform; rotation is
        /// not used because a circle ignores it.
        /// </summary>
        private ID2D1CommandList CreateRadialGradientImage(ImmutableList<YukkuriMovieMaker.Brush.GradientStop> stops, ExtendMode extendMode, double currentX, double currentY, double currentOpacity, double currentSize, ref RawRectF currentInputRect)
        {
            var radialGradientProperties = new RadialGradientBrushProperties()
            {
                Center = new Vector2(0, 0),
                RadiusX = (float)(currentSize / 2d),
                RadiusY = (float)(currentSize / 2d),
            };

            // Opacity is a percentage (50 → 0.5); the transform maps world (X, Y) into bitmap
            // space, e.g. X=0 with Left=-100 puts the center at bitmap x=100.
            var brushProperties = new BrushProperties()
            {
                Opacity = (float)(currentOpacity / 100f),
                Transform = System.Numerics.Matrix3x2.CreateTranslation(-currentInputRect.Left, -currentInputRect.Top) * System.Numerics.Matrix3x2.CreateTranslation((float)currentX, (float)currentY),
            };

            using var gradientStopCollection = deviceContext.CreateGradientStopCollection(CreateGradientStops(stops), extendMode.ToD2DExtendMode());

            using var gradientBrush = deviceContext.CreateRadialGradientBrush(radialGradientProperties, brushProperties, gradientStopCollection);

            return CreateGradientCommandList(ref currentInputRect, gradientBrush);
        }

        private ID2D1CommandList CreateLinearGradientImage(ImmutableList<YukkuriMovieMaker.Brush.GradientStop> stops, ExtendMode extendMode, double currentX, double currentY, double currentOpacity, double currentSize, double currentRotation, ref RawRectF currentInputRect)
        {
            // A vertical gradient from -size/2 to +size/2; the 0.01 floor keeps the start and end
            // points apart when size is zero or negative.
            var linearGradientProperties = new LinearGradientBrushProperties()
            {
                StartPoint = new Vector2(0, -Math.Max((float)(currentSize / 2d), 0.01f)),
                EndPoint = new Vector2(0, Math.Max((float)(currentSize / 2d), 0.01f)),
            };

            // System.Numerics multiplies left to right, so the axis is first rotated (degrees →
            // radians, 90 → π/2) about the origin, then shifted into bitmap space, then moved to
            // (X, Y).
            var brushProperties = new BrushProperties()
            {
                Opacity = (float)(currentOpacity / 100f),
                Transform = System.Numerics.Matrix3x2.CreateRotation((float)(currentRotation / 180f * Math.PI)) * System.Numerics.Matrix3x2.CreateTranslation(-currentInputRect.Left, -currentInputRect.Top) * System.Numerics.Matrix3x2.CreateTranslation((float)currentX, (float)currentY),
            };

            using var gradientStopCollection = deviceContext.CreateGradientStopCollection(CreateGradientStops(stops), extendMode.ToD2DExtendMode());

            using var gradientBrush = deviceContext.CreateLinearGradientBrush(linearGradientProperties, brushProperties, gradientStopCollection);

            return CreateGradientCommandList(ref currentInputRect, gradientBrush);
        }

        private ID2D1CommandList CreateConvexGradientImage(ImmutableList<YukkuriMovieMaker.Brush.GradientStop> stops, ExtendMode extendMode, double currentX, double currentY, double currentOpacity, double currentSize, double currentRotation, ref RawRectF currentInputRect)
        {
            // Mirrors the stops so the gradient runs out and back: stops 0 red, 1 blue become 0
            // red, 0.5 blue, 0.5 blue, 1 red, compressing the original ramp into each half.
            var finalStops = new[] { CreateGradientStops(stops).Select(x => new GradientStop(x.Position / 2, x.Color)), CreateGradientStops(stops).Reverse().Select(x => new GradientStop(1 - (x.Position / 2), x.Color)) }
                                .SelectMany(x => x).ToArray();

            var linearGradientProperties = new LinearGradientBrushProperties()
            {
                StartPoint = new Vector2(0, -Math.Max((float)(currentSize / 2d), 0.01f)),
                EndPoint = new Vector2(0, Math.Max((float)(currentSize / 2d), 0.01f)),
            };

            var brushProperties = new BrushProperties()
            {
                Opacity = (float)(currentOpacity / 100f),
                Transform = System.Numerics.Matrix3x2.CreateRotation((float)(currentRotation / 180f * Math.PI)) * System.Numerics.Matrix3x2.CreateTranslation(-currentInputRect.Left, -currentInputRect.Top) * System.Numerics.Matrix3x2.CreateTranslation((float)currentX, (float)currentY),
            };

            using var gradientStopCollection = deviceContext.CreateGradientStopCollection(finalStops, extendMode.ToD2DExtendMode());

            using var gradientBrush = deviceContext.CreateLinearGradientBrush(linearGradientProperties, brushProperties, gradientStopCollection);

            return CreateGradientCommandList(ref currentInputRect, gradientBrush);
        }

        /// <summary>
        /// Records a fill of a rectangle with the bitmap's size at the origin, so the gradient
        /// covers exactly the area of the copied input.
        /// </summary>
        private ID2D1CommandList CreateGradientCommandList(ref RawRectF currentInputRect, ID2D1Brush gradientBrush)
        {
            var commandList = deviceContext.CreateCommandList();
            deviceContext.Target = commandList;
            deviceContext.BeginDraw();
            deviceContext.Clear(null);
            deviceContext.FillRectangle(new RawRectF(0, 0, currentInputRect.Right - currentInputRect.Left, currentInputRect.Bottom - currentInputRect.Top), gradientBrush);
            deviceContext.EndDraw();
            deviceContext.Target = null;
            commandList.Close();

            return commandList;
        }

        /// <summary>
        /// Clears the base input and both AlphaMask inputs so the chain no longer references the
        /// images from the last Update.
        /// </summary>
        protected override void ClearEffectChain()
        {
            base.ClearInput();

            alphaMaskEffect?.SetInput(0, null, true);

            alphaMaskEffect?.SetInput(1, null, true);
        }

        /// <summary>
        /// Does nothing because Update reads the input directly and draws it into its own bitmap.
        /// </summary>
        protected override void setInput(ID2D1Image input)
        {
        }
    }
}

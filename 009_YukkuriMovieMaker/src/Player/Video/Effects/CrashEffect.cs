/*
 * Shatters the input image into a grid of jittered four-cornered pieces and draws each piece with
 * its own 3D transform into an offscreen bitmap. CreateEffect builds the graphics chain once: the
 * piece custom effect feeds a 3D transform, and a separate centering transform supplies the
 * returned output. Each Update call redoes the whole layout. It derives an effect time, places
 * grid points from a seeded random generator, builds Piece objects and drops those off screen. It
 * then sizes a bitmap to the union of the remaining pieces, draws them into it and routes that
 * bitmap through the centering transform. Until the effect time passes zero, the raw input goes
 * through unchanged.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using System.Drawing;
using System.Numerics;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class CrashEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.CrashEffect item;
        readonly IGraphicsDevicesAndContext devices;
        /// <summary>
        /// Cached 2D transform wired at the head of the chain; its output is connected to input 0
        /// of piece when the chain is built.
        /// </summary>
        AffineTransform2D? inputCache;
        /// <summary>
        /// Custom effect that takes the four corner points of one piece at a time; its output feeds
        /// pieceTransform.
        /// </summary>
        CustomEffects.Piece? piece;
        Transform3D? pieceTransform;
        /// <summary>
        /// Offscreen render target holding all drawn pieces; it is released and recreated on every
        /// call that reaches the drawing path.
        /// </summary>
        ID2D1Bitmap1? bitmap;
        AffineTransform2D? centering;
        /// <summary>
        /// Cleared only after a shattered frame is drawn, so until then the interpolation modes are
        /// written again on each call.
        /// </summary>
        bool isFirst;

        AffineTransform2DInterpolationMode interpolationMode2D;
        Transform3DInterpolationMode interpolationMode3D;

        public CrashEffect(IGraphicsDevicesAndContext devices, Project.Effects.CrashEffect item) : base(devices)
        {
            this.item = item;
            this.devices = devices;
            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }
            var dc = devices.DeviceContext;
            var imageBounds = devices.DeviceContext.GetImageLocalBounds(input!);
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            // Cell size is floored at 10, which keeps the grid division finite; the remaining
            // settings are scaled down by 100.
            var size = Math.Max(10, item.Size);
            var speed = item.FlySpeed / 100;
            var fallSpeed = item.FallSpeed / 100;
            var delay = item.Delay / 100;
            var impact = item.Impact / 100;
            var randomRotate = item.RandomRotate / 100;
            var randomVector = item.RandomVector / 100;
            var playbackRate = item.PlaybackRate / 100;

            var position = new Vector3((float)item.X.GetValue(frame, length, fps), (float)item.Y.GetValue(frame, length, fps), (float)item.Z.GetValue(frame, length, fps));
            var startTime = TimeSpan.FromSeconds(item.StartTime);
            // Effect time counts from StartTime. With a rate of 1, a StartTime of 2 s and an item
            // position of 3 s, the time is 1 s. With a rate of -1, a StartTime of 5 s and a
            // position of 2 s, the time is 3 s, and it shrinks to zero at 5 s.
            var time = playbackRate < 0 ? effectDescription.ItemPosition.Time * playbackRate + startTime : effectDescription.ItemPosition.Time * playbackRate - startTime;

            var tmod2d = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();
            var tmod3d = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform3D();
            // Interpolation modes are pushed to the three transforms only on the first call or
            // when the zoom interpolation mode changes.
            if (isFirst || interpolationMode2D != tmod2d || interpolationMode3D != tmod3d)
            {
                inputCache!.InterPolationMode = tmod2d;
                pieceTransform!.InterPolationMode = tmod3d;
                centering!.InterPolationMode = tmod2d;
            }

            // Before the effect time starts, any previous bitmap is detached and disposed, and the
            // centering transform shows the raw input at its own position.
            if (time <= TimeSpan.Zero)
            {
                if (bitmap != null)
                {
                    centering!.SetInput(0, null, true);
                    disposer.RemoveAndDispose(ref bitmap);
                }
                centering!.SetInput(0, input, true);
                centering.TransformMatrix = Matrix3x2.Identity;
                return effectDescription.DrawDescription;
            }

            var width = imageBounds.Right - imageBounds.Left;
            var height = imageBounds.Bottom - imageBounds.Top;
            // Grid points per axis are the cell count plus one, clamped to 1..256. For example, a
            // 100-pixel-wide image with size 30 gives ceil(3.33)+1 = 5 points, so 4 pieces across.
            int cellW = Math.Clamp((int)Math.Ceiling(width / size) + 1, 1, 256);
            int cellH = Math.Clamp((int)Math.Ceiling(height / size) + 1, 1, 256);

            // Re-seeding with the same value on each call reproduces the same random sequence, so
            // while the hash code is unchanged the jitter and the per-piece randomness repeat from
            // frame to frame.
            var random = new Random(item.GetHashCode());
            var coords = new PointF[cellW, cellH];
            for (var i = 0; i < cellW; i++)
            {
                for (var j = 0; j < cellH; j++)
                {
                    // Edge points are pinned to the image bounds so the outer pieces end exactly
                    // on them. Interior points are jittered by up to one cell, and the grid is
                    // shifted back by half its overhang. With 5 points, size 30 and width 100, the
                    // overhang is 150-100 = 50, so each point moves left by 25.
                    var x = i == 0 ? imageBounds.Left : i == cellW - 1 ? imageBounds.Right : MathF.Floor((float)(size * random.NextDouble() + size * i + imageBounds.Left - (cellW * size - width) / 2));
                    var y = j == 0 ? imageBounds.Top : j == cellH - 1 ? imageBounds.Bottom : MathF.Floor((float)(size * random.NextDouble() + size * j + imageBounds.Top - (cellH * size - height) / 2));
                    coords[i, j] = new PointF(x, y);
                }
            }
            var corner1 = new Vector2(imageBounds.Left, imageBounds.Top);
            var corner2 = new Vector2(imageBounds.Right, imageBounds.Bottom);
            // Larger distance of the two bound corners from the origin, handed to every Piece.
            var approximateRadius = Math.Max(corner1.Length(), corner2.Length());

            var pieces = new List<Piece>();
            for (var i = 0; i < cellW - 1; i++)
            {
                for (var j = 0; j < cellH - 1; j++)
                {
                    // Corners go around one cell in order, and the center is their average.
                    var points = new PointF[] { coords[i, j], coords[i + 1, j], coords[i + 1, j + 1], coords[i, j + 1] };
                    var center = new Vector3(points.Sum(x => x.X) / 4, points.Sum(x => x.Y) / 4, 0);
                    var p = new Piece(points, time, center, position, approximateRadius, random, size, speed, fallSpeed, delay, impact, randomRotate, randomVector, effectDescription.DrawDescription.Camera);
                    // Pieces reported as off screen are dropped before the bounds are computed and
                    // before anything is drawn.
                    if (p.IsDisplayOnScreen(effectDescription.ScreenSize, effectDescription.DrawDescription))
                    {
                        pieces.Add(p);
                    }
                }
            }
            // Starts inverted so the first rectangle replaces it. If no piece survives, it stays
            // inverted and the check below falls back to a 2-by-2 box around the origin.
            var newBounds = new RawRectF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
            foreach (var p in pieces)
            {
                var r = p.GetTransformedRect();
                newBounds = new RawRectF(Math.Min(r.Left, newBounds.Left), Math.Min(r.Top, newBounds.Top), Math.Max(r.Right, newBounds.Right), Math.Max(r.Bottom, newBounds.Bottom));
            }
            if (newBounds.Right < newBounds.Left || newBounds.Bottom < newBounds.Top || float.IsInfinity(newBounds.Left) || float.IsInfinity(newBounds.Top) || float.IsInfinity(newBounds.Right) || float.IsInfinity(newBounds.Bottom))
            {
                newBounds = new RawRectF(-1, -1, 1, 1);
            }

            // The old bitmap is detached from the centering transform before disposal so the graph
            // no longer refers to it.
            if (bitmap != null)
            {
                centering!.SetInput(0, null, true);
                disposer.RemoveAndDispose(ref bitmap);
            }
            var maxSize = devices.DeviceContext.MaximumBitmapSize;
            // Size is the union's width and height truncated to int and capped at the device's
            // maximum bitmap size; a zero or negative result becomes 1x1 below.
            var bitmapSize = new System.Drawing.Size(Math.Min(maxSize, (int)(newBounds.Right - newBounds.Left)), Math.Min(maxSize, (int)(newBounds.Bottom - newBounds.Top)));
            if (bitmapSize.Width <= 0 || bitmapSize.Height <= 0)
            {
                bitmapSize = new System.Drawing.Size(1, 1);
            }

            bitmap = dc.CreateEmptyBitmap(bitmapSize.Width, bitmapSize.Height, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
            disposer.Collect(bitmap);
            dc.Target = bitmap;
            // The piece output handle is held only for the drawing pass; drawing goes through
            // pieceTransform, which consumes that output.
            using (var o = piece!.Output)
            {
                dc.BeginDraw();
                foreach (var p in pieces)
                {
                    // One effect instance serves every piece: its corners and matrix are set, then
                    // it is drawn once. The extra translation by -Left and -Top puts the union's
                    // top-left corner at the bitmap origin.
                    piece.P1 = p.Points[0].ToVector2();
                    piece.P2 = p.Points[1].ToVector2();
                    piece.P3 = p.Points[2].ToVector2();
                    piece.P4 = p.Points[3].ToVector2();
                    pieceTransform!.TransformMatrix = p.Matrix * Matrix4x4.CreateTranslation(-newBounds.Left, -newBounds.Top, 0);
                    dc.DrawImage(pieceTransform, InterpolationMode.Linear);
                }
                dc.EndDraw();
            }
            // Target is reset so later drawing on this context does not land in the bitmap.
            dc.Target = null;

            centering!.SetInput(0, bitmap, true);
            // Reverses the earlier shift so the bitmap appears at the union's original position.
            centering.TransformMatrix = Matrix3x2.CreateTranslation(newBounds.Left, newBounds.Top);

            isFirst = false;
            interpolationMode2D = tmod2d;
            interpolationMode3D = tmod3d;
            // The incoming camera was passed to every Piece, and the result goes out with an
            // identity Camera.
            return effectDescription.DrawDescription with
            {
                Camera = Matrix4x4.Identity
            };
        }

        protected override void ClearEffectChain()
        {
            inputCache?.SetInput(0, null, true);
            piece?.SetInput(0, null, true);
            pieceTransform?.SetInput(0, null, true);
            centering?.SetInput(0, null, false);
        }

        /// <summary>
        /// When the piece custom effect is not enabled, it is disposed and null is returned.
        /// Otherwise the chain is inputCache to piece to pieceTransform. Centering stands alone,
        /// and Update sets its input. Output handles taken during wiring are released at once,
        /// while the returned output is kept by disposer.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            piece = new CustomEffects.Piece(devices);
            if (!piece.IsEnabled)
            {
                piece.Dispose();
                piece = null;
                return null;
            }
            disposer.Collect(piece);
            inputCache = new AffineTransform2D(devices.DeviceContext)
            {
                Cached = true
            };
            disposer.Collect(inputCache);
            pieceTransform = new Transform3D(devices.DeviceContext);
            disposer.Collect(pieceTransform);
            centering = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centering);
            using (var o = inputCache.Output)
                piece.SetInput(0, o, true);
            using (var o = piece.Output)
                pieceTransform.SetInput(0, o, true);
            var output = centering.Output;
            disposer.Collect(output);

            return output;
        }
        /// <summary>
        /// The image goes straight into the piece effect; on calls before the effect time starts,
        /// Update also puts it on centering.
        /// </summary>
        protected override void setInput(ID2D1Image input)
        {
            piece?.SetInput(0, input, true);
        }
    }
}

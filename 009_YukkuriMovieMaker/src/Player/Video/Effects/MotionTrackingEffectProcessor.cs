/*
 * Makes an item follow a per-frame list of tracked rectangles and builds on-screen controllers for
 * editing that track. Update averages nearby rectangles to get the current one, shifts the item by
 * how far its centre has moved from the first rectangle's centre, and scales it by the larger of
 * the width and height ratios. It then adds a path of centre points around the current frame, an
 * outline per frame and four draggable corners for the current frame; dragging or scrolling these
 * edits the stored rectangles directly. No Direct2D effect is created; only the returned
 * DrawDescription changes.
 */
using System.Numerics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

class MotionTrackingEffectProcessor : VideoEffectProcessorBase
{
    readonly MotionTrackingEffect item;

    public MotionTrackingEffectProcessor(IGraphicsDevicesAndContext devices, MotionTrackingEffect item) : base(devices)
    {
        this.item = item;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        // While the path is being edited, no motion is applied. With the Background target the item is
        // hidden so that only the path shows.
        if (item.Path.IsEditing)
        {
            return item.Path.Target switch
            {
                MotionTrackingTarget.CurrentItem => effectDescription.DrawDescription,
                MotionTrackingTarget.Background => effectDescription.DrawDescription with { Opacity = 0 },
                _ => effectDescription.DrawDescription,
            };
        }
        // With no rectangles there is nothing to follow, so the item is drawn unchanged.
        if (item.Path.Rects.IsEmpty) return effectDescription.DrawDescription;

        var playFrame = effectDescription.ItemPosition.Frame;
        var itemLength = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;
        // For example 30 fps with 0.5 seconds gives 15 frames on each side of the current frame.
        var controlPointVisibleFrames = (int)(fps * item.ControlPointVisibleSeconds);

        var smooth = item.Smooth;
        // True when the playhead lies before frame 0 or past the last stored rectangle; the corner
        // handles are then left out.
        var isOutOfRects = playFrame < 0 || playFrame >= item.Path.Rects.Count;
        var firstRect = item.Path.Rects.FirstOrDefault() ?? new MotionTrackingRect()
        {
            Left = -50,
            Top = -50,
            Right = 50,
            Bottom = 50,

        };

        var rect = CreateCurrentRect(playFrame, smooth, firstRect);

        var firstCenter = GetCenter(firstRect);
        var center = GetCenter(rect);
        // Example: first centre (0,0) and current centre (30,-10) give a delta of (30,-10), or
        // (-30,10) when IsReverce is set.
        var delta = (center - firstCenter) * (item.IsReverce ? -1 : 1);
        // Example: a first rectangle of 100×50 and a current one of 150×60 give max(1.5, 1.2) =
        // 1.5; a fixed size or a first rectangle with no width or height gives 1, and
        // IsReverseZoom then turns 1.5 into about 0.667.
        var zoom = item.IsFixedSize || firstRect.Width <= 0 || firstRect.Height <= 0 ? 1 : Math.Max(rect.Width / firstRect.Width, rect.Height / firstRect.Height);
        if (item.IsReverseZoom && zoom != 0) zoom = 1 / zoom;

        var desc = effectDescription.DrawDescription;

        // The path window is clamped to the item's frames: playFrame 5 with 15 frames either side
        // and length 100 gives pathRange 0, end 20 and pathLength 21; pathLength2 keeps the count
        // from going negative, which Enumerable.Range would reject.
        var pathRange = Math.Max(0, playFrame - controlPointVisibleFrames);
        var pathLength = Math.Min(itemLength - 1, playFrame + controlPointVisibleFrames) - pathRange + 1;
        var pathLength2 = Math.Max(0, pathLength);
        ControllerPoint CreateControllerPoint(int frame)
        {
            var rect = CreateCurrentRect(frame, smooth, firstRect);
            // Undoes the transform returned at the end of Update (item offset plus delta, then
            // tracking zoom and item zoom), so the point lands on the tracked centre on screen.
            var controlPoint = new Vector3(GetCenter(rect), 0) - desc.Draw - new Vector3(delta, 0);
            if (zoom > 0)
            {
                controlPoint /= (float)zoom;
            }
            if (desc.Zoom.X > 0 && desc.Zoom.Y > 0)
            {
                controlPoint = new(controlPoint.X / desc.Zoom.X, controlPoint.Y / desc.Zoom.Y, 0);
            }

            var isRectOutOfRects = frame < 0 || frame >= item.Path.Rects.Count;
            // Frames with no stored rectangle get a fixed point that cannot be dragged; otherwise
            // dragging shifts all four edges by the same amount, moving the rectangle without
            // resizing it.
            return new(controlPoint, isRectOutOfRects ? null : arg =>
            {
                var r = item.Path.Rects[frame];
                r.Left += arg.Delta.X;
                r.Top += arg.Delta.Y;
                r.Right += arg.Delta.X;
                r.Bottom += arg.Delta.Y;
            })
            {
                Shape = isRectOutOfRects ? VideoControllerPointShape.Point : VideoControllerPointShape.Circle,
                IsSelected = frame == playFrame,
                OnMouseWheel = (frame != playFrame) || isRectOutOfRects ? null : (arg) =>
                {
                    var r = item.Path.Rects[frame];
                    var c = GetCenter(r);
                    const double delta = 0.1;
                    // Only the current frame's point reacts to the wheel, resizing its rectangle
                    // around its centre: one 120-unit notch scales by 1.1, so 100×50 becomes
                    // 110×55, and each side stays at least 1.
                    var zoom = 1 + delta * arg.Delta / 120;
                    var width = Math.Max(1, r.Width * zoom);
                    var height = Math.Max(1, r.Height * zoom);
                    r.Left = c.X - width / 2;
                    r.Top = c.Y - height / 2;
                    r.Right = c.X + width / 2;
                    r.Bottom = c.Y + height / 2;
                },
            };
        }
        var path = new VideoEffectController(item, Enumerable.Range(pathRange, pathLength2).Select(CreateControllerPoint))
        {
            Connection = VideoControllerPointConnection.Arc,
        };

        IEnumerable<VideoEffectController> MakeRectFrame()
        {
            IEnumerable<int> Frames()
            {
                // Draws only the current frame's outline when set; otherwise one outline for each
                // frame in the path window.
                if (item.IsOnlyCurrentFrameRectLine) return Enumerable.Range(playFrame, 1);

                return Enumerable.Range(pathRange, pathLength2);
            }
            // Inside this lambda playFrame is each frame of the window, not the current play
            // position.
            return Frames().Select(playFrame =>
            {
                var rect = CreateCurrentRect(playFrame, smooth, firstRect);
                var (leftTop, rightTop, rightBottom, leftBottom) = CreateRectControlPointVectors(delta, zoom, desc, rect);
                return new VideoEffectController(item,
                [
                    new(leftTop, null){Shape=VideoControllerPointShape.Point},
                    new(rightTop, null){Shape=VideoControllerPointShape.Point},
                    new(rightBottom, null){Shape=VideoControllerPointShape.Point},
                    new(leftBottom, null){Shape=VideoControllerPointShape.Point},
                ])
                {
                    Connection = VideoControllerPointConnection.Loop,
                };
            });
        }
        var frames = MakeRectFrame();

        var (leftTop, rightTop, rightBottom, leftBottom) = CreateRectControlPointVectors(delta, zoom, desc, rect);
        // Each corner drag moves the two edges meeting at that corner, clamped so width and height
        // stay at least 1: with Left 0 and Right 20, dragging the top-left corner 50 to the right
        // leaves Left at 19.
        var rectFrame = isOutOfRects ? null : new VideoEffectController(item,
        [
            new(leftTop, (arg) =>
            {
                var r = item.Path.Rects[playFrame];
                r.Left = Math.Min(r.Left + arg.Delta.X, r.Right - 1);
                r.Top = Math.Min(r.Top + arg.Delta.Y, r.Bottom - 1);
            }){Shape = VideoControllerPointShape.Circle},
            new(rightTop, (arg) =>
            {
                var r = item.Path.Rects[playFrame];
                r.Right = Math.Max(r.Right + arg.Delta.X, r.Left + 1);
                r.Top = Math.Min(r.Top + arg.Delta.Y, r.Bottom - 1);
            }){Shape = VideoControllerPointShape.Circle},
            new(rightBottom, (arg) =>
            {
                var r = item.Path.Rects[playFrame];
                r.Right = Math.Max(r.Right + arg.Delta.X, r.Left + 1);
                r.Bottom = Math.Max(r.Bottom + arg.Delta.Y, r.Top + 1);
            }){Shape = VideoControllerPointShape.Circle},
            new(leftBottom, (arg) =>
            {
                var r = item.Path.Rects[playFrame];
                r.Left = Math.Min(r.Left + arg.Delta.X, r.Right - 1);
                r.Bottom = Math.Max(r.Bottom + arg.Delta.Y, r.Top + 1);
            }){Shape = VideoControllerPointShape.Circle},
        ])
        {
            Connection = VideoControllerPointConnection.None,
        };

        // Earlier effects' controllers come first, then the outlines, the path and the corner
        // handles, with the missing corner controller filtered out when the playhead is outside
        // the rectangles.
        return desc with
        {
            Draw = desc.Draw + new Vector3(delta, 0),
            Zoom = desc.Zoom * (float)zoom,
            Controllers = [.. desc.Controllers.Concat(frames).Concat([path, rectFrame]).Where(x => x is not null).ToArray()!],
        };
    }

    /// <summary>
    /// Turns a rectangle's corners into the item's local space with the same steps as the path
    /// points: subtract the item offset and delta, divide by the tracking zoom if positive, then by
    /// the item's zoom if both axes are positive.
    /// </summary>
    static (Vector3 LeftTop, Vector3 RightTop, Vector3 RightBottom, Vector3 LeftBottom) CreateRectControlPointVectors(Vector2 delta, double zoom, DrawDescription desc, MotionTrackingRect rect)
    {
        var addValue = -desc.Draw - new Vector3(delta, 0);

        var ltControlPoint = new Vector3((float)rect.Left, (float)rect.Top, 0) + addValue;
        var rtControlPoint = new Vector3((float)rect.Right, (float)rect.Top, 0) + addValue;
        var rbControlPoint = new Vector3((float)rect.Right, (float)rect.Bottom, 0) + addValue;
        var lbControlPoint = new Vector3((float)rect.Left, (float)rect.Bottom, 0) + addValue;

        if (zoom > 0)
        {
            ltControlPoint /= (float)zoom;
            rtControlPoint /= (float)zoom;
            rbControlPoint /= (float)zoom;
            lbControlPoint /= (float)zoom;
        }

        if (desc.Zoom.X > 0 && desc.Zoom.Y > 0)
        {
            ltControlPoint = new(ltControlPoint.X / desc.Zoom.X, ltControlPoint.Y / desc.Zoom.Y, 0);
            rtControlPoint = new(rtControlPoint.X / desc.Zoom.X, rtControlPoint.Y / desc.Zoom.Y, 0);
            rbControlPoint = new(rbControlPoint.X / desc.Zoom.X, rbControlPoint.Y / desc.Zoom.Y, 0);
            lbControlPoint = new(lbControlPoint.X / desc.Zoom.X, lbControlPoint.Y / desc.Zoom.Y, 0);
        }

        return (ltControlPoint, rtControlPoint, rbControlPoint, lbControlPoint);
    }

    #region Smooth
    /// <summary>
    /// Averages each edge over frames frame-smooth to frame+smooth within the list, so smooth 2 at
    /// frame 10 averages frames 8 to 12. Past the end the window is empty and the last rectangle is
    /// used, and a negative frame falls back to rectangle 0; IsTracking comes from the last
    /// rectangle in the window.
    /// </summary>
    private MotionTrackingRect CreateCurrentRect(int frame, int smooth, MotionTrackingRect firstRect)
    {
        var start = Math.Max(0, frame - smooth);
        var end = Math.Max(start, Math.Min(item.Path.Rects.Count - 1, frame + smooth));

        var rects = item.Path.Rects.Skip(start).Take(end - start + 1).DefaultIfEmpty(item.Path.Rects.LastOrDefault() ?? firstRect).ToArray();
        var l = rects.Average(x => x.Left);
        var t = rects.Average(x => x.Top);
        var r = rects.Average(x => x.Right);
        var b = rects.Average(x => x.Bottom);
        var isTracking = rects.Last().IsTracking;
        return new(l, t, r, b, isTracking);
    }
    #endregion

    private static Vector2 GetCenter(MotionTrackingRect rect)
    {
        return new Vector2((float)(rect.Left + rect.Right) / 2, (float)(rect.Top + rect.Bottom) / 2);
    }

    protected override void ClearEffectChain()
    {

    }

    /// <summary>
    /// Returning null means this processor adds no image effect; it changes only placement, zoom
    /// and controllers.
    /// </summary>
    protected override Vortice.Direct2D1.ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
    {
        return null;
    }

    protected override void setInput(Vortice.Direct2D1.ID2D1Image input)
    {
    }

}

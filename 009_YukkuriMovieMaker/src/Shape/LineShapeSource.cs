/*
 * Draws an animated line shape (polyline, quadratic or cubic Bézier path) for one timeline frame
 * into a Direct2D command list exposed as Output, and builds on-screen drag handles that edit the
 * shape's points. Update evaluates every animated parameter at the current frame and compares the
 * result with the values kept from the last redraw. If nothing changed and no tip or base shape is
 * attached, it returns early. Otherwise it rebuilds the path geometry, measures its length, and
 * turns that length into a custom dash array so only the LengthRate fraction of the stroke shows.
 * It then records fill, stroke, and optional tip and base shapes placed on the path into a fresh
 * command list. All Direct2D objects go through one DisposeCollector, which releases them on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using static System.Math;

namespace YukkuriMovieMaker.Shape
{
    class LineShapeSource : IShapeSource2
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly LineShapeParameter item;
        private readonly Plugin.Brush.IBrushSource brushSource;
        private readonly Plugin.Brush.IBrushSource fillBrushSource;
        /// <summary>
        /// Geometry, stroke style and command list are rebuilt together on each redraw, and the old
        /// instance is released through the collector before its replacement is created.
        /// </summary>
        private ID2D1PathGeometry1? geometry;
        private ID2D1StrokeStyle1? strokeStyle;
        private ID2D1CommandList? commandList;

        /// <summary>
        /// Null until the first Update has recorded a command list, so Update must run before
        /// Output is read; each redraw replaces the instance.
        /// </summary>
        public ID2D1Image Output => commandList!;

        /// <summary>
        /// Owns the brushes, the tip and base shape sources and the per-redraw Direct2D objects, so
        /// one Dispose call releases everything that is still current.
        /// </summary>
        private readonly DisposeCollector disposer = new();

        /// <summary>
        /// Replaced with a new list on every redraw and left unchanged when Update returns early.
        /// </summary>
        public IEnumerable<VideoController> Controllers { get; private set; } = [];

        /// <summary>
        /// Forces the first Update to create the tip and base shape sources and to draw, whatever
        /// the stored fields hold.
        /// </summary>
        private bool isFirst = true;
        /// <summary>
        /// Fields from here to miterLimit hold the values used by the last redraw; Update compares
        /// new values against them to decide whether anything must be redrawn.
        /// </summary>
        private LineType lineType;
        private float thickness;
        private float lineLengthRate;
        private bool isClosed;
        private LineShapePointCache[] points = [];
        private DashStyle dashStyle;
        private string dashPattern;
        private CapStyle dashCap;
        private float dashOffset;
        private CapStyle startCap;
        private CapStyle endCap;
        private LineJoin lineJoin;
        private float miterLimit;

        /// <summary>
        /// The parameter object is kept so Update can detect when a different tip shape is selected
        /// and rebuild tipShapeSource.
        /// </summary>
        private Plugin.Shape.IShapeParameter? tipShapeParameter;
        private IShapeSource? tipShapeSource;
        private double tipAngleOffset;
        private bool isTipAngleFixed;

        /// <summary>
        /// Mirrors the tip fields for the shape drawn at the start of the visible span.
        /// </summary>
        private Plugin.Shape.IShapeParameter? baseShapeParameter;
        private IShapeSource? baseShapeSource;
        private double baseAngleOffset;
        private bool isBaseAngleFixed;

        /// <summary>
        /// The stroke and fill brush sources are created once here and live until Dispose; Update
        /// only advances them.
        /// </summary>
        public LineShapeSource(IGraphicsDevicesAndContext devices, LineShapeParameter item)
        {
            this.devices = devices;
            this.item = item;

            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);

            fillBrushSource = item.FillBrush.CreateBrush(devices);
            disposer.Collect(fillBrushSource);
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            var frame = timelineItemSourceDescription.ItemPosition.Frame;
            var length = timelineItemSourceDescription.ItemDuration.Frame;
            var fps = timelineItemSourceDescription.FPS;
            var lineType = item.LineType;
            var thickness = (float)item.Thickness.GetValue(frame, length, fps);
            // Length rate, dash offset and miter limit are entered as percentages and divided by
            // 100, so a LengthRate of 50 becomes 0.5.
            var lineLengthRate = (float)item.LengthRate.GetValue(frame, length, fps) / 100;
            var isClosed = item.IsClosed;
            // Each point is evaluated at the current frame; cubic points get a cache that also
            // carries their control points, which the cubic branch below depends on.
            var points = item.Points.Select(p =>
            {
                if (p is CubicBezierLineShapePoint cp)
                {
                    return new CubicBezierLineShapePointCache(cp, frame, length, fps);
                }
                return new LineShapePointCache(p, frame, length, fps);
            }).ToArray();
            var dashStyle = (DashStyle)item.DashStyle;
            var dashPattern = item.DashPattern;
            var dashCap = (CapStyle)item.DashCap;
            var dashOffset = (float)item.DashOffset.GetValue(frame, length, fps) / 100;
            var startCap = (CapStyle)item.StartCap;
            var endCap = (CapStyle)item.EndCap;
            var lineJoin = (LineJoin)item.LineJoin;
            var miterLimit = (float)item.MiterLimit.GetValue(frame, length, fps) / 100;
            // Both brushes are updated on every call, before the early-return check, so animated
            // brushes advance even when the geometry is unchanged; their return values report
            // whether a redraw is needed.
            var isUpdatedBrush = brushSource.Update(timelineItemSourceDescription);
            var isUpdatedFillBrush = fillBrushSource.Update(timelineItemSourceDescription);

            var tipAngleOffset = item.TipAngle.GetValue(frame, length, fps);
            var isTipAngleFixed = item.IsTipAngleFixed;

            var tipShapeParameter = item.TipShapeParameter;
            // Interface operands compare by reference, so a new shape source is created only on
            // the first call or when a different parameter object is assigned; a null parameter
            // leaves no source.
            if (isFirst || this.tipShapeParameter != tipShapeParameter)
            {
                if (tipShapeSource is not null)
                {
                    disposer.RemoveAndDispose(ref tipShapeSource);
                }
                tipShapeSource = item.TipShapeParameter?.CreateShapeSource(devices);
                if (tipShapeSource is not null)
                {
                    disposer.Collect(tipShapeSource);
                }
            }
            // The tip shape is advanced on every call so its own animation keeps running.
            tipShapeSource?.Update(timelineItemSourceDescription);

            var baseAngleOffset = item.BaseAngle.GetValue(frame, length, fps);
            var isBaseAngleFixed = item.IsBaseAngleFixed;

            var baseShapeParameter = item.BaseShapeParameter;
            if (isFirst || this.baseShapeParameter != baseShapeParameter)
            {
                if (baseShapeSource is not null)
                {
                    disposer.RemoveAndDispose(ref baseShapeSource);
                }
                baseShapeSource = item.BaseShapeParameter?.CreateShapeSource(devices);
                if (baseShapeSource is not null)
                {
                    disposer.Collect(baseShapeSource);
                }
            }
            baseShapeSource?.Update(timelineItemSourceDescription);

            // The early return also requires both tip and base sources to be null, so any attached
            // tip or base shape causes a full redraw on every call. The points are compared
            // element by element through their cache type's equality.
            if (!isFirst
                && !isUpdatedBrush
                && !isUpdatedFillBrush
                && this.lineType == lineType
                && this.thickness == thickness
                && this.lineLengthRate == lineLengthRate
                && this.isClosed == isClosed
                && this.dashStyle == dashStyle
                && this.dashPattern == dashPattern
                && this.dashCap == dashCap
                && this.dashOffset == dashOffset
                && this.points.SequenceEqual(points)
                && this.startCap == startCap
                && this.endCap == endCap
                && this.lineJoin == lineJoin
                && this.miterLimit == miterLimit
                && tipShapeSource is null
                && this.tipShapeParameter == tipShapeParameter
                && this.isTipAngleFixed == isTipAngleFixed
                && this.tipAngleOffset == tipAngleOffset
                && baseShapeSource is null
                && this.baseShapeParameter == baseShapeParameter
                && this.isBaseAngleFixed == isBaseAngleFixed
                && this.baseAngleOffset == baseAngleOffset)
            {
                return;
            }


            // A Direct2D command list cannot record again once closed, so a new one is created for
            // each redraw.
            var dc = devices.DeviceContext;

            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            if (geometry is not null)
            {
                disposer.RemoveAndDispose(ref geometry);
            }
            geometry = devices.D2D.Factory.CreatePathGeometry();
            disposer.Collect(geometry);
            // After the branch below, position holds the approximate total path length in pixels,
            // which the dash array and the tip and base placement are all scaled from.
            var position = 0f;
            var tipHasPoint = false;
            Vector2 tipPoint = default;
            var tipAngle = 0f;
            var baseHasPoint = false;
            Vector2 basePoint = default;
            var baseAngle = 0f;
            var controllers = new List<VideoController>();

            // Each branch adds exactly one figure to the sink; it is ended and closed after the
            // branch so the geometry is complete before it is drawn.
            using (var sink = geometry.Open())
            {
                // The cubic path is used only when every point is a cubic point. A cubic line type
                // with any other point falls through to the straight-line branch, because the
                // quadratic check below does not match it.
                if (lineType == LineType.CubicBezier && points.All(x => x is CubicBezierLineShapePointCache))
                {
                    var beziersCache = points.Cast<CubicBezierLineShapePointCache>().ToArray();
                    var beziers = CubicBezierLineShapePointCache.ToBezierSegments(beziersCache, isClosed, out var startPoint);
                    position = CalculateCubicBezierLength(beziers, startPoint);
                    // Tip and base positions may land past the end of the path; the Try method
                    // then reports false and that shape is not drawn.
                    tipHasPoint = TryCalculateCubicBezierPointAndAngle(beziers, startPoint, CalculateTipPosition(position, lineLengthRate, dashOffset), out tipPoint, out tipAngle);
                    baseHasPoint = TryCalculateCubicBezierPointAndAngle(beziers, startPoint, CalculateBasePosition(position, lineLengthRate, dashOffset), out basePoint, out baseAngle);
                    sink.BeginFigure(beziersCache[0].Point, FigureBegin.Filled);
                    sink.AddBeziers(beziers);
                    // The All check above guarantees OfType keeps every point in order, so index
                    // lines up with beziersCache.
                    controllers.AddRange(item.Points.OfType<CubicBezierLineShapePoint>().Select((p, index) =>
                    {
                        return new VideoController(new ControllerPoint[]
                        {
                            new ControllerPoint(new Vector3(beziersCache[index].ControlPoint1, 0), arg =>
                            {
                                var cp = new CubicBezierLineShapePointCache(p, frame, length, fps);
                                var vector = cp.ControlPoint1 - cp.Point;
                                var vector2 = vector + new Vector2(arg.Delta.X, arg.Delta.Y);
                                // For example, a handle vector of (10, 0) dragged by (0, 10)
                                // becomes (10, 10), giving an angleDelta of 45 degrees and a
                                // lengthDelta of about 4.14. Both handles' drags write to the same
                                // Angle value.
                                var angleDelta = (MathF.Atan2(vector2.Y, vector2.X) - MathF.Atan2(vector.Y, vector.X)) / MathF.PI * 180;
                                var lengthDelta = vector2.Length() - vector.Length();
                                p.Angle.AddToEachValues(angleDelta);
                                p.Length1.AddToEachValues(lengthDelta);
                            })
                            {
                                Shape = VideoControllerPointShape.Diamond,
                            },
                            new ControllerPoint(new Vector3(beziersCache[index].Point, 0), arg =>
                            {
                                p.X.AddToEachValues(arg.Delta.X);
                                p.Y.AddToEachValues(arg.Delta.Y);
                            }),
                            new ControllerPoint(new Vector3(beziersCache[index].ControlPoint2, 0), arg =>
                            {
                                var cp = new CubicBezierLineShapePointCache(p, frame, length, fps);
                                var vector = cp.ControlPoint2 - cp.Point;
                                var vector2 = vector + new Vector2(arg.Delta.X, arg.Delta.Y);
                                var angleDelta = (MathF.Atan2(vector2.Y, vector2.X) - MathF.Atan2(vector.Y, vector.X)) / MathF.PI * 180;
                                var lengthDelta = vector2.Length() - vector.Length();
                                p.Angle.AddToEachValues(angleDelta);
                                p.Length2.AddToEachValues(lengthDelta);
                            })
                            {
                                Shape = VideoControllerPointShape.Diamond,
                            }
                        }.Take(!isClosed && index == item.Points.Count - 1 ? 2 : 3).Skip(isClosed || index != 0 ? 0 : 1))
                        {
                            Connection = VideoControllerPointConnection.Dash
                        };
                    }));
                }
                else if (lineType == LineType.QuadraticBezier)
                {
                    // In the quadratic branch each user point acts as a segment control point, and
                    // the circle markers show the segment end points derived from the points; the
                    // markers have no drag handler.
                    if (isClosed)
                    {
                        var bezier = LineShapePointCache.ToClosedQuadraticBezierSegments(points, out var startPoint);
                        position = CalculateQuadraticBezierLength(bezier, startPoint);
                        tipHasPoint = TryCalculateQuadraticBezierPointAndAngle(bezier, startPoint, CalculateTipPosition(position, lineLengthRate, dashOffset), out tipPoint, out tipAngle);
                        baseHasPoint = TryCalculateQuadraticBezierPointAndAngle(bezier, startPoint, CalculateBasePosition(position, lineLengthRate, dashOffset), out basePoint, out baseAngle);

                        sink.BeginFigure(startPoint, FigureBegin.Filled);
                        sink.AddQuadraticBeziers(bezier);

                        controllers.AddRange(item.Points.Select((p, index) =>
                        {
                            return new VideoController([
                                new ControllerPoint(new Vector3(bezier[(index - 1 + bezier.Length) % bezier.Length].Point2, 0), null)
                                {
                                    Shape = VideoControllerPointShape.Circle
                                },
                                new ControllerPoint(new Vector3(bezier[index].Point1, 0), arg =>
                                {
                                    p.X.AddToEachValues(arg.Delta.X);
                                    p.Y.AddToEachValues(arg.Delta.Y);
                                }),
                                new ControllerPoint(new Vector3(bezier[index % bezier.Length].Point2, 0), null)
                                {
                                    Shape = VideoControllerPointShape.Circle
                                }
                            ])
                            {
                                Connection = VideoControllerPointConnection.Dash
                            };
                        }));
                    }
                    else
                    {
                        // In an open quadratic path the first and last points are segment ends,
                        // not control points, so they get a single draggable handle.
                        var bezier = LineShapePointCache.ToOpenQuadraticBezierSegments(points, out var startPoint);
                        position = CalculateQuadraticBezierLength(bezier, startPoint);
                        tipHasPoint = TryCalculateQuadraticBezierPointAndAngle(bezier, startPoint, CalculateTipPosition(position, lineLengthRate, dashOffset), out tipPoint, out tipAngle);
                        baseHasPoint = TryCalculateQuadraticBezierPointAndAngle(bezier, startPoint, CalculateBasePosition(position, lineLengthRate, dashOffset), out basePoint, out baseAngle);

                        sink.BeginFigure(startPoint, FigureBegin.Filled);
                        sink.AddQuadraticBeziers(bezier);

                        controllers.AddRange(item.Points.Select((p, index) =>
                        {
                            if (index == 0 || index == item.Points.Count - 1)
                            {
                                return new VideoController([
                                    new ControllerPoint(new Vector3(points[index].Point, 0), arg =>
                                    {
                                        p.X.AddToEachValues(arg.Delta.X);
                                        p.Y.AddToEachValues(arg.Delta.Y);
                                    })
                                ]);
                            }
                            // Interior point index controls segment index - 1. The marker before
                            // it is the previous segment's end, or the first point when index is
                            // 1, since no earlier segment exists.
                            return new VideoController([
                                new ControllerPoint(new Vector3(index - 2 < 0 ? points[0].Point : bezier[index - 2].Point2, 0), null)
                                {
                                    Shape = VideoControllerPointShape.Circle
                                },
                                new ControllerPoint(new Vector3(bezier[index - 1].Point1, 0), arg =>
                                {
                                    p.X.AddToEachValues(arg.Delta.X);
                                    p.Y.AddToEachValues(arg.Delta.Y);
                                }),
                                new ControllerPoint(new Vector3(bezier[index - 1].Point2, 0), null)
                                {
                                    Shape = VideoControllerPointShape.Circle
                                }
                            ])
                            {
                                Connection = VideoControllerPointConnection.Dash
                            };
                        }));
                    }
                }
                else
                {
                    // The points become a vertex list; closing the figure is left to EndFigure
                    // below.
                    var lines = LineShapePointCache.ToLinearLinePoints(points, isClosed);
                    position = CalculateLinearLineLength(lines);
                    tipHasPoint = TryCalculateLinearLinePointAndAngle(lines, CalculateTipPosition(position, lineLengthRate, dashOffset), out tipPoint, out tipAngle);
                    baseHasPoint = TryCalculateLinearLinePointAndAngle(lines, CalculateBasePosition(position, lineLengthRate, dashOffset), out basePoint, out baseAngle);

                    sink.BeginFigure(lines[0], FigureBegin.Filled);
                    sink.AddLines(lines[1..]);

                    // Straight lines get one controller holding one draggable point per user
                    // point, placed at that point's value at the current frame.
                    var controller = new VideoController(item.Points.Select((p, index) =>
                    {
                        return new ControllerPoint(new Vector3(points[index].Point, 0), arg =>
                        {
                            p.X.AddToEachValues(arg.Delta.X);
                            p.Y.AddToEachValues(arg.Delta.Y);
                        });
                    }));

                    controllers.Add(controller);
                }

                sink.EndFigure(isClosed ? FigureEnd.Closed : FigureEnd.Open);

                sink.Close();
            }

            if (strokeStyle is not null)
            {
                disposer.RemoveAndDispose(ref strokeStyle);
            }
            // Direct2D dash lengths are multiples of the stroke thickness, so f is the path length
            // in stroke widths. A zero thickness falls back to 1, which avoids a division by zero.
            var f = thickness == 0 ? 1 : position / thickness;
            // Solid still uses a two-entry custom dash. With a 200-pixel path and thickness 10, f
            // is 20, and a rate of 0.5 gives [10, 30]: 100 pixels drawn, then a gap long enough
            // that no second dash can appear on the path.
            var dashes = dashStyle switch
            {
                DashStyle.Solid => [f * lineLengthRate, f + MathF.Max(0, f - f * lineLengthRate)],

                DashStyle.Dash => CreateDashElement(dashElement, f, lineLengthRate).ToArray(),
                DashStyle.Dot => CreateDashElement(dotElement, f, lineLengthRate).ToArray(),
                DashStyle.DashDot => CreateDashElement(dashDotElement, f, lineLengthRate).ToArray(),
                DashStyle.DashDotDot => CreateDashElement(dashDotDotElement, f, lineLengthRate).ToArray(),
                DashStyle.Custom => CreateDashElement(ParseDashPattern(dashPattern), f, lineLengthRate).ToArray(),
                _ => throw new NotImplementedException($"DashStyle {dashStyle} is not implemented."),
            };
            // The offset is scaled to stroke widths and negated so the visible span moves by the
            // same dashOffset share of the path that CalculateTipPosition and
            // CalculateBasePosition use.
            strokeStyle = devices.D2D.Factory.CreateStrokeStyle(
                new() { DashStyle = DashStyle.Custom, DashCap = dashCap, DashOffset = thickness == 0 ? 0 : (dashOffset * -position / thickness), LineJoin = lineJoin, MiterLimit = miterLimit, StartCap = startCap, EndCap = endCap, TransformType = StrokeTransformType.Normal },
                dashes);
            disposer.Collect(strokeStyle);

            dc.Target = commandList;
            dc.BeginDraw();
            // Clearing with null leaves the command list transparent outside the drawn shapes.
            dc.Clear(null);

            // Fill is drawn before the stroke so the stroke sits on top. Figures begin as filled,
            // so open paths are filled as well.
            dc.FillGeometry(geometry, fillBrushSource.Brush);
            // With zero thickness or zero length rate no stroke is drawn at all, rather than a
            // degenerate dash.
            if (thickness > 0 && lineLengthRate > 0)
            {
                dc.DrawGeometry(geometry, brushSource.Brush, thickness, strokeStyle);
            }

            //TIPの描画
            if (tipShapeSource is not null && tipHasPoint)
            {
                // The path angle comes from Atan2 of the travel direction. Adding a quarter turn
                // makes the shape's negative-Y axis point along that direction, while a fixed
                // angle ignores the path and keeps only the user offset.
                if (isTipAngleFixed)
                {
                    tipAngle = 0;
                }
                else
                {
                    tipAngle += MathF.PI / 2;
                }
                // The offset is entered in degrees and converted to radians. The shape is rotated
                // about its own origin first and then translated onto the path point.
                dc.Transform = Matrix3x2.CreateRotation(tipAngle + (float)tipAngleOffset / 180 * MathF.PI) * Matrix3x2.CreateTranslation(tipPoint);
                dc.DrawImage(tipShapeSource.Output, InterpolationMode.Linear);
                // The transform is reset so the next drawing call is not rotated.
                dc.Transform = Matrix3x2.Identity;
            }
            //BASEの描画
            if (baseShapeSource is not null && baseHasPoint)
            {
                if (isBaseAngleFixed)
                {
                    baseAngle = 0;
                }
                else
                {
                    baseAngle += MathF.PI / 2;
                }
                dc.Transform = Matrix3x2.CreateRotation(baseAngle + (float)baseAngleOffset / 180 * MathF.PI) * Matrix3x2.CreateTranslation(basePoint);
                dc.DrawImage(baseShapeSource.Output, InterpolationMode.Linear);
                dc.Transform = Matrix3x2.Identity;
            }

            // The target is detached and the list closed only after EndDraw; a closed command list
            // is what Output hands to later drawing.
            dc.EndDraw();
            dc.Target = null;

            commandList.Close();

            Controllers = controllers;

            // The stored values are updated only after a complete redraw, so the next call
            // compares against what is actually in the command list.
            this.isFirst = false;
            this.lineType = lineType;
            this.thickness = thickness;
            this.lineLengthRate = lineLengthRate;
            this.isClosed = isClosed;
            this.points = points;
            this.dashStyle = dashStyle;
            this.dashPattern = dashPattern;
            this.dashCap = dashCap;
            this.dashOffset = dashOffset;
            this.startCap = startCap;
            this.endCap = endCap;
            this.lineJoin = lineJoin;
            this.miterLimit = miterLimit;

            this.tipShapeParameter = tipShapeParameter;
            this.tipAngleOffset = tipAngleOffset;
            this.isTipAngleFixed = isTipAngleFixed;

            this.baseShapeParameter = baseShapeParameter;
            this.baseAngleOffset = baseAngleOffset;
            this.isBaseAngleFixed = isBaseAngleFixed;
        }

        /// <summary>
        /// Dash and gap pairs in stroke widths. Zero-length dashes in the dot patterns become
        /// visible only through the dash cap.
        /// </summary>
        static readonly float[] dashElement = [2, 2];
        static readonly float[] dotElement = [0, 2];
        static readonly float[] dashDotElement = [2, 2, 0, 2];
        static readonly float[] dashDotDotElement = [2, 2, 0, 2, 0, 2];

        /// <summary>
        /// Returns the path distance where the visible span ends. For a 200-pixel path, rate 0.5
        /// and offset 0.25: d1 = 100, d2 = 300, pattern = 400, and the tip lies at (100 + 50) % 400
        /// = 150.
        /// </summary>
        private static float CalculateTipPosition(float lineLength, float lineLengthRate, float dashOffset)
        {
            var d1 = lineLength * lineLengthRate;
            var d2 = lineLength + MathF.Max(0, lineLength - d1);
            var pattern = d1 + d2;

            // The C# float remainder keeps the dividend's sign, so a negative offset needs one
            // pattern length added back into the range 0 to pattern.
            var position = (d1 + lineLength * dashOffset) % pattern;
            if (position < 0)
            {
                position += pattern;
            }
            return position;
        }

        /// <summary>
        /// Returns where the visible span starts. With the numbers above the base is at 50; an
        /// offset of -0.25 gives -50, wrapped to 350, which lies beyond the 200-pixel path, so the
        /// base is not drawn.
        /// </summary>
        private static float CalculateBasePosition(float lineLength, float lineLengthRate, float dashOffset)
        {
            var d1 = lineLength * lineLengthRate;
            var d2 = lineLength + MathF.Max(0, lineLength - d1);
            var pattern = d1 + d2;

            var position = lineLength * dashOffset % pattern;
            if (position < 0)
            {
                position += pattern;
            }
            return position;
        }

        /// <summary>
        /// Linear interpolation: t = 0 gives p1 and t = 1 gives p2.
        /// </summary>
        private static Vector2 CalculateLinearLinePoint(Vector2 p1, Vector2 p2, float t)
        {
            return p1 + (p2 - p1) * t;
        }

        /// <summary>
        /// Finds the point at a given distance along the chained quadratic segments and the
        /// direction of travel there, using the same sampling as the length functions so distances
        /// agree with the dash layout.
        /// </summary>
        private static bool TryCalculateQuadraticBezierPointAndAngle(QuadraticBezierSegment[] segments, Vector2 startPoint, float position, out Vector2 vector, out float angle)
        {
            if (position < 0)
            {
                vector = default;
                angle = 0;
                return false;
            }

            var s = 0f;
            for (var i = 0; i < segments.Length; i++)
            {
                var p0 = i == 0 ? startPoint : segments[i - 1].Point2;
                var p1 = segments[i].Point1;
                var p2 = segments[i].Point2;

                var length = CalculateQuadraticBezierLength(p0, p1, p2);
                // Whole segments are skipped by their sampled length until the one containing the
                // target distance is reached.
                if (s + length >= position)
                {
                    var prev = p0;
                    // Within the chosen segment, t advances in steps of 0.01, adding chord lengths
                    // until the target is passed or the last step is reached.
                    for (var t = 0f; t < 1; t += 0.01f)
                    {
                        var current = CalculateQuadraticBezierPoint(p0, p1, p2, t);
                        var l = Vector2.Distance(prev, current);
                        if (s + l >= position || t + 0.01f >= 1)
                        {
                            // That step is then resampled at about one point per pixel of its
                            // chord length, which narrows the result to roughly pixel precision.
                            for (var u = 0f; u < l; u++)
                            {
                                var result = CalculateQuadraticBezierPoint(p0, p1, p2, t - 0.01f + ((u + 1) / l) * 0.01f);
                                var l2 = Vector2.Distance(prev, result);
                                if (s + l2 >= position || u + 1 >= l)
                                {
                                    vector = result;
                                    // The angle comes from the last small chord rather than the
                                    // analytic tangent.
                                    angle = MathF.Atan2(result.Y - prev.Y, result.X - prev.X);
                                    return true;
                                }
                                s += l2;
                                prev = result;
                            }
                        }
                        s += l;
                        prev = current;
                    }
                }
                s += length;
            }

            // Reached when the distance exceeds the sampled path length, which tells the caller
            // not to draw the shape.
            vector = default;
            angle = 0;
            return false;
        }

        /// <summary>
        /// Same search as the quadratic version, applied to cubic segments where each segment
        /// starts at the previous segment's Point3.
        /// </summary>
        private static bool TryCalculateCubicBezierPointAndAngle(BezierSegment[] segments, Vector2 startPoint, float position, out Vector2 vector, out float angle)
        {
            if (position < 0)
            {
                vector = default;
                angle = 0;
                return false;
            }

            var s = 0f;
            for (var i = 0; i < segments.Length; i++)
            {
                var p0 = i == 0 ? startPoint : segments[i - 1].Point3;
                var p1 = segments[i].Point1;
                var p2 = segments[i].Point2;
                var p3 = segments[i].Point3;

                var length = CalculateCubicBezierLength(p0, p1, p2, p3);
                if (s + length >= position)
                {
                    var prev = p0;
                    for (var t = 0f; t < 1; t += 0.01f)
                    {
                        var current = CalculateCubicBezierPoint(p0, p1, p2, p3, t);
                        var l = Vector2.Distance(prev, current);
                        if (s + l >= position || t + 0.01f >= 1)
                        {
                            for (var u = 0f; u < l; u++)
                            {
                                var result = CalculateCubicBezierPoint(p0, p1, p2, p3, t - 0.01f + ((u + 1) / l) * 0.01f);
                                var l2 = Vector2.Distance(prev, result);
                                if (s + l2 >= position || u + 1 >= l)
                                {
                                    vector = result;
                                    angle = MathF.Atan2(result.Y - prev.Y, result.X - prev.X);
                                    return true;
                                }
                                s += l2;
                                prev = result;
                            }
                        }
                        s += l;
                        prev = current;
                    }
                }
                s += length;
            }

            vector = default;
            angle = 0;
            return false;
        }

        /// <summary>
        /// Sums the distances between consecutive vertices; fewer than two vertices give zero.
        /// </summary>
        private static float CalculateLinearLineLength(Vector2[] points)
        {
            var length = 0f;
            for (var i = 0; i < points.Length - 1; i++)
            {
                length += Vector2.Distance(points[i], points[i + 1]);
            }

            return length;
        }

        /// <summary>
        /// Walks the segments until the cumulative length reaches position, then interpolates
        /// inside that segment. For example, segments of 30 and 40 with position 50 give the point
        /// halfway along the second segment.
        /// </summary>
        private static bool TryCalculateLinearLinePointAndAngle(Vector2[] points, float position, out Vector2 vector, out float angle)
        {
            if (position < 0)
            {
                vector = default;
                angle = 0;
                return false;
            }

            var s = 0f;
            for (var i = 0; i < points.Length - 1; i++)
            {
                var d = Vector2.Distance(points[i], points[i + 1]);
                if (s + d >= position)
                {
                    var p = (position - s) / d;
                    vector = CalculateLinearLinePoint(points[i], points[i + 1], p);
                    // The angle is the direction of the whole segment, so it jumps at each vertex.
                    angle = MathF.Atan2(points[i + 1].Y - points[i].Y, points[i + 1].X - points[i].X);
                    return true;
                }
                s += d;
            }

            vector = default;
            angle = 0;
            return false;
        }

        /// <summary>
        /// Each segment starts where the previous one ended; only the first uses startPoint.
        /// </summary>
        private static float CalculateQuadraticBezierLength(QuadraticBezierSegment[] segments, Vector2 startPoint)
        {
            var length = 0f;
            for (var i = 0; i < segments.Length; i++)
            {
                var p0 = i == 0 ? startPoint : segments[i - 1].Point2;
                var p1 = segments[i].Point1;
                var p2 = segments[i].Point2;
                length += CalculateQuadraticBezierLength(p0, p1, p2);
            }

            return length;
        }

        /// <summary>
        /// Approximates the arc length by summing chords between points sampled every 0.01 of t.
        /// </summary>
        private static float CalculateQuadraticBezierLength(Vector2 p0, Vector2 p1, Vector2 p2)
        {
            var v = 0f;
            var prev = p0;
            for (var t = 0f; t < 1; t += 0.01f)
            {
                var p = CalculateQuadraticBezierPoint(p0, p1, p2, t);
                v += Vector2.Distance(prev, p);
                prev = p;
            }

            return v;
        }

        /// <summary>
        /// Standard quadratic Bézier polynomial evaluated at t.
        /// </summary>
        private static Vector2 CalculateQuadraticBezierPoint(Vector2 p0, Vector2 p1, Vector2 p2, float t)
        {
            return (1 - t) * (1 - t) * p0 + 2 * (1 - t) * t * p1 + t * t * p2;
        }

        private static float CalculateCubicBezierLength(BezierSegment[] segments, Vector2 startPoint)
        {
            var length = 0f;
            for (var i = 0; i < segments.Length; i++)
            {
                var p0 = i == 0 ? startPoint : segments[i - 1].Point3;
                var p1 = segments[i].Point1;
                var p2 = segments[i].Point2;
                var p3 = segments[i].Point3;
                length += CalculateCubicBezierLength(p0, p1, p2, p3);
            }

            return length;
        }

        /// <summary>
        /// Same chord-sum approximation as the quadratic version.
        /// </summary>
        private static float CalculateCubicBezierLength(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
        {
            var v = 0f;
            var prev = p0;
            for (var t = 0f; t < 1; t += 0.01f)
            {
                var p = CalculateCubicBezierPoint(p0, p1, p2, p3, t);
                v += Vector2.Distance(prev, p);
                prev = p;
            }

            return v;
        }

        /// <summary>
        /// Standard cubic Bézier polynomial evaluated at t.
        /// </summary>
        private static Vector2 CalculateCubicBezierPoint(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t)
        {
            return (1 - t) * (1 - t) * (1 - t) * p0 + 3 * (1 - t) * (1 - t) * t * p1 + 3 * (1 - t) * t * t * p2 + t * t * t * p3;
        }

        /// <summary>
        /// Parses comma-separated numbers, drops entries that fail to parse, and falls back to [1]
        /// when none remain. An odd count gets a trailing gap of 1, so "3,x,1,2" becomes [3, 1, 2,
        /// 1].
        /// </summary>
        private static float[] ParseDashPattern(string pattern)
        {
            var dashes = pattern
                .Split(',')
                .Select(x => new { Parsed = float.TryParse(x, out var v), Value = v })
                .Where(x => x.Parsed)
                .Select(x => x.Value)
                .DefaultIfEmpty(1)
                .ToArray();
            if (dashes.Length % 2 != 0)
            {
                dashes = [.. dashes, 1];
            }
            return dashes;
        }

        /// <summary>
        /// Repeats the pattern until the visible budget remain is spent, then ends the sequence
        /// with one long gap. For [2, 2], length 20 and rate 0.5 it yields [2, 2, 2, 2, 2, 30],
        /// which sums to 40, the pattern length the tip and base calculations assume.
        /// </summary>
        private static IEnumerable<float> CreateDashElement(float[] elements, float length, float lineLengthRate)
        {
            float remain = length * lineLengthRate;
            var space = length + MathF.Max(0, length - remain);

            int passCount = 0;
            int i = 0;
            // A pattern whose entries do not sum above zero never uses up the budget, so its first
            // gap ends the pattern.
            var noProgress = elements.Sum() <= 0;
            // passCount forces at least two passes, so a zero budget still yields dash and gap pairs,
            // such as [0, space, 0, space], rather than an empty array.
            while (remain > 0 || passCount < 2)
            {
                passCount++;
                for (; i < elements.Length; i++)
                {
                    var currentValue = elements[i];
                    if (i % 2 == 0)
                    {
                        // Dashes are clipped to what is left of the budget and never go negative.
                        yield return Max(0f, Min(currentValue, remain));
                    }
                    else
                    {
                        // The gap that reaches or passes the end of the budget is clipped and
                        // extended by space. Subtracting that value drives remain below zero,
                        // which ends the outer loop once two passes are done.
                        if (remain <= currentValue || noProgress)
                        {
                            var value = Max(0f, Min(currentValue, remain)) + space;
                            yield return value;
                            remain -= value;
                            break;
                        }

                        yield return currentValue;
                    }

                    // Dashes and the regular gaps that fall through the if use up budget; once
                    // remain is negative, later dashes in the same pass come out as zero.
                    remain -= currentValue;
                }
                i = 0;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Guards against disposing the collector twice.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Releases every resource still held by the collector, whatever the value of disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposer.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

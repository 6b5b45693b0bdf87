/*
 * Warps an item's image with a grid mesh whose points are each shifted by an animated offset, and
 * builds the on-screen handles used to select and drag those points. Update evaluates every
 * point's X and Y at the current frame. It pushes the grid size, offsets and image bounds into the
 * MeshDeformation effect only when they differ from the values cached on the previous call, then
 * returns the draw description with the handles added. CreateEffect has to run before Update,
 * because Update writes to the effect it creates. Points are stored row by row, so index i sits at
 * column i % HorizontalCount and row i / HorizontalCount.
 */
using System.Linq;
using System.Numerics;
using System.Windows.Input;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class MeshDeformationEffectProcessor : VideoEffectProcessorBase
    {
        private readonly MeshDeformationEffect item;
        private readonly IGraphicsDevicesAndContext devices;
        private MeshDeformation? effect;

        /// <summary>
        /// True until the first Update finishes, which forces every value to be sent to the effect
        /// once, whatever the cache holds.
        /// </summary>
        private bool isFirst;
        /// <summary>
        /// Grid size and offsets last sent to the effect; each Update compares against them so
        /// unchanged values are not set again.
        /// </summary>
        int horizontalCount;
        int verticalCount;
        Vector2[] deltas;
        /// <summary>
        /// Image bounds from the previous Update, in pixels, truncated to int.
        /// </summary>
        int width;
        int height;
        int left;
        int top;
        public MeshDeformationEffectProcessor(IGraphicsDevicesAndContext devices, MeshDeformationEffect meshDeformation)
            : base(devices)
        {
            item = meshDeformation;
            this.devices = devices;
            isFirst = true;
            deltas = [];
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var horizontalCount = item.HorizontalCount;
            var verticalCount = item.VerticalCount;
            var deltas = item.Points
                .Select(d => new Vector2((float)d.X.GetValue(frame, length, fps), (float)d.Y.GetValue(frame, length, fps)))
                .ToArray();
            // The mesh is spread over the input's local bounds, so their size and offset feed both
            // the effect and the handle positions.
            var imageBounds = devices.DeviceContext.GetImageLocalBounds(input);
            var width = (int)(imageBounds.Right - imageBounds.Left);
            var height = (int)(imageBounds.Bottom - imageBounds.Top);
            var left = (int)imageBounds.Left;
            var top = (int)imageBounds.Top;

            // When the number of points does not equal columns × rows, grid size and offsets are
            // neither sent nor cached, so they are tried again on the next Update. Bounds are
            // still sent.
            var isCountChanged = deltas.Count() != horizontalCount * verticalCount;
            // && binds tighter than ||, so on the first call the value is always set, even when
            // the count does not match.
            if (isFirst || this.horizontalCount != horizontalCount && !isCountChanged)
            {
                effect!.Horizontal = horizontalCount;
            }
            if (isFirst || this.verticalCount != verticalCount && !isCountChanged)
            {
                effect!.Vertical = verticalCount;
            }
            if (isFirst || !this.deltas.SequenceEqual(deltas) && !isCountChanged)
            {
                effect!.Deltas = deltas;
            }
            if (isFirst || this.width != width)
            {
                effect!.Width = width;
            }
            if (isFirst || this.height != height)
            {
                effect!.Height = height;
            }
            if (isFirst || this.left != left)
            {
                effect!.Left = left;
            }
            if (isFirst || this.top != top)
            {
                effect!.Top = top;
            }

            // Integer spacing between grid lines: a 300-pixel-wide image with 4 columns gives 300
            // / 3 = 100, which puts column 3 on the right edge.
            var gridWidth = width / (horizontalCount - 1);
            var gridHeight = height / (verticalCount - 1);

            // Handles are built only when there is one offset per grid point; otherwise no
            // controllers are added. The list holds one controller with a draggable circle per
            // point, then one polyline per row and one per column, drawn through the deformed
            // points.
            var controllers = deltas.Length == horizontalCount * verticalCount ? effectDescription.DrawDescription.Controllers.AddRange(
            [
                new(item, item.Points.Select((m, i) => new ControllerPoint(new(left + gridWidth * (i % horizontalCount) + deltas[i].X, top + gridHeight * (i / horizontalCount) + deltas[i].Y, 0), arg =>
                {
                    // Dragging an unselected point moves nothing; dragging a selected one moves
                    // every selected point.
                    if (!m.IsSelected)
                    {
                        return;
                    }
                    // Grid column and row of each selected point, used to find the selection's
                    // bounding rectangle.
                    var selected = item.Points
                        .Select((m, i) => (m, i))
                        .Where(x => x.m.IsSelected);
                    var mx = selected
                        .Select(x => x.i % this.item.HorizontalCount);
                    var my = selected
                        .Select(x => x.i / this.item.HorizontalCount);
                    // Grid coordinates of the dragged point; falloff distances are measured from
                    // here.
                    var origin = new Vector2(item.Points.IndexOf(m) % item.HorizontalCount, item.Points.IndexOf(m) / item.HorizontalCount);
                    var selxmin = (float)mx.Min();
                    var selxmax = (float)mx.Max();
                    var selymin = (float)my.Min();
                    var selymax = (float)my.Max();

                    var vx = new Vector2(selxmin, selymin);
                    var vy = new Vector2(selxmax, selymin);
                    var vz = new Vector2(selxmax, selymax);
                    var vw = new Vector2(selxmin, selymax);

                    var fx = Vector2.Distance(vx, origin);
                    var fy = Vector2.Distance(vy, origin);
                    var fz = Vector2.Distance(vz, origin);
                    var fw = Vector2.Distance(vw, origin);
                    // Falloff radius: the distance from the dragged point to the farthest corner
                    // of the selection rectangle, plus one so no selected point gets zero weight.
                    // Selecting columns 0 to 2 of one row and dragging column 0 gives corner
                    // distances 0, 2, 2, 0 and max = 3.
                    var max = new[] { fx, fy, fz, fw }.Max() + 1.0f;

                    foreach (var (point, index) in selected)
                    {
                        // Without modifier keys each point moves by the drag scaled by 1 -
                        // distance / max. The dragged point moves fully, and in the example above
                        // column 2 moves a third as far. With any modifier held, every selected
                        // point moves by the full drag.
                        if ((arg.ModifierKeys == ModifierKeys.None) && 0 < max)
                        {
                            var x = index % this.item.HorizontalCount;
                            var y = index / this.item.HorizontalCount;
                            var v = new Vector2(x, y);
                            var f = Vector2.Distance(v, origin);
                            var ff = 1 - f / max;
                            point.X.AddToEachValues(arg.Delta.X * ff);
                            point.Y.AddToEachValues(arg.Delta.Y * ff);
                        }
                        else
                        {
                            point.X.AddToEachValues(arg.Delta.X);
                            point.Y.AddToEachValues(arg.Delta.Y);
                        }
                    }
                })
                {
                    // Selection rules, applied when a drag starts on this point.
                    OnDragStart = arg =>
                    {
                        if (arg.ModifierKeys.HasFlag(ModifierKeys.Control))
                        {
                            // Ctrl toggles this point, except that the last selected point cannot
                            // be deselected: Skip(1).Any() is true only when at least two points
                            // are selected.
                            if (!m.IsSelected || item.Points.Where(x => x.IsSelected).Skip(1).Any())
                            {
                                m.IsSelected = !m.IsSelected;
                            }
                        }
                        else if (arg.ModifierKeys.HasFlag(ModifierKeys.Shift))
                        {
                            // Shift on an unselected point grows the selected rectangle to reach
                            // it; Shift on a selected point changes nothing.
                            if (m.IsSelected)
                            {
                                return;
                            }
                            var s = item.Points.Select((m, i) => (m, i % this.item.HorizontalCount, i / this.item.HorizontalCount)).Where(x => x.m.IsSelected);
                            var xmin = s.Min(x => x.Item2);
                            var xmax = s.Max(x => x.Item2);
                            var ymin = s.Min(x => x.Item3);
                            var ymax = s.Max(x => x.Item3);
                            var i = item.Points.IndexOf(m);
                            var x = i % this.item.HorizontalCount;
                            var y = i / this.item.HorizontalCount;
                            int minx, maxx;
                            // Each axis of the rectangle is extended only on the side where the
                            // clicked point lies outside it. For example, a selection of columns 2
                            // to 3 plus a click in column 0 gives columns 0 to 3.
                            if (x < xmin)
                            {
                                minx = x;
                                maxx = xmax;
                            }
                            else if (xmin <= x && x <= xmax)
                            {
                                minx = xmin;
                                maxx = xmax;
                            }
                            else
                            {
                                minx = xmin;
                                maxx = x;
                            }
                            int miny, maxy;
                            if (y < ymin)
                            {
                                miny = y;
                                maxy = ymax;
                            }
                            else if (ymin <= y && y <= ymax)
                            {
                                miny = ymin;
                                maxy = ymax;
                            }
                            else
                            {
                                miny = ymin;
                                maxy = y;
                            }
                            // Every point inside the new rectangle becomes selected and every
                            // point outside it is deselected.
                            foreach (var xm in item.Points)
                            {
                                var xi = item.Points.IndexOf(xm);
                                var xx = xi % this.item.HorizontalCount;
                                var xy = xi / this.item.HorizontalCount;
                                xm.IsSelected = (minx <= xx && xx <= maxx && miny <= xy && xy <= maxy);
                            }
                        }
                        else if (!m.IsSelected)
                        {
                            // A plain click on an unselected point makes it the only selection.
                            // Clicking a point that is already selected keeps the current
                            // selection, so several points can be dragged together.
                            foreach (var d in item.Points)
                            {
                                d.IsSelected = false;
                            }
                            m.IsSelected = true;
                        }
                    },
                    IsSelected = m.IsSelected,
                    Shape = VideoControllerPointShape.Circle,
                })),
                ..Enumerable.Range(0, verticalCount).Select(y => new VideoEffectController(item, Enumerable.Range(0, horizontalCount).Select(x => new ControllerPoint(new Vector3(left + gridWidth * x + deltas[x + y * horizontalCount].X, top + gridHeight * y + deltas[x + y * horizontalCount].Y, 0), null)
                {
                    Shape = VideoControllerPointShape.None,
                })) { Connection = VideoControllerPointConnection.Line }),
                ..Enumerable.Range(0, horizontalCount).Select(x => new VideoEffectController(item, Enumerable.Range(0, verticalCount).Select(y => new ControllerPoint(new Vector3(left + gridWidth * x + deltas[x + y * horizontalCount].X, top + gridHeight * y + deltas[x + y * horizontalCount].Y, 0), null)
                {
                    Shape = VideoControllerPointShape.None,
                })) { Connection = VideoControllerPointConnection.Line }),
            ]) : [];
            // Cache the values just used. Grid size and offsets are cached only when the count
            // matches, mirroring the checks above.
            isFirst = false;
            if (!isCountChanged)
            {
                this.horizontalCount = horizontalCount;
                this.verticalCount = verticalCount;
                this.deltas = deltas;
            }
            this.width = width;
            this.height = height;
            this.left = left;
            this.top = top;
            return effectDescription.DrawDescription with
            {
                Controllers = controllers,
            };
        }

        /// <summary>
        /// If the mesh effect cannot be enabled it is disposed and null is returned. Otherwise the
        /// effect and its output are handed to the disposer for later release.
        /// </summary>
        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            effect = new MeshDeformation(devices);
            if (!effect.IsEnabled)
            {
                effect.Dispose();
                effect = null;
                return null!;
            }
            disposer.Collect(effect);
            var output = effect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void ClearEffectChain()
        {
            // Detaches the input by passing null.
            SetInput(null);
        }

        protected override void setInput(ID2D1Image? input)
        {
            effect!.SetInput(0, input, true);
        }
    }
}

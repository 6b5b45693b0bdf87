/*
 * Turns a DirectWrite text layout into Direct2D command lists and applies a time-based typewriter
 * animation that reveals and hides characters. BeginDraw resets the per-frame state and, when the
 * text is not divided, opens one command list as the target. The glyph-run callbacks then either
 * draw the visible glyphs into that list or give each glyph its own list with its own delay.
 * EndDraw closes the target, makes sure at least one output exists and disposes brushes that were
 * not reused. Brushes, outputs and the factory are all tracked by the shared disposer, so anything
 * disposed early is removed from it first.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    /// <summary>
    /// Receives the DirectWrite renderer callbacks for both renderer interfaces; deriving from
    /// CallbackBase lets the instance be handed to native DirectWrite as a COM callback.
    /// </summary>
    internal abstract class CustomTextRendererBase : SharpGen.Runtime.CallbackBase, Vortice.DirectWrite.IDWriteTextRenderer, Vortice.DirectWrite.IDWriteTextRenderer1
    {
        /// <summary>
        /// Owns the factory and every live brush and output; entries disposed during a frame are
        /// removed here, so DisposeAndClear only disposes what is still alive.
        /// </summary>
        protected DisposeCollector disposer = new();
        protected IGraphicsDevicesAndContext devices;
        protected IDWriteFactory7 factory;

        /// <summary>
        /// Brushes requested during the current frame, keyed by color.
        /// </summary>
        private readonly Dictionary<Color4, ID2D1SolidColorBrush> brushes = new();
        /// <summary>
        /// Brushes left over from the previous frame; a request for the same color moves one back
        /// into brushes, and EndDraw disposes whatever remains.
        /// </summary>
        private readonly Dictionary<Color4, ID2D1SolidColorBrush> oldBrushes = new();
        private readonly List<ISourceOutput> outputs = new();
        /// <summary>
        /// Shuffled permutations of 0..TextLength-1; the position of a glyph index within the list
        /// is that glyph's animation order.
        /// </summary>
        private readonly List<int> randomDisplayIndex = new();
        private readonly List<int> randomHideIndex = new();

        public CustomTextRendererBase(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
            DWrite.DWriteCreateFactory<IDWriteFactory7>(out factory);
            disposer.Collect(factory);
        }

        /// <summary>
        /// When true, each glyph becomes its own output with a start delay; when false, all glyphs
        /// share one command list and hidden glyphs are removed from the runs.
        /// </summary>
        public bool IsDevided { get; set; }
        /// <summary>
        /// Per-character step in milliseconds, as the later TimeSpan.FromMilliseconds calls show;
        /// only values above zero narrow the visible range.
        /// </summary>
        public double DisplayInterval { get; set; }
        public double HideInterval { get; set; }
        public TypewriterAnimationDirection DisplayDirection { get; set; }
        public TypewriterAnimationDirection HideDirection { get; set; }
        /// <summary>
        /// Time is measured from the item's start; the hide animation counts back from Duration.
        /// </summary>
        public TimeSpan Time { get; set; }
        public TimeSpan Duration { get; set; }
        public IReadOnlyList<ISourceOutput> Outputs => outputs;

        public IDWriteTextFormat TextFormat { get; set; }
        public IDWriteTextLayout TextLayout { get; set; }
        public int TextLength { get; set; }
        public int RandomSeed { get; set; }
        public float LetterSpacing { get; set; }

        /// <summary>
        /// Running glyph count across every glyph run of the current frame, reset in BeginDraw; it
        /// indexes the flags and the random orders.
        /// </summary>
        private int glyphPosition;
        /// <summary>
        /// Set only by the base DrawGlyphRun, so an override that never calls base leaves it false
        /// and EndDraw draws its placeholder.
        /// </summary>
        private bool isDrawn;

        /// <summary>
        /// Seed of the last shuffle, compared with RandomSeed to decide whether to reshuffle.
        /// </summary>
        private int randomSeed;
        public void BeginDraw()
        {
            // The shuffles are rebuilt only when the seed differs from the last one used or the
            // text length has changed, so one seed gives the same random order on every frame.
            if (RandomSeed != randomSeed || randomDisplayIndex.Count != TextLength)
            {
                randomSeed = RandomSeed;
                // Both shuffles draw from the same generator in sequence, so the hide order
                // differs from the display order but both repeat for a given seed.
                var random = new MathNet.Numerics.Random.MersenneTwister(RandomSeed);
                randomDisplayIndex.Clear();
                randomHideIndex.Clear();
                // Sorting by random keys yields a permutation; for TextLength 3 a result of
                // [2,0,1] makes glyph 2 appear first, because its index sits at position 0.
                randomDisplayIndex.AddRange(Enumerable.Range(0, TextLength).OrderBy(_ => random.Next()));
                randomHideIndex.AddRange(Enumerable.Range(0, TextLength).OrderBy(_ => random.Next()));
            }

            isDrawn = false;
            // The previous frame's outputs are disposed and dropped from the disposer before new
            // ones are made.
            foreach(var output in Outputs)
            {
                output.Dispose();
                disposer.Remove(output);
            }
            outputs.Clear();
            // Dictionary.Add throws on a duplicate color, so every BeginDraw needs a matching
            // EndDraw that empties oldBrushes first.
            foreach ((var color, var brush) in brushes)
            {
                oldBrushes.Add(color, brush);
            }
            brushes.Clear();

            if(!IsDevided)
            {
                // In undivided mode one command list stays open as the target from here until
                // EndDraw, and every visible glyph is recorded into it.
                var commandList = devices.DeviceContext.CreateCommandList();
                var source = new SourceOutput(commandList, null, Vector2.Zero, GetCenter(), TimeSpan.Zero, TimeSpan.Zero);
                outputs.Add(source);
                disposer.Collect(source);
                devices.DeviceContext.Target = commandList;

                devices.DeviceContext.BeginDraw();
            }
            // Restarts the glyph count so the flags and the random orders line up with the first
            // glyph of this frame.
            glyphPosition = 0;
        }

        public void EndDraw()
        {
            if(!IsDevided)
            {
                // When no glyph was drawn, a transparent 1x1 rectangle is filled so the list still
                // records a command.
                if (!isDrawn)
                {
                    devices.DeviceContext.FillRectangle(new Vortice.RawRectF(0, 0, 1, 1), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
                }
                devices.DeviceContext.EndDraw();
                devices.DeviceContext.Target = null;
                ((ID2D1CommandList)outputs.Single().Output).Close();
            }

            // Only divided mode can get here with no outputs, for example when no glyphs were
            // emitted; a transparent placeholder list keeps Outputs non-empty after EndDraw.
            if (outputs.Count == 0)
            {
                var commandList = devices.DeviceContext.CreateCommandList();
                var source = new SourceOutput(commandList, null, Vector2.Zero, Vector2.Zero, TimeSpan.Zero, TimeSpan.Zero);
                outputs.Add(source);
                disposer.Collect(source);
                devices.DeviceContext.Target = commandList;

                devices.DeviceContext.BeginDraw();
                devices.DeviceContext.Clear();
                devices.DeviceContext.FillRectangle(new Vortice.RawRectF(0, 0, 1, 1), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
                devices.DeviceContext.EndDraw();
                devices.DeviceContext.Target = null;
                commandList.Close();
            }

            // Brushes from the last frame that this frame never asked for are disposed and
            // untracked.
            foreach ((_, var brush) in oldBrushes)
            {
                brush.Dispose();
                disposer.Remove(brush);
            }
            oldBrushes.Clear();
        }

        /// <summary>
        /// Looks in the previous frame's brushes first, then the current ones, and only then
        /// creates a brush; a red brush used last frame and asked for again is moved to brushes and
        /// survives EndDraw.
        /// </summary>
        protected ID2D1SolidColorBrush GetSolidColorBrush(Vortice.Mathematics.Color4 color)
        {
            if(oldBrushes.TryGetValue(color, out var b))
            {
                oldBrushes.Remove(color);
                brushes.Add(color, b);
                return b;
            }
            if(brushes.TryGetValue(color, out var brush))
            {
                return brush;
            }
            brush = devices.DeviceContext.CreateSolidColorBrush(color);
            disposer.Collect(brush);

            brushes.Add(color, brush);

            return brush;
        }

        /// <summary>
        /// The callback without an orientation always draws unrotated.
        /// </summary>
        public void DrawGlyphRun(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            Vortice.DCommon.MeasuringMode measuringMode,
            GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription,
            SharpGen.Runtime.IUnknown clientDrawingEffect)
        {
            DrawOutline(0, baselineOriginX, baselineOriginY, glyphRun, clientDrawingEffect);
        }

        /// <summary>
        /// The orientation argument is not used; the rotation is a quarter turn (π/2) when the
        /// format reads top to bottom, otherwise zero.
        /// </summary>
        public void DrawGlyphRun(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            GlyphOrientationAngle orientationAngle,
            Vortice.DCommon.MeasuringMode measuringMode,
            GlyphRun glyphRun,
            GlyphRunDescription glyphRunDescription,
            SharpGen.Runtime.IUnknown clientDrawingEffect)
        {
            DrawOutline(TextFormat.ReadingDirection == ReadingDirection.TopToBottom ? (float)Math.PI / 2 : 0, baselineOriginX, baselineOriginY, glyphRun, clientDrawingEffect);
        }

        /// <summary>
        /// Shared path for both glyph-run callbacks; rotation turns per-glyph offsets in divided
        /// mode and is passed on to the subclass drawing hook.
        /// </summary>
        private void DrawOutline(
            float rotation,
            float baselineOriginX,
            float baselineOriginY,
            GlyphRun glyphRun,
            SharpGen.Runtime.IUnknown drawingEffect)
        {
            var rotateMatrix = Matrix3x2.CreateRotation(rotation);
            if (IsDevided)
            {
                // The full arrays are kept before glyphRun is narrowed to one glyph at a time
                // below.
                var indices = glyphRun.Indices;
                var advances = glyphRun.Advances;
                var offsets = glyphRun.Offsets;

                int length = indices.Length;

                for (int i = 0; i < length; i++)
                {
                    // Each glyph is recorded into its own cleared command list.
                    var commandList = devices.DeviceContext.CreateCommandList();
                    devices.DeviceContext.Target = commandList;

                    devices.DeviceContext.BeginDraw();
                    devices.DeviceContext.Clear();

                    if (indices.Length <= i)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    // Range slicing copies one element, so the run handed to the hook holds only
                    // glyph i.
                    glyphRun.Indices = indices[i..(i + 1)];
                    glyphRun.Advances = advances[i..(i + 1)];
                    glyphRun.Offsets = offsets[i..(i + 1)];
                    // The glyph is drawn centered on its list's origin: with advance 20 and em
                    // size 40 it is drawn at (-10, 14), and the output offset below adds back +10
                    // and -14.
                    DrawGlyphRun(-advances[i] / 2, glyphRun.FontEmSize * (float)0.7 / 2, glyphRun, ref rotateMatrix, drawingEffect);

                    devices.DeviceContext.EndDraw();
                    devices.DeviceContext.Target = null;
                    commandList.Close();

                    // A bidi level of 1 marks a right-to-left run, so the advances of earlier
                    // glyphs are subtracted instead of added.
                    var direction = glyphRun.BidiLevel == 1 ? -1 : 1;

                    int display;
                    switch(DisplayDirection)
                    {
                        case TypewriterAnimationDirection.Random:
                            // The order is where glyphPosition sits in the shuffle; DefaultIfEmpty
                            // gives 0 when it is absent, as when glyphPosition reaches TextLength.
                            display = randomDisplayIndex.Select((value, i) => (value, i)).Where(x => x.value == glyphPosition).Select(x => x.i).DefaultIfEmpty().First();
                            break;
                        case TypewriterAnimationDirection.FromFirst:
                            display = glyphPosition;
                            break;
                        case TypewriterAnimationDirection.FromLast:
                            // With TextLength 5 the first glyph gets order 5 and the last
                            // (position 4) gets order 1.
                            display = TextLength - glyphPosition;
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    int hide;
                    switch(HideDirection)
                    {
                        case TypewriterAnimationDirection.Random:
                            hide = randomHideIndex.Select((value, i) => (value, i)).Where(x => x.value == glyphPosition).Select(x => x.i).DefaultIfEmpty().First();
                            break;
                        case TypewriterAnimationDirection.FromFirst:
                            hide = glyphPosition;
                            break;
                        case TypewriterAnimationDirection.FromLast:
                            hide = TextLength - glyphPosition;
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    // The delay is negative: DisplayInterval 100 and order 3 give -300 ms; Min
                    // clamps to zero if the interval is negative.
                    var display_interval = Math.Min(0, -DisplayInterval * display);
                    // Hide order is reversed: with TextLength 5 and hide 0 the delay is -4 ×
                    // HideInterval.
                    var hide_interval = Math.Min(0, -HideInterval * (TextLength - 1 - hide));
                    // Sum of the advances of earlier glyphs in this run, rotated so that vertical
                    // text moves along y instead of x.
                    var offset = Vector2.Transform(new Vector2(advances[..i].Sum() * direction, 0), rotateMatrix);

                    var source = new SourceOutput(commandList, null, offset + new Vector2(baselineOriginX + advances[i] / 2, baselineOriginY - glyphRun.FontEmSize * (float)0.7 / 2), Vector2.Zero, TimeSpan.FromMilliseconds(display_interval), TimeSpan.FromMilliseconds(hide_interval));
                    outputs.Add(source);
                    disposer.Collect(source);
                    // Counts per glyph so the next run continues the numbering.
                    glyphPosition++;
                }
            }
            else
            {
                // Captured before ApplyDisplayHideAnimation shrinks the run, so glyphPosition
                // still advances by the full run length.
                var length = glyphRun.Indices.Length;
                // Filtering runs only when an interval exceeds 0.01 ms; smaller values leave every
                // glyph visible.
                if (0.01 < DisplayInterval || 0.01 < HideInterval)
                {
                    ApplyDisplayHideAnimation(glyphRun);
                }
                // A run whose glyphs were all hidden is not passed to the drawing hook.
                if (glyphRun.Indices.Length > 0)
                {
                    DrawGlyphRun(baselineOriginX, baselineOriginY, glyphRun, ref rotateMatrix, drawingEffect);
                }
                glyphPosition += length;
            }
        }

        /// <summary>
        /// Builds a vector from half the layout width and height, chosen by alignment;
        /// left-to-right text with Leading and Near alignment and a 200×50 layout gives (100, 25).
        /// </summary>
        private Vector2 GetCenter()
        {
            var metrics = TextLayout.Metrics;
            float x, y;
            if(TextFormat.ReadingDirection == ReadingDirection.LeftToRight)
            {
                switch(TextFormat.TextAlignment)
                {
                    case Vortice.DirectWrite.TextAlignment.Leading:
                        x = metrics.Width / 2;
                        break;
                    case Vortice.DirectWrite.TextAlignment.Center:
                        x = 0;
                        break;
                    case Vortice.DirectWrite.TextAlignment.Trailing:
                        x = -metrics.Width / 2;
                        break;
                    case Vortice.DirectWrite.TextAlignment.Justified:
                        x = 0;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                switch(TextFormat.ParagraphAlignment)
                {
                    case Vortice.DirectWrite.ParagraphAlignment.Near:
                        y = metrics.Height / 2;
                        break;
                    case Vortice.DirectWrite.ParagraphAlignment.Center:
                        y = 0;
                        break;
                    case Vortice.DirectWrite.ParagraphAlignment.Far:
                        y = -metrics.Height / 2;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            else
            {
                // For vertical text, paragraph alignment sets x with the sign flipped and text
                // alignment sets y.
                switch(TextFormat.ParagraphAlignment)
                {
                    case Vortice.DirectWrite.ParagraphAlignment.Near:
                        x = -metrics.Width / 2;
                        break;
                    case Vortice.DirectWrite.ParagraphAlignment.Center:
                        x = 0;
                        break;
                    case Vortice.DirectWrite.ParagraphAlignment.Far:
                        x = metrics.Width / 2;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                switch(TextFormat.TextAlignment)
                {
                    case Vortice.DirectWrite.TextAlignment.Leading:
                        y = metrics.Height / 2;
                        break;
                    case Vortice.DirectWrite.TextAlignment.Center:
                        y = 0;
                        break;
                    case Vortice.DirectWrite.TextAlignment.Trailing:
                        y = -metrics.Height / 2;
                        break;
                    case Vortice.DirectWrite.TextAlignment.Justified:
                        y = 0;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            return new Vector2(x, y);
        }

        /// <summary>
        /// Drops hidden glyphs from the run and adds their advances to the AdvanceOffset of the
        /// visible glyphs after them, so those glyphs stay in place.
        /// </summary>
        private void ApplyDisplayHideAnimation(GlyphRun glyphRun)
        {
            var flags = GetDisplayCharacterFlags();

            var indices = new List<ushort>();
            var advances = new List<float>();
            var offsets = new List<GlyphOffset>();

            // Cumulative: with advances [10,12,14,16] and flags [T,F,T,T], glyphs 2 and 3 each get
            // +12.
            float absentAdvance = 0;
            for (int i = 0; i < glyphRun.Indices.Length; i++)
            {
                // Positions past the end of the flags reuse the last flag.
                if ((glyphPosition + i >= flags.Length ? flags[^1] : flags[glyphPosition + i]))
                {
                    glyphRun.Offsets[i].AdvanceOffset += absentAdvance;

                    indices.Add(glyphRun.Indices[i]);
                    advances.Add(glyphRun.Advances[i]);
                    offsets.Add(glyphRun.Offsets[i]);
                }
                else
                {
                    absentAdvance += glyphRun.Advances[i];
                }
            }

            glyphRun.Indices = indices.ToArray();
            glyphRun.Advances = advances.ToArray();
            glyphRun.Offsets = offsets.ToArray();
        }

        /// <summary>
        /// Starts with all characters visible, then clears those outside the display range and
        /// those outside the hide range, so a character stays visible only if both allow it.
        /// </summary>
        private bool[] GetDisplayCharacterFlags()
        {
            var flags = new bool[TextLength];
            for (int i = 0; i < TextLength; i++)
            {
                flags[i] = true;
            }

            if (DisplayInterval > 0)
            {
                (int start, int end) = GetDisplayTextRange();

                if(DisplayDirection == TypewriterAnimationDirection.Random)
                {
                    for (int i = 0; i < TextLength; i++)
                    {
                        // j is the character's place in the random order; the character stays
                        // visible only while j falls inside [start, end).
                        var j = randomDisplayIndex.Select((value, i) => (value, i)).Where(x => x.value == i).Select(x => x.i).DefaultIfEmpty().First();
                        flags[i] = flags[i] && (start <= j && j < end);
                    }
                }
                else
                {
                    for (int i = 0; i < start; i++)
                    {
                        flags[i] = false;
                    }
                    for (int i = end; i < TextLength; i++)
                    {
                        flags[i] = false;
                    }
                }
            }

            if (HideInterval > 0)
            {
                (int start, int end) = GetHideTextRange();

                if(HideDirection == TypewriterAnimationDirection.Random)
                {
                    for (int i = 0; i < TextLength; i++)
                    {
                        // Same test as for display, using the hide shuffle and the hide range.
                        var j = randomHideIndex.Select((value, i) => (value, i)).Where(x => x.value == i).Select(x => x.i).DefaultIfEmpty().First();
                        flags[i] = flags[i] && (start <= j && j < end);
                    }
                }
                else
                {
                    for (int i = 0; i < start; i++)
                    {
                        flags[i] = false;
                    }
                    for (int i = end; i < TextLength; i++)
                    {
                        flags[i] = false;
                    }
                }
            }

            return flags;
        }

        /// <summary>
        /// 表示される文章の範囲を取得する
        /// </summary>
        public (int start, int end) GetTextRange()
        {
            int start = 0;
            int end = TextLength;

            if (DisplayInterval > 0)
            {
                (start, end) = GetDisplayTextRange();
            }

            if (HideInterval > 0)
            {
                (var hideStart, var hideEnd) = GetHideTextRange();
                start = Math.Max(start, hideStart);
                end = Math.Min(end, hideEnd);
            }

            if (end < start)
            {
                start = end;
            }

            start = Math.Max(0, start);
            end = Math.Min(TextLength, end);

            return (start, end);
        }

        /// <summary>
        /// FromFirst grows end: at Time 250 ms with interval 100, end = 2 + 1 = 3, so characters 0
        /// to 2 show. Any other direction moves start down instead: with TextLength 10, start = 10
        /// - 2 - 1 = 7.
        /// </summary>
        private (int start, int end) GetDisplayTextRange()
        {
            int start = 0;
            int end = TextLength;
            if (DisplayInterval > 0)
            {
                if (DisplayDirection == TypewriterAnimationDirection.FromFirst)
                {
                    end = (int)(Time.TotalMilliseconds / DisplayInterval) + 1;
                }
                else
                {
                    start = TextLength - (int)(Time.TotalMilliseconds / DisplayInterval) - 1;
                }
            }

            if (end < start)
            {
                start = end;
            }

            start = Math.Max(0, start);
            end = Math.Min(TextLength, end);

            return (start, end);
        }

        /// <summary>
        /// Counts with the time left: Duration 1000, Time 850 and interval 100 leave 150 ms, which
        /// gives 1. FromFirst then sets start = 10 - 1 - 1 = 8 for ten characters, and any other
        /// direction sets end = 2.
        /// </summary>
        private (int start, int end) GetHideTextRange()
        {
            int start = 0;
            int end = TextLength;

            if (HideInterval > 0)
            {
                if (HideDirection == TypewriterAnimationDirection.FromFirst)
                {
                    start = TextLength - (int)((Duration.TotalMilliseconds - Time.TotalMilliseconds) / HideInterval) - 1;
                }
                else
                {
                    end = (int)((Duration.TotalMilliseconds - Time.TotalMilliseconds) / HideInterval) +  1;
                }
            }

            // An inverted range collapses to empty, and clamping keeps both bounds within
            // 0..TextLength.
            if (end < start)
            {
                start = end;
            }

            start = Math.Max(0, start);
            end = Math.Min(TextLength, end);

            return (start, end);
        }

        /// <summary>
        /// Drawing hook for subclasses, called with the target already open; styleMatrix carries
        /// the run's rotation, and the base only records that something was drawn.
        /// </summary>
        protected virtual void DrawGlyphRun(
            float baselineOriginX,
            float baselineOriginY,
            GlyphRun glyphRun,
            ref Matrix3x2 styleMatrix,
            SharpGen.Runtime.IUnknown? drawingEffect)
        {
            isDrawn = true;
        }

        /// <summary>
        /// Inline objects, underlines and strikethroughs produce no output; these callbacks return
        /// at once.
        /// </summary>
        public void DrawInlineObject(
            nint clientDrawingContext,
            float originX,
            float originY,
            IDWriteInlineObject? inlineObject,
            SharpGen.Runtime.RawBool isSideways,
            SharpGen.Runtime.RawBool isRightToLeft,
            SharpGen.Runtime.IUnknown? clientDrawingEffect)
        {
        }

        public void DrawInlineObject(
            nint clientDrawingContext,
            float originX,
            float originY,
            GlyphOrientationAngle orientationAngle,
            IDWriteInlineObject? inlineObject,
            SharpGen.Runtime.RawBool isSideways,
            SharpGen.Runtime.RawBool isRightToLeft,
            SharpGen.Runtime.IUnknown? clientDrawingEffect)
        {
        }

        public void DrawStrikethrough(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            GlyphOrientationAngle orientationAngle,
            ref Strikethrough strikethrough,
            SharpGen.Runtime.IUnknown? clientDrawingEffect)
        {
        }

        public void DrawUnderline(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            GlyphOrientationAngle orientationAngle,
            ref Underline underline,
            SharpGen.Runtime.IUnknown? clientDrawingEffect)
        {
        }

        public void DrawStrikethrough(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            ref Strikethrough strikethrough,
            SharpGen.Runtime.IUnknown? clientDrawingEffect)
        {
        }

        public void DrawUnderline(
            nint clientDrawingContext,
            float baselineOriginX,
            float baselineOriginY,
            ref Underline underline,
            SharpGen.Runtime.IUnknown? clientDrawingEffect)
        {
        }

        /// <summary>
        /// An identity transform and one pixel per DIP tell DirectWrite to give glyph coordinates
        /// in layout units without scaling.
        /// </summary>
        public Matrix3x2 GetCurrentTransform(IntPtr clientDrawingContext)
        {
            return Matrix3x2.Identity;
        }

        public float GetPixelsPerDip(IntPtr clientDrawingContext)
        {
            return 1;
        }

        /// <summary>
        /// Returning false leaves pixel snapping enabled.
        /// </summary>
        public SharpGen.Runtime.RawBool IsPixelSnappingDisabled(IntPtr clientDrawingContext)
        {
            return false;
        }

        protected override void DisposeCore(bool disposing)
        {
            base.DisposeCore(disposing);

            if (disposing)
            {
                // Disposes whatever the disposer still holds: the factory, the current frame's
                // brushes and outputs.
                disposer?.DisposeAndClear();
            }
        }
    }
}

/*
 * Turns a text timeline item into Direct2D command lists that the player composites.
 * UpdateResource compares the item's current properties with cached descriptions and values. It
 * rebuilds the DirectWrite format and layout when they differ, pushes the settings into the
 * background and foreground renderers, and reports whether anything affecting the picture changed.
 * Update then either refilters the existing outputs for the new time, or redraws the layout
 * through both renderers and records one command list per foreground output, with the background
 * under the foreground. Every created resource is registered with one disposer, so Dispose
 * releases them together.
 */
using System.Collections.Immutable;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Player.Video.Items.Text;
using Color = System.Windows.Media.Color;
using Font = YukkuriMovieMaker.Settings.Font;
using Style = YukkuriMovieMaker.Project.Items.Style;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;
using FontWeight = Vortice.DirectWrite.FontWeight;
using FontStyle = Vortice.DirectWrite.FontStyle;
using InterpolationMode = Vortice.Direct2D1.InterpolationMode;

namespace YukkuriMovieMaker.Player.Video.Items
{
    internal class TextSource : ISource, IDisposable
    {
        public IEnumerable<VideoController> Controllers => [];

        readonly IGraphicsDevicesAndContext devices;
        readonly TextItem item;
        /// <summary>
        /// Owns every COM object and output created here; anything released early is also removed
        /// from it so it no longer holds disposed objects.
        /// </summary>
        readonly DisposeCollector disposer = new();

        /// <summary>
        /// The descriptions used to build textFormat and textLayout; Equals against freshly built
        /// descriptions decides whether either must be rebuilt.
        /// </summary>
        private TextFormatDescription textFormatDescription;
        private TextLayoutDescription textLayoutDescription;
        private readonly CustomTextForegroundRenderer customTextForegroundRenderer;
        private readonly CustomTextBackgroundRenderer customTextBackgroundRenderer;

        private readonly IDWriteFactory factory;
        private IDWriteTextFormat textFormat;

        private IDWriteTextLayout textLayout;
        private System.Drawing.PointF textLayoutPosition;

        /// <summary>
        /// Last animation settings copied into both renderers, kept only to detect changes on the
        /// next update.
        /// </summary>
        private bool isDevided;
        private TypewriterAnimationDirection displayDirection;
        private double displayInterval;
        private TypewriterAnimationDirection hideDirection;
        private double hideInterval;
        /// <summary>
        /// Visible character range last returned by GetTextRange; a different range forces a
        /// redraw.
        /// </summary>
        private int start, end;
        private TimeSpan time;
        private TimeSpan duration;

        // Cached values for color
        private Color textColor;
        private Style style;
        private Color styleColor;

        private ImmutableList<TextDecoration> decorations = [];
        /// <summary>
        /// Brushes keyed by decoration colour, so ranges sharing a colour share one brush; emptied
        /// whenever decorations or the layout change.
        /// </summary>
        private readonly Dictionary<Color, ID2D1SolidColorBrush> customTextBrushes = [];
        private readonly ID2D1Brush transparent;

        private bool disposedValue;

        /// <summary>
        /// Outputs is the time-filtered snapshot handed out, while outputs holds every command-list
        /// output from the last redraw and owns them.
        /// </summary>
        public IReadOnlyList<ISourceOutput> Outputs { get; private set; } = [];
        private readonly List<ISourceOutput> outputs = [];

        /// <summary>
        /// The device context is created first because the transparent brush and both renderers are
        /// built from it.
        /// </summary>
        public TextSource(IGraphicsDevices devices, TextItem item)
        {
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);
            this.item = item;

            DWrite.DWriteCreateFactory(out factory!);
            disposer.Collect(factory);

            transparent = this.devices.DeviceContext.CreateSolidColorBrush(new Color4(0f, 0f, 0f, 0f));
            disposer.Collect(transparent);

            customTextBackgroundRenderer = new(this.devices);
            disposer.Collect(customTextBackgroundRenderer);

            customTextForegroundRenderer = new(this.devices);
            disposer.Collect(customTextForegroundRenderer);
        }

        /// <summary>
        /// Returns true when anything affecting the drawn result changed, and every such branch
        /// also discards the built outputs. Order matters: the format is checked before the layout
        /// because the layout is created from textFormat, and the layout before decorations because
        /// a new layout has lost its per-range formatting.
        /// </summary>
        protected bool UpdateResource(TimelineItemSourceDescription desc)
        {
            bool flag = false;
            bool keepFontCache = false;
            bool keepLayoutCache = false;

            var fps = desc.FPS;
            var time = desc.ItemPosition.Time;
            var duration = desc.ItemDuration.Time;
            var displayDirection = this.item.DisplayDirection;
            var hideDirection = this.item.HideDirection;

            // Frame index at which the animated values (font size, line height, spacing, max
            // width) are sampled.
            int frame = Commons.FrameTime.TimeToFrame(time, fps);

            var currentText = this.item.Text ?? string.Empty;
            var currentDecorations = this.item.Decorations ?? [];

            // Apply normalization
            (currentText, currentDecorations) = TextHelper.ApplyAsterisk(currentText, currentDecorations);
            (currentText, currentDecorations) = TextHelper.ApplyNormalize(currentText, currentDecorations, item.IsTrimEndSpace);

            // Font size is clamped to at least 1, so an animated value of 0 or -3 becomes 1.
            TextFormatDescription currentTextFormatDescription = new(
                this.item.Font,
                this.item.Bold,
                this.item.Italic,
                Math.Max(1, this.item.FontSize.GetValue(frame, item.Length, fps)),
                this.item.BasePoint
            );
            TextLayoutDescription currentTextLayoutDescription = new(
                this.item.LineHeight2.GetValue(frame, item.Length, fps),
                this.item.LetterSpacing2.GetValue(frame, item.Length, fps),
                currentText,
                this.item.WordWrap,
                this.item.MaxWidth.GetValue(frame, item.Length, fps)
            );

            // textFormat is null on the first call, so the format is always built once.
            if (this.textFormat == null || !Equals(textFormatDescription, currentTextFormatDescription))
            {
                flag = true;
                // keepFontCache forces the style branch below to resend Style even when it is
                // unchanged.
                keepFontCache = true;
                ClearInputAndDisposeCommandList();

                // フォントフォーマットを再作成する
                textFormatDescription = currentTextFormatDescription;
                if (this.textFormat is not null)
                    disposer.RemoveAndDispose(ref this.textFormat);

                textFormat = this.textFormatDescription.CreateTextFormat(factory);
                disposer.Collect(textFormat);

                customTextForegroundRenderer.TextFormat = textFormat;
                customTextBackgroundRenderer.TextFormat = textFormat;
            }

            // flag already being true from a format change forces a rebuild, because the old
            // layout refers to the old format.
            if (this.textLayout == null || flag || !Equals(textLayoutDescription, currentTextLayoutDescription))
            {
                flag = true;
                // keepLayoutCache forces the decoration branch to reapply per-range fonts and
                // brushes to the new layout.
                keepLayoutCache = true;
                ClearInputAndDisposeCommandList();

                // フォントレイアウトを再作成する
                this.textLayoutDescription = currentTextLayoutDescription;
                if (this.textLayout != null)
                    disposer.RemoveAndDispose(ref this.textLayout);

                textLayout = textLayoutDescription.CreateTextLayout(factory, textFormat);
                textLayoutPosition = textLayoutDescription.CalculateDrawingPosition(textLayout, textFormat);
                disposer.Collect(textLayout);

                customTextBackgroundRenderer.TextLayout = textLayout;
                customTextForegroundRenderer.TextLayout = textLayout;

                customTextBackgroundRenderer.TextLength = textLayoutDescription.Length;
                customTextForegroundRenderer.TextLength = textLayoutDescription.Length;

                customTextBackgroundRenderer.LetterSpacing = (float)textLayoutDescription.LetterSpacing;
                customTextForegroundRenderer.LetterSpacing = (float)textLayoutDescription.LetterSpacing;

                // Binds as (hash + length) ?? 0, so hash 1000 with 5 characters gives 1005, and a
                // null Text makes the seed 0.
                var randomSeed = GetHashCode() + textLayoutDescription.Text?.Length ?? 0;
                customTextBackgroundRenderer.RandomSeed = randomSeed;
                customTextForegroundRenderer.RandomSeed = randomSeed;
            }

            if (textColor != item.FontColor)
            {
                flag = true;
                textColor = item.FontColor;
                ClearInputAndDisposeCommandList();
                // Channels are scaled from 0–255 to 0–1, so R=255 becomes 1.0 and A=128 about
                // 0.502.
                customTextForegroundRenderer.ForegroundColor = new(
                    textColor.R / 255f,
                    textColor.G / 255f,
                    textColor.B / 255f,
                    textColor.A / 255f
                );
            }
            // Same conversion for the outline or background colour, which only the background
            // renderer uses.
            if (styleColor != item.StyleColor)
            {
                flag = true;
                styleColor = item.StyleColor;
                ClearInputAndDisposeCommandList();
                customTextBackgroundRenderer.StyleColor = new(
                    styleColor.R / 255f,
                    styleColor.G / 255f,
                    styleColor.B / 255f,
                    styleColor.A / 255f
                );
            }
            // The style is also resent after a format rebuild, as noted at keepFontCache.
            if (style != item.Style || keepFontCache)
            {
                flag = true;
                style = item.Style;
                ClearInputAndDisposeCommandList();
                customTextBackgroundRenderer.Style = style;
            }
            // A change in any of the five typewriter settings is copied into both renderers
            // together.
            if (isDevided != item.IsDevidedPerCharacter
                || displayInterval != item.DisplayInterval
                || hideInterval != item.HideInterval
                || this.displayDirection != displayDirection
                || this.hideDirection != hideDirection)
            {
                flag = true;
                isDevided = item.IsDevidedPerCharacter;
                displayInterval = item.DisplayInterval;
                hideInterval = item.HideInterval;
                this.displayDirection = displayDirection;
                this.hideDirection = hideDirection;
                ClearInputAndDisposeCommandList();
                customTextForegroundRenderer.IsDevided = isDevided;
                customTextBackgroundRenderer.IsDevided = isDevided;
                customTextForegroundRenderer.DisplayInterval = displayInterval;
                customTextBackgroundRenderer.DisplayInterval = displayInterval;
                customTextForegroundRenderer.HideInterval = hideInterval;
                customTextBackgroundRenderer.HideInterval = hideInterval;
                customTextForegroundRenderer.DisplayDirection = displayDirection;
                customTextBackgroundRenderer.DisplayDirection = displayDirection;
                customTextForegroundRenderer.HideDirection = hideDirection;
                customTextBackgroundRenderer.HideDirection = hideDirection;
            }
            // In whole-text mode with an interval, time decides how many characters show;
            // per-character mode is handled by GetDisplayOutputs instead. The redraw happens only
            // when GetTextRange reports a different range, not on every time change.
            if (!item.IsDevidedPerCharacter)
            {
                if (0 < item.DisplayInterval || 0 < item.HideInterval)
                {
                    if (this.time != time
                        || this.duration != duration)
                    {
                        this.time = time;
                        this.duration = duration;
                        customTextForegroundRenderer.Time = time;
                        customTextBackgroundRenderer.Time = time;
                        customTextForegroundRenderer.Duration = duration;
                        customTextBackgroundRenderer.Duration = duration;
                        var (s, e) = customTextForegroundRenderer.GetTextRange();
                        if (start != s || end != e)
                        {
                            start = s;
                            end = e;
                            flag = true;
                            ClearInputAndDisposeCommandList();
                        }
                    }
                }
            }
            // The count check runs first, so the element-wise comparison never indexes past the
            // cached list.
            if (keepLayoutCache || decorations.Count != currentDecorations.Count || Enumerable.Range(0, currentDecorations.Count).Any(i => decorations[i] != currentDecorations[i]))
            {
                flag = true;

                // Release cached brushes
                foreach (var (_, v) in customTextBrushes)
                {
                    // Each brush is disposed and removed from the disposer before the dictionary
                    // is cleared.
                    v.Dispose();
                    disposer.Remove(v);
                }
                customTextBrushes.Clear();

                ClearInputAndDisposeCommandList();
                decorations = currentDecorations;

                // Looks up the item's font by name in system then custom fonts, falling back to a
                // new Font when no name matches.
                Font defaultFont = FontSettings.Default.SystemFonts.Concat(FontSettings.Default.CustomFonts)
                    .Where(f => f.FontName == currentTextFormatDescription.FontName)
                    .FirstOrDefault(new Font());

                // Without decorations, the whole fixed text gets one set of font properties.
                if (this.decorations.IsEmpty)
                {
                    // 装飾が何も無い場合は一括でフォント情報を設定する
                    TextRange range = new(0, textLayoutDescription.FixedText.Length);

                    // Bold only raises the weight when the font's canonical weight is lighter than
                    // Bold, so a font already at Black keeps Black.
                    textLayout.SetFontWeight((currentTextFormatDescription.IsBold && (int)defaultFont.CanonicalFontWeight < (int)FontWeight.Bold) ? FontWeight.Bold : defaultFont.CanonicalFontWeight, range);
                    textLayout.SetFontStyle(currentTextFormatDescription.IsItalic ? FontStyle.Italic : defaultFont.CanonicalFontStyle, range);
                    textLayout.SetFontStretch(defaultFont.CanonicalFontStretch, range);
                    textLayout.SetFontFamilyName(defaultFont.CanonicalFontName, range);
                    textLayout.SetFontSize((float)Math.Max(1, currentTextFormatDescription.FontSize), range);

                    // Clears any brush left on the layout by earlier decorations when it was not
                    // rebuilt.
                    textLayout.SetDrawingEffect(null, range);
                }
                else
                {
                    // Counts line-break decorations seen so far; a later decoration with Start 4
                    // after two line breaks gets a range starting at 6.
                    int lbCount = 0;

                    foreach (TextDecoration? decoration in this.decorations)
                    {
                        if (decoration is not null)
                        {
                            if (decoration.IsLineBreak)
                            {
                                // 改行は飛ばす
                                lbCount++;
                            }
                            else
                            {
                                var range = new TextRange(decoration.Start + lbCount, decoration.Length);

                                // A decoration's font falls back to the item's resolved font when
                                // its name is not found.
                                Font f = FontSettings.Default.SystemFonts.Concat(FontSettings.Default.CustomFonts)
                                    .Where(x => x.FontName == decoration.Font)
                                    .FirstOrDefault(defaultFont);

                                // Bold applies when either the decoration or the whole item is
                                // bold, with the same weight rule as above.
                                textLayout.SetFontWeight((decoration.IsBold || currentTextFormatDescription.IsBold) && (int)f.CanonicalFontWeight < (int)FontWeight.Bold ? FontWeight.Bold : f.CanonicalFontWeight, range);
                                textLayout.SetFontStyle(decoration.IsItalic || currentTextFormatDescription.IsItalic ? FontStyle.Italic : f.CanonicalFontStyle, range);
                                textLayout.SetFontStretch(f.CanonicalFontStretch, range);
                                textLayout.SetFontFamilyName(f.CanonicalFontName, range);
                                // Scale multiplies the layout's base size, so 40 with scale 1.5
                                // gives 60, again clamped to at least 1.
                                textLayout.SetFontSize(Math.Max(1, textLayout.FontSize * (float)decoration.Scale), range);

                                if (decoration.Foreground is { } color)
                                {
                                    // Reuses the cached brush for this colour or creates one,
                                    // registering it with the disposer.
                                    if (!customTextBrushes.TryGetValue(color, out var brush))
                                    {
                                        var cl = new Color4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
                                        brush = devices.DeviceContext.CreateSolidColorBrush(cl);
                                        disposer.Collect(brush);
                                        customTextBrushes.Add(color, brush);
                                    }
                                    textLayout.SetDrawingEffect(brush, range);
                                }
                                else
                                {
                                    // A decoration without a foreground colour clears any brush on
                                    // its range.
                                    textLayout.SetDrawingEffect(null, range);
                                }
                            }
                        }
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Disposes every built output, removes it from the disposer and empties both lists; after
        /// the first call the lists are empty, so repeated calls within one update do nothing more.
        /// </summary>
        private void ClearInputAndDisposeCommandList()
        {
            foreach (var item in outputs)
            {
                item.Dispose();
                disposer.Remove(item);
            }
            outputs.Clear();
            Outputs = [];
        }

        /// <summary>
        /// When nothing changed, only the time filter is reapplied to the cached outputs; otherwise
        /// both renderers redraw and new command lists are recorded.
        /// </summary>
        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            if (!UpdateResource(timelineItemSourceDescription))
            {
                List<ISourceOutput> list = new();
                list.AddRange(GetDisplayOutputs(timelineItemSourceDescription));
                Outputs = list.ToArray();
                return;
            }

            ClearInputAndDisposeCommandList();

            var dc = devices.DeviceContext;

            // Both passes walk the same layout at the same position, so their outputs line up by
            // index.
            customTextBackgroundRenderer.BeginDraw();
            textLayout.Draw(nint.Zero, customTextBackgroundRenderer, textLayoutPosition.X, textLayoutPosition.Y);
            customTextBackgroundRenderer.EndDraw();
            customTextForegroundRenderer.BeginDraw();
            textLayout.Draw(nint.Zero, customTextForegroundRenderer, textLayoutPosition.X, textLayoutPosition.Y);
            customTextForegroundRenderer.EndDraw();

            // One command list per foreground output, with background output i taken as the match
            // for foreground output i.
            for (int i = 0, count = customTextForegroundRenderer.Outputs.Count; i < count; i++)
            {
                var cl = dc.CreateCommandList();
                // The context draws into the command list, and the target is reset before the list
                // is closed, because a command list must be closed before it can be drawn.
                dc.Target = cl;
                dc.BeginDraw();
                // Clearing with no colour starts from transparent black.
                dc.Clear(null);
                // The background layer is composited only when the style is not Normal.
                if (customTextBackgroundRenderer.Style != Style.Normal)
                {
                    var bo = customTextBackgroundRenderer.Outputs[i];
                    dc.DrawImage(bo.Output, InterpolationMode.Linear, CompositeMode.SourceOver);
                }

                var fo = customTextForegroundRenderer.Outputs[i];
                dc.DrawImage(fo.Output, InterpolationMode.Linear, CompositeMode.SourceOver);

                dc.EndDraw();
                dc.Target = null;
                cl.Close();

                // The output takes its offsets, centre and timing from the foreground output it
                // was built from.
                SourceOutput o = new(cl, new DrawingEffect(this.devices), fo.DrawingOffset, fo.Center, fo.TimeOffset, fo.DurationOffset, false);
                outputs.Add(o);
                disposer.Collect(o);
            }

            List<ISourceOutput> list2 = new();
            list2.AddRange(GetDisplayOutputs(timelineItemSourceDescription));

            Outputs = list2.ToArray();
        }

        /// <summary>
        /// In per-character mode, display and hide intervals hide outputs by shifted time. With
        /// ItemPosition 0.5s and TimeOffset -1s, -0.5s is below zero, so that output is hidden. The
        /// hide test reduces to time &lt; duration + DurationOffset: with duration 3s and
        /// DurationOffset -1s it shows until 2s.
        /// </summary>
        private IEnumerable<ISourceOutput> GetDisplayOutputs(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            return outputs
                .Where(x => !isDevided || displayInterval == 0 || TimeSpan.Zero <= timelineItemSourceDescription.ItemPosition.Time + x.TimeOffset)
                .Where(x => !isDevided || hideInterval == 0 || timelineItemSourceDescription.ItemPosition.Time + x.TimeOffset < timelineItemSourceDescription.ItemDuration.Time + x.DurationOffset + x.TimeOffset);
        }
        #region IDisposable Support
        /// <summary>
        /// disposedValue makes repeated calls release nothing twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue) {
                disposer?.DisposeAndClear();
                disposedValue = true;
            }
        }

        #endregion

        /// <summary>
        /// Releases everything the disposer holds and skips finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

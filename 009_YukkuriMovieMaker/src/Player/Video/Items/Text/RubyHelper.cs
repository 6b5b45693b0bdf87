/*
 * Turns ruby annotations into positioned DirectWrite layouts and then renders them, either inside
 * an existing output or as outputs of their own. PrepareRubyDrawTasks runs first: for each ruby it
 * takes font settings from the parent characters in the main layout, measures the ruby, and places
 * it above the parent span, or to the right of it in vertical text. It records rotation, screen
 * offset, colours and timing in a RubyDrawTask. Tasks flagged as separate are turned into
 * command-list outputs by CreateSeparateRubyOutputs; the others are drawn by DrawRubyInCompositing
 * into the output whose index they carry. The task list owns its layouts and brushes, which
 * CleanupRubyTasks disposes.
 */
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using System.Numerics;
using FlowDirection = Vortice.DirectWrite.FlowDirection;
using FontStyle = Vortice.DirectWrite.FontStyle;
using FontWeight = Vortice.DirectWrite.FontWeight;
using TextAlignment = Vortice.DirectWrite.TextAlignment;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// ルビ描画に関連する処理を提供する静的ヘルパークラス
    /// </summary>
    static class RubyHelper
    {
        /// <summary>
        /// ルビ描画タスクのリストを構築する
        /// </summary>
        public static List<RubyDrawTask> PrepareRubyDrawTasks(
            System.Collections.Immutable.ImmutableList<RubyInfo> rubyInfos,
            IDWriteTextFormat textFormat,
            IDWriteTextLayout textLayout,
            IDWriteFactory factory,
            string cleanText,
            bool isVertical,
            double fontSize,
            double letterSpacing,
            bool isDevided,
            int mainOutputCount,
            IReadOnlyDictionary<int, (float GlobalX, float GlobalY, float Width, float Height)> rubyParentPositions,
            IReadOnlyDictionary<int, (float rbxOffset, float rbyOffset)> rubyParentScreenOffsets,
            IReadOnlyList<ISourceOutput> foregroundOutputs,
            IReadOnlyList<(int Start, int Length, double Degree)> rotationEntries,
            IReadOnlyDictionary<int, (float MinY, float ParentFontSize)> rotationRangeDimensions,
            IReadOnlyDictionary<int, float> positionStartAdvances,
            float textOriginXValue,
            float textOriginYValue,
            double displayInterval = 0,
            double hideInterval = 0,
            int textLength = 0,
            CharacterTimingInfo? characterTiming = null,
            Project.Items.TypewriterAnimationDirection displayDirection = Project.Items.TypewriterAnimationDirection.FromFirst,
            Project.Items.TypewriterAnimationDirection hideDirection = Project.Items.TypewriterAnimationDirection.FromFirst,
            IReadOnlyList<(int Start, int Length, Color4 Color)>? foregroundColors = null,
            IReadOnlyList<(int Start, int Length, Color4 Color)>? decorationColors = null,
            IGraphicsDevicesAndContext? devices = null,
            IReadOnlyDictionary<int, int>? dividedOutputIndexByCleanPosition = null)
        {
            // Collected tasks own the ruby or cluster layouts and any brushes handed to them. If
            // an exception occurs, they are disposed through CleanupRubyTasks before the exception
            // propagates, so a caller never receives a partly built list.
            List<RubyDrawTask> tasks = new();

            // The two maps translate between positions in cleanText and display units, which are
            // the indices typewriter timing counts in. A null text is treated as empty.
            int[] cleanToDisplayIndexMap = TextDisplayUnits.BuildCleanToDisplayIndexMap(cleanText ?? string.Empty);
            int[] displayIndexToCleanMap = TextDisplayUnits.BuildDisplayIndexToCleanMap(cleanText ?? string.Empty);
            // Each lookup clamps its argument into the map. A position past the end, such as
            // ruby.Start + ruby.Length for a ruby at the end of the text, reads the last entry
            // instead of throwing.
            int ToDisplayIndex(int cleanPosition) => cleanToDisplayIndexMap[Math.Clamp(cleanPosition, 0, cleanToDisplayIndexMap.Length - 1)];
            int ToCleanPosition(int displayIndex) => displayIndexToCleanMap[Math.Clamp(displayIndex, 0, displayIndexToCleanMap.Length - 1)];
            // Returns -1 when no divided-output map was given or the clean position has no entry.
            // The caller below treats any negative result as having no matching foreground output.
            int ToOutputIndex(int cleanPosition) => dividedOutputIndexByCleanPosition != null && dividedOutputIndexByCleanPosition.TryGetValue(cleanPosition, out int outputIndex)
                ? outputIndex
                : -1;

            // テキスト行メトリクスからベースラインを取得
            textLayout.GetLineMetrics(null, out int lineCount);
            // The first GetLineMetrics call passes no buffer and only learns the line count. The
            // array is sized to that count and filled by the second call, which is skipped when
            // there are no lines.
            LineMetrics[] lineMetrics = new LineMetrics[lineCount];
            if (lineCount > 0)
            {
                textLayout.GetLineMetrics(lineMetrics, out _);
            }
            // The baseline of the first line of the main text is the default parent baseline. With
            // no lines it falls back to 80 percent of the format's font size, for example 32 for a
            // size of 40.
            float rubyParentBaseline = lineCount > 0 ? lineMetrics[0].Baseline : textFormat.FontSize * 0.8f;

            // 常に改行位置を復元する（ruby配置はマクロ展開前の座標を使用するため行先頭の特定が必須）
            var cleanLineBreaks = TextHelper.CollectLineBreakPositions(cleanText ?? string.Empty);

            // Each ruby is processed independently. A ruby without usable parent positions
            // produces no task, while a failure while creating its layout aborts the whole call.
            foreach (var ruby in rubyInfos)
            {
                // 母字の前景色を当ててルビの色フォールバックとして使う
                Color4? rubyForeColorFallback = ruby.Foreground is { } f ? new Color4(f.R / 255f, f.G / 255f, f.B / 255f, f.A / 255f) : (Color4?)null;
                // Colour bytes are normalised to floats from 0 to 1, so an alpha of 255 becomes
                // 1.0 and a channel of 128 becomes about 0.502. Null means the ruby carries no
                // colour of its own for that role.
                Color4? rubyDecorColorFallback = ruby.DecorationColor is { } d ? new Color4(d.R / 255f, d.G / 255f, d.B / 255f, d.A / 255f) : (Color4?)null;
                // A colour range of the main text is used only when the ruby has no explicit
                // foreground, because ??= never overwrites a value. The first range containing
                // ruby.Start wins. Ranges are half-open, so a range starting at 4 with length 3
                // covers positions 4, 5 and 6.
                if (foregroundColors != null)
                {
                    foreach (var (grStart, grLength, grColor) in foregroundColors)
                    {
                        if (ruby.Start >= grStart && ruby.Start < grStart + grLength)
                        {
                            rubyForeColorFallback ??= grColor;
                            break;
                        }
                    }
                }
                // Decoration colour ranges follow the same rule as the foreground ranges: the
                // first range containing ruby.Start is used, and only when the ruby gave no
                // decoration colour itself.
                if (decorationColors != null)
                {
                    foreach (var (drStart, drLength, drColor) in decorationColors)
                    {
                        if (ruby.Start >= drStart && ruby.Start < drStart + drLength)
                        {
                            rubyDecorColorFallback ??= drColor;
                            break;
                        }
                    }
                }

                // 母字のスタイルを継承し、ルビ固有の設定でオーバーライド
                float rubyFontSize = (float)fontSize;
                string rubyFont = ruby.Font ?? textFormat.FontFamilyName;
                // Bold and Italic are tri-state. True forces the style and false keeps the text
                // format's value. Null is replaced below by the weight or style read from the main
                // layout at the parent position.
                FontWeight rubyWeight = ruby.Bold == true ? FontWeight.Bold : textFormat.FontWeight;
                FontStyle rubyFontStyle = ruby.Italic == true ? FontStyle.Italic : textFormat.FontStyle;

                // 添字する親文字のフォントサイズを取得
                int parentPos = ruby.Start + cleanLineBreaks.Count(p => p < ruby.Start);
                // parentPos, computed just above, turns ruby.Start into a main-layout position by
                // adding one for each collected line-break position smaller than it. With
                // positions {3, 7} and ruby.Start 5, one position is smaller, so parentPos is 6.
                try
                {
                    textLayout.GetFontSize(parentPos, out float parentFontSizeFromLayout, out _);
                    // A non-positive size reported by the layout leaves the base fontSize in place
                    // as the ruby's inherited size.
                    if (parentFontSizeFromLayout > 0) rubyFontSize = parentFontSizeFromLayout;
                    if (ruby.Bold == null) textLayout.GetFontWeight(parentPos, out rubyWeight, out _);
                    if (ruby.Italic == null) textLayout.GetFontStyle(parentPos, out rubyFontStyle, out _);

                    // The family name is fetched in two steps: first its length in characters,
                    // then the characters themselves into an unmanaged buffer. A zero length skips
                    // the second step and keeps the family chosen above.
                    textLayout.GetFontFamilyNameLength(parentPos, out int rubyFontFamilyNameLength, out _);
                    if (rubyFontFamilyNameLength > 0)
                    {
                        // The buffer holds UTF-16 code units plus a terminating null, two bytes
                        // each. A 5-character name needs (5 + 1) * 2 = 12 bytes, and length + 1 is
                        // passed as the capacity in characters.
                        nint ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal((rubyFontFamilyNameLength + 1) * 2);
                        try
                        {
                            textLayout.GetFontFamilyName(parentPos, ptr, rubyFontFamilyNameLength + 1);
                            string? actualFontName = System.Runtime.InteropServices.Marshal.PtrToStringUni(ptr);
                            // The family read from the layout replaces the format's family only
                            // when the ruby does not name a font of its own. An explicit ruby font
                            // always stays.
                            if (string.IsNullOrEmpty(ruby.Font) && !string.IsNullOrEmpty(actualFontName))
                            {
                                rubyFont = actualFontName;
                            }
                        }
                        finally
                        {
                            // Freeing in finally releases the buffer even when GetFontFamilyName
                            // or the string conversion throws.
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                        }
                    }
                }
                catch { }

                // 母字のベースラインを測定する一時レイアウトを作成
                float parentBaselineForOffset = rubyParentBaseline;
                // A one-character layout of "A" in the parent's resolved font measures the parent
                // baseline. It replaces the main text's first-line baseline only when that layout
                // reports at least one line. Any exception keeps the fallback.
                try
                {
                    using var parentBaseTextFormat = factory.CreateTextFormat(
                        rubyFont,
                        null,
                        rubyWeight,
                        rubyFontStyle,
                        textFormat.FontStretch,
                        rubyFontSize
                    );
                    // In vertical text, characters run top to bottom within a column and columns
                    // advance right to left. This matches the vertical setup applied to the ruby
                    // formats further down.
                    if (isVertical)
                    {
                        parentBaseTextFormat.ReadingDirection = ReadingDirection.TopToBottom;
                        parentBaseTextFormat.FlowDirection = FlowDirection.RightToLeft;
                    }
                    // The maximum extent is unbounded along the reading direction and zero across
                    // it, so the sample is laid out as a single line or column.
                    using var parentTextLayout = factory.CreateTextLayout(
                        "A",
                        parentBaseTextFormat,
                        isVertical ? 0f : float.MaxValue,
                        isVertical ? float.MaxValue : 0f
                    );

                    parentTextLayout.GetLineMetrics(null, out int parentLineCount);
                    if (parentLineCount > 0)
                    {
                        LineMetrics[] parentLineMetrics = new LineMetrics[parentLineCount];
                        parentTextLayout.GetLineMetrics(parentLineMetrics, out _);
                        parentBaselineForOffset = parentLineMetrics[0].Baseline;
                    }
                }
                catch { }

                // FontSizePercent scales the inherited size, and the result is clamped to at least
                // 1. For example, 40 at 50 percent gives 20, while 1 percent of 40 gives 0.4,
                // which is raised to 1.
                float rubyFontSizeScaled = rubyFontSize * (float)(ruby.FontSizePercent / 100.0);
                rubyFontSizeScaled = Math.Max(1, rubyFontSizeScaled);

                // This format is disposed in the matching finally on every path, including skips
                // through continue and rethrown exceptions.
                var rubyTextFormat = factory.CreateTextFormat(
                    rubyFont,
                    null, // fontCollection
                    rubyWeight,
                    rubyFontStyle,
                    textFormat.FontStretch,
                    rubyFontSizeScaled
                );

                try
                {
                    // Leading alignment keeps the layout origin at the ruby's first character.
                    // Centring over the parent is done by the placement arithmetic further down,
                    // not by the layout.
                    rubyTextFormat.TextAlignment = TextAlignment.Leading;

                    if (isVertical)
                    {
                        rubyTextFormat.ReadingDirection = ReadingDirection.TopToBottom;
                        rubyTextFormat.FlowDirection = FlowDirection.RightToLeft;
                    }

                    // ルビテキストのレイアウトを作成
                    IDWriteTextLayout? rubyLayout = null;
                    List<ID2D1SolidColorBrush>? rubyBrushes = null;
                    try
                    {
                        // The extent is unbounded along the reading direction, as for the baseline
                        // sample, so the ruby is not wrapped there. Its metrics give the full size
                        // used for centring.
                        rubyLayout = factory.CreateTextLayout(
                            ruby.RubyText,
                            rubyTextFormat,
                            isVertical ? 0f : float.MaxValue,
                            isVertical ? float.MaxValue : 0f
                        );

                        // ルビレイアウト全体に文字間隔を適用
                        if (letterSpacing != 0)
                        {
                            // SetCharacterSpacing exists only on IDWriteTextLayout3. The queried
                            // interface is released when this block ends.
                            using var rubyLayout3 = rubyLayout.QueryInterface<IDWriteTextLayout3>();
                            // The arguments are leading spacing, trailing spacing and minimum
                            // advance. Only trailing spacing is set. Resetting it on the last
                            // character gives n - 1 gaps for n characters, so spacing 4 on a
                            // 3-character ruby adds 8 rather than 12.
                            rubyLayout3.SetCharacterSpacing(0f, (float)letterSpacing, 0f, new TextRange { StartPosition = 0, Length = ruby.RubyText.Length });
                            // 最後の文字の後の追加間隔を0にして文字間隔方向の配置サイズを正確にする
                            if (ruby.RubyText.Length > 0)
                            {
                                rubyLayout3.SetCharacterSpacing(0f, 0f, 0f, new TextRange { StartPosition = ruby.RubyText.Length - 1, Length = 1 });
                            }
                        }

                        // ルビ装飾の適用（per-character）
                        rubyBrushes = new List<ID2D1SolidColorBrush>();
                        // perCharDecs collects decoration colours by ruby range for the
                        // whole-layout task. Brushes created below belong to rubyBrushes until
                        // they are handed to a task or disposed.
                        var perCharDecs = new List<(int Start, int Length, Color4 Color)>();
                        if (ruby.RubyDecorations != null && ruby.RubyDecorations.Count > 0)
                        {
                            foreach (var decoration in ruby.RubyDecorations)
                            {
                                // Line-break markers carry no styling and are ignored. Each range
                                // is clipped to the ruby text, so Start -2 with Length 5 on a
                                // 4-character ruby becomes positions 0 up to 3. An empty result is
                                // skipped.
                                if (decoration.IsLineBreak) continue;
                                int decStart = Math.Max(0, decoration.Start);
                                int decEnd = Math.Min(ruby.RubyText.Length, decoration.Start + decoration.Length);
                                if (decStart >= decEnd) continue;

                                var decRange = new TextRange { StartPosition = decStart, Length = decEnd - decStart };

                                if (decoration.IsBold)
                                {
                                    rubyLayout.SetFontWeight(FontWeight.Bold, decRange);
                                }
                                if (decoration.IsItalic)
                                {
                                    rubyLayout.SetFontStyle(FontStyle.Italic, decRange);
                                }
                                if (!string.IsNullOrEmpty(decoration.Font))
                                {
                                    rubyLayout.SetFontFamilyName(decoration.Font, decRange);
                                }
                                // Scale applies only when it differs from 1 and is positive. It
                                // multiplies the scaled ruby size with a floor of 1, so 20 scaled
                                // by 1.5 gives 30 and a tiny scale still yields 1.
                                if (decoration.Scale != 1.0 && decoration.Scale > 0)
                                {
                                    rubyLayout.SetFontSize(Math.Max(1, rubyFontSizeScaled * (float)decoration.Scale), decRange);
                                }
                                if (decoration.Foreground.HasValue)
                                {
                                    var color = decoration.Foreground.Value;
                                    // A brush needs the device context. Without devices, a
                                    // per-range foreground colour is not set on the layout,
                                    // although the per-cluster path below still reads it as a
                                    // colour override.
                                    if (devices != null)
                                    {
                                        // Each brush is kept in rubyBrushes so that whoever ends
                                        // up owning the layout's drawing effects can dispose it.
                                        var brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f));
                                        rubyBrushes.Add(brush);
                                        // SetDrawingEffect で文字単位の前景色を設定する
                                        rubyLayout.SetDrawingEffect(brush, decRange);
                                    }
                                }
                                if (decoration.DecorationColor.HasValue)
                                {
                                    var dc = decoration.DecorationColor.Value;
                                    // Decoration colours are not set on the layout. They are kept
                                    // as ranges for the renderer's PerCharDecorations.
                                    perCharDecs.Add((decStart, decEnd - decStart, new Color4(dc.R / 255f, dc.G / 255f, dc.B / 255f, dc.A / 255f)));
                                }
                            }
                        }

                        // Metrics are read after all per-range styling, so the measured size
                        // reflects bold, font and scale changes.
                        var rubyMetrics = rubyLayout.Metrics;
                        // Any typewriter interval or per-character timing needs a task per ruby
                        // cluster so that each cluster can be timed on its own. The per-cluster
                        // path is taken in divided mode or whenever such timing is present.
                        bool useClusterPerChar = displayInterval > 0 || hideInterval > 0 || characterTiming != null;
                        bool useSeparateOutputPerChar = isDevided || (!isDevided && useClusterPerChar);
                        if (useSeparateOutputPerChar)
                        {
                            // ruby cluster 単位で分割(devided モード / 非devided+フォントアニメーション)
                            rubyLayout.GetClusterMetrics(null, out int clusterCount);
                            // The same two-call pattern again: the count first, then the cluster
                            // array. Each cluster has a width along the reading direction and a
                            // length in UTF-16 code units of the ruby text.
                            ClusterMetrics[] rubyClusters = new ClusterMetrics[clusterCount];
                            if (clusterCount > 0)
                            {
                                rubyLayout.GetClusterMetrics(rubyClusters, out _);
                            }

                            float totalWidth = 0f;
                            foreach (ClusterMetrics cluster in rubyClusters)
                            {
                                totalWidth += cluster.Width;
                            }

                            // 親テキストの回転を取得（セグメントにも適用する）
                            float rotRangeMinY = float.MaxValue;
                            float rotRangeMaxY = float.MinValue;
                            float rubyLinePosition = 0f;
                            float rotCenterParentMinX = 0f;
                            float rotCY = 0f;
                            double rotationDegree = 0;
                            // Only the first rotation range containing ruby.Start applies. Its
                            // degree is taken even when no range dimensions exist, and in that
                            // case the rotation centre stays at 0, 0.
                            foreach (var (rotStart, rotLength, rotDegree) in rotationEntries)
                            {
                                if (ruby.Start >= rotStart && ruby.Start < rotStart + rotLength)
                                {
                                    rotationDegree = rotDegree;
                                    if (!rotationRangeDimensions.TryGetValue(rotStart, out var rotDims)) break;
                                    // rotCenter lies half a parent font size past the range's
                                    // MinY. For example, MinY 100 and ParentFontSize 40 give 120.
                                    float rotCenter = rotDims.MinY + rotDims.ParentFontSize / 2f;
                                    if (isVertical)
                                    {
                                        // 縦書き: MinYが開始X座標(matrix _41)、親テキストのY範囲を使って
                                        // ルビセグメントの実際のY中心にrotCenterを合わせる
                                        if (rubyParentPositions.TryGetValue(ruby.Start, out var rubyInfoRot) && positionStartAdvances.TryGetValue(ruby.Start, out var rotAdvStart))
                                        {
                                            // Subtracting the start advance from the parent's
                                            // global position recovers the range origin, and
                                            // rotCenter is then added. For example, GlobalY 250,
                                            // advance 30 and rotCenter 120 give 340.
                                            rotCY = rubyInfoRot.GlobalY - rotAdvStart + rotCenter;
                                            rotCenterParentMinX = rubyInfoRot.GlobalX;
                                        }
                                        else
                                        {
                                            // Without a position or an advance, the text origin
                                            // stands in for the range origin. The other coordinate
                                            // of the centre is filled only when a parent position
                                            // exists; otherwise it stays 0.
                                            rotCY = textOriginYValue + rotCenter;
                                            if (rubyParentPositions.TryGetValue(ruby.Start, out var rotParentInfo))
                                            {
                                                rotCenterParentMinX = rotParentInfo.GlobalX;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // 横書き: MinXは開始Y座標(matrix _42)、親テキストのX範囲を使って
                                        // ルビセグメントの実際のX中心にrotCenterを合わせる
                                        if (rubyParentPositions.TryGetValue(ruby.Start, out var rubyInfoRot) && positionStartAdvances.TryGetValue(ruby.Start, out var rotAdvStart))
                                        {
                                            // The horizontal case mirrors the vertical one with
                                            // the axes swapped. The Y centre is the parent's
                                            // GlobalY minus its Height.
                                            rotCenterParentMinX = rubyInfoRot.GlobalX - rotAdvStart + rotCenter;
                                            rotCY = rubyInfoRot.GlobalY - rubyInfoRot.Height;
                                        }
                                        else
                                        {
                                            // This fallback has the same shape as the vertical
                                            // one, using textOriginXValue for the range origin
                                            // along the line.
                                            rotCenterParentMinX = textOriginXValue + rotCenter;
                                            if (rubyParentPositions.TryGetValue(ruby.Start, out var rotParentInfo))
                                            {
                                                rotCY = rotParentInfo.GlobalY - rotParentInfo.Height;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }

                            // ルビ親テキスト範囲のFG出力を累積計算用に収集する
                            var fgOutputsForRubyRange = new List<(float idx, TimeSpan timeOffset, TimeSpan durationOffset)>();

                            // Walks each parent character of the ruby span that has a known
                            // position and widens the span's minimum and maximum along the reading
                            // direction. rubyLinePosition ends up as the line coordinate of the
                            // last such character. Each span midpoint is paired with that
                            // character's foreground-output timing, or with zeros past the end of
                            // the output list.
                            for (int fgi = ruby.Start; fgi < ruby.Start + ruby.Length; fgi++)
                            {
                                if (rubyParentPositions.TryGetValue(fgi, out var fgInfo))
                                {
                                    float fgLinePos;
                                    float fgCP;
                                    if (isVertical)
                                    {
                                        fgLinePos = fgInfo.GlobalY;
                                        fgCP = fgInfo.GlobalY + fgInfo.Width;
                                        rubyLinePosition = fgInfo.GlobalX;
                                    }
                                    else
                                    {
                                        fgLinePos = fgInfo.GlobalX;
                                        fgCP = fgInfo.GlobalX + fgInfo.Width;
                                        rubyLinePosition = fgInfo.GlobalY;
                                    }
                                    if (fgLinePos < rotRangeMinY) rotRangeMinY = fgLinePos;
                                    if (fgCP > rotRangeMaxY) rotRangeMaxY = fgCP;
                                    // The midpoint of a parent character along the line; for
                                    // example, GlobalX 100 and Width 40 give 120.
                                    float fgAccIdx = (fgLinePos + fgCP) / 2f;
                                    if (fgi < foregroundOutputs.Count)
                                    {
                                        fgOutputsForRubyRange.Add((fgAccIdx, foregroundOutputs[fgi].TimeOffset, foregroundOutputs[fgi].DurationOffset));
                                    }
                                    else
                                    {
                                        fgOutputsForRubyRange.Add((fgAccIdx, TimeSpan.Zero, TimeSpan.Zero));
                                    }
                                }
                            }


                            // With no parent positions the minimum stays float.MaxValue and the
                            // maximum stays float.MinValue, so this test is true and the ruby is
                            // skipped after its layout and brushes are released. A span of zero
                            // extent is skipped as well.
                            if (rotRangeMinY >= rotRangeMaxY)
                            {
                                // 親文字の位置が得られない場合はスキップする
                                rubyLayout.Dispose();
                                rubyLayout = null;
                                DisposeBrushes(ref rubyBrushes);
                                continue;
                            }
                            else
                            {
                                // The ruby is centred on the parent span. A span from 100 to 180
                                // has centre 140, so a ruby 50 long starts at 115, and each
                                // cluster is then placed at that start plus the advance so far.
                                float globalBaseY = (rotRangeMinY + rotRangeMaxY) / 2f;

                                // 起点位置にセグメントを中央基準で配置
                                float totalW = isVertical ? rubyMetrics.Height : rubyMetrics.Width;
                                float rotStartBaseX = globalBaseY - totalW / 2f;

                                // maxLineHeight is the ruby's thickness across the line: the
                                // layout width for a vertical column, and for horizontal text the
                                // first line's height, or the layout height when no lines are
                                // reported.
                                float maxLineHeight;
                                if (isVertical)
                                {
                                    maxLineHeight = rubyMetrics.Width;
                                }
                                else
                                {
                                    // 横書き: 先頭行の高さを使う
                                    rubyLayout.GetLineMetrics(null, out int rotLineCount);
                                    LineMetrics[] rotLineMetrics = new LineMetrics[rotLineCount];
                                    if (rotLineCount > 0) rubyLayout.GetLineMetrics(rotLineMetrics, out _);
                                    maxLineHeight = rotLineCount > 0
                                        ? rotLineMetrics[0].Height
                                        : rubyMetrics.Height;
                                }

                                float rotAdvance = 0f;
                                int rotJ = 0;
                                // セグメント単位でタイミング時刻を計算するためのループ
                                for (int c = 0; c < clusterCount; c++)
                                {
                                    float rotClusterAdvance = rubyClusters[c].Width;
                                    int rotClusterLength = rubyClusters[c].Length;
                                    float centerOffset = rotClusterAdvance / 2f;
                                    TimeSpan segTimeOffset = TimeSpan.Zero;
                                    TimeSpan segDurOffset = TimeSpan.Zero;
                                    // When ruby.Length is zero, timing is skipped and both offsets
                                    // stay zero. Otherwise the ruby clusters are spread over the
                                    // parent's display units in proportion.
                                    if (useSeparateOutputPerChar && ruby.Length > 0)
                                    {
                                        int rubyUnitStart = ToDisplayIndex(ruby.Start);
                                        int rubyUnitLength = Math.Max(1, ToDisplayIndex(ruby.Start + ruby.Length) - rubyUnitStart);
                                        // The cluster index is scaled onto the parent units. With
                                        // 2 parent units and 5 clusters, floor of 0, 0.4, 0.8, 1.2
                                        // and 1.6 gives 0, 0, 0, 1, 1, so the first three clusters
                                        // follow the first parent character. The clamp keeps the
                                        // result inside the span.
                                        int rubyUnitOffset = clusterCount > 0 ? (int)Math.Floor(c * (double)rubyUnitLength / clusterCount) : 0;
                                        rubyUnitOffset = Math.Clamp(rubyUnitOffset, 0, rubyUnitLength - 1);
                                        // The chosen parent unit is mapped back to a clean
                                        // position, which indexes the timing arrays and the
                                        // divided-output map. By default the parent index counts
                                        // from the start of the whole text, with textLength as the
                                        // total.
                                        int cleanRubyCharIndex = ToCleanPosition(rubyUnitStart + rubyUnitOffset);
                                        int parentTextLength = textLength;
                                        int cleanParentIndex = ToDisplayIndex(cleanRubyCharIndex);
                                        CharacterTimingSection? parentSection = null;
                                        // When per-character timing is present, the first section
                                        // containing the parent character rebases both the index
                                        // and the length to that section.
                                        if (characterTiming != null)
                                        {
                                            foreach (var section in characterTiming.Sections)
                                            {
                                                if (cleanRubyCharIndex >= section.Start && cleanRubyCharIndex < section.Start + section.Length)
                                                {
                                                    parentSection = section;
                                                    break;
                                                }
                                            }
                                            if (parentSection != null)
                                            {
                                                // For example, a section covering display units 10
                                                // to 14 gives length 5, and a character at unit 12
                                                // becomes index 2.
                                                int displaySectionStart = ToDisplayIndex(parentSection.Start);
                                                parentTextLength = ToDisplayIndex(parentSection.Start + parentSection.Length) - displaySectionStart;
                                                cleanParentIndex = ToDisplayIndex(cleanRubyCharIndex) - displaySectionStart;
                                            }
                                        }
                                        // FromLast reverses the order within the length, so index
                                        // 1 of 5 becomes 3. Any direction other than FromLast
                                        // keeps the forward index. The hide index below follows
                                        // the same rule with hideDirection.
                                        int parentDisplayIndex = displayDirection switch
                                        {
                                            Project.Items.TypewriterAnimationDirection.FromFirst => cleanParentIndex,
                                            Project.Items.TypewriterAnimationDirection.FromLast => parentTextLength - 1 - cleanParentIndex,
                                            _ => cleanParentIndex,
                                        };
                                        int parentHideDisplayIndex = hideDirection switch
                                        {
                                            Project.Items.TypewriterAnimationDirection.FromFirst => cleanParentIndex,
                                            Project.Items.TypewriterAnimationDirection.FromLast => parentTextLength - 1 - cleanParentIndex,
                                            _ => cleanParentIndex,
                                        };
                                        // Per-character timing takes precedence when the clean
                                        // position lies inside DisplayTimesMs. Otherwise the
                                        // interval-based offsets below are used.
                                        if (characterTiming != null && cleanRubyCharIndex < characterTiming.DisplayTimesMs.Length)
                                        {
                                            // The display time is negated into the task's
                                            // TimeOffset, so a character shown at 300 ms gets -300
                                            // ms.
                                            double displayTimeMs = -characterTiming.DisplayTimesMs[cleanRubyCharIndex];
                                            double hideTimeMs = cleanRubyCharIndex < characterTiming.HideTimesMs.Length ? characterTiming.HideTimesMs[cleanRubyCharIndex] : double.MaxValue;
                                            segTimeOffset = TimeSpan.FromMilliseconds(displayTimeMs);
                                            // The duration offset is copied from the foreground
                                            // output this clean position maps to. It stays zero
                                            // when there is no mapping or the index is outside the
                                            // output list.
                                            int separateOutputIndex = ToOutputIndex(cleanRubyCharIndex);
                                            if (separateOutputIndex >= 0 && separateOutputIndex < foregroundOutputs.Count)
                                            {
                                                TimeSpan fgDur = foregroundOutputs[separateOutputIndex].DurationOffset;
                                                segDurOffset = fgDur;
                                            }
                                        }
                                        else
                                        {
                                            // devided+非キャラクタータイミング: 親テキストの順に時刻を計算
                                            double segDisplayTimeMs = Math.Min(0.0, -displayInterval * parentDisplayIndex);
                                            // Both offsets are non-positive milliseconds. The
                                            // display offset grows with the display index, and the
                                            // hide offset with the distance from the end in hide
                                            // order. Interval 100 at index 3 gives -300; hide
                                            // interval 50 with length 5 and hide index 1 gives
                                            // -150.
                                            double segHideTimeMs = Math.Min(0.0, -hideInterval * (parentTextLength - 1 - parentHideDisplayIndex));
                                            segTimeOffset = TimeSpan.FromMilliseconds(segDisplayTimeMs);
                                            segDurOffset = TimeSpan.FromMilliseconds(segHideTimeMs);
                                        }
                                    }

                                    // Vertical ruby sits past the column by the parent baseline
                                    // plus its own column width. Horizontal ruby sits above the
                                    // line by the baseline plus its line height; a line at 200
                                    // with baseline 32 and height 20 puts it at y 148 before
                                    // OffsetY.
                                    float x, y;
                                    if (isVertical)
                                    {
                                        x = rubyLinePosition + parentBaselineForOffset + maxLineHeight + (float)ruby.OffsetX;
                                        y = rotStartBaseX + rotAdvance + (float)ruby.OffsetY;
                                    }
                                    else
                                    {
                                        x = rotStartBaseX + rotAdvance + (float)ruby.OffsetX;
                                        y = rubyLinePosition - parentBaselineForOffset - maxLineHeight + (float)ruby.OffsetY;
                                    }

                                    // 各親文字の中心オフセットを適用（文字間回転対応）
                                    float screenOffX = 0f;
                                    float screenOffY = 0f;
                                    // With a rotation, the parent's screen offset is kept apart so
                                    // that it is applied after rotating about the rotation centre.
                                    // Without a rotation, it is folded straight into the position.
                                    if (rubyParentScreenOffsets.TryGetValue(ruby.Start, out var screenOff))
                                    {
                                        {
                                            if (rotationDegree != 0)
                                            {
                                                screenOffX = screenOff.rbxOffset;
                                                screenOffY = screenOff.rbyOffset;
                                            }
                                            else
                                            {
                                                x += screenOff.rbxOffset;
                                                y += screenOff.rbyOffset;
                                            }
                                        }
                                    }

                                    // cluster indexからこのclusterに対応する親ルビカラーを解決する
                                    string clusterText = ruby.RubyText.Substring(rotJ, rotClusterLength);
                                    // Each cluster gets its own text, sliced at rotJ, and its own
                                    // layout. The format is disposed in the finally below, while
                                    // the layout is handed to the task.
                                    var clusterTextFormat = factory.CreateTextFormat(
                                        rubyFont, null,
                                        rubyWeight, rubyFontStyle, textFormat.FontStretch,
                                        rubyFontSizeScaled);
                                    try
                                    {
                                    if (isVertical)
                                    {
                                        clusterTextFormat.ReadingDirection = ReadingDirection.TopToBottom;
                                        clusterTextFormat.FlowDirection = FlowDirection.RightToLeft;
                                    }
                                    // The cluster layout is created with zero maximum width and
                                    // height. Its position comes from the task coordinates
                                    // computed above.
                                    var clusterLayout = factory.CreateTextLayout(clusterText, clusterTextFormat, 0, 0);
                                    // Colours start from the ruby-level fallbacks. Every
                                    // decoration covering the cluster's first code unit overrides
                                    // them, and because the loop does not stop, the last matching
                                    // decoration wins.
                                    Color4? clusterFore = rubyForeColorFallback, clusterDeco = rubyDecorColorFallback;
                                    foreach (var drd in ruby.RubyDecorations ?? System.Collections.Immutable.ImmutableList<TextDecoration>.Empty)
                                    {
                                        if (drd.IsLineBreak) continue;
                                        // The colour test looks only at rotJ, so a decoration that
                                        // starts in the middle of the cluster does not colour it.
                                        if (rotJ < drd.Start || rotJ >= drd.Start + drd.Length) continue;
                                        if (drd.Foreground is { } rdf) clusterFore = new Color4(rdf.R / 255f, rdf.G / 255f, rdf.B / 255f, rdf.A / 255f);
                                        if (drd.DecorationColor is { } rdd) clusterDeco = new Color4(rdd.R / 255f, rdd.G / 255f, rdd.B / 255f, rdd.A / 255f);
                                    }
                                    // クラスタに重なる装飾のフォント/太字/斜体/拡大率をクラスタ全体に適用する
                                    foreach (var drd in ruby.RubyDecorations ?? System.Collections.Immutable.ImmutableList<TextDecoration>.Empty)
                                    {
                                        if (drd.IsLineBreak) continue;
                                        // Unlike colours, styles apply when a decoration overlaps
                                        // any part of the cluster, and then to the whole cluster.
                                        // A decoration on positions 2 to 3 therefore affects a
                                        // cluster spanning positions 1 to 2.
                                        if (drd.Start + drd.Length <= rotJ || drd.Start >= rotJ + rotClusterLength) continue;
                                        var r = new TextRange { StartPosition = 0, Length = rotClusterLength };
                                        if (drd.IsBold) clusterLayout.SetFontWeight(FontWeight.Bold, r);
                                        if (drd.IsItalic) clusterLayout.SetFontStyle(FontStyle.Italic, r);
                                        if (!string.IsNullOrEmpty(drd.Font)) clusterLayout.SetFontFamilyName(drd.Font!, r);
                                        if (drd.Scale != 1.0 && drd.Scale > 0) clusterLayout.SetFontSize(Math.Max(1, rubyFontSizeScaled * (float)drd.Scale), r);
                                    }
                                    // Divided mode makes a separate-output task with world
                                    // coordinates and zero local coordinates for
                                    // CreateSeparateRubyOutputs. Otherwise the cluster becomes a
                                    // composited task at local x and y, drawn by
                                    // DrawRubyInCompositing and filtered by its time offsets.
                                    if (isDevided)
                                    {
                                        // Cluster tasks carry no PerCharDecorations or brushes.
                                        // Their colours come only from the per-cluster overrides.
                                        tasks.Add(new RubyDrawTask(0, 0, 0, clusterLayout, rotationDegree, rotCenterParentMinX, rotCY, isVertical)
                                        {
                                            IsSeparateOutput = true,
                                            WorldX = x,
                                            WorldY = y,
                                            TimeOffset = segTimeOffset,
                                            DurationOffset = segDurOffset,
                                            ScreenOffsetX = screenOffX,
                                            ScreenOffsetY = screenOffY,
                                            ForegroundColorOverride = clusterFore,
                                            DecorationColorOverride = clusterDeco
                                        });
                                    }
                                    else
                                    {
                                        // The leading constructor argument is 0 here, as in every
                                        // task this method builds.
                                        tasks.Add(new RubyDrawTask(0, x, y, clusterLayout, rotationDegree, rotCenterParentMinX, rotCY, isVertical)
                                        {
                                            IsSeparateOutput = false,
                                            TimeOffset = segTimeOffset,
                                            DurationOffset = segDurOffset,
                                            ScreenOffsetX = screenOffX,
                                            ScreenOffsetY = screenOffY,
                                            ForegroundColorOverride = clusterFore,
                                            DecorationColorOverride = clusterDeco
                                        });
                                    }
                                    }
                                    finally
                                    {
                                        clusterTextFormat?.Dispose();
                                    }

                                    // Advancing by the cluster's width and code-unit length
                                    // positions and slices the next cluster right after this one.
                                    rotAdvance += rotClusterAdvance;
                                    rotJ += rotClusterLength;
                                }
                            }
                            // On this path only cluster layouts are handed to tasks, so the full
                            // ruby layout and its brushes are released here.
                            rubyLayout.Dispose();
                            rubyLayout = null;
                            DisposeBrushes(ref rubyBrushes);
                        }
                        else
                        {
                            // 親テキスト間に分散配置

                            // ルビがどの範囲をカバーするか計算
                            float rubyRangeMinX = float.MaxValue;
                            float rubyRangeMaxX = float.MinValue;
                            float rubyRangeMinY = float.MaxValue;
                            float rubyRangeMaxY = float.MinValue;
                            float lineMaxWidth = 0;
                            bool hasValidPosition = false;

                            // The single-layout path first collects the extent of the parent span
                            // along the reading direction. lineMaxWidth takes the line coordinate
                            // of the last parent character found: GlobalX when vertical and
                            // GlobalY when horizontal.
                            for (int i = ruby.Start; i < ruby.Start + ruby.Length; i++)
                            {
                                if (rubyParentPositions.TryGetValue(i, out var parentInfo))
                                {
                                    if (isVertical)
                                    {
                                        if (parentInfo.GlobalY < rubyRangeMinY) rubyRangeMinY = parentInfo.GlobalY;
                                        if (parentInfo.GlobalY + parentInfo.Width > rubyRangeMaxY) rubyRangeMaxY = parentInfo.GlobalY + parentInfo.Width;
                                        lineMaxWidth = parentInfo.GlobalX;
                                    }
                                    else
                                    {
                                        if (parentInfo.GlobalX < rubyRangeMinX) rubyRangeMinX = parentInfo.GlobalX;
                                        if (parentInfo.GlobalX + parentInfo.Width > rubyRangeMaxX) rubyRangeMaxX = parentInfo.GlobalX + parentInfo.Width;
                                        lineMaxWidth = parentInfo.GlobalY;
                                    }
                                    hasValidPosition = true;
                                }
                            }

                            // Without any parent position the ruby has nowhere to go, so its
                            // layout and brushes are released and no task is made.
                            if (!hasValidPosition)
                            {
                                rubyLayout.Dispose();
                                rubyLayout = null;
                                DisposeBrushes(ref rubyBrushes);
                                continue;
                            }

                            double rubyRotationZ = 0;
                            float rubyPlacementGlobalX, rubyPlacementGlobalY;
                            float rubyOriginX, rubyOriginY;
                            // The whole ruby is centred on the span using the full layout size and
                            // set outside the parent baseline as in the per-cluster path. The
                            // rotation origin defaults to the span centre on the line coordinate.
                            if (isVertical)
                            {
                                float centerY = (rubyRangeMinY + rubyRangeMaxY) / 2;
                                rubyPlacementGlobalX = lineMaxWidth + parentBaselineForOffset + rubyMetrics.Width + (float)ruby.OffsetX;
                                rubyPlacementGlobalY = centerY - rubyMetrics.Height / 2 + (float)ruby.OffsetY;
                                rubyOriginX = lineMaxWidth;
                                rubyOriginY = centerY;
                            }
                            else
                            {
                                float centerX = (rubyRangeMinX + rubyRangeMaxX) / 2;
                                rubyPlacementGlobalX = centerX - rubyMetrics.Width / 2 + (float)ruby.OffsetX;
                                // For example, a span centred at 300 with a ruby 60 wide gives x
                                // 270, and a line at 200 with baseline 32 and ruby height 20 gives
                                // y 148.
                                rubyPlacementGlobalY = lineMaxWidth - parentBaselineForOffset - rubyMetrics.Height + (float)ruby.OffsetY;
                                rubyOriginX = centerX;
                                rubyOriginY = lineMaxWidth;
                            }

                            // Here the parent's screen offset is always passed separately, whether
                            // or not a rotation applies, and it is never folded into the
                            // placement.
                            float rubyScreenOffX = 0;
                            float rubyScreenOffY = 0;
                            if (rubyParentScreenOffsets.TryGetValue(ruby.Start, out var screenOffset))
                            {
                                rubyScreenOffX = screenOffset.rbxOffset;
                                rubyScreenOffY = screenOffset.rbyOffset;
                            }

                            // ルビの開始位置の親文字が回転範囲に含まれる場合は回転を適用する
                            foreach (var (stepRotStart, stepRotLength, stepRotDegree) in rotationEntries)
                            {
                                // This is the same first-match rotation lookup as the per-cluster
                                // path, and it overrides the default origin. In the horizontal
                                // fallback the origin's Y changes only when a parent position
                                // exists.
                                if (ruby.Start >= stepRotStart && ruby.Start < stepRotStart + stepRotLength)
                                {
                                    rubyRotationZ = stepRotDegree;
                                    if (!rotationRangeDimensions.TryGetValue(stepRotStart, out var rotDims)) break;
                                    float rotCenter = rotDims.MinY + rotDims.ParentFontSize / 2f;
                                    if (isVertical)
                                    {
                                        // 縦書き: MinYが開始X座標、ルビの実際のY中心に合わせる
                                        if (rubyParentPositions.TryGetValue(ruby.Start, out var rubyInfoRot) && positionStartAdvances.TryGetValue(ruby.Start, out var advStart))
                                        {
                                            rubyOriginY = rubyInfoRot.GlobalY - advStart + rotCenter;
                                            rubyOriginX = rubyInfoRot.GlobalX;
                                        }
                                        else
                                        {
                                            rubyOriginY = textOriginYValue + rotCenter;
                                            rubyOriginX = lineMaxWidth;
                                        }
                                    }
                                    else
                                    {
                                        // 横書き: MinXが開始Y座標、ルビの実際のX中心に合わせる
                                        if (rubyParentPositions.TryGetValue(ruby.Start, out var rubyInfoRot) && positionStartAdvances.TryGetValue(ruby.Start, out var advStart))
                                        {
                                            rubyOriginX = rubyInfoRot.GlobalX - advStart + rotCenter;
                                            rubyOriginY = lineMaxWidth - rubyInfoRot.Height;
                                        }
                                        else
                                        {
                                            rubyOriginX = textOriginXValue + rotCenter;
                                            if (rubyParentPositions.TryGetValue(ruby.Start, out var parentInfoRot))
                                            {
                                                rubyOriginY = lineMaxWidth - parentInfoRot.Height;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }

                            // The last constructor argument is false whatever isVertical is. The
                            // task takes the ruby layout together with its decoration colour
                            // ranges and brushes, with empty lists passed as null.
                            tasks.Add(new RubyDrawTask(
                                0,
                                rubyPlacementGlobalX,
                                rubyPlacementGlobalY,
                                rubyLayout,
                                rubyRotationZ,
                                rubyOriginX,
                                rubyOriginY,
                                false
                             )
                            {
                                ScreenOffsetX = rubyScreenOffX,
                                ScreenOffsetY = rubyScreenOffY,
                                ForegroundColorOverride = rubyForeColorFallback,
                                DecorationColorOverride = rubyDecorColorFallback,
                                PerCharDecorations = perCharDecs.Count > 0 ? perCharDecs : null,
                                ForegroundBrushes = rubyBrushes.Count > 0 ? rubyBrushes : null
                            });
                            // Ownership has moved to the task. Clearing the locals keeps the catch
                            // block from disposing what the task now holds.
                            rubyLayout = null;
                            rubyBrushes = null;
                        }
                    }
                    catch
                    {
                        // Dispose any disposable resources before rethrowing
                        rubyLayout?.Dispose();
                        DisposeBrushes(ref rubyBrushes);
                        // Clean up previously created ruby tasks
                        CleanupRubyTasks(tasks, null);
                        // Before rethrowing, every layout and brush collected so far has been
                        // released, including those of earlier rubies. The ruby format is still
                        // disposed by the outer finally.
                        throw;
                    }
                }
                finally
                {
                    // 例外が発生しても確実にリソースを解放する
                    rubyTextFormat?.Dispose();
                }
            }
            // Tasks come out in ruby order, and within the per-cluster path in cluster order.
            return tasks;
        }


        /// <summary>
        /// CompositeModeで描画処理を実行する
        /// ルビを母字の指定されたoutputIndexに描画する
        /// </summary>
        public static void DrawRubyInCompositing(
            IReadOnlyList<RubyDrawTask> rubyDrawTasks,
            RubyTextRenderer rubyRenderer,
            int outputIndex,
            ID2D1DeviceContext deviceContext,
            double currentTimeMs = 0,
            double durationMs = double.MaxValue)
        {
            // Only composited tasks for the requested output index are drawn here. Separate-output
            // tasks are left to CreateSeparateRubyOutputs.
            foreach (var rubyDraw in rubyDrawTasks)
            {
                if (!rubyDraw.IsSeparateOutput && rubyDraw.OutputIndex == outputIndex)
                {
                    // 表示/非表示タイミングによる時間フィルタ
                    if (rubyDraw.TimeOffset != TimeSpan.Zero || rubyDraw.DurationOffset != TimeSpan.Zero)
                    {
                        // Filtering applies only when a task has a nonzero offset. A task is
                        // hidden before -TimeOffset and from durationMs + DurationOffset on.
                        // TimeOffset -300 ms hides it until 300 ms; DurationOffset -150 ms with
                        // durationMs 2000 hides it from 1850 ms.
                        double startMs = rubyDraw.TimeOffset.TotalMilliseconds;
                        double endMs = rubyDraw.DurationOffset.TotalMilliseconds;
                        // The default durationMs of double.MaxValue turns off the end check,
                        // leaving only the start condition.
                        if (currentTimeMs + startMs < 0 || (durationMs < double.MaxValue && currentTimeMs >= durationMs + endMs))
                            continue;
                    }

                    // ルビの回転と画面オフセットはdeviceContextのTransformで指定する
                    bool needsTransform = rubyDraw.RotationZ != 0 || rubyDraw.ScreenOffsetX != 0 || rubyDraw.ScreenOffsetY != 0;
                    if (needsTransform)
                    {
                        // Row-vector matrices in System.Numerics make transform * translation
                        // rotate first and then translate, so the screen offset is not rotated.
                        // Rotating (110, 100) by 90 degrees about (100, 100) gives (100, 110), and
                        // an offset of (10, 0) then gives (110, 110).
                        var transform = Matrix3x2.Identity;

                        // 回転中心を基準に回転する
                        if (rubyDraw.RotationZ != 0)
                        {
                            // Degrees are converted to radians, so 90 becomes about 1.5708, and
                            // the rotation is taken about the task's rotation centre rather than
                            // the origin.
                            transform = Matrix3x2.CreateRotation(
                                (float)(rubyDraw.RotationZ * Math.PI / 180.0),
                                new Vector2(rubyDraw.RotCenterX, rubyDraw.RotCenterY)
                            );
                        }

                        // 画面オフセットを加える
                        if (rubyDraw.ScreenOffsetX != 0 || rubyDraw.ScreenOffsetY != 0)
                        {
                            transform *= Matrix3x2.CreateTranslation(
                                rubyDraw.ScreenOffsetX,
                                rubyDraw.ScreenOffsetY
                            );
                        }

                        // The transform is set only when needed and is reset to identity
                        // afterwards, not to whatever it held on entry.
                        deviceContext.Transform = transform;
                    }

                    // ruby個別の前景/装飾色をRubyTextRendererに一時適用して描画する
                    var savedFore = rubyRenderer.ForegroundColor;
                    var savedStyle = rubyRenderer.StyleColor;
                    var savedDec = rubyRenderer.PerCharDecorations;
                    if (rubyDraw.ForegroundColorOverride.HasValue)
                    {
                        rubyRenderer.ForegroundColor = rubyDraw.ForegroundColorOverride.Value;
                    }
                    if (rubyDraw.DecorationColorOverride.HasValue)
                    {
                        rubyRenderer.StyleColor = rubyDraw.DecorationColorOverride.Value;
                    }
                    // PerCharDecorations is always replaced, with null for tasks that have none,
                    // such as cluster tasks.
                    rubyRenderer.PerCharDecorations = rubyDraw.PerCharDecorations;

                    // ルビを描画
                    rubyDraw.RubyLayout.Draw(
                        IntPtr.Zero,
                        rubyRenderer,
                        rubyDraw.LocalX,
                        rubyDraw.LocalY
                    );

                    // 前景色と装飾色を復元する
                    rubyRenderer.ForegroundColor = savedFore;
                    rubyRenderer.StyleColor = savedStyle;
                    rubyRenderer.PerCharDecorations = savedDec;

                    // DeviceContextのTransformをリセットする
                    if (needsTransform)
                    {
                        // Resetting here, after the draw and the colour restore, keeps a rotated
                        // or offset task from shifting the tasks that follow.
                        deviceContext.Transform = Matrix3x2.Identity;
                    }
                }
            }
        }

        /// <summary>
        /// 分割出力方式: 各ルビを個別の出力として追加する
        /// </summary>
        public static void CreateSeparateRubyOutputs(
            IReadOnlyList<RubyDrawTask> rubyDrawTasks,
            RubyTextRenderer rubyRenderer,
            ID2D1DeviceContext deviceContext,
            IGraphicsDevicesAndContext devices,
            List<ISourceOutput> outputs,
            DisposeCollector disposer)
        {
            // Each separate-output task becomes one SourceOutput. Its command list holds the ruby
            // centred on its own origin, and the output offset then places that centre in world
            // space.
            foreach (var rubyDraw in rubyDrawTasks)
            {
                // Colour overrides are swapped into the shared renderer for both recordings below
                // and restored before the output is built.
                if (rubyDraw.IsSeparateOutput)
                {
                    // ruby個別の前景/装飾色を一時適用
                    var savedFore = rubyRenderer.ForegroundColor;
                    var savedStyle = rubyRenderer.StyleColor;
                    var savedDec = rubyRenderer.PerCharDecorations;
                    if (rubyDraw.ForegroundColorOverride.HasValue)
                    {
                        rubyRenderer.ForegroundColor = rubyDraw.ForegroundColorOverride.Value;
                    }
                    if (rubyDraw.DecorationColorOverride.HasValue)
                    {
                        rubyRenderer.StyleColor = rubyDraw.DecorationColorOverride.Value;
                    }
                    rubyRenderer.PerCharDecorations = rubyDraw.PerCharDecorations;

                    // The centre offsets give the ruby's visual centre in its own layout
                    // coordinates. Both branches draw so that this centre ends up at the command
                    // list's origin.
                    float rubyCenterOffsetX;
                    float rubyCenterOffsetY;
                    ID2D1CommandList commandList;

                    // 縦書き: 一度描画して最後のグリフのベースライン位置から中心を求める
                    if (rubyDraw.IsVertical)
                    {
                        // The first recording lets the renderer note the last glyph's advance,
                        // baseline origin, strikethrough offset and upright flag, which are read
                        // right after it. Its content is then replayed into the final list.
                        using var tempCommandList = deviceContext.CreateCommandList();
                        deviceContext.Target = tempCommandList;
                        deviceContext.BeginDraw();
                        deviceContext.Clear(null);
                        rubyDraw.RubyLayout.Draw(IntPtr.Zero, rubyRenderer, 0f, 0f);
                        deviceContext.EndDraw();
                        deviceContext.Target = null;
                        tempCommandList.Close();

                        float halfAdvance = rubyRenderer.LastGlyphAdvance / 2f;
                        float strikethroughOffset = rubyRenderer.LastStrikethroughOffset;
                        float baselineOriginX = rubyRenderer.LastBaselineOriginX;
                        float baselineOriginY = rubyRenderer.LastBaselineOriginY;
                        // Upright glyphs use the baseline origin directly; for other glyphs X
                        // becomes baselineOriginX plus the strikethrough offset. Y adds half the
                        // last glyph's advance, so baseline Y 5 and an advance of 20 give 15.
                        float hangingShift = rubyRenderer.LastIsVerticalUpright ? 0f : -strikethroughOffset;
                        rubyCenterOffsetX = baselineOriginX - hangingShift;
                        rubyCenterOffsetY = baselineOriginY + halfAdvance;

                        // 縦書きの回転: コマンドリストを描画変換で回転して再記録
                        commandList = deviceContext.CreateCommandList();
                        deviceContext.Target = commandList;
                        deviceContext.BeginDraw();
                        deviceContext.Clear(null);

                        // Translating by minus the centre and then rotating puts the centre at the
                        // origin and turns the ruby about it. The replay is drawn under this
                        // transform, which is reset before EndDraw.
                        var rotTransform = Matrix3x2.CreateTranslation(-rubyCenterOffsetX, -rubyCenterOffsetY);
                        if (rubyDraw.RotationZ != 0)
                        {
                            float rotRad = (float)(rubyDraw.RotationZ * Math.PI / 180.0);
                            rotTransform *= Matrix3x2.CreateRotation(rotRad);
                        }
                        deviceContext.Transform = rotTransform;
                        deviceContext.DrawImage(tempCommandList);
                        deviceContext.Transform = Matrix3x2.Identity;

                        deviceContext.EndDraw();
                        deviceContext.Target = null;
                        commandList.Close();
                    }
                    else
                    {
                        // Horizontal ruby uses half its layout width and height as the centre, for
                        // example 20 and 10 for a 40 by 20 layout, and is drawn shifted by minus
                        // that amount.
                        var metrics = rubyDraw.RubyLayout.Metrics;
                        rubyCenterOffsetX = metrics.Width / 2f;
                        rubyCenterOffsetY = metrics.Height / 2f;
                        commandList = deviceContext.CreateCommandList();
                        deviceContext.Target = commandList;
                        deviceContext.BeginDraw();
                        deviceContext.Clear(null);

                        if (rubyDraw.RotationZ != 0)
                        {
                            float rotRad = (float)(rubyDraw.RotationZ * Math.PI / 180.0);
                            // The rotation is about the origin, which after the shift is the
                            // ruby's centre. It is cleared again before EndDraw.
                            deviceContext.Transform = Matrix3x2.CreateRotation(rotRad);
                        }

                        rubyDraw.RubyLayout.Draw(
                            IntPtr.Zero,
                            rubyRenderer,
                            -rubyCenterOffsetX,
                            -rubyCenterOffsetY
                        );

                        if (rubyDraw.RotationZ != 0)
                        {
                            deviceContext.Transform = Matrix3x2.Identity;
                        }

                        deviceContext.EndDraw();
                        deviceContext.Target = null;
                        commandList.Close();
                    }

                    // ルビの前景/装飾色を復元
                    rubyRenderer.ForegroundColor = savedFore;
                    rubyRenderer.StyleColor = savedStyle;
                    rubyRenderer.PerCharDecorations = savedDec;

                    // DrawingEffectを使用した出力生成
                    var overrideLocalX = rubyDraw.WorldX + rubyCenterOffsetX;
                    // World position plus centre offset gives the ruby's centre in world space;
                    // WorldX 100 with a horizontal width of 40 gives 120.
                    var overrideLocalY = rubyDraw.WorldY + rubyCenterOffsetY;

                    // 回転を基点周りに適用する
                    if (rubyDraw.RotationZ != 0)
                    {
                        // The centre is turned about the task's rotation centre with the standard
                        // 2D rotation. At 90 degrees, (110, 100) about (100, 100) moves to (100,
                        // 110). The glyphs themselves were already rotated inside the command
                        // list.
                        float rotRad = (float)(rubyDraw.RotationZ * Math.PI / 180.0);
                        float cosR = MathF.Cos(rotRad);
                        float sinR = MathF.Sin(rotRad);
                        float rx = overrideLocalX - rubyDraw.RotCenterX;
                        float ry = overrideLocalY - rubyDraw.RotCenterY;
                        overrideLocalX = rubyDraw.RotCenterX + rx * cosR - ry * sinR;
                        overrideLocalY = rubyDraw.RotCenterY + rx * sinR + ry * cosR;
                    }

                    // Screen offsets are added after rotation, in the same order as
                    // DrawRubyInCompositing.
                    overrideLocalX += rubyDraw.ScreenOffsetX;
                    overrideLocalY += rubyDraw.ScreenOffsetY;

                    // コマンドリスト全体をDrawingEffectで出力
                    var drawingEffect = new DrawingEffect(devices);
                    var outputLocalOffset = new Vector2(overrideLocalX, overrideLocalY);

                    // The output takes the command list and the task's time offsets. It is added
                    // to outputs and also registered with the disposer.
                    var rubyOutput = new SourceOutput(
                        commandList,
                        drawingEffect,
                        outputLocalOffset,
                        Vector2.Zero,
                        rubyDraw.TimeOffset,
                        rubyDraw.DurationOffset,
                        false);
                    outputs.Add(rubyOutput);
                    disposer.Collect(rubyOutput);
                }
            }
        }


        /// <summary>
        /// ID2D1SolidColorBrushのリストを安全に破棄する
        /// </summary>
        private static void DisposeBrushes(ref List<ID2D1SolidColorBrush>? brushes)
        {
            // Taking the list by ref lets the caller's variable be set to null, so a later call on
            // the same variable does nothing. A null list is accepted as well.
            if (brushes == null) return;
            foreach (var brush in brushes)
            {
                brush.Dispose();
            }
            brushes = null;
        }

        /// <summary>
        /// ルビタスク生成中の例外発生時にルビタスクのリソースをクリーンアップする
        /// </summary>
        public static void CleanupRubyTasks(List<RubyDrawTask> rubyDrawTasks, RubyTextRenderer? rubyRenderer)
        {
            // Disposes each task's layout and brushes, then the renderer when one is given. The
            // list itself is left as it is, so its tasks must not be drawn afterwards.
            if (rubyDrawTasks != null)
            {
                foreach (var task in rubyDrawTasks)
                {
                    task.RubyLayout.Dispose();
                    if (task.ForegroundBrushes != null)
                    {
                        foreach (var brush in task.ForegroundBrushes)
                            brush.Dispose();
                    }
                }
            }
            // PrepareRubyDrawTasks passes null here, so the shared renderer survives a failed
            // preparation.
            rubyRenderer?.Dispose();
        }
    }
}

/*
 * Renders a DirectWrite text layout into Direct2D command lists through the custom text renderer
 * callbacks. Along the way it adds per-character typewriter show and hide timing, position
 * offsets, rotation, strikethrough, underline and ruby anchor data. A caller sets the range lists,
 * index maps and timing properties, calls BeginDraw, lets DirectWrite call the DrawGlyphRun
 * callbacks, then calls EndDraw and reads Outputs. In normal mode every glyph run goes into one
 * command list; in divided mode (IsDevided) each glyph gets its own command list, and its output
 * carries a position and two TimeSpan offsets. Glyphs are keyed by clean positions from
 * LayoutToCleanMap, typewriter ranks by display indices from CleanToDisplayIndexMap, and derived
 * classes do the painting through DrawGlyphRun, DrawStrikethroughLine and DrawUnderlineLine.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SharpGen.Runtime;
using SharpGen.Runtime.Diagnostics;
using Vortice;
using Vortice.DCommon;
using Vortice.Direct2D1;
using Vortice.DirectWrite;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;
using TextAlignment = Vortice.DirectWrite.TextAlignment;

namespace YukkuriMovieMaker.Player.Video.Items.Text
{
    /// <summary>
    /// The base owns the Direct2D outputs, a per-color brush pool and a DirectWrite factory, all
    /// collected in disposer; subclasses only supply the painting hooks. Per-draw state such as
    /// glyphPosition, hidden advances, absolute offset caches and rotation dimensions is reset in
    /// BeginDraw. One instance can therefore be reused frame after frame, as long as each BeginDraw
    /// is paired with an EndDraw.
    /// </summary>
    internal abstract class CustomTextRendererBase : CallbackBase, IDWriteTextRenderer1
    {

        /// <summary>
        /// Maps a layout text position, the index DirectWrite reports in
        /// GlyphRunDescription.TextPosition and in the cluster map, to a clean position. Clean
        /// positions index every range list and CharacterTiming. Callers use the layout position
        /// itself when it lies past the end of this array, and BeginDraw takes its last entry plus
        /// one as the clean text length.
        /// </summary>
        public int[] LayoutToCleanMap { get; set; } = [];
        /// <summary>
        /// Clean position to display index, the index used for typewriter ranks and for the flags
        /// from GetDisplayCharacterFlags. DisplayIndexToCleanMap is the reverse direction. Both are
        /// read only through ToDisplayIndex and ToCleanPosition, which treat an empty array as the
        /// identity map.
        /// </summary>
        public int[] CleanToDisplayIndexMap { get; set; } = [];
        public int[] DisplayIndexToCleanMap { get; set; } = [];

        /// <summary>ClusterMap 由来のグリフ列に対応する意味文字位置。</summary>
        protected int[] currentGlyphCleanPositions = [];

        /// <summary>
        /// Filled only in divided mode: clean position to the index in Outputs of that glyph's
        /// command list. When several glyphs share one clean position, the last glyph drawn wins.
        /// Cleared in BeginDraw.
        /// </summary>
        public Dictionary<int, int> DividedOutputIndexByCleanPosition { get; } = [];

        /// <summary>
        /// An empty map means identity; otherwise the index is clamped, so any position past the
        /// end maps to the last entry and a negative one maps to the first. Example: map [0,0,1]
        /// gives ToDisplayIndex(1)=0 and ToDisplayIndex(7)=1.
        /// </summary>
        protected int ToDisplayIndex(int cleanPosition)
        {
            if (CleanToDisplayIndexMap.Length == 0) return cleanPosition;
            return CleanToDisplayIndexMap[Math.Clamp(cleanPosition, 0, CleanToDisplayIndexMap.Length - 1)];
        }

        /// <summary>
        /// Same clamping rule as ToDisplayIndex, in the opposite direction.
        /// </summary>
        protected int ToCleanPosition(int displayIndex)
        {
            if (DisplayIndexToCleanMap.Length == 0) return displayIndex;
            return DisplayIndexToCleanMap[Math.Clamp(displayIndex, 0, DisplayIndexToCleanMap.Length - 1)];
        }


        /// <summary>レイアウト位置ベースの glyphPosition から意味文字位置を取得する。</summary>
        protected int GetGlyphCleanPosition(int glyphIndex)
        {
            // Reads the per-glyph table built for the current run, or the filtered table left by
            // ApplyDisplayHideAnimation. Outside the table it assumes one glyph per position after
            // the run start: glyphPosition 12 and index 3 give 15.
            if (glyphIndex >= 0 && glyphIndex < currentGlyphCleanPositions.Length)
                return currentGlyphCleanPositions[glyphIndex];
            return glyphPosition + glyphIndex;
        }

        /// <summary>セクションの範囲を表示文字位置に変換する。</summary>
        private (int Start, int Length) GetSectionDisplayRange(YukkuriMovieMaker.Commons.CharacterTimingSection section)
        {
            // The section is stored in clean positions; its start and its exclusive end are
            // converted separately, and the length is their difference. Because ToDisplayIndex
            // clamps, an end beyond the map is read as the last display index.
            int start = ToDisplayIndex(section.Start);
            int end = ToDisplayIndex(section.Start + section.Length);
            return (start, end - start);
        }



        /// <summary>
        /// IsDevided selects one command list per glyph, each with its own timing and position,
        /// instead of one command list for the whole text. The intervals are milliseconds between
        /// successive characters appearing or disappearing; at zero or below, that typewriter
        /// direction does nothing.
        /// </summary>
        public bool IsDevided { get; set; } = false;
        public double DisplayInterval { get; set; } = 0;
        public double HideInterval { get; set; } = 0;
        public TypewriterAnimationDirection DisplayDirection { get; set; }
        public TypewriterAnimationDirection HideDirection { get; set; }
        /// <summary>
        /// Time is the playback position compared against display and hide moments. Duration is the
        /// end that hide timing counts back from: a character with hide order k disappears
        /// HideInterval×k before it.
        /// </summary>
        public TimeSpan Time { get; set; }
        public TimeSpan Duration { get; set; }
        /// <summary>
        /// RandomSeed is the requested seed; randomSeed remembers the seed the permutations were
        /// built with, so BeginDraw rebuilds them only when the seed or TextLength changes.
        /// </summary>
        public int RandomSeed { get; set; } = 0;
        private int randomSeed = 0;
        /// <summary>
        /// Random permutations of display indices 0..TextLength-1, one for appearing and one for
        /// disappearing. A character's rank is its position in the list: rank 0 appears first, and
        /// rank 0 of the hide list also disappears first.
        /// </summary>
        private readonly List<int> randomDisplayIndex = [];
        private readonly List<int> randomHideIndex = [];

        /// <summary>
        /// When set, per-character display and hide times (milliseconds, indexed by clean position)
        /// and their sections replace the interval-based display logic. HideInterval then staggers
        /// hiding inside each section.
        /// </summary>
        public CharacterTimingInfo? CharacterTiming { get; set; }

        /// <summary>
        /// Range lists in clean positions; each lookup returns the first entry whose [start,
        /// start+length) holds the position, so earlier entries win on overlap. In PositionOffsets,
        /// an absolute flag makes x or y a target measured from the text origin. A follow flag adds
        /// x or y to the last resolved absolute offset, and groupId lets adjacent ranges with the
        /// same absolute value share one resolved offset.
        /// </summary>
        public List<(int start, int length, double x, double y, bool absoluteX, bool absoluteY, bool followX, bool followY, int groupId)> PositionOffsets { get; } = [];
        public List<(int start, int length, Color4 color)> DecorationColors { get; } = [];
        public List<(int start, int length, Project.Items.Style style)> DecorationStyles { get; } = [];
        public List<(int start, int length, double angle)> RotationEntries { get; } = [];

        /// <summary>打ち消し線の有効範囲（単一範囲）。</summary>
        public List<(int start, int length)> StrikethroughEntries { get; } = [];

        /// <summary>下線の有効範囲（単一範囲）。</summary>
        public List<(int start, int length)> UnderlineEntries { get; } = [];

        /// <summary>ルビの有効範囲（単一範囲、テキスト文字列付き）。</summary>
        public List<(int start, int length, string text, double sizeRate)> RubyEntries { get; } = [];

        /// <summary>ルビの親文字位置。
        /// X/Y は親文字の基準位置、第3要素は親文字の送り幅、第4要素は取り消し線の中心オフセット。</summary>
        public Dictionary<int, (float X, float Y, float FontEmSize, float StrikethroughPosition)> RubyParentPositions { get; } = new();

        /// <summary>ルビの親文字に適用された位置オフセット（スクリーン座標）。</summary>
        public Dictionary<int, (float OffsetX, float OffsetY)> RubyParentScreenOffsets { get; } = new();

        /// <summary>分割描画モードで各文字の視覚的中心オフセット。縦書き時のみ非ゼロ。
        /// DrawOutline の出力と一致する順序・インデックス。</summary>
        public List<Vector2> DividedVisualCenters { get; } = [];

        /// <summary>
        /// Supplies reading direction and alignment; most drawing paths dereference it with !, so
        /// it must be set before drawing.
        /// </summary>
        public IDWriteTextFormat? TextFormat { get; set; }
        /// <summary>
        /// Replacing the layout drops the IDWriteTextLayout1 queried from the old layout and the
        /// spacing cache keyed by its text positions, because both describe the previous layout;
        /// GetCharacterSpacing queries again lazily.
        /// </summary>
        public IDWriteTextLayout? TextLayout
        {
            get => textLayout;
            set
            {
                textLayout = value;
                textLayout1?.Dispose();
                textLayout1 = null;
                characterSpacingCache.Clear();
            }
        }

        /// <summary>
        /// Number of display units. It sizes the random permutations and the display flags, and
        /// typewriter orders count over it.
        /// </summary>
        public int TextLength { get; set; }
        /// <summary>The text item's letter spacing; the drawing reads the spacing from the layout
        /// itself (GetCharacterSpacing), so this only records the value the caller set.</summary>
        public float LetterSpacing { get; set; }

        /// <summary>
        /// Read after EndDraw: one output in normal mode, one per drawn glyph in divided mode, or
        /// one transparent placeholder when nothing was produced. BeginDraw disposes the previous
        /// outputs, so they must not be kept across frames.
        /// </summary>
        public IReadOnlyList<ISourceOutput> Outputs => outputs;
        /// <summary>
        /// NaN until the first glyph run of a draw sets them from its baseline origin; absolute
        /// position offsets are measured from them.
        /// </summary>
        public float TextOriginXValue => textOriginX;
        public float TextOriginYValue => textOriginY;
        public IReadOnlyDictionary<int, (float adv, float width)> RotationRangeDimensions => rotationRangeDimensions;
        public IReadOnlyDictionary<int, float> PositionStartAdvances => positionStartAdvances;

        /// <summary>
        /// Collects the factory, every output and every brush for DisposeCore. Outputs and brushes
        /// disposed earlier are removed from it at that point, so it does not dispose them a second
        /// time.
        /// </summary>
        protected DisposeCollector disposer = new();
        /// <summary>
        /// Per-color brush pool. BeginDraw moves all live brushes into oldBrushes,
        /// GetSolidColorBrush moves any color used again back into brushes, and EndDraw disposes
        /// what is left. A brush therefore survives only while its color keeps being used from
        /// frame to frame.
        /// </summary>
        private readonly Dictionary<Color4, ID2D1SolidColorBrush> brushes = [];
        private readonly Dictionary<Color4, ID2D1SolidColorBrush> oldBrushes = [];
        private readonly List<ISourceOutput> outputs = [];

        protected YukkuriMovieMaker.Commons.IGraphicsDevicesAndContext devices;
        protected IDWriteFactory7 factory;

        /// <summary>
        /// Clean position of what is being drawn: the run start during DrawOutline, then the
        /// segment or single glyph while a subclass DrawGlyphRun runs. RenderSegmentsWithRotation
        /// restores it afterwards, and subclasses read it together with currentGlyphSliceOffset.
        /// </summary>
        protected int glyphPosition = 0;
        /// <summary>
        /// Collapsed advance of glyphs on the current line whose hide time has passed; later runs
        /// on the same line move back by this much. hiddenVerticalAdvance does the same across
        /// lines that turned out entirely empty. Both reset per draw, and the horizontal one also
        /// resets per line.
        /// </summary>
        private float hiddenCharacterAdvance = 0f;
        private float hiddenVerticalAdvance = 0f;
        /// <summary>
        /// Line flags, reset whenever the baseline Y changes: whether visible glyphs were drawn,
        /// and whether a hidden glyph kept its space. A line with neither is closed up vertically
        /// when CharacterTiming is set.
        /// </summary>
        private bool currentLineHasVisibleGlyphs = false;
        private bool currentLineHasPreservedSpace = false;
        /// <summary>
        /// Starts as NaN so the first run of a draw always counts as a new line.
        /// </summary>
        private float lastBaselineOriginY = float.NaN;

        private IDWriteTextLayout? textLayout;
        /// <summary>
        /// Lazily queried from textLayout for GetCharacterSpacing, and disposed when the layout
        /// changes or on dispose.
        /// </summary>
        private IDWriteTextLayout1? textLayout1;
        /// <summary>
        /// Data of the glyph run in progress: its starting layout position, its cluster map (text
        /// offset to glyph index) and the inverted map (glyph index to text offset) built in
        /// BuildGlyphCleanPositions.
        /// </summary>
        private int lastGlyphRunLayoutPosition;
        private int[]? lastGlyphRunClusterMap;
        private int[]? lastGlyphRunGlyphToTextOffset;
        /// <summary>
        /// Index, within the full run, of the first glyph in the slice now handed to DrawGlyphRun;
        /// zero when the whole run is drawn. Adding it to a slice-local glyph index gives the index
        /// GetGlyphCleanPosition expects.
        /// </summary>
        protected int currentGlyphSliceOffset;

        /// <summary>
        /// Set by the base DrawGlyphRun; EndDraw checks it to decide whether the single command
        /// list needs a placeholder fill.
        /// </summary>
        private bool isDrawn = false;
        private float textOriginX = float.NaN;
        private float textOriginY = float.NaN;

        /// <summary>cache key=rangeStart → 絶対位置オフセット（ローカル原点からの距離）。</summary>
        private readonly Dictionary<int, double> absoluteOffsetCacheX = [];
        /// <summary>
        /// Like absoluteOffsetCacheX, keyed by range start. The last* values hold the most recently
        /// resolved absolute offset, the absolute value that produced it and whether one exists.
        /// Follow ranges build on it, and a new range with the same value and group reuses it.
        /// </summary>
        private readonly Dictionary<int, double> absoluteOffsetCacheY = [];
        private double lastAbsoluteCachedX = 0, lastAbsoluteCachedY = 0;
        private double lastAbsoluteValueX = 0, lastAbsoluteValueY = 0;
        private bool hasLastAbsoluteCacheX = false, hasLastAbsoluteCacheY = false;
        /// <summary>直前に絶対位置を解決した位置制御のグループID</summary>
        private int lastPositionGroupId = 0;

        /// <summary>
        /// Font metrics of the current run converted to DIPs (em size × design value ÷ design units
        /// per em), set in DrawOutline and used for decorations. lastOrientationAngle stays 0 for
        /// runs from the callback that has no angle.
        /// </summary>
        private float lastFontEmSize = 0;
        private float lastStrikethroughPosition = 0;
        private float lastStrikethroughThickness = 0;
        private GlyphOrientationAngle lastOrientationAngle = 0;
        private float lastUnderlinePosition = 0;
        private float lastUnderlineThickness = 0;

        /// <summary>回転範囲ごとの行内開始位置と幅（キーは範囲の開始位置）。</summary>
        private readonly Dictionary<int, (float adv, float width)> rotationRangeDimensions = [];
        /// <summary>各文字の行内 advance 開始位置。
        /// 回転の中心位置の計算で使用する。</summary>
        private readonly Dictionary<int, float> positionStartAdvances = [];

        /// <summary>
        /// Offsets that ApplyPositionOffsets added to glyphs of the current run, in glyph-offset
        /// space (advance, ascender), keyed by clean position; cleared for every run.
        /// </summary>
        private Dictionary<int, (float X, float Y)> appliedPosOffsets = [];
        /// <summary>
        /// Cache per layout position of (trailing spacing, minimum advance width), cleared in
        /// BeginDraw and when the layout changes.
        /// </summary>
        private readonly Dictionary<int, (float, float)> characterSpacingCache = [];

        /// <summary>
        /// Linear scan in which the first range containing the position wins, returning null when
        /// none does. GetDecorationStyle, IsStrikethroughAt and IsUnderlineAt follow the same
        /// first-match rule.
        /// </summary>
        protected Color4? GetDecorationColor(int textPosition)
        {
            foreach (var (start, length, color) in DecorationColors)
            {
                if (textPosition >= start && textPosition < start + length)
                    return color;
            }
            return null;
        }

        protected Project.Items.Style? GetDecorationStyle(int textPosition)
        {
            foreach (var (start, length, style) in DecorationStyles)
            {
                if (textPosition >= start && textPosition < start + length)
                    return style;
            }
            return null;
        }

        private bool IsStrikethroughAt(int textPosition)
        {
            foreach (var (start, length) in StrikethroughEntries)
            {
                if (textPosition >= start && textPosition < start + length)
                    return true;
            }
            return false;
        }

        private bool IsUnderlineAt(int textPosition)
        {
            foreach (var (start, length) in UnderlineEntries)
            {
                if (textPosition >= start && textPosition < start + length)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first matching range together with its start, which keys the absolute
        /// caches. No match gives zero offsets, no flags, start −1 and group 0.
        /// </summary>
        private (double X, double Y, bool AbsoluteX, bool AbsoluteY, bool FollowX, bool FollowY, int Start, int GroupId) GetPositionOffset(int textPosition)
        {
            foreach (var (start, length, x, y, absoluteX, absoluteY, followX, followY, groupId) in PositionOffsets)
            {
                if (textPosition >= start && textPosition < start + length)
                    return (x, y, absoluteX, absoluteY, followX, followY, start, groupId);
            }
            return (0, 0, false, false, false, false, -1, 0);
        }

        /// <summary>
        /// Returns the offset that moves the glyph to textOriginX + absX. Example: textOriginX 100,
        /// absX 200, baseline 100 and 40 of advance before the glyph: the glyph sits at 140, so the
        /// offset is 160 and it lands at 300. The result is cached by range start, so the later
        /// glyphs of that range get the same offset and keep their spacing instead of all jumping
        /// to one point.
        /// </summary>
        private double ResolveAbsoluteOffsetX(double absX, int rangeStart, float baselineOriginX, float advanceBeforeInRun)
        {
            if (absoluteOffsetCacheX.TryGetValue(rangeStart, out var cached))
                return cached;

            float glyphX = baselineOriginX + advanceBeforeInRun;
            double offset = textOriginX + (float)absX - glyphX;
            absoluteOffsetCacheX[rangeStart] = offset;
            return offset;
        }

        /// <summary>
        /// Y counterpart, with no advance term. Callers treat a positive offset as upward: they
        /// subtract it from screen Y or add it to the ascender offset.
        /// </summary>
        private double ResolveAbsoluteOffsetY(double absY, int rangeStart, float baselineOriginY)
        {
            if (absoluteOffsetCacheY.TryGetValue(rangeStart, out var cached))
                return cached;

            double offset = textOriginY + (float)absY - baselineOriginY;
            absoluteOffsetCacheY[rangeStart] = offset;
            return offset;
        }

        /// <summary>
        /// Returns the angle in degrees and the range start, or (0, −1) when no range applies; the
        /// start tells apart adjacent ranges with equal angles.
        /// </summary>
        private (double angle, int start) GetRotation(int textPosition)
        {
            foreach (var (start, length, angle) in RotationEntries)
            {
                if (textPosition >= start && textPosition < start + length)
                    return (angle, start);
            }
            return (0, -1);
        }

        /// <summary>
        /// Degrees to radians; on the y-down Direct2D surface a positive angle turns clockwise.
        /// </summary>
        private static Matrix3x2 BuildRotationMatrix(double rotZ)
        {
            return Matrix3x2.CreateRotation((float)(rotZ * Math.PI / 180));
        }

        /// <summary>
        /// DirectWrite reports leading spacing, trailing spacing and minimum advance width; this
        /// keeps the trailing spacing and the minimum advance width. With no layout, or a layout
        /// without IDWriteTextLayout1, both are zero, and that result is cached too.
        /// </summary>
        private (float, float) GetCharacterSpacing(int layoutPosition)
        {
            if (characterSpacingCache.TryGetValue(layoutPosition, out var cached))
                return cached;

            (float, float) spacing = (0f, 0f);
            if (textLayout is not null)
            {
                textLayout1 ??= textLayout.QueryInterfaceOrNull<IDWriteTextLayout1>();
                if (textLayout1 is not null)
                {
                    textLayout1.GetCharacterSpacing(layoutPosition, out _, out var trailingSpacing, out var minimumAdvanceWidth, out _);
                    spacing = (trailingSpacing, minimumAdvanceWidth);
                }
            }
            characterSpacingCache[layoutPosition] = spacing;
            return spacing;
        }

        /// <summary>
        /// The native cluster map holds one 16-bit glyph index per text character of the run.
        /// Values are copied as short and widened through ushort so indices above 32767 stay
        /// positive. Returns null when the run has no text or no map.
        /// </summary>
        private static int[]? ReadClusterMap(GlyphRunDescription glyphRunDescription)
        {
            int length = glyphRunDescription.Text?.Length ?? 0;
            if (length <= 0 || glyphRunDescription.ClusterMap == nint.Zero)
                return null;

            var rawMap = new short[length];
            Marshal.Copy(glyphRunDescription.ClusterMap, rawMap, 0, length);
            var clusterMap = new int[length];
            for (int i = 0; i < length; i++)
                clusterMap[i] = (ushort)rawMap[i];
            return clusterMap;
        }

        /// <summary>
        /// Without an inverted map it assumes one glyph per character from the run's start.
        /// </summary>
        private int GetLayoutPosition(int glyphIndex)
        {
            var glyphToTextOffset = lastGlyphRunGlyphToTextOffset;
            if (glyphToTextOffset is null || glyphIndex < 0 || glyphIndex >= glyphToTextOffset.Length)
                return lastGlyphRunLayoutPosition + glyphIndex;
            return lastGlyphRunLayoutPosition + glyphToTextOffset[glyphIndex];
        }

        /// <summary>
        /// Inverts the cluster map: each glyph gets the smallest text offset whose cluster starts
        /// at it, and a glyph that starts no cluster inherits the previous glyph's offset (0 at the
        /// front). Example: map [0,0,1,3] with 4 glyphs gives [0,2,2,3]. Characters 0 and 1 share
        /// glyph 0, and glyph 2 inherits offset 2. Glyph indices out of range in the map are
        /// ignored.
        /// </summary>
        private static int[] BuildGlyphToTextOffset(int[] clusterMap, int glyphCount)
        {
            var result = new int[glyphCount];
            Array.Fill(result, -1);
            for (int textOffset = 0; textOffset < clusterMap.Length; textOffset++)
            {
                int glyphIndex = clusterMap[textOffset];
                if (glyphIndex >= 0 && glyphIndex < glyphCount)
                {
                    if (result[glyphIndex] < 0 || textOffset < result[glyphIndex])
                        result[glyphIndex] = textOffset;
                }
            }

            int lastOffset = 0;
            for (int i = 0; i < glyphCount; i++)
            {
                if (result[i] < 0)
                    result[i] = lastOffset;
                else
                    lastOffset = result[i];
            }
            return result;
        }

        /// <summary>
        /// Height of the strikethrough above the baseline in DIPs, used throughout as the vertical
        /// middle of the text for centring and rotation. Example: em size 40 and strikethrough 250
        /// of 1000 design units give 10.
        /// </summary>
        private static float GetStrikethroughTextCenterOffset(GlyphRun glyphRun)
        {
            var metrics = glyphRun.FontFace.Metrics;
            return glyphRun.FontEmSize * metrics.StrikethroughPosition / metrics.DesignUnitsPerEm;
        }

        /// <summary>
        /// Decides between segmented and whole-run drawing, stopping at the first glyph inside any
        /// rotation range.
        /// </summary>
        private bool HasRotationInCurrentRun(int glyphCount)
        {
            for (int i = 0; i < glyphCount; i++)
            {
                int position = GetGlyphCleanPosition(i);
                foreach (var (start, length, _) in RotationEntries)
                {
                    if (position >= start && position < start + length)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits the run into maximal stretches of glyphs with the same rotation angle and range
        /// start, and draws each with its own matrix. The glyphRun arrays are temporarily swapped
        /// for slices and restored at the end, together with glyphPosition and
        /// currentGlyphSliceOffset, so the caller sees the run unchanged.
        /// </summary>
        private void RenderSegmentsWithRotation(float baseX, float baseY, GlyphRun glyphRun, Matrix3x2 styleMatrix, IUnknown drawingEffect)
        {
            var indices = glyphRun.Indices;
            var advances = glyphRun.Advances;
            var offsets = glyphRun.Offsets;
            int glyphCount = indices.Length;
            int runStartPosition = glyphPosition;

            int segmentStart = 0;
            while (segmentStart < glyphCount)
            {
                var (angle, rotStart) = GetRotation(GetGlyphCleanPosition(segmentStart));
                int segmentEnd = segmentStart + 1;
                while (segmentEnd < glyphCount)
                {
                    var (nextAngle, nextStart) = GetRotation(GetGlyphCleanPosition(segmentEnd));
                    if (nextAngle != angle || nextStart != rotStart)
                        break;
                    segmentEnd++;
                }

                glyphRun.Indices = indices[segmentStart..segmentEnd];
                glyphRun.Advances = advances[segmentStart..segmentEnd];
                glyphRun.Offsets = offsets[segmentStart..segmentEnd];
                // Advance of all glyphs before the segment in this run; it places the segment
                // along the reading direction, x for horizontal text and y for vertical.
                float segmentAdvance = advances[..segmentStart].Sum();

                var segmentMatrix = styleMatrix;
                if (angle != 0)
                {
                    var rotMatrix = BuildRotationMatrix(angle);
                    float centerX;
                    // Pivot X in segment coordinates: the centre of the whole rotation range on
                    // its line (measured in BeginDraw) minus where this segment starts on the
                    // line. Example: a range at 10 with width 20 has centre 20; a run starting at
                    // 0 with 15 of advance before the segment gives pivot 5. All segments of one
                    // range thus turn about one point, and without measured dimensions the
                    // segment's own centre is used.
                    if (rotStart >= 0 && rotationRangeDimensions.TryGetValue(rotStart, out var range))
                    {
                        float rangeCenter = range.adv + range.width / 2;
                        float segmentStartAdvance = (positionStartAdvances.TryGetValue(runStartPosition, out var startAdv) ? startAdv : 0f) + segmentAdvance;
                        centerX = rangeCenter - segmentStartAdvance;
                    }
                    else
                    {
                        centerX = advances[segmentStart..segmentEnd].Sum() / 2;
                    }
                    // Vertical pivot: the baseline for upright vertical text, otherwise the text
                    // middle above the baseline (negative Y is up).
                    float centerY = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom && lastOrientationAngle == 0 ? 0 : -GetStrikethroughTextCenterOffset(glyphRun);

                    // Moves the pivot to the origin, rotates, moves it back, then applies the
                    // run's own orientation.
                    segmentMatrix =
                        Matrix3x2.CreateTranslation(-centerX, -centerY)
                        * rotMatrix
                        * Matrix3x2.CreateTranslation(centerX, centerY)
                        * styleMatrix;

                    // Position offsets were added to the glyph offsets before rotation, so the
                    // rotation would turn them too. Each one is replaced by its inverse-rotated
                    // form, so after rotation the shift still points in its original screen
                    // direction; Y is negated because ascender offsets point up. The slices are
                    // new arrays, so only this segment's draw sees the change.
                    var inverseRotMatrix = BuildRotationMatrix(-angle);
                    for (int k = 0; k < segmentEnd - segmentStart; k++)
                    {
                        int position = GetGlyphCleanPosition(segmentStart + k);
                        if (appliedPosOffsets.TryGetValue(position, out var applied))
                        {
                            var unrotated = Vector2.Transform(new Vector2(applied.X, -applied.Y), inverseRotMatrix);
                            glyphRun.Offsets[k].AdvanceOffset += unrotated.X - applied.X;
                            glyphRun.Offsets[k].AscenderOffset += -unrotated.Y - applied.Y;
                        }
                    }
                }

                bool isVertical = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom;
                float segmentX = isVertical ? baseX : baseX + segmentAdvance;
                float segmentY = isVertical ? baseY + segmentAdvance : baseY;

                // Passes the segment's first clean position and slice offset to the subclass
                // before it draws.
                glyphPosition = GetGlyphCleanPosition(segmentStart);
                currentGlyphSliceOffset = segmentStart;
                DrawGlyphRun(segmentX, segmentY, glyphRun, ref segmentMatrix, drawingEffect);

                // Records how ruby parents inside the segment were shifted on screen, using the
                // run matrix without the segment rotation.
                if (RubyEntries.Count > 0)
                {
                    for (int k = 0; k < segmentEnd - segmentStart; k++)
                    {
                        int position = GetGlyphCleanPosition(segmentStart + k);
                        foreach (var (start, length, _, _) in RubyEntries)
                        {
                            if (position >= start && position < start + length)
                            {
                                if (appliedPosOffsets.TryGetValue(position, out var applied))
                                {
                                    var screenOffset = Vector2.Transform(new Vector2(applied.X, -applied.Y), styleMatrix);
                                    RubyParentScreenOffsets[position] = (screenOffset.X, screenOffset.Y);
                                }
                                break;
                            }
                        }
                    }
                }

                // Decorations get the rotated segment matrix and the slice-local arrays;
                // segmentStart maps their glyphs back to clean positions.
                DrawStrikethroughForGlyphRange(segmentX, segmentY, segmentStart, segmentEnd - segmentStart, glyphRun.Advances, glyphRun.Offsets, ref segmentMatrix, drawingEffect);
                DrawUnderlineForGlyphRange(segmentX, segmentY, segmentStart, segmentEnd - segmentStart, glyphRun.Advances, glyphRun.Offsets, ref segmentMatrix, drawingEffect);

                segmentStart = segmentEnd;
            }

            glyphRun.Indices = indices;
            glyphRun.Advances = advances;
            glyphRun.Offsets = offsets;
            glyphPosition = runStartPosition;
            currentGlyphSliceOffset = 0;
        }

        /// <summary>
        /// Draws one line per stretch of struck glyphs that share the same decoration color and the
        /// same vertical glyph offset; a change in either starts a new line. The first glyph of a
        /// stretch always joins because width is still zero, so the outer loop always moves
        /// forward. The line starts at the stretch's advance plus its first glyph's advance offset.
        /// </summary>
        private void DrawStrikethroughForGlyphRange(float baseX, float baseY, int glyphOffset, int count, float[] advances, GlyphOffset[]? offsets, ref Matrix3x2 styleMatrix, IUnknown drawingEffect)
        {
            int TextPositionAt(int glyphIndex) => GetGlyphCleanPosition(glyphOffset + glyphIndex);

            if (StrikethroughEntries.Count == 0)
                return;

            float runningAdvance = 0f;
            int i = 0;
            while (i < count)
            {
                if (!IsStrikethroughAt(TextPositionAt(i)))
                {
                    runningAdvance += advances[i];
                    i++;
                    continue;
                }

                float startAdvance = runningAdvance;
                float advanceOffset = offsets is not null && i < offsets.Length ? offsets[i].AdvanceOffset : 0f;
                float ascenderOffset = offsets is not null && i < offsets.Length ? offsets[i].AscenderOffset : 0f;
                float width = 0f;
                int textPosition = TextPositionAt(i);
                var color = GetDecorationColor(textPosition);
                for (; i < count && IsStrikethroughAt(TextPositionAt(i)) && Nullable.Equals(GetDecorationColor(TextPositionAt(i)), color); i++)
                {
                    float ascender = offsets is not null && i < offsets.Length ? offsets[i].AscenderOffset : 0f;
                    if (width > 0f && ascender != ascenderOffset)
                        break;
                    width += advances[i];
                    runningAdvance += advances[i];
                }

                float localX = startAdvance + advanceOffset;
                // Negative Y is above the baseline. For upright vertical text the line is centred
                // on the baseline axis; otherwise it is centred on the font's strikethrough
                // position. The stretch's ascender offset from position offsets moves the line
                // with its glyphs.
                float localY = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom && lastOrientationAngle == 0
                    ? -lastStrikethroughThickness / 2 - ascenderOffset
                    : -lastStrikethroughPosition - lastStrikethroughThickness / 2 - ascenderOffset;
                DrawStrikethroughLine(baseX, baseY, localX, localY, width, lastStrikethroughThickness, lastFontEmSize, ref styleMatrix, drawingEffect, textPosition);
            }
        }

        /// <summary>
        /// Same grouping as the strikethrough pass, driven by UnderlineEntries.
        /// </summary>
        private void DrawUnderlineForGlyphRange(float baseX, float baseY, int glyphOffset, int count, float[] advances, GlyphOffset[]? offsets, ref Matrix3x2 styleMatrix, IUnknown drawingEffect)
        {
            int TextPositionAt(int glyphIndex) => GetGlyphCleanPosition(glyphOffset + glyphIndex);

            if (UnderlineEntries.Count == 0)
                return;

            float runningAdvance = 0f;
            int i = 0;
            while (i < count)
            {
                if (!IsUnderlineAt(TextPositionAt(i)))
                {
                    runningAdvance += advances[i];
                    i++;
                    continue;
                }

                float startAdvance = runningAdvance;
                float advanceOffset = offsets is not null && i < offsets.Length ? offsets[i].AdvanceOffset : 0f;
                float ascenderOffset = offsets is not null && i < offsets.Length ? offsets[i].AscenderOffset : 0f;
                float width = 0f;
                int textPosition = TextPositionAt(i);
                var color = GetDecorationColor(textPosition);
                for (; i < count && IsUnderlineAt(TextPositionAt(i)) && Nullable.Equals(GetDecorationColor(TextPositionAt(i)), color); i++)
                {
                    float ascender = offsets is not null && i < offsets.Length ? offsets[i].AscenderOffset : 0f;
                    if (width > 0f && ascender != ascenderOffset)
                        break;
                    width += advances[i];
                    runningAdvance += advances[i];
                }

                float localX = startAdvance + advanceOffset;
                // Otherwise the line sits at the font's underline position, minus half its
                // thickness and the stretch's ascender offset; upright vertical text adds half an
                // em to that.
                float localY = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom && lastOrientationAngle == 0
                    ? lastFontEmSize / 2 - lastUnderlinePosition - lastUnderlineThickness / 2 - ascenderOffset
                    : -lastUnderlinePosition - lastUnderlineThickness / 2 - ascenderOffset;
                DrawUnderlineLine(baseX, baseY, localX, localY, width, lastUnderlineThickness, lastFontEmSize, ref styleMatrix, drawingEffect, textPosition);
            }
        }


        /// <summary>
        /// Each renderer creates its own IDWriteFactory7 and hands it to disposer.
        /// </summary>
        public CustomTextRendererBase(IGraphicsDevicesAndContext devices)
        {
            this.devices = devices;
            this.factory = DWrite.DWriteCreateFactory<IDWriteFactory7>();
            disposer.Collect(factory);
        }

        /// <summary>
        /// Leaves devices and factory unassigned, while the drawing members read devices.
        /// </summary>
        protected CustomTextRendererBase()
        {

        }

        /// <summary>
        /// Called before the layout's draw callbacks; it prepares the outputs and resets all
        /// per-draw state.
        /// </summary>
        public void BeginDraw()
        {

            // Rebuilds the permutations only when the seed or the text length changed. Each index
            // is ordered by a random value keyed on (seed, stream, index), with stream 0 for
            // display and 1 for hide. The key depends on nothing else, and the two streams give
            // separate orders.
            if (RandomSeed != randomSeed || randomDisplayIndex.Count != TextLength)
            {
                randomSeed = RandomSeed;
                randomDisplayIndex.Clear();
                randomHideIndex.Clear();

                randomDisplayIndex.AddRange(Enumerable.Range(0, TextLength).OrderBy(i =>
                {
                    Span<long> x = [RandomSeed, 0, i];
                    return StatelessRandom.GetDouble(x);
                }));

                randomHideIndex.AddRange(Enumerable.Range(0, TextLength).OrderBy(i =>
                {

                    Span<long> x = [RandomSeed, 1, i];
                    return StatelessRandom.GetDouble(x);
                }));
            }

            // Disposes the previous frame's outputs and takes them out of disposer.
            isDrawn = false;
            foreach (var output in Outputs)
            {
                output.Dispose();
                disposer.Remove(output);
            }
            outputs.Clear();
            // oldBrushes.Add throws on a color already present; EndDraw empties oldBrushes, so
            // BeginDraw and EndDraw calls must alternate.
            foreach (var (color, brush) in brushes)
            {
                oldBrushes.Add(color, brush);
            }
            brushes.Clear();


            // Normal mode makes one command list the target for the whole text, and its output is
            // centred with GetCenter. Divided mode instead creates command lists per glyph in
            // DrawOutline.
            if (!IsDevided)
            {
                var bitmap = devices.DeviceContext.CreateCommandList();
                var output = new SourceOutput(
                    bitmap,
                    null,
                    default, GetCenter(),
                    default, default, false);

                outputs.Add(output);
                disposer.Collect(output);

                devices.DeviceContext.Target = bitmap;
                devices.DeviceContext.BeginDraw();

            }

            characterSpacingCache.Clear();

            RubyParentPositions.Clear();
            RubyParentScreenOffsets.Clear();
            DividedVisualCenters.Clear();
            DividedOutputIndexByCleanPosition.Clear();
            currentGlyphCleanPositions = [];

            currentGlyphSliceOffset = 0;
            glyphPosition = 0;
            hiddenCharacterAdvance = 0f;
            hiddenVerticalAdvance = 0f;
            lastBaselineOriginY = float.NaN;
            currentLineHasVisibleGlyphs = false;
            currentLineHasPreservedSpace = false;
            textOriginX = float.NaN;
            textOriginY = float.NaN;
            absoluteOffsetCacheX.Clear();
            absoluteOffsetCacheY.Clear();
            lastAbsoluteCachedX = 0; lastAbsoluteCachedY = 0;
            lastAbsoluteValueX = 0; lastAbsoluteValueY = 0;
            hasLastAbsoluteCacheX = false; hasLastAbsoluteCacheY = false;
            lastPositionGroupId = 0;
            rotationRangeDimensions.Clear();
            positionStartAdvances.Clear();

            // Measures, per clean position, where its cluster starts on its line and how wide it
            // is, then derives each rotation range's start and width. The first GetClusterMetrics
            // call, with a null buffer, only returns the count. The line position restarts at zero
            // after a newline cluster, and a cluster spanning several layout positions is recorded
            // under its first one only.
            if (RotationEntries.Count > 0 && TextLayout is not null)
            {
                TextLayout.GetClusterMetrics(null, out var clusterCount);
                var clusters = new ClusterMetrics[clusterCount];
                if (clusterCount > 0)
                    TextLayout.GetClusterMetrics(clusters, out _);

                // The arrays cover both the mapped clean length and TextLength, so every indexed
                // clean position fits; positions beyond that are skipped.
                var textLen = LayoutToCleanMap.Length == 0
                    ? 0
                    : LayoutToCleanMap[LayoutToCleanMap.Length - 1] + 1;
                var arrLen = Math.Max(textLen, TextLength);
                var advances = new float[arrLen];
                var positions = new float[arrLen];
                var hasValue = new bool[arrLen];
                float positionSum = 0f;
                int layoutPos = 0;
                for (int c = 0; c < clusterCount; c++)
                {
                    int cleanPos = layoutPos < LayoutToCleanMap.Length
                        ? LayoutToCleanMap[layoutPos]
                        : layoutPos;
                    if (cleanPos >= 0 && cleanPos < arrLen)
                    {
                        positions[cleanPos] = positionSum;
                        advances[cleanPos] = clusters[c].Width;
                        hasValue[cleanPos] = true;
                        positionStartAdvances[cleanPos] = positionSum;
                    }
                    positionSum += clusters[c].Width;
                    layoutPos += clusters[c].Length;
                    if (clusters[c].IsNewline)
                        positionSum = 0f;
                }

                // A range's start is that of its first measured character, and its width is the
                // sum of widths until the line position goes backwards. Example: widths 10, 12 and
                // 8 at clean positions 0–2 on one line give positions 0, 10 and 22, so range (1,
                // 2) gets (10, 20). Keys are range starts, so two entries with the same start keep
                // the later one.
                foreach (var (start, length, _) in RotationEntries)
                {
                    float minPos = 0;
                    bool found = false;
                    float maxEnd = 0;
                    float lastPos = 0;
                    bool hasLast = false;
                    for (int i = start; i < start + length && i < arrLen; i++)
                    {
                        if (i >= 0 && hasValue[i])
                        {
                            if (hasLast)
                            {
                                if (positions[i] < lastPos)
                                    break; // 改行を検出
                            }
                            if (!found)
                            {
                                minPos = positions[i];
                                found = true;
                            }
                            maxEnd = maxEnd + advances[i];
                            lastPos = positions[i];
                            hasLast = true;
                        }
                    }
                    rotationRangeDimensions[start] = (minPos, maxEnd);
                }
            }
        }

        /// <summary>
        /// Ends the frame. In normal mode, if nothing was drawn, a transparent 1×1 rectangle is
        /// filled so the command list holds a command; drawing then ends and the list is closed.
        /// Single() requires exactly the one output that BeginDraw created.
        /// </summary>
        public void EndDraw()
        {
            if (!IsDevided)
            {
                if (!isDrawn)
                    devices.DeviceContext.FillRectangle(new RawRectF(0, 0, 1, 1), GetSolidColorBrush(new Color4(0, 0, 0, 0)));

                devices.DeviceContext.EndDraw();
                devices.DeviceContext.Target = null;
                ((ID2D1CommandList)outputs.Single().Output).Close();
            }

            // Divided mode with no glyph drawn still yields one output, a transparent 1×1 command
            // list, so Outputs is never empty after EndDraw.
            if (outputs.Count == 0)
            {
                var d2dCommandList = devices.DeviceContext.CreateCommandList();
                var output2 = new SourceOutput(d2dCommandList, null, default, default, default, default, false);

                outputs.Add(output2);
                disposer.Collect(output2);

                devices.DeviceContext.Target = d2dCommandList;
                devices.DeviceContext.BeginDraw();
                devices.DeviceContext.Clear();
                devices.DeviceContext.FillRectangle(new RawRectF(0, 0, 1, 1), GetSolidColorBrush(new Color4(0, 0, 0, 0)));
                devices.DeviceContext.EndDraw();
                devices.DeviceContext.Target = null;

                d2dCommandList.Close();
            }

            // Brushes whose color was not requested again during this frame are disposed now.
            foreach (var (color, brush) in oldBrushes)
            {
                brush.Dispose();
                disposer.Remove(brush);
            }
            oldBrushes.Clear();
        }

        /// <summary>
        /// Reuse order: a brush from the last frame moves back into the live set, a live brush is
        /// returned as is, and otherwise a new brush is created and registered for disposal. Colors
        /// are compared by value, so equal Color4 values share one brush.
        /// </summary>
        protected ID2D1SolidColorBrush GetSolidColorBrush(Color4 color)
        {
            if (oldBrushes.TryGetValue(color, out var brush))
            {
                oldBrushes.Remove(color);
                brushes.Add(color, brush);
                return brush;
            }

            if (brushes.TryGetValue(color, out brush))
            {
                return brush;
            }

            brush = devices.DeviceContext.CreateSolidColorBrush(color);
            disposer.Collect(brush);
            brushes.Add(color, brush);

            return brush;
        }

        /// <summary>
        /// The first-version callback has no orientation angle, so the angle is reset and the run
        /// gets no extra rotation. The run's layout position is mapped to its clean start, and the
        /// callback's managed wrappers are released even if drawing throws.
        /// </summary>
        public void DrawGlyphRun(nint clientDrawingContext, float baselineOriginX, float baselineOriginY, MeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, IUnknown clientDrawingEffect)
        {
            try
            {
                lastOrientationAngle = 0;
                var layoutPos = glyphRunDescription.TextPosition;
                lastGlyphRunLayoutPosition = layoutPos;
                lastGlyphRunClusterMap = ReadClusterMap(glyphRunDescription);
                glyphPosition = layoutPos < LayoutToCleanMap.Length ? LayoutToCleanMap[layoutPos] : layoutPos;
                DrawOutline(0, baselineOriginX, baselineOriginY, glyphRun, clientDrawingEffect);
            }
            finally
            {
                DisposeGlyphRunCallbackResources(glyphRun, clientDrawingEffect);
            }
        }



        /// <summary>
        /// Version-1 callback: the orientation angle is kept for the decoration and centring
        /// choices, and a vertical reading direction gives the whole run a 90° style rotation.
        /// </summary>
        public void DrawGlyphRun(nint clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, MeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, IUnknown clientDrawingEffect)
        {
            try
            {
                var layoutPos = glyphRunDescription.TextPosition;
                lastGlyphRunLayoutPosition = layoutPos;
                lastGlyphRunClusterMap = ReadClusterMap(glyphRunDescription);
                glyphPosition = layoutPos < LayoutToCleanMap.Length ? LayoutToCleanMap[layoutPos] : layoutPos;
                lastOrientationAngle = orientationAngle;
                DrawOutline(TextFormat!.ReadingDirection == ReadingDirection.TopToBottom ? (float)Math.PI / 2 : 0, baselineOriginX, baselineOriginY, glyphRun, clientDrawingEffect);
            }
            finally
            {
                DisposeGlyphRunCallbackResources(glyphRun, clientDrawingEffect);
            }
        }

        // コールバック引数のマネージドラッパーを解放する。
        // 描画効果はネイティブポインタを外してから破棄し、Release を送らない。
        internal static void DisposeGlyphRunCallbackResources(GlyphRun glyphRun, IUnknown? clientDrawingEffect)
        {
            glyphRun.Dispose();
            if (clientDrawingEffect is ComObject clientDrawingEffectComObject)
            {
                if (Configuration.EnableObjectTracking)
                    ObjectTracker.UnTrack(clientDrawingEffectComObject);
                clientDrawingEffectComObject.NativePointer = nint.Zero;
                clientDrawingEffectComObject.Dispose();
            }
        }

        /// <summary>
        /// GlyphRun.Indices（ClusterMap順）から各グリフの意味文字位置を構築する。
        /// </summary>
        private void BuildGlyphCleanPositions(int glyphCount)
        {
            // Builds this run's glyph-to-text offsets, then each glyph's clean position. The array
            // is reused when its length matches; ApplyDisplayHideAnimation may later swap it for a
            // shorter, filtered table.
            lastGlyphRunGlyphToTextOffset = lastGlyphRunClusterMap is null
                ? null
                : BuildGlyphToTextOffset(lastGlyphRunClusterMap, glyphCount);

            if (currentGlyphCleanPositions.Length != glyphCount)
                currentGlyphCleanPositions = new int[glyphCount];

            for (int i = 0; i < glyphCount; i++)
            {
                int layoutPos = GetLayoutPosition(i);
                currentGlyphCleanPositions[i] = layoutPos < LayoutToCleanMap.Length
                    ? LayoutToCleanMap[layoutPos]
                    : layoutPos;
            }
        }

        /// <summary>
        /// Shared body of both callbacks. It computes per-glyph clean positions and decoration
        /// metrics and fixes the text origin on the first run. It then either emits one command
        /// list per glyph (divided mode) or filters, offsets and draws the run into the shared
        /// command list.
        /// </summary>
        private void DrawOutline(float rotation, float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, IUnknown drawingEffect)
        {
            BuildGlyphCleanPositions(glyphRun.Indices?.Length ?? 0);
            currentGlyphSliceOffset = 0;

            lastFontEmSize = glyphRun.FontEmSize;
            var metrics = glyphRun.FontFace.Metrics;
            lastStrikethroughPosition = lastFontEmSize * metrics.StrikethroughPosition / metrics.DesignUnitsPerEm;
            lastStrikethroughThickness = lastFontEmSize * metrics.StrikethroughThickness / metrics.DesignUnitsPerEm;
            lastUnderlinePosition = lastFontEmSize * metrics.UnderlinePosition / metrics.DesignUnitsPerEm;
            lastUnderlineThickness = lastFontEmSize * metrics.UnderlineThickness / metrics.DesignUnitsPerEm;


            // The first run of a draw fixes the origin that absolute position offsets are measured
            // from.
            if (float.IsNaN(textOriginX))
            {
                textOriginX = baselineOriginX;
                textOriginY = baselineOriginY;
            }

            var styleMatrix = Matrix3x2.CreateRotation(rotation);

            if (IsDevided)
            {
                if (baselineOriginY != lastBaselineOriginY)
                {
                    lastBaselineOriginY = baselineOriginY;
                }


                var indices = glyphRun.Indices;
                var advances = glyphRun.Advances;
                var offsets = glyphRun.Offsets!;
                int glyphCount = indices.Length;


                // Per rotation range, the pivot advance measured from this run's start: the
                // range's centre on the line minus where the run starts. Without measured
                // dimensions it assumes glyph i is clean position run start + i and sums this
                // run's own advances.
                var rotBoxCenterAdv = new Dictionary<int, float>();
                var sectionStartPos = glyphPosition;
                var sectionStartAdv = positionStartAdvances.TryGetValue(sectionStartPos, out var sa) ? sa : 0f;
                foreach (var (start, length, _) in RotationEntries)
                {
                    if (rotationRangeDimensions.TryGetValue(start, out var range))
                    {
                        rotBoxCenterAdv[start] = range.adv + range.width / 2 - sectionStartAdv;
                    }
                    else
                    {
                        int sliceStart = Math.Max(start - sectionStartPos, 0);
                        int sliceEnd = Math.Min(start + length - sectionStartPos, glyphCount);
                        if (sliceEnd > sliceStart)
                        {
                            float beforeAdv = advances[..sliceStart].Sum();
                            float groupAdv = advances[sliceStart..sliceEnd].Sum();
                            rotBoxCenterAdv[start] = beforeAdv + groupAdv / 2;
                        }
                    }
                }

                for (int i = 0; i < glyphCount; i++)
                {
                    glyphPosition = GetGlyphCleanPosition(i);
                    currentGlyphSliceOffset = i;
                    int displayUnitIndex = ToDisplayIndex(glyphPosition);

                    // Each glyph is recorded into its own cleared command list and drawn as a
                    // single-glyph slice of the run.
                    var commandList = devices.DeviceContext.CreateCommandList();

                    devices.DeviceContext.Target = commandList;

                    devices.DeviceContext.BeginDraw();
                    devices.DeviceContext.Clear();


                    if (indices.Length <= i)
                        throw new IndexOutOfRangeException();
                    glyphRun.Indices = indices[i..(i + 1)];
                    glyphRun.Advances = advances[i..(i + 1)];
                    glyphRun.Offsets = offsets[i..(i + 1)];


                    // Width used for centring: the advance minus the trailing spacing. It falls
                    // back to the full advance when that goes negative or the advance is not above
                    // the minimum advance width. Example: advance 30, trailing spacing 6 and
                    // minimum 0 give 24, so the centre lies 12 from the glyph start.
                    var (beforeSpacing, afterSpacing) = GetCharacterSpacing(GetLayoutPosition(i));
                    var horizontalSpacing = advances[i] - beforeSpacing;
                    if (horizontalSpacing < 0 || advances[i] <= afterSpacing)
                        horizontalSpacing = advances[i];


                    // A rotated glyph turns about (horizontalSpacing/2, −text middle), or about
                    // (horizontalSpacing/2, 0) for upright vertical text, before the run
                    // orientation is applied.
                    var (rotZ, rotStart) = GetRotation(glyphPosition);
                    var styleRot = styleMatrix;

                    Matrix3x2 styleRotMatrix = Matrix3x2.Identity;
                    if (rotZ != 0)
                    {
                        styleRotMatrix = BuildRotationMatrix(rotZ);

                        float centerX = horizontalSpacing / 2;
                        float centerY = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom && lastOrientationAngle == 0 ? 0 : GetStrikethroughTextCenterOffset(glyphRun);

                        styleRot =

                        Matrix3x2.CreateTranslation(-centerX, centerY)
                        * styleRotMatrix
                        * Matrix3x2.CreateTranslation(centerX, -centerY)

                        * styleMatrix;


                    }

                    // Drawn half its width to the left and the text middle lower, so the glyph's
                    // visual centre sits on the command list origin; the output position adds
                    // these amounts back.
                    DrawGlyphRun(-horizontalSpacing / 2, GetStrikethroughTextCenterOffset(glyphRun), glyphRun, ref styleRot, drawingEffect);

                    // Decorations use the same centred origin and rotation matrix as the glyph,
                    // with the full advance as the line width.
                    if (IsStrikethroughAt(glyphPosition))
                    {
                        float localX = horizontalSpacing / 2;
                        float localY = GetStrikethroughTextCenterOffset(glyphRun);
                        float sW = 0;
                        float sDist = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom && lastOrientationAngle == 0 ? -lastStrikethroughThickness / 2 : -lastStrikethroughPosition - lastStrikethroughThickness / 2;
                        DrawStrikethroughLine(-localX, localY, sW, sDist, advances[i],
                            lastStrikethroughThickness, glyphRun.FontEmSize, ref styleRot, drawingEffect, glyphPosition);
                    }

                    if (IsUnderlineAt(glyphPosition))
                    {
                        float localX = horizontalSpacing / 2;
                        float localY = GetStrikethroughTextCenterOffset(glyphRun);
                        float sW = 0;
                        float sDist = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom && lastOrientationAngle == 0 ? lastFontEmSize / 2 - lastUnderlinePosition - lastUnderlineThickness / 2 : -lastUnderlinePosition - lastUnderlineThickness / 2;
                        DrawUnderlineLine(-localX, localY, sW, sDist, advances[i],
                            lastUnderlineThickness, glyphRun.FontEmSize, ref styleRot, drawingEffect, glyphPosition);
                    }

                    devices.DeviceContext.EndDraw();
                    devices.DeviceContext.Target = null;
                    commandList.Close();

                    // Only runs at bidi level 1 are treated as backwards; their earlier advances
                    // are subtracted from the run origin.
                    bool backward = glyphRun.BidiLevel == 1;
                    var dir = !backward ? 1 : -1;

                    var length = TextLength;
                    var currentRank = displayUnitIndex;

                    // With a matching section, ranks and length are counted inside the section's
                    // display range, so each section runs its own typewriter sequence. Example: a
                    // section over display indices 4–7 gives length 4 and rank 2 for display index
                    // 6.
                    CharacterTimingSection? section = null;

                    (int SectionStart, int SectionRangeLength) sectionRange = (0, 0);
                    if (CharacterTiming is not null)
                    {
                        section = GetSectionForCharacter(glyphPosition);
                        if (section is not null)
                        {
                            sectionRange = GetSectionDisplayRange(section);
                            length = sectionRange.SectionRangeLength;
                            currentRank = displayUnitIndex - sectionRange.Item1;
                        }
                    }

                    // Rank in the appear and disappear sequences. For Random without a section it
                    // is this display index's position in the permutation, or 0 if absent, and
                    // FromLast counts from the end. Any other direction value throws.
                    int displayDelayOrder = DisplayDirection switch
                    {
                        TypewriterAnimationDirection.Random => section is not null
                            ? GetSectionRelativeRank(randomDisplayIndex, displayUnitIndex, sectionRange)
                            : randomDisplayIndex
                                .Select((value, r) => (value, r))
                                .Where(x => x.value == displayUnitIndex)
                                .Select(x => x.r)
                                .DefaultIfEmpty(0)
                                .First(),
                        TypewriterAnimationDirection.FromFirst => currentRank,
                        TypewriterAnimationDirection.FromLast => length - 1 - currentRank,
                        _ => throw new InvalidOperationException(),
                    };

                    int hideDelayOrder = HideDirection switch
                    {
                        TypewriterAnimationDirection.Random => section is not null
                            ? GetSectionRelativeRank(randomHideIndex, displayUnitIndex, sectionRange)
                            : randomHideIndex
                                .Select((value, y) => (value, y))
                                .Where(x => x.value == displayUnitIndex)
                                .Select(x => x.y)
                                .DefaultIfEmpty(0)
                                .First(),
                        TypewriterAnimationDirection.FromFirst => currentRank,
                        TypewriterAnimationDirection.FromLast => length - 1 - currentRank,
                        _ => throw new InvalidOperationException(),
                    };

                    // With per-character timing, the appear offset is the negated display time,
                    // and the disappear offset is the hide time minus Duration (0 when there is no
                    // hide time), moved earlier by the hide stagger and capped at 0. Example: hide
                    // at 2000 ms, Duration 3000 ms, HideInterval 100, FromFirst, length 4 and rank
                    // 0 give −1000 − 300 = −1300 ms.
                    double dur;
                    double end;
                    if (CharacterTiming is not null && glyphPosition < CharacterTiming.DisplayTimesMs.Length)
                    {
                        dur = -CharacterTiming.DisplayTimesMs[glyphPosition];
                        double hideTime = glyphPosition < CharacterTiming.HideTimesMs.Length
                            ? CharacterTiming.HideTimesMs[glyphPosition]
                            : double.MaxValue;
                        double outputEnd = hideTime < double.MaxValue ? hideTime - Duration.TotalMilliseconds : 0;
                        end = outputEnd;
                        if (HideInterval > 0)
                        {
                            double hideAccumulation = HideDirection switch
                            {
                                TypewriterAnimationDirection.FromFirst => -(length - 1 - currentRank) * HideInterval,
                                TypewriterAnimationDirection.FromLast => -currentRank * HideInterval,
                                TypewriterAnimationDirection.Random => -(length - 1 - (section is not null
                                    ? GetSectionRelativeRank(randomHideIndex, displayUnitIndex, sectionRange)
                                    : randomHideIndex
                                        .Select((value, idx) => (value, idx))
                                        .Where(x => x.value == displayUnitIndex)
                                        .Select(x => x.idx)
                                        .DefaultIfEmpty(0)
                                        .First())) * HideInterval,
                                _ => 0,
                            };
                            end += hideAccumulation;
                        }
                        end = Math.Min(end, 0);
                    }
                    else
                    {
                        // Interval timing: the appear offset is −DisplayInterval×rank and the
                        // disappear offset −HideInterval×(length−1−hide rank), both at most 0.
                        // Example: DisplayInterval 100 and rank 3 give −300 ms; HideInterval 50,
                        // length 5 and hide rank 3 give −50 ms.
                        dur = Math.Min(0, -DisplayInterval * displayDelayOrder);
                        end = Math.Min(0, -HideInterval * (length - 1 - hideDelayOrder));
                    }

                    // Distance of this glyph from the run origin along the run, turned into the
                    // run's orientation.
                    float currentAdv = advances[..i].Sum();

                    var translate = Vector2.Transform(new Vector2(currentAdv * dir, 0), styleMatrix);

                    var (posOffX, posOffY, negAbsX, negAbsY, fwdAbsX, fwdAbsY, posGroupStart, positionGroupId) = GetPositionOffset(glyphPosition);

                    // Absolute offsets are found in three steps: the per-range cache; then the
                    // last resolved offset, when the absolute value and group match, so the next
                    // range of a group lines up; then a fresh resolve from the glyph's position.
                    // Follow ranges add their value to the last resolved offset. The ruby pass and
                    // ApplyPositionOffsets repeat this logic on the same shared cache state.
                    if (negAbsX)
                    {
                        double absoluteX = posOffX;
                        if (absoluteOffsetCacheX.TryGetValue(posGroupStart, out var cachedX0))
                        {
                            posOffX = cachedX0;
                        }
                        else if (hasLastAbsoluteCacheX && absoluteX == lastAbsoluteValueX && positionGroupId == lastPositionGroupId)
                        {
                            posOffX = lastAbsoluteCachedX;
                            absoluteOffsetCacheX[posGroupStart] = posOffX;
                        }
                        else
                        {
                            posOffX = ResolveAbsoluteOffsetX(posOffX, posGroupStart, baselineOriginX, currentAdv);
                        }
                        lastAbsoluteValueX = absoluteX;
                        lastAbsoluteCachedX = posOffX;
                        hasLastAbsoluteCacheX = true;
                        lastPositionGroupId = positionGroupId;
                    }
                    else if (fwdAbsX && hasLastAbsoluteCacheX)
                    {
                        posOffX = lastAbsoluteCachedX + posOffX;
                    }
                    if (negAbsY)
                    {
                        double absoluteY = posOffY;
                        if (absoluteOffsetCacheY.TryGetValue(posGroupStart, out var cachedY0))
                        {
                            posOffY = cachedY0;
                        }
                        else if (hasLastAbsoluteCacheY && absoluteY == lastAbsoluteValueY && positionGroupId == lastPositionGroupId)
                        {
                            posOffY = lastAbsoluteCachedY;
                            absoluteOffsetCacheY[posGroupStart] = posOffY;
                        }
                        else
                        {
                            posOffY = ResolveAbsoluteOffsetY(posOffY, posGroupStart, baselineOriginY);
                        }
                        lastAbsoluteValueY = absoluteY;
                        lastAbsoluteCachedY = posOffY;
                        hasLastAbsoluteCacheY = true;
                        lastPositionGroupId = positionGroupId;
                    }
                    else if (fwdAbsY && hasLastAbsoluteCacheY)
                    {
                        posOffY = lastAbsoluteCachedY + posOffY;
                    }

                    // Each glyph turns about its own centre, so to turn a rotation range as one
                    // block, the glyph is also moved by how its centre turns about the range
                    // centre. Example: range centre 50 and glyph centre 80 give vector (30, 0); at
                    // 90° it becomes (0, 30), so the glyph moves by (−30, 30).
                    var rotVisualOffset = Vector2.Zero;
                    if (rotZ != 0 && rotBoxCenterAdv.TryGetValue(rotStart, out var rbc))
                    {
                        var boxCenterVec = Vector2.Transform(new Vector2((currentAdv + horizontalSpacing / 2 - rbc) * dir, 0), styleMatrix);
                        var rotatedVec = Vector2.Transform(boxCenterVec, styleRotMatrix);
                        rotVisualOffset = rotatedVec - boxCenterVec;
                    }

                    // A ruby parent records the glyph's baseline point, its advance and the text
                    // middle height. A non-zero position offset is stored in screen space with Y
                    // flipped, because offsets point up.
                    if (RubyEntries.Count > 0)
                    {
                        foreach (var rt in RubyEntries)
                        {
                            if (glyphPosition >= rt.start && glyphPosition < rt.start + rt.length)
                            {
                                RubyParentPositions[glyphPosition] = (
                                    baselineOriginX + translate.X,
                                    baselineOriginY + translate.Y,
                                    advances[i],
                                    GetStrikethroughTextCenterOffset(glyphRun)
                                );
                                if (posOffX != 0 || posOffY != 0)
                                {
                                    RubyParentScreenOffsets[glyphPosition] = ((float)posOffX, -(float)posOffY);
                                }
                                break;
                            }
                        }
                    }

                    // ルビ用の視覚中心オフセットを計算して保存
                    if (TextFormat!.ReadingDirection == ReadingDirection.TopToBottom)
                    {
                        // Vertical text only: the visual centre relative to the output position,
                        // built from half the centring width and the text middle; sideways glyphs
                        // also shift X by the text middle.
                        float halfAdv = horizontalSpacing / 2;
                        float strikeCenterY = GetStrikethroughTextCenterOffset(glyphRun);
                        float visX = lastOrientationAngle == 0 ? -halfAdv : strikeCenterY - halfAdv;
                        float visY = halfAdv + strikeCenterY;
                        DividedVisualCenters.Add(new Vector2(visX, visY));
                    }
                    else
                    {
                        DividedVisualCenters.Add(Vector2.Zero);
                    }

                    // Output position: baseline plus half the centring width and the X offset,
                    // minus the text middle and the Y offset, plus the along-run translation and
                    // the rotation correction. This undoes the centring shift used when drawing.
                    var position = new Vector2(baselineOriginX + horizontalSpacing / 2 + (float)posOffX, baselineOriginY - GetStrikethroughTextCenterOffset(glyphRun) - (float)posOffY) + translate + rotVisualOffset;
                    TimeSpan dur2 = TimeSpan.FromMilliseconds(dur);
                    TimeSpan end2 = TimeSpan.FromMilliseconds(end);

                    {
                        var output = new SourceOutput(
                            commandList,
                            null, position, default,
                            dur2, end2, false);

                        // The index is taken before adding, so the map points at the entry just
                        // appended.
                        DividedOutputIndexByCleanPosition[glyphPosition] = outputs.Count;
                        outputs.Add(output);
                        disposer.Collect(output);
                    }
                }
            }
            else
            {
                // Non-divided mode: a new baseline Y means a new line. With CharacterTiming, a
                // previous line that showed no glyph and kept no space adds its height to
                // hiddenVerticalAdvance, so later lines move up. Example: with baselines 50, 110
                // and 170 and the middle line fully collapsed, runs on the third line are drawn at
                // 110.
                if (baselineOriginY != lastBaselineOriginY)
                {
                    if (CharacterTiming is not null && !float.IsNaN(lastBaselineOriginY) && !currentLineHasVisibleGlyphs && !currentLineHasPreservedSpace)
                        hiddenVerticalAdvance += baselineOriginY - lastBaselineOriginY;
                    hiddenCharacterAdvance = 0f;
                    currentLineHasVisibleGlyphs = false;
                    currentLineHasPreservedSpace = false;
                    lastBaselineOriginY = baselineOriginY;
                }

                // Unfiltered advances and clean positions are kept before
                // ApplyDisplayHideAnimation replaces them, so ruby parents are placed where the
                // full text would be.
                float[]? rubyAdvances = null;
                if (RubyEntries.Count > 0)
                {
                    rubyAdvances = glyphRun.Advances.ToArray();
                }

                var savedIndices = currentGlyphCleanPositions;

                // Taken before this run's own hidden glyphs are counted. Glyphs removed inside the
                // run already close up, because their advances leave the run; only earlier runs on
                // the line call for the shift.
                float furiganaAdvanceOffset = hiddenCharacterAdvance;

                // Filtering runs only with CharacterTiming or with an interval above 0.01 ms.
                if (CharacterTiming is not null || 0.01 < DisplayInterval || 0.01 < HideInterval)
                {
                    ApplyDisplayHideAnimation(glyphRun);
                }
                ApplyPositionOffsets(glyphRun, baselineOriginX);

                // When every glyph is filtered out, the run draws nothing, the line stays without
                // a visible-glyph mark, and this run's ruby parents are not recorded.
                if (glyphRun.Indices.Length == 0)
                    return;

                currentLineHasVisibleGlyphs = true;

                float actualBaselineOriginX = baselineOriginX - furiganaAdvanceOffset;
                float actualBaselineOriginY = baselineOriginY - hiddenVerticalAdvance;

                // Ruby parent positions walk the unfiltered advances from the screen baseline.
                // Absolute offsets here usually hit the cache that ApplyPositionOffsets just
                // filled for the same range start.
                if (RubyEntries.Count > 0 && rubyAdvances is not null)
                {
                    bool isVertical = TextFormat!.ReadingDirection == ReadingDirection.TopToBottom;
                    float screenBaseX = baselineOriginX;
                    float screenBaseY = baselineOriginY;
                    float runningAdvance = 0;

                    for (int i = 0; i < rubyAdvances.Length; i++)
                    {
                        // Clean position from the unfiltered table; past its end it assumes one
                        // glyph per position.
                        int globalIdx = i < savedIndices.Length ? savedIndices[i] : glyphPosition + i;

                        foreach (var rt in RubyEntries)
                        {
                            if (globalIdx >= rt.start && globalIdx < rt.start + rt.length)
                            {
                                float screenAdvanceX, screenAdvanceY;
                                if (isVertical)
                                {
                                    // baselineOriginYは複数文字間で不変のため現在offsetで前進させる
                                    screenAdvanceX = screenBaseX;
                                    screenAdvanceY = screenBaseY + runningAdvance;
                                }
                                else
                                {
                                    screenAdvanceX = screenBaseX + runningAdvance;
                                    screenAdvanceY = screenBaseY;
                                }

                                bool hasRotation = false;
                                foreach (var rot in RotationEntries)
                                {
                                    if (globalIdx >= rot.start && globalIdx < rot.start + rot.length)
                                    { hasRotation = true; break; }
                                }
                                // Glyphs inside a rotation range keep their unshifted point here;
                                // RenderSegmentsWithRotation records their screen offsets.
                                if (!hasRotation)
                                {
                                    var (offX, offY, negX, negY, fwdX, fwdYOff, posGroupStart, positionGroupId) = GetPositionOffset(globalIdx);
                                    if (negX)
                                    {
                                        double absoluteX = offX;
                                        if (absoluteOffsetCacheX.TryGetValue(posGroupStart, out var cachedX0))
                                        {
                                            offX = cachedX0;
                                        }
                                        else if (hasLastAbsoluteCacheX && absoluteX == lastAbsoluteValueX && positionGroupId == lastPositionGroupId)
                                        {
                                            offX = lastAbsoluteCachedX;
                                            absoluteOffsetCacheX[posGroupStart] = offX;
                                        }
                                        else
                                        {
                                            float beforeAdv = 0;
                                            for (int bi = 0; bi < i; bi++)
                                                beforeAdv += rubyAdvances[bi];
                                            offX = ResolveAbsoluteOffsetX(offX, posGroupStart, baselineOriginX, beforeAdv);
                                        }
                                        lastAbsoluteValueX = absoluteX;
                                        lastAbsoluteCachedX = offX;
                                        hasLastAbsoluteCacheX = true;
                                        lastPositionGroupId = positionGroupId;
                                    }
                                    else if (fwdX && hasLastAbsoluteCacheX)
                                    {
                                        offX = lastAbsoluteCachedX + offX;
                                    }
                                    if (negY)
                                    {
                                        double absoluteY = offY;
                                        if (absoluteOffsetCacheY.TryGetValue(posGroupStart, out var cachedY0))
                                        {
                                            offY = cachedY0;
                                        }
                                        else if (hasLastAbsoluteCacheY && absoluteY == lastAbsoluteValueY && positionGroupId == lastPositionGroupId)
                                        {
                                            offY = lastAbsoluteCachedY;
                                            absoluteOffsetCacheY[posGroupStart] = offY;
                                        }
                                        else
                                        {
                                            offY = ResolveAbsoluteOffsetY(offY, posGroupStart, baselineOriginY);
                                        }
                                        lastAbsoluteValueY = absoluteY;
                                        lastAbsoluteCachedY = offY;
                                        hasLastAbsoluteCacheY = true;
                                        lastPositionGroupId = positionGroupId;
                                    }
                                    else if (fwdYOff && hasLastAbsoluteCacheY)
                                    {
                                        offY = lastAbsoluteCachedY + offY;
                                    }

                                    // Y is subtracted because offsets point up while screen Y
                                    // points down.
                                    screenAdvanceX += (float)offX;
                                    screenAdvanceY -= (float)offY;
                                }

                                // Stores the parent's screen point, advance and text middle; a
                                // parent recorded by an earlier run is overwritten.
                                RubyParentPositions[globalIdx] = (screenAdvanceX, screenAdvanceY, rubyAdvances[i], GetStrikethroughTextCenterOffset(glyphRun));
                                break;
                            }
                        }
                        runningAdvance += rubyAdvances[i];
                    }
                }

                // 描画ブロック：RotationEntries を含む文字は分割描画、それ以外は一括描画
                if (RotationEntries.Count > 0 && HasRotationInCurrentRun(glyphRun.Indices.Length))
                {
                    // Both drawing paths start from the origin moved back by the hidden horizontal
                    // and vertical advances.
                    RenderSegmentsWithRotation(actualBaselineOriginX, actualBaselineOriginY, glyphRun, styleMatrix, drawingEffect);
                }
                else
                {
                    // Decorations cover every glyph left after filtering, measured with the
                    // filtered advances and offsets.
                    DrawGlyphRun(actualBaselineOriginX, actualBaselineOriginY, glyphRun, ref styleMatrix, drawingEffect);
                    DrawStrikethroughForGlyphRange(actualBaselineOriginX, actualBaselineOriginY, 0, glyphRun.Indices.Length, glyphRun.Advances, glyphRun.Offsets,
                        ref styleMatrix, drawingEffect);
                    DrawUnderlineForGlyphRange(actualBaselineOriginX, actualBaselineOriginY, 0, glyphRun.Indices.Length, glyphRun.Advances, glyphRun.Offsets,
                        ref styleMatrix, drawingEffect);
                }

            }

        }


        /// <summary>
        /// Offset from the layout origin to the centre of the laid-out text, chosen by alignment.
        /// Horizontal text: Leading gives +width/2 and Trailing −width/2, Near paragraphs +height/2
        /// and Far −height/2. Vertical text: paragraph alignment drives X (Near −width/2) and text
        /// alignment drives Y. Other enum values throw, and TextLayout and TextFormat must be set.
        /// </summary>
        private Vector2 GetCenter()
        {
            var metrics = TextLayout!.Metrics;
            float centerX, centerY;

            if (TextFormat!.ReadingDirection == ReadingDirection.LeftToRight)
            {
                centerX = TextFormat.TextAlignment switch
                {
                    TextAlignment.Leading => metrics.Width / 2,
                    TextAlignment.Trailing => -metrics.Width / 2,
                    TextAlignment.Center => 0,
                    TextAlignment.Justified => 0,
                    _ => throw new InvalidOperationException()
                };
                centerY = TextFormat.ParagraphAlignment switch
                {
                    ParagraphAlignment.Near => metrics.Height / 2,
                    ParagraphAlignment.Far => -metrics.Height / 2,
                    ParagraphAlignment.Center => 0,
                    _ => throw new InvalidOperationException()
                };
            }
            else
            {
                centerX = TextFormat.ParagraphAlignment switch
                {
                    ParagraphAlignment.Near => -metrics.Width / 2,
                    ParagraphAlignment.Far => metrics.Width / 2,
                    ParagraphAlignment.Center => 0,
                    _ => throw new InvalidOperationException()
                };
                centerY = TextFormat.TextAlignment switch
                {
                    TextAlignment.Leading => metrics.Height / 2,
                    TextAlignment.Trailing => -metrics.Height / 2,
                    TextAlignment.Center => 0,
                    TextAlignment.Justified => 0,
                    _ => throw new InvalidOperationException()
                };
            }

            return new Vector2(centerX, centerY);
        }

        /// <summary>
        /// Removes glyphs whose display flag is off. A glyph still waiting to appear, or hidden by
        /// interval animation, leaves its space: its advance is added to the advance offset of
        /// every later kept glyph. A glyph whose hide time has passed gives up its space through
        /// hiddenCharacterAdvance. Example: advances 10, 10, 10 with the middle one not yet shown
        /// leave two glyphs, and the last gets +10 so it stays at 20.
        /// </summary>
        private void ApplyDisplayHideAnimation(GlyphRun glyphRun)
        {
            var shouldApply = GetDisplayCharacterFlags();

            var glyphIndices = new List<ushort>();
            var advances = new List<float>();
            var offsets = new List<GlyphOffset>();
            var cleanPositions = new List<int>();
            float accumulatedOffset = 0f;

            for (int i = 0; i < glyphRun.Indices.Length; i++)
            {
                int layoutPos = GetGlyphCleanPosition(i);
                int displayIndex = ToDisplayIndex(layoutPos);

                // Flags are indexed by display index; an index past the flags uses the last flag,
                // and an empty flag array (TextLength 0) keeps every glyph.
                bool shouldIncludeGlyph = shouldApply.Length == 0
                                  || (displayIndex < shouldApply.Length ? shouldApply[displayIndex] : shouldApply[^1]);

                if (shouldIncludeGlyph)
                {
                    glyphRun.Offsets[i].AdvanceOffset += accumulatedOffset;
                    glyphIndices.Add(glyphRun.Indices[i]);
                    advances.Add(glyphRun.Advances[i]);
                    offsets.Add(glyphRun.Offsets[i]);
                    cleanPositions.Add(layoutPos);
                }
                else
                {
                    // True only when CharacterTiming gives this position a finite hide time that
                    // Time has already reached.
                    bool pendingHideKeepsSlot = CharacterTiming is not null
                        && layoutPos < CharacterTiming.HideTimesMs.Length
                        && CharacterTiming.HideTimesMs[layoutPos] < double.MaxValue
                        && Time.TotalMilliseconds >= CharacterTiming.HideTimesMs[layoutPos];
                    if (pendingHideKeepsSlot)
                    {
                        hiddenCharacterAdvance += glyphRun.Advances[i];
                    }
                    else
                    {
                        accumulatedOffset += glyphRun.Advances[i];
                        currentLineHasPreservedSpace = true;
                    }
                }
            }

            // The run and the clean-position table are replaced together, so later lookups by
            // glyph index stay aligned.
            glyphRun.Indices = [.. glyphIndices];
            glyphRun.Advances = [.. advances];
            glyphRun.Offsets = [.. offsets];
            currentGlyphCleanPositions = [.. cleanPositions];
        }

        /// <summary>
        /// Adds each glyph's resolved position offset to its glyph offset and records it in
        /// appliedPosOffsets. Runs with no PositionOffsets only clear that map.
        /// </summary>
        private void ApplyPositionOffsets(GlyphRun glyphRun, float baselineOriginX)
        {
            appliedPosOffsets.Clear();
            if (PositionOffsets.Count == 0)
                return;

            for (int i = 0; i < glyphRun.Offsets.Length; i++)
            {
                var globalIdx = GetGlyphCleanPosition(i);

                var (posOffX, posOffY, absoluteX, absoluteY, fwdX, fwdY, posGroupStart, positionGroupId) = GetPositionOffset(globalIdx);

                if (absoluteX)
                {
                    double absX = posOffX;
                    if (absoluteOffsetCacheX.TryGetValue(posGroupStart, out var cachedX0))
                    {
                        posOffX = cachedX0;
                    }
                    else if (hasLastAbsoluteCacheX && absX == lastAbsoluteValueX && positionGroupId == lastPositionGroupId)
                    {
                        posOffX = lastAbsoluteCachedX;
                        absoluteOffsetCacheX[posGroupStart] = posOffX;
                    }
                    else
                    {
                        // Advance before the glyph within this run, for the fresh resolve.
                        float beforeAdv = 0;
                        for (int bi = 0; bi < i; bi++)
                            beforeAdv += glyphRun.Advances[bi];
                        posOffX = ResolveAbsoluteOffsetX(posOffX, posGroupStart, baselineOriginX, beforeAdv);
                    }
                    lastAbsoluteValueX = absX;
                    lastAbsoluteCachedX = posOffX;
                    hasLastAbsoluteCacheX = true;
                    lastPositionGroupId = positionGroupId;
                }
                else if (fwdX && hasLastAbsoluteCacheX)
                {
                    posOffX = lastAbsoluteCachedX + posOffX;
                }
                if (absoluteY)
                {
                    double absY = posOffY;
                    if (absoluteOffsetCacheY.TryGetValue(posGroupStart, out var cachedY0))
                    {
                        posOffY = cachedY0;
                    }
                    else if (hasLastAbsoluteCacheY && absY == lastAbsoluteValueY && positionGroupId == lastPositionGroupId)
                    {
                        posOffY = lastAbsoluteCachedY;
                        absoluteOffsetCacheY[posGroupStart] = posOffY;
                    }
                    else
                    {
                        posOffY = ResolveAbsoluteOffsetY(posOffY, posGroupStart, textOriginY);
                    }
                    lastAbsoluteValueY = absY;
                    lastAbsoluteCachedY = posOffY;
                    hasLastAbsoluteCacheY = true;
                    lastPositionGroupId = positionGroupId;
                }
                else if (fwdY && hasLastAbsoluteCacheY)
                {
                    posOffY = lastAbsoluteCachedY + posOffY;
                }

                if (posOffX != 0 || posOffY != 0)
                {
                    float adjX, adjY;
                    // Vertical text swaps the axes to match the run's 90° style rotation: −Y goes
                    // into the advance offset and X into the ascender offset.
                    if (TextFormat!.ReadingDirection == ReadingDirection.TopToBottom)
                    {
                        adjX = (float)-posOffY;
                        adjY = (float)posOffX;
                    }
                    else
                    {
                        adjX = (float)posOffX;
                        adjY = (float)posOffY;
                    }
                    glyphRun.Offsets[i].AdvanceOffset += adjX;
                    glyphRun.Offsets[i].AscenderOffset += adjY;
                    appliedPosOffsets[globalIdx] = (adjX, adjY);
                }
            }
        }

        /// <summary>
        /// Whether a moment given in milliseconds has been reached at Time. NaN never counts,
        /// values too large for ticks (such as the double.MaxValue used for "no time") never count,
        /// and values too negative always count.
        /// </summary>
        private bool IsDisplayed(double displayTimeMs)
        {
            double offset = displayTimeMs * TimeSpan.TicksPerMillisecond;
            if (double.IsNaN(displayTimeMs)) return false;
            if (offset >= long.MaxValue) return false;
            if (offset <= long.MinValue) return true;
            return Time.Ticks >= (long)offset;
        }

        /// <summary>
        /// A character with hide order k stays visible while Time &lt; Duration + min(sectionEnd −
        /// Duration − HideInterval×k, 0). Example: Duration 5000, section end 5000, HideInterval
        /// 100 and k 2 give visibility before 4800 ms. NaN, or a value too negative for ticks,
        /// counts as hidden.
        /// </summary>
        private bool IsVisibleAtHideOrder(double sectionEndTimeMs, int hideOrder)
        {
            var accumulatedMs = Math.Min(sectionEndTimeMs - Duration.TotalMilliseconds - HideInterval * hideOrder, 0);
            if (double.IsNaN(accumulatedMs)) return false;

            var accumulatedTicks = accumulatedMs * TimeSpan.TicksPerMillisecond;
            if (accumulatedTicks <= long.MinValue) return false;
            return Time < Duration + new TimeSpan((long)accumulatedTicks);
        }

        /// <summary>
        /// Counts how many leading orders satisfy holds, starting from an estimate: it steps down
        /// while the last counted order fails, then up while the next order holds. This assumes
        /// holds is true for a prefix of orders. Example: estimate 3 with holds true for orders 0–1
        /// only gives 2; the result stays in 0..maxCount.
        /// </summary>
        private static int CountWhile(Func<int, bool> holds, int estimatedCount, int maxCount)
        {
            var count = Math.Clamp(estimatedCount, 0, maxCount);
            while (count > 0 && !holds(count - 1))
            {
                count--;
            }
            while (count < maxCount && holds(count))
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Order k appears at DisplayInterval×k ms. Example: interval 100 and Time 250 give
        /// estimate 3; orders 0, 1 and 2 are shown and order 3 is not, so 3 characters. An interval
        /// of 0 or less shows all.
        /// </summary>
        private int GetDisplayedCount()
        {
            if (DisplayInterval <= 0) return TextLength;
            var estimate = (int)(Time.TotalMilliseconds / DisplayInterval) + 1;
            return CountWhile(order => IsDisplayed(DisplayInterval * order), estimate, TextLength);
        }

        /// <summary>
        /// Example: Duration 1000, HideInterval 100 and Time 750 keep the orders with 750 &lt; 1000
        /// − 100k, that is k ≤ 2, so 3 remain.
        /// </summary>
        private int GetNotHiddenCount()
        {
            if (HideInterval <= 0) return TextLength;
            var estimate = (int)((Duration.TotalMilliseconds - Time.TotalMilliseconds) / HideInterval) + 1;
            return CountWhile(order => IsVisibleAtHideOrder(Duration.TotalMilliseconds, order), estimate, TextLength);
        }


        /// <summary>
        /// Flags by display index, all starting true. With CharacterTiming each index is judged by
        /// its clean position's times, and the section hide animation is layered on top. Otherwise
        /// the interval animations cut down the visible set: by rank for Random, by an index range
        /// for the other directions.
        /// </summary>
        private bool[] GetDisplayCharacterFlags()
        {
            var result = new bool[TextLength];
            for (int i = 0; i < TextLength; i++) result[i] = true;

            if (CharacterTiming is not null)
            {
                double timeMs = Time.TotalMilliseconds;
                var displayTimes = CharacterTiming.DisplayTimesMs;
                var hideTimes = CharacterTiming.HideTimesMs;

                for (int x = 0; x < TextLength; x++)
                {
                    int p = ToCleanPosition(x);
                    // Positions covered by both tables need their display time reached and their
                    // hide time not yet reached; with only a display time the hide check is
                    // skipped, and with neither the character stays visible.
                    if (p < displayTimes.Length && p < hideTimes.Length) result[x] = IsDisplayed(displayTimes[p]) && timeMs < hideTimes[p];
                    else if (p < displayTimes.Length) result[x] = IsDisplayed(displayTimes[p]);
                }

                if (HideInterval > 0)
                {
                    ApplySectionBasedAnimation(result, timeMs);
                }
            }
            else if (DisplayInterval > 0)
            {
                if (DisplayDirection == TypewriterAnimationDirection.Random)
                {
                    var disp = GetDisplayedCount();
                    for (int i = 0; i < TextLength; i++)
                    {
                        // Linear lookup of the character's rank in the permutation, 0 if absent.
                        var r = randomDisplayIndex
                            .Select((value, r) => (value, r))
                            .Where(x => x.value == i)
                            .Select(x => x.r)
                            .DefaultIfEmpty(0)
                            .First();
                        result[i] &= r < disp;
                    }
                }
                else
                {
                    var (start, end) = GetDisplayTextRange();
                    for (int i = 0; i < start; i++) result[i] = false;
                    for (int i = end; i < TextLength; i++) result[i] = false;
                }
            }

            // Interval hiding applies only without CharacterTiming. Random hiding keeps ranks ≥
            // TextLength − notHidden: with 5 characters and 3 not hidden, ranks 2–4 stay.
            if (HideInterval > 0 && CharacterTiming is null)
            {
                if (HideDirection == TypewriterAnimationDirection.Random)
                {
                    var notHidden = GetNotHiddenCount();
                    for (int i = 0; i < TextLength; i++)
                    {
                        var r = randomHideIndex.Select((value, y) => (value, y)).Where(x => x.value == i).Select(x => x.y).DefaultIfEmpty(0).First();
                        result[i] &= r >= TextLength - notHidden;
                    }
                }
                else
                {
                    var (start, end) = GetHideTextRange();
                    for (int i = 0; i < start; i++) result[i] = false;
                    for (int i = end; i < TextLength; i++) result[i] = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Each non-empty section with a finite hide time hides its characters HideInterval apart,
        /// counting back from that time. A last section with no hide time counts back from Duration
        /// instead.
        /// </summary>
        private void ApplySectionBasedAnimation(bool[] result, double timeMs)
        {
            if (CharacterTiming is null) return;

            var sections = CharacterTiming.Sections;
            if (sections.Count == 0) return;

            foreach (var section in sections)
            {
                if (section.Length == 0) continue;

                double sectionEndTime = section.HideTimeMs; // 非表示開始時刻
                if (HideInterval > 0 && sectionEndTime < double.MaxValue)
                {
                    var range = GetSectionDisplayRange(section);
                    var estimatedCount = (int)((sectionEndTime - timeMs) / HideInterval) + 1;
                    var visibleCount = CountWhile(hideOrder => IsVisibleAtHideOrder(sectionEndTime, hideOrder), estimatedCount, range.Length);
                    ApplySectionHideAnimation(result, range, visibleCount);
                }
            }

            // 最後のセクション（非表示開始時刻が未設定）も処理
            if (HideInterval > 0)
            {
                var lastSection = sections[^1];
                if (lastSection.HideTimeMs >= double.MaxValue)
                {
                    var range = GetSectionDisplayRange(lastSection);
                    double sectionEndTime = Duration.TotalMilliseconds;
                    var estimatedCount = (int)((sectionEndTime - timeMs) / HideInterval) + 1;
                    var visibleCount = CountWhile(hideOrder => IsVisibleAtHideOrder(sectionEndTime, hideOrder), estimatedCount, range.Length);
                    ApplySectionHideAnimation(result, range, visibleCount);
                }
            }
        }

        /// <summary>
        /// Hides the characters of a section beyond visibleCount. Example: a section over display
        /// indices 10–13 with one visible: FromFirst hides 10–12, FromLast hides 11–13, and Random
        /// hides the three with the lowest in-section hide ranks.
        /// </summary>
        private void ApplySectionHideAnimation(bool[] result, (int Start, int Length) sectionRange, int visibleCount)
        {
            if (visibleCount >= sectionRange.Length) return;

            switch (HideDirection)
            {
                case TypewriterAnimationDirection.FromFirst:
                    for (int i = 0; i < sectionRange.Length - visibleCount; i++)
                        result[sectionRange.Start + i] = false;
                    break;
                case TypewriterAnimationDirection.FromLast:
                    for (int i = visibleCount; i < sectionRange.Length; i++)
                        result[sectionRange.Start + i] = false;
                    break;
                case TypewriterAnimationDirection.Random:
                    for (int i = 0; i < sectionRange.Length; i++)
                    {
                        int charIdx = sectionRange.Start + i;
                        int rank = GetSectionRelativeRank(randomHideIndex, charIdx, sectionRange);
                        if (rank < sectionRange.Length - visibleCount)
                            result[charIdx] = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Span [start, end) of visible display indices. With CharacterTiming it runs from the
        /// first to the last visible flag, so hidden characters in between are included, and no
        /// visible character gives (0, 0). Otherwise the display range is intersected with the hide
        /// range. The result is clamped into 0..TextLength with start ≤ end.
        /// </summary>
        public (int start, int end) GetTextRange()
        {
            var start = 0;
            var end = TextLength;

            if (CharacterTiming is not null)
            {
                // 表示アニメーションと非表示アニメーションが個別の範囲を返すため、
                // 最初の可視文字から最後の可視文字までの範囲を採る。
                var flags = GetDisplayCharacterFlags();
                var firstVisible = TextLength;
                var lastVisible = -1;
                for (int i = 0; i < TextLength; i++)
                {
                    if (!flags[i]) continue;
                    if (i < firstVisible) firstVisible = i;
                    if (i > lastVisible) lastVisible = i;
                }
                start = firstVisible;
                end = lastVisible >= 0 ? lastVisible + 1 : 0;
            }
            else if (DisplayInterval > 0)
            {
                var (s, e) = GetDisplayTextRange();
                start = s;
                end = e;
            }

            if (HideInterval > 0 && CharacterTiming is null)
            {
                var (s, e) = GetHideTextRange();
                start = Math.Max(start, s);
                end = Math.Min(end, e);
            }

            if (end < start) start = end;
            start = Math.Max(0, start);
            end = Math.Min(TextLength, end);

            return (start, end);
        }

        /// <summary>
        /// FromFirst shows [0, displayed); any other direction shows the last displayed characters.
        /// </summary>
        private (int start, int end) GetDisplayTextRange()
        {
            int start = 0;
            int end = TextLength;

            if (DisplayInterval > 0)
            {
                var displayed = GetDisplayedCount();
                if (DisplayDirection == TypewriterAnimationDirection.FromFirst)
                {
                    end = displayed;
                }
                else
                {
                    start = TextLength - displayed;
                }
            }
            if (end < start) start = end;
            start = Math.Max(0, start);
            end = Math.Min(TextLength, end);

            return (start, end);
        }

        /// <summary>
        /// Hiding FromFirst keeps the tail [TextLength − notHidden, TextLength); any other
        /// direction keeps the head [0, notHidden).
        /// </summary>
        private (int start, int end) GetHideTextRange()
        {
            int start = 0;
            int end = TextLength;

            if (HideInterval > 0)
            {
                var notHidden = GetNotHiddenCount();
                if (HideDirection == TypewriterAnimationDirection.FromFirst)
                {
                    start = TextLength - notHidden;
                }
                else
                {
                    end = notHidden;
                }
            }
            if (end < start) start = end;
            start = Math.Max(0, start);
            end = Math.Min(TextLength, end);

            return (start, end);
        }

        /// <summary>
        /// Section containing the clean position, first match first; null without timing or without
        /// a match.
        /// </summary>
        private CharacterTimingSection? GetSectionForCharacter(int charIndex)
        {
            if (CharacterTiming is null) return null;
            foreach (var section in CharacterTiming.Sections)
            {
                if (charIndex >= section.Start && charIndex < section.Start + section.Length)
                    return section;
            }
            return null;
        }

        /// <summary>
        /// Rank of displayIndex counting only permutation entries inside the section. Example:
        /// permutation [4, 1, 3, 0, 2] and a section over indices 1–3: index 3 is preceded by 1
        /// only, so its rank is 1. Returns 0 when the index is absent.
        /// </summary>
        private static int GetSectionRelativeRank(List<int> globalRandomIndex, int displayIndex, (int Start, int Length) sectionRange)
        {
            int rank = 0;
            for (int j = 0; j < globalRandomIndex.Count; j++)
            {
                int charIdx = globalRandomIndex[j];
                if (charIdx == displayIndex) return rank;
                if (charIdx >= sectionRange.Start && charIdx < sectionRange.Start + sectionRange.Length)
                    rank++;
            }
            return 0;
        }

        /// <summary>
        /// Overrides paint the run. isDrawn is set only here, so an override that does not call
        /// base leaves EndDraw to add its transparent placeholder fill.
        /// </summary>
        protected virtual void DrawGlyphRun(float baselineOriginX, float baselineOriginY, GlyphRun glyphRun, ref Matrix3x2 styleMatrix, IUnknown drawingEffect)
        {
            isDrawn = true;
        }

        /// <summary>
        /// DrawGlyphRun内から呼ばれる打ち消し線描画
        /// </summary>
        protected virtual void DrawStrikethroughLine(float baseX, float baseY, float localX, float localY, float width, float thickness, float fontEmSize, ref Matrix3x2 styleMatrix, IUnknown drawingEffect, int textPosition = 0)
        {
        }

        /// <summary>
        /// DrawGlyphRun内から呼ばれる下線描画
        /// </summary>
        protected virtual void DrawUnderlineLine(float baseX, float baseY, float localX, float localY, float width, float thickness, float fontEmSize, ref Matrix3x2 styleMatrix, IUnknown drawingEffect, int textPosition = 0)
        {
        }

        /// <summary>
        /// Inline objects produce nothing in either callback version.
        /// </summary>
        public void DrawInlineObject(nint clientDrawingContext, float originX, float originY, IDWriteInlineObject inlineObject, RawBool isSideways, RawBool isRightToLeft, IUnknown clientDrawingEffect)
        {
        }

        public void DrawInlineObject(nint clientDrawingContext, float originX, float originY, GlyphOrientationAngle orientationAngle, IDWriteInlineObject inlineObject, RawBool isSideways, RawBool isRightToLeft, IUnknown clientDrawingEffect)
        {
        }


        /// <summary>
        /// DirectWrite's own strikethrough and underline callbacks draw nothing; lines come only
        /// from StrikethroughEntries and UnderlineEntries through DrawStrikethroughLine and
        /// DrawUnderlineLine.
        /// </summary>
        public void DrawStrikethrough(nint clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, ref Strikethrough strikethrough, IUnknown clientDrawingEffect)
        {

        }

        public void DrawUnderline(nint clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, ref Underline underline, IUnknown clientDrawingEffect)
        {

        }

        public void DrawStrikethrough(nint clientDrawingContext, float baselineOriginX, float baselineOriginY, ref Strikethrough strikethrough, IUnknown clientDrawingEffect)
        {

        }

        public void DrawUnderline(nint clientDrawingContext, float baselineOriginX, float baselineOriginY, ref Underline underline, IUnknown clientDrawingEffect)
        {

        }

        /// <summary>
        /// No transform and one pixel per DIP, so layout coordinates are used as they are; pixel
        /// snapping is left enabled.
        /// </summary>
        public Matrix3x2 GetCurrentTransform(nint clientDrawingContext)
        {
            return Matrix3x2.Identity;
        }

        public float GetPixelsPerDip(nint clientDrawingContext)
        {
            return 1;
        }

        public RawBool IsPixelSnappingDisabled(nint clientDrawingContext)
        {
            return false;
        }

        /// <summary>
        /// Releases the queried IDWriteTextLayout1 and everything in disposer: the factory, outputs
        /// and brushes. The layout assigned to TextLayout is not disposed here.
        /// </summary>
        protected override void DisposeCore(bool disposing)
        {
            base.DisposeCore(disposing);

            if (disposing)
            {
                textLayout1?.Dispose();
                textLayout1 = null;
                disposer?.DisposeAndClear();
            }
        }



    }
}

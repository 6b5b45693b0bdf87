// Stand-in for Vortice.DirectWrite (not served by NuGet here): enums and structs the project uses (values as in dwrite.h).
using System.Numerics;
using Vortice.DCommon;

namespace Vortice.DirectWrite;

public enum FactoryType { Shared = 0, Isolated = 1 }
public enum FontWeight { Thin = 100, ExtraLight = 200, UltraLight = 200, Light = 300, SemiLight = 350, Normal = 400, Regular = 400, Medium = 500, DemiBold = 600, SemiBold = 600, Bold = 700, ExtraBold = 800, UltraBold = 800, Black = 900, Heavy = 900, ExtraBlack = 950, UltraBlack = 950 }
public enum FontStyle { Normal = 0, Oblique = 1, Italic = 2 }
public enum FontStretch { Undefined = 0, UltraCondensed = 1, ExtraCondensed = 2, Condensed = 3, SemiCondensed = 4, Normal = 5, Medium = 5, SemiExpanded = 6, Expanded = 7, ExtraExpanded = 8, UltraExpanded = 9 }
public enum TextAlignment { Leading = 0, Trailing = 1, Center = 2, Justified = 3 }
public enum ParagraphAlignment { Near = 0, Far = 1, Center = 2 }
public enum WordWrapping { Wrap = 0, NoWrap = 1, EmergencyBreak = 2, WholeWord = 3, Character = 4 }
public enum ReadingDirection { LeftToRight = 0, RightToLeft = 1, TopToBottom = 2, BottomToTop = 3 }
public enum FlowDirection { TopToBottom = 0, BottomToTop = 1, LeftToRight = 2, RightToLeft = 3 }
public enum LineSpacingMethod { Default = 0, Uniform = 1, Proportional = 2 }
public enum GlyphOrientationAngle { Angle0Degrees = 0, Angle90Degrees = 1, Angle180Degrees = 2, Angle270Degrees = 3 }
public enum FontPropertyId
{
    None = 0, WeightStretchStyleFamilyName = 1, TypographicFamilyName = 2, WeightStretchStyleFaceName = 3, FullName = 4,
    Win32FamilyName = 5, PostscriptName = 6, DesignScriptLanguageTag = 7, SupportedScriptLanguageTag = 8,
    SemanticTag = 9, Weight = 10, Stretch = 11, Style = 12, TypographicFaceName = 13, Total = 13, TotalRs3 = 14,
    PreferredFamilyName = 2, FamilyName = 5, FaceName = 3,
}

public struct TextRange
{
    public int StartPosition;
    public int Length;
    public TextRange(int startPosition, int length) { StartPosition = startPosition; Length = length; }
}

public struct TextMetrics
{
    public float Left, Top, Width, WidthIncludingTrailingWhitespace, Height, LayoutWidth, LayoutHeight;
    public int MaxBidiReorderingDepth, LineCount;
}

public struct LineMetrics
{
    public int Length, TrailingWhitespaceLength, NewlineLength;
    public float Height, Baseline;
    public SharpGen.Runtime.RawBool IsTrimmed;
}

public struct LineMetrics1
{
    public int Length, TrailingWhitespaceLength, NewlineLength;
    public float Height, Baseline;
    public SharpGen.Runtime.RawBool IsTrimmed;
    public float LeadingBefore, LeadingAfter;
}

public struct ClusterMetrics
{
    public float Width;
    public ushort Length;
    public ushort Flags;
    public bool CanWrapLineAfter => (Flags & 1) != 0;
    public bool IsWhitespace => (Flags & 2) != 0;
    public bool IsNewline => (Flags & 4) != 0;
    public bool IsSoftHyphen => (Flags & 8) != 0;
    public bool IsRightToLeft => (Flags & 16) != 0;
}

public struct FontMetrics
{
    public ushort DesignUnitsPerEm, Ascent, Descent;
    public short LineGap;
    public ushort CapHeight, XHeight;
    public short UnderlinePosition;
    public ushort UnderlineThickness;
    public short StrikethroughPosition;
    public ushort StrikethroughThickness;
}

public struct GlyphOffset { public float AdvanceOffset, AscenderOffset; }

public struct Underline
{
    public float Width, Thickness, Offset, RunHeight;
    public ReadingDirection ReadingDirection;
    public FlowDirection FlowDirection;
    public string? LocaleName;
    public MeasuringMode MeasuringMode;
}

public struct Strikethrough
{
    public float Width, Thickness, Offset;
    public ReadingDirection ReadingDirection;
    public FlowDirection FlowDirection;
    public string? LocaleName;
    public MeasuringMode MeasuringMode;
}

/// <summary>A run of glyphs as handed to the text renderer callbacks.</summary>
public class GlyphRun : IDisposable
{
    public IDWriteFontFace? FontFace;
    public float FontEmSize;
    public ushort[]? Indices;
    public float[]? Advances;
    public GlyphOffset[]? Offsets;
    public bool IsSideways;
    public int BidiLevel;

    public void Dispose() { FontFace?.Dispose(); FontFace = null; }
}

public class GlyphRunDescription
{
    public string? Text;
    public nint ClusterMap;
    public int TextPosition;
}

public class ColorGlyphRun
{
    public GlyphRun GlyphRun = new();
    public float BaselineOriginX, BaselineOriginY;
    public Vortice.Mathematics.Color4 RunColor;
    public ushort PaletteIndex;
}

public class ColorGlyphRun1 : ColorGlyphRun
{
    public GlyphImageFormats GlyphImageFormat;
}

// Stand-in for Vortice.DirectWrite (not served by NuGet here): declarations the project calls; it lays out and draws nothing.
using System.Numerics;
using SharpGen.Runtime;
using Vortice.DCommon;

namespace Vortice.DirectWrite;

/// <summary>Entry points. DirectWrite needs the OS, so creating a factory fails here.</summary>
public static class DWrite
{
    static PlatformNotSupportedException NotHere() => new("DirectWrite is not available on this platform (stand-in).");

    public static T DWriteCreateFactory<T>(FactoryType factoryType = FactoryType.Shared) where T : IDWriteFactory
        => throw NotHere();

    /// <summary>
    /// Unlike the throwing overload above, this one reports failure through its result: it gives a
    /// null factory and NotImplemented, whereas the real call creates a factory.
    /// </summary>
    public static Result DWriteCreateFactory<T>(FactoryType factoryType, out T? factory) where T : IDWriteFactory
    {
        factory = null;
        return Result.NotImplemented;
    }

    public static Result DWriteCreateFactory(out IDWriteFactory? factory)
        => DWriteCreateFactory<IDWriteFactory>(FactoryType.Shared, out factory);
}

internal static class NotAvailable
{
    internal static PlatformNotSupportedException Error() => new("DirectWrite is not available on this platform (stand-in).");
}

public partial class IDWriteFactory : ComObject
{
    public IDWriteFactory(IntPtr nativePtr) : base(nativePtr) { }

    public IDWriteTextFormat CreateTextFormat(string fontFamilyName, IDWriteFontCollection? fontCollection, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, float fontSize, string localeName = "")
        => throw NotAvailable.Error();

    public IDWriteTextFormat CreateTextFormat(string fontFamilyName, float fontSize)
        => throw NotAvailable.Error();

    public IDWriteTextLayout CreateTextLayout(string text, IDWriteTextFormat textFormat, float maxWidth, float maxHeight)
        => throw NotAvailable.Error();
}

public partial class IDWriteFactory1 : IDWriteFactory { public IDWriteFactory1(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IDWriteFactory2 : IDWriteFactory1
{
    public IDWriteFactory2(IntPtr nativePtr) : base(nativePtr) { }

    public Result TranslateColorGlyphRun(Vector2 baselineOrigin, GlyphRun glyphRun, GlyphRunDescription? glyphRunDescription, GlyphImageFormats desiredGlyphImageFormats, MeasuringMode measuringMode, Matrix3x2? worldAndDpiTransform, int colorPaletteIndex, out IDWriteColorGlyphRunEnumerator1? colorLayers)
    {
        colorLayers = null;
        return Result.NotImplemented;
    }
}

public partial class IDWriteFactory3 : IDWriteFactory2
{
    public IDWriteFactory3(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class IDWriteFactory4 : IDWriteFactory3 { public IDWriteFactory4(IntPtr nativePtr) : base(nativePtr) { } }
public partial class IDWriteFactory5 : IDWriteFactory4 { public IDWriteFactory5(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IDWriteFactory6 : IDWriteFactory5
{
    public IDWriteFactory6(IntPtr nativePtr) : base(nativePtr) { }
    public IDWriteFontSet1 GetSystemFontSet(bool includeDownloadableFonts) => throw NotAvailable.Error();
}

public partial class IDWriteFactory7 : IDWriteFactory6 { public IDWriteFactory7(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IDWriteTextFormat : ComObject
{
    public IDWriteTextFormat(IntPtr nativePtr) : base(nativePtr) { }

    // Plain property bag: the values set are kept and read back.
    public TextAlignment TextAlignment { get; set; }
    public ParagraphAlignment ParagraphAlignment { get; set; }
    public WordWrapping WordWrapping { get; set; }
    public ReadingDirection ReadingDirection { get; set; }
    public FlowDirection FlowDirection { get; set; }
    public string FontFamilyName { get; protected set; } = string.Empty;
    public FontWeight FontWeight { get; protected set; } = FontWeight.Normal;
    public FontStyle FontStyle { get; protected set; }
    public FontStretch FontStretch { get; protected set; } = FontStretch.Normal;
    public float FontSize { get; protected set; }
}

public partial class IDWriteTextLayout : IDWriteTextFormat
{
    public IDWriteTextLayout(IntPtr nativePtr) : base(nativePtr) { }

    public float MaxWidth { get; set; }
    public float MaxHeight { get; set; }

    /// <summary>
    /// Metrics is always all zeros here, whereas a real layout reports the measured size of its
    /// text.
    /// </summary>
    public TextMetrics Metrics => default;

    /// <summary>
    /// These setters report success but keep nothing, so the getters below ignore the position and
    /// return the layout-wide values, not what was set for a range.
    /// </summary>
    public Result SetFontFamilyName(string fontFamilyName, TextRange textRange) => Result.Ok;
    public Result SetFontWeight(FontWeight fontWeight, TextRange textRange) => Result.Ok;
    public Result SetFontStyle(FontStyle fontStyle, TextRange textRange) => Result.Ok;
    public Result SetFontStretch(FontStretch fontStretch, TextRange textRange) => Result.Ok;
    public Result SetFontSize(float fontSize, TextRange textRange) => Result.Ok;
    public Result SetDrawingEffect(IUnknown? drawingEffect, TextRange textRange) => Result.Ok;

    public Result GetFontWeight(int currentPosition, out FontWeight fontWeight, out TextRange textRange)
    { fontWeight = FontWeight; textRange = default; return Result.Ok; }
    public Result GetFontStyle(int currentPosition, out FontStyle fontStyle, out TextRange textRange)
    { fontStyle = FontStyle; textRange = default; return Result.Ok; }
    public Result GetFontSize(int currentPosition, out float fontSize, out TextRange textRange)
    { fontSize = FontSize; textRange = default; return Result.Ok; }
    public Result GetFontFamilyNameLength(int currentPosition, out int nameLength, out TextRange textRange)
    { nameLength = FontFamilyName.Length; textRange = default; return Result.Ok; }
    public Result GetFontFamilyName(int currentPosition, IntPtr fontFamilyName, int nameSize)
    { var chars = (FontFamilyName + "\0").ToCharArray(); System.Runtime.InteropServices.Marshal.Copy(chars, 0, fontFamilyName, Math.Min(chars.Length, nameSize)); return Result.Ok; }

    /// <summary>Two-call pattern: null buffer asks for the count. Nothing is laid out, so the count is 0.</summary>
    public Result GetLineMetrics(LineMetrics[]? lineMetrics, out int actualLineCount) { actualLineCount = 0; return Result.Ok; }
    public Result GetClusterMetrics(ClusterMetrics[]? clusterMetrics, out int actualClusterCount) { actualClusterCount = 0; return Result.Ok; }

    /// <summary>
    /// Draw calls no renderer method here, whereas the real layout calls DrawGlyphRun and the other
    /// renderer callbacks for its content.
    /// </summary>
    public Result Draw(IntPtr clientDrawingContext, IDWriteTextRenderer renderer, float originX, float originY) => Result.Ok;
}

public partial class IDWriteTextLayout1 : IDWriteTextLayout
{
    public IDWriteTextLayout1(IntPtr nativePtr) : base(nativePtr) { }
    public Result SetCharacterSpacing(float leadingSpacing, float trailingSpacing, float minimumAdvanceWidth, TextRange textRange) => Result.Ok;
    public Result GetCharacterSpacing(int currentPosition, out float leadingSpacing, out float trailingSpacing, out float minimumAdvanceWidth, out TextRange textRange)
    { leadingSpacing = trailingSpacing = minimumAdvanceWidth = 0; textRange = default; return Result.Ok; }
}

public partial class IDWriteTextLayout2 : IDWriteTextLayout1 { public IDWriteTextLayout2(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IDWriteTextLayout3 : IDWriteTextLayout2
{
    public IDWriteTextLayout3(IntPtr nativePtr) : base(nativePtr) { }
    public Result SetLineSpacing(LineSpacingMethod lineSpacingMethod, float lineSpacing, float baseline) => Result.Ok;
    public new LineMetrics1[] LineMetrics => Array.Empty<LineMetrics1>();
}

public partial class IDWriteFontCollection : ComObject
{
    public IDWriteFontCollection(IntPtr nativePtr) : base(nativePtr) { }
}

public partial class IDWriteFontSet : ComObject
{
    public IDWriteFontSet(IntPtr nativePtr) : base(nativePtr) { }
    public int FontCount => 0;
    public Result GetPropertyValues(int listIndex, FontPropertyId propertyId, out RawBool exists, out IDWriteLocalizedStrings? values)
    { exists = false; values = null; return Result.Ok; }
}

public partial class IDWriteFontSet1 : IDWriteFontSet { public IDWriteFontSet1(IntPtr nativePtr) : base(nativePtr) { } }

public partial class IDWriteLocalizedStrings : ComObject
{
    public IDWriteLocalizedStrings(IntPtr nativePtr) : base(nativePtr) { }
    public bool FindLocaleName(string localeName, out int index) { index = 0; return false; }
    public string GetString(int index) => throw new ArgumentOutOfRangeException(nameof(index));
}

public partial class IDWriteFontFace : ComObject
{
    public IDWriteFontFace(IntPtr nativePtr) : base(nativePtr) { }
    public FontMetrics Metrics => default;
    /// <summary>
    /// The sink never receives an outline here, whereas the real font face writes the glyph
    /// outlines into it.
    /// </summary>
    public Result GetGlyphRunOutline(float emSize, ushort[] glyphIndices, float[]? glyphAdvances, GlyphOffset[]? glyphOffsets, bool isSideways, bool isRightToLeft, IDWriteGeometrySink geometrySink)
        => Result.NotImplemented;
}

/// <summary>Outline sink handed to GetGlyphRunOutline (ID2D1SimplifiedGeometrySink in Direct2D).</summary>
public partial class IDWriteGeometrySink : ComObject
{
    public IDWriteGeometrySink(IntPtr nativePtr) : base(nativePtr) { }
    public IDWriteGeometrySink() { }
}

public partial class IDWriteColorGlyphRunEnumerator : ComObject
{
    public IDWriteColorGlyphRunEnumerator(IntPtr nativePtr) : base(nativePtr) { }
    public bool MoveNext() => false;
}

public partial class IDWriteColorGlyphRunEnumerator1 : IDWriteColorGlyphRunEnumerator
{
    public IDWriteColorGlyphRunEnumerator1(IntPtr nativePtr) : base(nativePtr) { }
    public ColorGlyphRun1 CurrentRun => throw new InvalidOperationException("No colour run (stand-in).");
}

// Callback interfaces the project's text renderers implement (with SharpGen.Runtime.CallbackBase).
public partial class IDWriteInlineObject : ComObject
{
    public IDWriteInlineObject(IntPtr nativePtr) : base(nativePtr) { }
}

public partial interface IDWritePixelSnapping : ICallbackable
{
    RawBool IsPixelSnappingDisabled(IntPtr clientDrawingContext);
    Matrix3x2 GetCurrentTransform(IntPtr clientDrawingContext);
    float GetPixelsPerDip(IntPtr clientDrawingContext);
}

public partial interface IDWriteTextRenderer : IDWritePixelSnapping
{
    void DrawGlyphRun(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, MeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, IUnknown clientDrawingEffect);
    void DrawUnderline(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, ref Underline underline, IUnknown clientDrawingEffect);
    void DrawStrikethrough(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, ref Strikethrough strikethrough, IUnknown clientDrawingEffect);
    void DrawInlineObject(IntPtr clientDrawingContext, float originX, float originY, IDWriteInlineObject inlineObject, RawBool isSideways, RawBool isRightToLeft, IUnknown clientDrawingEffect);
}

public partial interface IDWriteTextRenderer1 : IDWriteTextRenderer
{
    void DrawGlyphRun(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, MeasuringMode measuringMode, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, IUnknown clientDrawingEffect);
    void DrawUnderline(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, ref Underline underline, IUnknown clientDrawingEffect);
    void DrawStrikethrough(IntPtr clientDrawingContext, float baselineOriginX, float baselineOriginY, GlyphOrientationAngle orientationAngle, ref Strikethrough strikethrough, IUnknown clientDrawingEffect);
    void DrawInlineObject(IntPtr clientDrawingContext, float originX, float originY, GlyphOrientationAngle orientationAngle, IDWriteInlineObject inlineObject, RawBool isSideways, RawBool isRightToLeft, IUnknown clientDrawingEffect);
}


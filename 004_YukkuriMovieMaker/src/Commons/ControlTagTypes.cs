using System.Collections.Immutable;
using System.Globalization;
using System.Windows.Media;

namespace YukkuriMovieMaker.Commons;

/// <summary>How a control tag's number is applied to the current value.</summary>
public enum ArithmeticOperator
{
    Set,
    Add,
    Subtract,
    Multiply,
    Divide,
}

/// <summary>The kinds of timing tag in text: display speed, wait, clear.</summary>
public enum TimingTagType
{
    DisplaySpeed,
    Wait,
    Clear,
}

/// <summary>A timing tag at a position of the tag-free text; Value is characters per second for DisplaySpeed and seconds otherwise.</summary>
public record TimingTag(int Position, TimingTagType Type, double Value, ArithmeticOperator Operator);

/// <summary>A run of the tag-free text with its decoration from control tags.</summary>
public record TextDecoration(
    int Start,
    int Length,
    bool IsBold = false,
    bool IsItalic = false,
    double Scale = 1.0,
    string? Font = null,
    Color? Foreground = null,
    bool IsLineBreak = false,
    double OffsetX = 0,
    double OffsetY = 0,
    bool IsAbsoluteX = false,
    bool IsAbsoluteY = false,
    Color? DecorationColor = null,
    double RotationZ = 0,
    bool IsStrikethrough = false,
    bool IsUnderline = false,
    int RotationGroupId = 0,
    int PositionGroupId = 0,
    double? CharacterSpacing = null,
    int? StyleType = null)
{
    /// <summary>Whether this run changes anything from plain text.</summary>
    public bool HasDecoration =>
        IsBold || IsItalic || Scale != 1.0 || Font is not null || Foreground is not null
        || OffsetX != 0 || OffsetY != 0 || IsAbsoluteX || IsAbsoluteY || DecorationColor is not null || RotationZ != 0
        || IsStrikethrough || IsUnderline || CharacterSpacing is not null || StyleType is not null;
}

/// <summary>A ruby (reading) over Start..Start+Length of the tag-free text.</summary>
public record RubyInfo(
    int Start,
    int Length,
    string RubyText,
    double OffsetY,
    double FontSizePercent,
    double OffsetX,
    string? Font,
    bool? Bold,
    bool? Italic,
    Color? Foreground,
    Color? DecorationColor,
    ImmutableList<TextDecoration> RubyDecorations);

/// <summary>A run of characters that appear and disappear together.</summary>
public record CharacterTimingSection(int Start, int Length, double DisplayStartMs, double HideTimeMs);

/// <summary>Per display unit: when it appears and when it is hidden (ms), with the runs that share a timing.</summary>
public record CharacterTimingInfo(double[] DisplayTimesMs, double[] HideTimesMs, IReadOnlyList<CharacterTimingSection> Sections);

/// <summary>
/// Display units of a text: its text elements (a surrogate pair or a base letter with its
/// combining marks counts as one).
/// </summary>
public static class TextDisplayUnits
{
    public static int Count(ReadOnlySpan<char> text)
    {
        var count = 0;
        while (!text.IsEmpty)
        {
            text = text[StringInfo.GetNextTextElementLength(text)..];
            count++;
        }
        return count;
    }

    /// <summary>For each char index (and the end, text.Length) the index of the display unit it belongs to.</summary>
    public static int[] BuildCleanToDisplayIndexMap(string text)
    {
        var map = new int[text.Length + 1];
        int pos = 0, unit = 0;
        while (pos < text.Length)
        {
            var len = StringInfo.GetNextTextElementLength(text.AsSpan(pos));
            for (int i = 0; i < len; i++) map[pos + i] = unit;
            pos += len;
            unit++;
        }
        map[text.Length] = unit;
        return map;
    }

    /// <summary>For each display unit (and the end) the char index where it starts.</summary>
    public static int[] BuildDisplayIndexToCleanMap(string text)
    {
        var starts = new List<int>();
        int pos = 0;
        while (pos < text.Length)
        {
            starts.Add(pos);
            pos += StringInfo.GetNextTextElementLength(text.AsSpan(pos));
        }
        starts.Add(text.Length);
        return [.. starts];
    }
}

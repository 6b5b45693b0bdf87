/*
 * Parses inline control tags in a text string (colour, font, position, rotation, letter spacing,
 * ruby, display speed, wait and clear), strips them, and returns the clean text with decorations,
 * timing tags and ruby entries, all in clean-text positions. Parse finds tags with one regex and
 * binds each to a handler closure over shared state variables. It then walks the text in order,
 * running each handler and cutting decoration runs at every applied tag and at every line end.
 * Existing decorations are shifted in step with each removal and finally merged with the new runs.
 * CalculateCharacterTimings turns the timing tags into per-character show and hide times, and
 * FilterActiveSections cuts text, decorations, timings and ruby down to the sections visible at a
 * given time.
 */
using System.Collections.Immutable;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace YukkuriMovieMaker.Commons;

public static partial class ControlTagParser
{
    /// <summary>
    /// Matches one tag: an optional leading backslash, then '&lt;', one of #, s, p, r, w, c, l or @
    /// in either case, any run of characters other than angle brackets, and '&gt;'. The body cannot
    /// contain '&lt;' or '&gt;', so tags never nest. Only the second character is checked here, so
    /// a match such as "&lt;sub&gt;" is still found and becomes literal text only when its handler
    /// rejects it.
    /// </summary>
    [GeneratedRegex(@"\\?<(?:#[^<>]*|s[^<>]*|p[^<>]*|r[^<>]*|w[^<>]*|c[^<>]*|l[^<>]*|@[^<>]*)>", RegexOptions.IgnoreCase)]
    private static partial Regex ControlTagRegex();

    /// <summary>
    /// Colour names looked up case-insensitively after the WPF Colors table misses; TryParseColor
    /// consults this table last.
    /// </summary>
    private static readonly Dictionary<string, Color> AdditionalColorNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["rebeccapurple"] = Color.FromRgb(0x66, 0x33, 0x99),
    };

    /// <summary>
    /// Built once, on first access, by reflecting over the public static properties of
    /// System.Windows.Media.Colors whose type is Color, keyed by property name with a
    /// case-insensitive comparer, so "Red", "red" and "RED" resolve alike.
    /// </summary>
    private static readonly Lazy<Dictionary<string, Color>> NamedColorTable = new(() =>
    {
        var dict = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
        foreach (var prop in typeof(Colors).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
        {
            if (prop.PropertyType != typeof(Color)) continue;
            if (prop.GetValue(null) is Color color)
            {
                dict[prop.Name] = color;
            }
        }
        return dict;
    });

    /// <summary>
    /// One run of clean text, with Start and Length in clean-text positions, carrying the tag state
    /// that was in effect over it. A null nullable field means no tag set that property, so
    /// MergeProperties keeps the existing decoration's value. The runs Parse produces never overlap
    /// and are added in ascending order.
    /// </summary>
    private record TagDecorationInfo(
        int Start,
        int Length,
        Color? Color,
        Color? DecorationColor,
        double? FontSize,
        string? Font,
        bool? Bold,
        bool? Italic,
        bool? Strikethrough,
        bool? Underline,
        double OffsetX,
        double OffsetY,
        bool IsAbsoluteX = false,
        bool IsAbsoluteY = false,
        double RotationZ = 0,
        int RotationGroupId = 0,
        int PositionGroupId = 0,
        double? CharacterSpacing = null,
        int? StyleType = null);

    /// <summary>
    /// 制御タグを解析し、制御タグを除去したテキストと装飾情報および表示タイミング情報を返す
    /// </summary>
    /// <returns>(制御タグを除去したテキスト, 色装飾リスト, タイミング情報, ルビ情報)</returns>
    public static (string text, ImmutableList<TextDecoration> decorations, ImmutableList<TimingTag> timingTags, ImmutableList<RubyInfo> rubyInfos) Parse(
        string text,
        ImmutableList<TextDecoration> existingDecorations,
        double baseFontSize,
        string baseFont,
        bool baseBold,
        bool baseItalic,
        bool isVertical = false,
        double baseLetterSpacing = 0)
    {
        // Null or empty input is returned as is, with the existing decorations untouched and no
        // timing or ruby data.
        if (string.IsNullOrEmpty(text))
            return (text, existingDecorations, ImmutableList<TimingTag>.Empty, ImmutableList<RubyInfo>.Empty);

        // Parsing takes two passes: the first turns each match into a handler closure, the second
        // walks the text in match order, calls the handlers and builds the clean text. With no
        // match at all, the existing decorations come back without any shifting.
        var matches = ControlTagRegex().Matches(text);
        if (matches.Count == 0)
            return (text, existingDecorations, ImmutableList<TimingTag>.Empty, ImmutableList<RubyInfo>.Empty);

        // Set only by a successful ruby handler and consumed straight after that handler returns
        // in the second pass, so at most one ruby is pending at a time. Part2Length is the
        // reading's length as written inside the tag.
        var rubyInfosList = new List<RubyInfo>();
        (string RawBaseText, int RawBaseTextLength, string RubyText, int Part2Length, double OffsetY, double FontSizeMultiplier, double Step, (string? Font, bool? Bold, bool? Italic, Color? Color, Color? DecorationColor) Emph)? pendingRuby = null;

        // Running tag state shared by all handler closures. Null, zero and false mean unset;
        // nothing here is reset between lines except the offset along the writing direction.
        Color? currentColor = null;
        Color? currentDecorationColor = null;
        double? currentFontSize = null;
        string? currentFont = null;
        bool? currentBold = null;
        bool? currentItalic = null;
        bool? currentStrikethrough = null;
        bool? currentUnderline = null;
        double currentOffsetX = 0;
        double currentOffsetY = 0;
        bool isAbsoluteX = false;
        bool isAbsoluteY = false;
        double currentRotationZ = 0;
        // Counters raised on each accepted rotation or position tag, so text after two such tags
        // gets different group ids even when the values are equal.
        int rotationGroupId = 0;
        int positionGroupId = 0;
        double? currentCharacterSpacing = null;
        int? currentStyleType = null;

        // タイミングタグ収集用（クリーンテキスト位置, タグ情報）
        var timingTagsCollector = new List<(int CleanPosition, TimingTag Tag)>();

        // One entry per match in text order: original index, length, a handler taking the
        // clean-text position at which it runs, and whether the match is escaped.
        var tagRanges = new List<(int start, int length, Func<int, bool> handler, bool isEscaped)>();

        // Handlers are only built here, not run. They capture the state locals by closure, so when
        // the second pass invokes them they read and write the same variables that pass snapshots
        // and restores.
        foreach (Match match in matches)
        {
            var tagContent = match.Value;
            var matchIndex = match.Index;
            var matchLength = match.Length;

            // A backslash-prefixed match stays as literal text; the second pass drops only the
            // backslash.
            if (tagContent.StartsWith('\\'))
            {
                tagRanges.Add((matchIndex, matchLength, (pos) => true, true));
                continue;
            }

            // Picks the handler by the character after '<'. A handler returns true when the tag is
            // well formed and applied; false makes the second pass keep the tag as literal text
            // and roll back any state the handler touched.
            Func<int, bool> handler = tagContent[1] switch
            {
                '#' => (pos) => TryParseColorTag(tagContent, ref currentColor, ref currentDecorationColor),
                's' or 'S' => (pos) => TryParseFontTag(tagContent, baseFontSize, ref currentFontSize, ref currentFont, ref currentBold, ref currentItalic, ref currentStrikethrough, ref currentUnderline, ref currentStyleType),
                'p' or 'P' => (pos) =>
                {
                    // "<pp...>" (four or more characters with a second 'p') is the proportional
                    // form, scaled by the font size current when the handler runs, falling back to
                    // the base size; every other "<p...>" uses raw offsets.
                    var parsed = tagContent.Length >= 4 && char.ToLowerInvariant(tagContent[2]) == 'p'
                        ? TryParseProportionalPositionTag(tagContent, currentFontSize ?? baseFontSize, ref currentOffsetX, ref currentOffsetY, ref isAbsoluteX, ref isAbsoluteY)
                        : TryParsePositionTag(tagContent, ref currentOffsetX, ref currentOffsetY, ref isAbsoluteX, ref isAbsoluteY);
                    // The position group advances only for an accepted tag, so a rejected tag
                    // leaves the counter as it was.
                    if (parsed) positionGroupId++;
                    return parsed;
                },
                'r' or 'R' => (pos) =>
                {
                    // "<rb...>" is a ruby tag. The handler only parses it into pendingRuby; the
                    // text splicing happens in the second pass right after it returns true. A
                    // malformed ruby tag returns false here and is not retried as a speed tag.
                    if (tagContent.Length >= 4 && char.ToLowerInvariant(tagContent[2]) == 'b')
                    {
                        if (!TryParseRubyTag(tagContent, out var ruby)) return false;
                        pendingRuby = ruby;
                        return true;
                    }
                    // "<rot...>" with five or more characters sets rotation; if it fails, it also
                    // returns false without falling through to the display-speed form.
                    if (tagContent.Length >= 5 && char.ToLowerInvariant(tagContent[2]) == 'o' && char.ToLowerInvariant(tagContent[3]) == 't')
                    {
                        if (!TryParseRotationTag(tagContent, ref currentRotationZ)) return false;
                        rotationGroupId++;
                        return true;
                    }
                    // Any other "<r...>", including a bare "<r>", is a display-speed tag recorded
                    // at the clean position it receives.
                    return TryParseDisplaySpeedTag(tagContent, pos, timingTagsCollector);
                },
                'w' or 'W' => (pos) => TryParseWaitTag(tagContent, pos, timingTagsCollector),
                'c' or 'C' => (pos) => TryParseClearTag(tagContent, pos, timingTagsCollector),
                'l' or 'L' => (pos) =>
                {
                    // Only "<ls...>" is understood; "<l>" or any other "<l...>" is rejected and
                    // stays as text.
                    if (tagContent.Length < 4 || char.ToLowerInvariant(tagContent[2]) != 's') return false;
                    return TryParseLetterSpacingTag(tagContent, baseLetterSpacing, ref currentCharacterSpacing);
                },
                '@' => (pos) => TryParseFontFamilyTag(tagContent, ref currentFont, ref currentBold, ref currentItalic, ref currentStrikethrough, ref currentUnderline, ref currentStyleType),
                _ => (pos) => false
            };
            tagRanges.Add((matchIndex, matchLength, handler, false));
        }

        // Second pass. newDecorations starts as a mutable copy of the existing decorations. The
        // code treats their positions as indexes into the tagged input and shifts them with each
        // removal, so they end up in clean-text positions.
        var cleanTextBuilder = new StringBuilder();
        var tagInfos = new List<TagDecorationInfo>();
        var newDecorations = existingDecorations.ToBuilder();

        // escapedCount holds the total number of characters removed so far: backslashes, applied
        // tags, and the non-base part of ruby tags. At the top of each iteration accTextLength
        // equals originalPos minus escapedCount, so subtracting the count from an original index
        // gives its current position in newDecorations. For example, after "<#red>" (6 characters)
        // is removed at 0, original index 10 maps to 4.
        int originalPos = 0;
        int escapedCount = 0;
        int accTextLength = 0; // クリーンテキスト上での現在の累積長さ
        int currentRunStart = 0;
        // True while the state since currentRunStart differs from the defaults as judged by
        // HasActiveState; runs are only recorded when it is true. An explicit false for bold,
        // italic, strikethrough or underline does not make a state active on its own.
        bool hasActiveState = false;

        // Entries are in ascending original index, because the regex returns matches in order and
        // they never overlap.
        for (int i = 0; i < tagRanges.Count; i++)
        {
            var (start, length, handler, isEscaped) = tagRanges[i];

            // Plain text between the previous tag and this one is copied unchanged.
            if (originalPos < start)
            {
                var segment = text.Substring(originalPos, start - originalPos);
                cleanTextBuilder.Append(segment);

                // 行頭検出: セグメント内の改行文字の位置をタグ適用前に記録
                int searchOffset = 0;
                while (searchOffset < segment.Length)
                {
                    int newlineIdx = segment.IndexOf('\n', searchOffset);
                    if (newlineIdx < 0) break;

                    // Example: with accTextLength 5 and segment "ab\ncd", the newline is at 2, so
                    // the next line starts at clean position 8 and the closed run includes the
                    // newline itself.
                    int lineBreakCleanPos = accTextLength + newlineIdx + 1; // 改行文字の直後（次の行の開始位置）
                    if (hasActiveState && lineBreakCleanPos > currentRunStart)
                    {
                        tagInfos.Add(new(currentRunStart, lineBreakCleanPos - currentRunStart, currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX, isAbsoluteY, currentRotationZ, rotationGroupId, positionGroupId, currentCharacterSpacing, currentStyleType));
                    }
                    // A new line resets only the offset along the writing direction (Y when
                    // vertical, X otherwise). Every other piece of state carries over, and a fresh
                    // run begins so each line gets its own decoration.
                    if (isVertical)
                        currentOffsetY = 0;
                    else
                        currentOffsetX = 0;
                    currentRunStart = lineBreakCleanPos;
                        // Recomputed because zeroing the offset can make the state inactive.
                        hasActiveState = HasActiveState(currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX || isAbsoluteY, currentRotationZ, currentCharacterSpacing, currentStyleType);
                    searchOffset = newlineIdx + 1;
                }

                accTextLength += segment.Length;
            }

            // Example: "\<w1>" appends "<w1>" to the clean text and removes one character, the
            // backslash.
            if (isEscaped)
            {
                string content = text.Substring(start + 1, length - 1);
                cleanTextBuilder.Append(content);
                accTextLength += content.Length;
                escapedCount++;
                // The backslash sits at original index start; subtracting the characters removed
                // before it gives its position in newDecorations, and one character is removed
                // there.
                AdjustExistingDecorations(newDecorations, start - (escapedCount - 1), 1);
                originalPos = start + length;
                continue;
            }

            // 保存
            var prevColor = currentColor;
            var prevDecorationColor = currentDecorationColor;
            var prevFontSize = currentFontSize;
            var prevFont = currentFont;
            var prevBold = currentBold;
            var prevItalic = currentItalic;
            var prevStrikethrough = currentStrikethrough;
            var prevUnderline = currentUnderline;
            var prevOffsetX = currentOffsetX;
            var prevOffsetY = currentOffsetY;
            var prevIsAbsoluteX = isAbsoluteX;
            var prevIsAbsoluteY = isAbsoluteY;
            var prevRotationZ = currentRotationZ;
            // The previous group ids are kept so the run closed by this tag is recorded with the
            // ids that were current while it was built.
            var prevRotationGroupId = rotationGroupId;
            var prevPositionGroupId = positionGroupId;
            var prevCharacterSpacing = currentCharacterSpacing;
            var prevStyleType = currentStyleType;

            // The handler receives accTextLength, the clean position of the first character after
            // the tag; timing handlers store it as the tag's position.
            if (handler(accTextLength))
            {
                // pendingRuby is set only by the ruby handler, and that handler changes no other
                // state, so the saved and current states are equal here.
                if (pendingRuby.HasValue)
                {
                    var (rawBaseText, rawBaseTextLength, rubyText, part2Len, offsetY, fontSizeMult, step, emph) = pendingRuby.Value;
                    pendingRuby = null;

                    // Closes the run up to the tag; the base text then gets a run of its own.
                    if (hasActiveState && accTextLength > currentRunStart)
                    {
                        tagInfos.Add(new(currentRunStart, accTextLength - currentRunStart, prevColor, prevDecorationColor, prevFontSize, prevFont, prevBold, prevItalic, prevStrikethrough, prevUnderline, prevOffsetX, prevOffsetY, prevIsAbsoluteX, prevIsAbsoluteY, prevRotationZ, prevRotationGroupId, prevPositionGroupId, prevCharacterSpacing, prevStyleType));
                    }

                    // ルビ読みの開始位置（元テキスト上）
                    int tagStartInAdjusted = start + 3 + rawBaseTextLength + 1;
                    // Example: "<rbAB,xyz>" at original index 10 with rawBaseTextLength 2: the
                    // reading starts at 10+3+2+1 = 16, just after the comma, and rubyText.Length
                    // is 3.
                    int rubyTextLength = rubyText.Length;

                    // ルビ読みの開始位置（既存装飾の座標系）
                    int rubyTextOffsetInAdjusted = tagStartInAdjusted - escapedCount;

                    // ルビ読み部分に掛かる既存装飾を抽出する
                    ImmutableList<TextDecoration> rubyLocalDecorations = ExtractRubyTextDecorations(newDecorations, rubyTextOffsetInAdjusted, part2Len, rubyTextLength);

                    // Only the base text enters the clean text. The reading and the other
                    // parameters go into RubyInfo, whose Start is the base's clean position and
                    // whose decorations are local to the reading.
                    cleanTextBuilder.Append(rawBaseText);
                    rubyInfosList.Add(new RubyInfo(accTextLength, rawBaseText.Length, rubyText, offsetY, fontSizeMult, step, emph.Font, emph.Bold, emph.Italic, emph.Color, emph.DecorationColor, rubyLocalDecorations));

                    // 親文字も装飾付きで追加
                    if (HasActiveState(currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX || isAbsoluteY, currentRotationZ, currentCharacterSpacing, currentStyleType))
                    {
                        // Recorded with the same state as the preceding run but without the
                        // non-empty check, since TryParseRubyTag never accepts an empty base.
                        tagInfos.Add(new(accTextLength, rawBaseText.Length, currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX, isAbsoluteY, currentRotationZ, rotationGroupId, positionGroupId, currentCharacterSpacing, currentStyleType));
                    }

                    // Everything in the tag except the clean base text counts as removed: for
                    // "<rbAB,xyz>" that is 10 - 2 = 8 characters.
                    int prevEscapedCount = escapedCount;
                    int removedLength = length - rawBaseText.Length;
                    escapedCount += removedLength;

                    // Uses the removal count from before this tag, so the tag start is in the
                    // coordinates newDecorations had before the splice; 3 is the length of "<rb",
                    // where the raw base text begins.
                    AdjustExistingDecorationsForRuby(newDecorations, start - prevEscapedCount, length, 3, rawBaseTextLength, accTextLength, rawBaseText.Length);
                    
                    accTextLength += rawBaseText.Length;
                    // The next run starts after the base text; the ruby tag changed no state, so
                    // the recomputation only reflects the current values.
                    currentRunStart = accTextLength;
                    hasActiveState = HasActiveState(currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX || isAbsoluteY, currentRotationZ, currentCharacterSpacing, currentStyleType);
                }
                else
                {
                    // 差分を直前の装飾Runに出力
                    if (hasActiveState && accTextLength > currentRunStart)
                    {
                        // Every applied tag closes the run built so far with the saved state, even
                        // a timing tag that changes no decoration, so a run never spans a tag
                        // position.
                        tagInfos.Add(new(currentRunStart, accTextLength - currentRunStart, prevColor, prevDecorationColor, prevFontSize, prevFont, prevBold, prevItalic, prevStrikethrough, prevUnderline, prevOffsetX, prevOffsetY, prevIsAbsoluteX, prevIsAbsoluteY, prevRotationZ, prevRotationGroupId, prevPositionGroupId, prevCharacterSpacing, prevStyleType));
                    }
                    // The new run starts at the tag position with whatever state the handler left.
                    currentRunStart = accTextLength;
                    hasActiveState = HasActiveState(currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX || isAbsoluteY, currentRotationZ, currentCharacterSpacing, currentStyleType);

                    // The whole tag is removed. removedAt uses the count from before this tag:
                    // start 12 with 6 characters removed earlier gives 6.
                    escapedCount += length;
                    AdjustExistingDecorations(newDecorations, start - (escapedCount - length), length);
                }
            }
            else
            {
                // A handler may change part of the state before failing, for example a font tag
                // that stores a size and then rejects its style part, so every state variable is
                // restored from the snapshot. Group ids change only on success.
                currentColor = prevColor;
                currentDecorationColor = prevDecorationColor;
                currentFontSize = prevFontSize;
                currentFont = prevFont;
                currentBold = prevBold;
                currentItalic = prevItalic;
                currentStrikethrough = prevStrikethrough;
                currentUnderline = prevUnderline;
                currentOffsetX = prevOffsetX;
                currentOffsetY = prevOffsetY;
                isAbsoluteX = prevIsAbsoluteX;
                isAbsoluteY = prevIsAbsoluteY;
                currentRotationZ = prevRotationZ;
                currentCharacterSpacing = prevCharacterSpacing;
                currentStyleType = prevStyleType;
                // A rejected tag stays in the clean text verbatim and counts as ordinary
                // characters; newDecorations is not shifted because nothing was removed.
                cleanTextBuilder.Append(text.AsSpan(start, length));
                accTextLength += length;
            }
            originalPos = start + length;
        }

        // Text after the last tag, with the same line-break handling as inside the loop.
        if (originalPos < text.Length)
        {
            var remainingSegment = text.Substring(originalPos);
            cleanTextBuilder.Append(remainingSegment);

            // 行頭検出: 残りセグメント内の改行文字の位置をタグ適用前に記録
            int searchOffset = 0;
            while (searchOffset < remainingSegment.Length)
            {
                int newlineIdx = remainingSegment.IndexOf('\n', searchOffset);
                if (newlineIdx < 0) break;

                int lineBreakCleanPos = accTextLength + newlineIdx + 1;
                if (hasActiveState && lineBreakCleanPos > currentRunStart)
                {
                    tagInfos.Add(new(currentRunStart, lineBreakCleanPos - currentRunStart, currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX, isAbsoluteY, currentRotationZ, rotationGroupId, positionGroupId, currentCharacterSpacing, currentStyleType));
                }
                if (isVertical)
                    currentOffsetY = 0;
                else
                    currentOffsetX = 0;
                currentRunStart = lineBreakCleanPos;
                    hasActiveState = HasActiveState(currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX || isAbsoluteY, currentRotationZ, currentCharacterSpacing, currentStyleType);
                searchOffset = newlineIdx + 1;
            }

            accTextLength += remainingSegment.Length;
        }

        // 最後のRunを出力する
        if (hasActiveState && accTextLength > currentRunStart)
        {
            // The run still open at the end of the text is closed with the final state.
            tagInfos.Add(new(currentRunStart, accTextLength - currentRunStart, currentColor, currentDecorationColor, currentFontSize, currentFont, currentBold, currentItalic, currentStrikethrough, currentUnderline, currentOffsetX, currentOffsetY, isAbsoluteX, isAbsoluteY, currentRotationZ, rotationGroupId, positionGroupId, currentCharacterSpacing, currentStyleType));
        }

        // タグ情報をマージしてデコレーションを作成する
        var mergedDecorations = MergeDecorations(newDecorations.ToImmutable(), tagInfos, baseFontSize);

        // タイミングタグをImmutableListに変換
        var timingTags = timingTagsCollector
            .Select(t => t.Tag)
            .ToImmutableList();

        // Timing tags come out in the order their handlers ran, which is text order, and ruby
        // entries likewise.
        return (cleanTextBuilder.ToString(), mergedDecorations, timingTags, rubyInfosList.ToImmutableList());
    }

    /// <summary>
    /// 制御タグを全て除去して素のテキストを返す
    /// </summary>
    public static string GetPlainText(string text)
    {
        // Null or empty input is returned unchanged.
        if (string.IsNullOrEmpty(text)) return text;
        // Parses with a base font size of 20 and no base style; decorations and timing tags are
        // discarded.
        var (parsed, _, _, rubyInfos) = Parse(text, ImmutableList<TextDecoration>.Empty, 20, string.Empty, false, false, false, 0);

        if (rubyInfos.Count == 0)
            return parsed;

        // ルビ情報を簡易的に統合（親文字をルビ読みに置き換えて連結）
        var sb = new System.Text.StringBuilder(parsed.Length);
        int originPos = 0;
        // Each ruby base is replaced by its reading: clean "xAByy" with a ruby at 1, length 2,
        // reading "zz" gives "xzzyy".
        foreach (var r in rubyInfos.OrderBy(r => r.Start))
        {
            if (originPos < r.Start)
                sb.Append(parsed, originPos, r.Start - originPos);
            sb.Append(r.RubyText);
            originPos = r.Start + r.Length;
        }
        if (originPos < parsed.Length)
            sb.Append(parsed, originPos, parsed.Length - originPos);

        return sb.ToString();
    }

    // ---- タグ内容パース ----

    /// <summary>
    /// 算術演算付きの数値タグ値をパースする
    /// サポート形式: "30", "=30", "+=30", "-=30", "*=1.5", "/=2"
    /// </summary>
    private static bool TryParseArithmeticValue(string str, out ArithmeticOperator op, out double value)
    {
        // Reads an optional operator prefix and a number. "+30" and "-30" carry no '=', so they
        // parse as Set with a signed value; callers that need relative moves inspect the leading
        // sign themselves. Blank input or an unparsable number returns false.
        op = ArithmeticOperator.Set;
        value = 0;
        str = str.Trim();
        if (string.IsNullOrEmpty(str)) return false;

        string numberPart;
        if (str.StartsWith("*="))
        {
            op = ArithmeticOperator.Multiply;
            numberPart = str.Substring(2);
        }
        else if (str.StartsWith("/="))
        {
            op = ArithmeticOperator.Divide;
            numberPart = str.Substring(2);
        }
        else if (str.StartsWith("+="))
        {
            op = ArithmeticOperator.Add;
            numberPart = str.Substring(2);
        }
        else if (str.StartsWith("-="))
        {
            op = ArithmeticOperator.Subtract;
            numberPart = str.Substring(2);
        }
        else if (str.StartsWith("="))
        {
            op = ArithmeticOperator.Set;
            numberPart = str.Substring(1);
        }
        else
        {
            op = ArithmeticOperator.Set;
            // With no prefix the whole string is the number, so a leading sign stays part of the
            // value.
            numberPart = str;
        }

        // NumberStyles.Any with the invariant culture accepts a sign, surrounding spaces (so "+=
        // 30" works), exponents and '.' as the decimal point whatever the user's locale.
        return double.TryParse(numberPart, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// 算術演算子を適用した値を返す
    /// </summary>
    private static double ApplyArithmetic(ArithmeticOperator op, double current, double operand) => op switch
    {
        ArithmeticOperator.Add => current + operand,
        ArithmeticOperator.Subtract => current - operand,
        ArithmeticOperator.Multiply => current * operand,
        ArithmeticOperator.Divide => operand != 0 ? current / operand : current,
        _ => operand // Set
    };

    /// <summary>
    /// "&lt;#color&gt;" or "&lt;#color,decorationColor&gt;". The two parts are independent: an
    /// empty or unparsable part leaves that colour as it was, and the tag is accepted if at least
    /// one part parses.
    /// </summary>
    private static bool TryParseColorTag(string tag, ref Color? currentColor, ref Color? currentDecorationColor)
    {
        // tag[2..^1] drops "<#" and ">"; an empty or blank body clears both colours.
        var parameters = tag[2..^1].Trim();
        if (string.IsNullOrEmpty(parameters))
        {
            currentColor = null;
            currentDecorationColor = null;
            return true;
        }

        // Parts after the second are ignored.
        var colorTexts = parameters.Split(',');

        bool hasValidContent = false;

        if (colorTexts.Length >= 1 && TryParseColor(colorTexts[0], out var c))
        {
            currentColor = c;
            hasValidContent = true;
        }
        if (colorTexts.Length >= 2 && TryParseColor(colorTexts[1], out var dc))
        {
            currentDecorationColor = dc;
            hasValidContent = true;
        }

        return hasValidContent;
    }

    /// <summary>
    /// Tries hex (with any leading '#' removed), then WPF colour names, then the extra names. Hex
    /// comes first, so a name made only of hex digits, such as "add", is read as #AADDDD.
    /// </summary>
    private static bool TryParseColor(string text, out Color color)
    {
        color = default;
        var normalized = text.Trim().TrimStart('#');

        if (string.IsNullOrEmpty(normalized))
        {
            return false;
        }

        if (TryParseHexColor(normalized, out color))
        {
            return true;
        }

        // "grey" is replaced by "gray" anywhere in the name, so "DarkGrey" finds "DarkGray".
        var normalizedName = normalized.Replace("grey", "gray", StringComparison.OrdinalIgnoreCase);

        // Case-insensitive lookup in the reflected WPF table.
        if (NamedColorTable.Value.TryGetValue(normalizedName, out color))
        {
            return true;
        }

        if (AdditionalColorNames.TryGetValue(normalizedName, out color))
        {
            return true;
        }

        color = default;
        return false;
    }

    /// <summary>
    /// Short forms are expanded by repeating digits: "a" → "aaaaaa", "ab" → "ababab", "f0c" →
    /// "ff00cc", "f0c8" → "ff00cc88". Lengths other than 1 to 4, 6 and 8 fail.
    /// </summary>
    private static bool TryParseHexColor(string hex, out Color color)
    {
        color = default;

        if (string.IsNullOrEmpty(hex))
        {
            return false;
        }

        hex = hex.Length switch
        {
            1 => $"{hex[0]}{hex[0]}{hex[0]}{hex[0]}{hex[0]}{hex[0]}",
            2 => $"{hex[0]}{hex[1]}{hex[0]}{hex[1]}{hex[0]}{hex[1]}",
            3 => $"{hex[0]}{hex[0]}{hex[1]}{hex[1]}{hex[2]}{hex[2]}",
            4 => $"{hex[0]}{hex[0]}{hex[1]}{hex[1]}{hex[2]}{hex[2]}{hex[3]}{hex[3]}",
            _ => hex,
        };

        // Six digits give an opaque colour in RRGGBB order.
        if (hex.Length == 6)
        {
            if (byte.TryParse(
                    hex[0..2],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var red)
                && byte.TryParse(
                    hex[2..4],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var green)
                && byte.TryParse(
                    hex[4..6],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var blue))
            {
                color = Color.FromRgb(red, green, blue);
                return true;
            }
        }
        else if (hex.Length == 8)
        {
            // Eight digits are read as RRGGBBAA, alpha last: "ff000080" is red with alpha 0x80.
            if (byte.TryParse(
                    hex[0..2],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var red)
                && byte.TryParse(
                    hex[2..4],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var green)
                && byte.TryParse(
                    hex[4..6],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var blue)
                && byte.TryParse(
                    hex[6..8],
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out var alpha))
            {
                color = Color.FromArgb(alpha, red, green, blue);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// "&lt;s size,font,style&gt;". An empty body resets size, font and every style flag to unset.
    /// Each part is optional and the tag is accepted if any part applies, but an invalid style part
    /// rejects the whole tag even after the size or font has been stored.
    /// </summary>
    private static bool TryParseFontTag(string tag, double baseFontSize, ref double? currentFontSize, ref string? currentFont, ref bool? currentBold, ref bool? currentItalic, ref bool? currentStrikethrough, ref bool? currentUnderline, ref int? currentStyleType)
    {
        var parameters = tag[2..^1].Trim();
        if (string.IsNullOrEmpty(parameters))
        {
            currentFontSize = null;
            currentFont = null;
            currentBold = null;
            currentItalic = null;
            currentStrikethrough = null;
            currentUnderline = null;
            currentStyleType = null;
            return true;
        }

        var parts = parameters.Split(',');
        bool hasValidContent = false;

        // A size that fails to parse or is not positive is skipped without rejecting the tag.
        if (parts.Length >= 1 && !string.IsNullOrWhiteSpace(parts[0]))
        {
            if (TryParseArithmeticValue(parts[0], out var op, out var val))
            {
                if (op == ArithmeticOperator.Set)
                {
                    // A plain size must be positive, so "<s0>" on its own is rejected.
                    if (val > 0)
                    {
                        currentFontSize = val;
                        hasValidContent = true;
                    }
                }
                else
                {
                    // Arithmetic starts from the current size, or the base size when none is set:
                    // base 20 and "<s*=1.5>" give 30, then "<s+=5>" gives 35. "/=0" keeps the
                    // size, and a result of zero or less is ignored.
                    var baseVal = currentFontSize ?? baseFontSize;
                    var result = ApplyArithmetic(op, baseVal, val);
                    if (result > 0)
                    {
                        currentFontSize = result;
                        hasValidContent = true;
                    }
                }
            }
        }
        // The font name is stored as written, trimmed; nothing here checks that the font exists.
        if (parts.Length >= 2 && !string.IsNullOrWhiteSpace(parts[1]))
        {
            currentFont = parts[1].Trim();
            hasValidContent = true;
        }
        // Style strings follow TryApplyFontStyleString: absolute such as "BI", or deltas such as
        // "+B-I".
        if (parts.Length >= 3 && !string.IsNullOrWhiteSpace(parts[2]))
        {
            if (!TryApplyFontStyleString(parts[2].Trim(), ref currentBold, ref currentItalic, ref currentStrikethrough, ref currentUnderline, ref currentStyleType))
            {
                return false;
            }
            hasValidContent = true;
        }

        return hasValidContent;
    }

    /// <summary>
    /// "&lt;p x,y&gt;" needs a comma. Plain numbers are absolute offsets, signed numbers such as
    /// "+5" move relative to the current offset, and "+=", "-=", "*=", "/=" apply arithmetic. The Y
    /// input is negated, so "&lt;p10,20&gt;" gives X 10 and Y -20, and "&lt;p+=0,+=5&gt;" lowers
    /// the stored Y by 5.
    /// </summary>
    private static bool TryParsePositionTag(string tag, ref double currentOffsetX, ref double currentOffsetY, ref bool isAbsoluteX, ref bool isAbsoluteY)
    {
        var parameters = tag[2..^1];
        var parts = parameters.Split(',');

        // "<p>" or "<p10>" has fewer than two parts and stays as literal text.
        if (parts.Length < 2) return false;

        var strX = parts[0].Trim();
        var strY = parts[1].Trim();

        var xParsed = TryParseArithmeticValue(strX, out var opX, out var valX);
        var yParsed = TryParseArithmeticValue(strY, out var opY, out var valY);

        if (!xParsed && !yParsed) return false;

        // Every accepted tag clears both absolute flags and only a plain number sets one again, so
        // "<p10,>" moves X and keeps the Y value but no longer marks Y absolute.
        isAbsoluteX = false;
        isAbsoluteY = false;

        if (xParsed)
        {
            if (opX == ArithmeticOperator.Set)
            {
                // A leading '+' or '-' on a Set value means relative; valX already carries the
                // sign, so it is simply added: "-5" subtracts 5.
                bool isRelative = strX.StartsWith('+') || strX.StartsWith('-');
                currentOffsetX = isRelative ? currentOffsetX + valX : valX;
                isAbsoluteX = !isRelative;
            }
            else
            {
                currentOffsetX = ApplyArithmetic(opX, currentOffsetX, valX);
            }
        }

        if (yParsed)
        {
            // Multiply and divide scale the stored Y directly, without negating the operand: "*=2"
            // doubles the stored offset.
            if (opY == ArithmeticOperator.Multiply || opY == ArithmeticOperator.Divide)
            {
                currentOffsetY = ApplyArithmetic(opY, currentOffsetY, valY);
            }
            else
            {
                if (opY == ArithmeticOperator.Set)
                {
                    bool isRelative = strY.StartsWith('+') || strY.StartsWith('-');
                    // Plain Y values are negated before storing: "20" stores -20, "+5" subtracts 5
                    // from the current value.
                    currentOffsetY = isRelative ? currentOffsetY + (-valY) : (-valY);
                    isAbsoluteY = !isRelative;
                }
                else
                {
                    currentOffsetY = ApplyArithmetic(opY, currentOffsetY, -valY);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Same rules as TryParsePositionTag for "&lt;pp x,y&gt;", but plain, added and subtracted
    /// values are percentages of fontSize: at 40, "&lt;pp50,25&gt;" gives X 20 and Y -10. Multiply
    /// and divide operands stay unscaled.
    /// </summary>
    private static bool TryParseProportionalPositionTag(string tag, double fontSize, ref double currentOffsetX, ref double currentOffsetY, ref bool isAbsoluteX, ref bool isAbsoluteY)
    {
        var parameters = tag[3..^1];
        var parts = parameters.Split(',');

        if (parts.Length < 2) return false;

        var strX = parts[0].Trim();
        var strY = parts[1].Trim();

        var xParsed = TryParseArithmeticValue(strX, out var opX, out var valX);
        var yParsed = TryParseArithmeticValue(strY, out var opY, out var valY);

        if (!xParsed && !yParsed) return false;

        var scale = fontSize / 100.0;
        isAbsoluteX = false;
        isAbsoluteY = false;

        if (xParsed)
        {
            if (opX == ArithmeticOperator.Set)
            {
                bool isRelative = strX.StartsWith('+') || strX.StartsWith('-');
                currentOffsetX = isRelative ? currentOffsetX + valX * scale : valX * scale;
                isAbsoluteX = !isRelative;
            }
            else
            {
                if (opX == ArithmeticOperator.Multiply || opX == ArithmeticOperator.Divide)
                {
                    currentOffsetX = ApplyArithmetic(opX, currentOffsetX, valX);
                }
                else
                {
                    currentOffsetX = ApplyArithmetic(opX, currentOffsetX, valX * scale);
                }
            }
        }

        if (yParsed)
        {
            if (opY == ArithmeticOperator.Multiply || opY == ArithmeticOperator.Divide)
            {
                currentOffsetY = ApplyArithmetic(opY, currentOffsetY, valY);
            }
            else
            {
                if (opY == ArithmeticOperator.Set)
                {
                    bool isRelative = strY.StartsWith('+') || strY.StartsWith('-');
                    currentOffsetY = isRelative ? currentOffsetY + (-valY * scale) : (-valY * scale);
                    isAbsoluteY = !isRelative;
                }
                else
                {
                    currentOffsetY = ApplyArithmetic(opY, currentOffsetY, -valY * scale);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// "&lt;r speed&gt;", in units per second, recorded at cleanPos; no decoration state changes.
    /// An empty body records -1, meaning back to the base speed. A plain value must be 0 or more,
    /// where 0 means show at once; arithmetic forms are recorded with any value and applied in
    /// CalculateCharacterTimings.
    /// </summary>
    private static bool TryParseDisplaySpeedTag(string tag, int cleanPos, List<(int CleanPosition, TimingTag Tag)> collector)
    {
        var parameters = tag[2..^1].Trim();

        if (string.IsNullOrEmpty(parameters))
        {
            // 既定表示速度に戻す
            collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.DisplaySpeed, -1, ArithmeticOperator.Set)));
            return true;
        }

        if (TryParseArithmeticValue(parameters, out var arithOp, out var speedValue))
        {
            if (arithOp == ArithmeticOperator.Set)
            {
                if (speedValue >= 0)
                {
                    collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.DisplaySpeed, speedValue, arithOp)));
                    return true;
                }
            }
            else
            {
                collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.DisplaySpeed, speedValue, arithOp)));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// "&lt;rot angle&gt;": tag[4..^1] drops "&lt;rot". An empty body resets to 0, a plain value
    /// sets the angle, and arithmetic adjusts it: 30 followed by "&lt;rot+=15&gt;" gives 45.
    /// </summary>
    private static bool TryParseRotationTag(string tag, ref double currentRotZ)
    {
        var parameters = tag[4..^1].Trim();
        if (string.IsNullOrEmpty(parameters))
        {
            currentRotZ = 0;
            return true;
        }

        if (TryParseArithmeticValue(parameters, out var op, out var valZ))
        {
            if (op == ArithmeticOperator.Set)
            {
                currentRotZ = valZ;
            }
            else
            {
                currentRotZ = ApplyArithmetic(op, currentRotZ, valZ);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// "&lt;w seconds&gt;" waits a fixed time; "&lt;w*m&gt;" waits m seconds per clean character
    /// since the last speed or wait tag. Negative values and empty bodies are rejected.
    /// </summary>
    private static bool TryParseWaitTag(string tag, int cleanPos, List<(int CleanPosition, TimingTag Tag)> collector)
    {
        var parameters = tag[2..^1].Trim();

        // <w* n> 形式: 直前のタグ位置からの倍率
        if (parameters.StartsWith('*'))
        {
            if (double.TryParse(parameters[1..], System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out var waitMultiplier)
                && waitMultiplier >= 0)
            {
                // 直前のタグ位置を検索
                int prevPos = 0;
                // Walks back to the nearest DisplaySpeed or Wait entry, skipping Clear entries;
                // with none found, counting starts at the text start.
                for (int i = collector.Count - 1; i >= 0; i--)
                {
                    var t = collector[i].Tag.Type;
                    if (t == TimingTagType.DisplaySpeed || t == TimingTagType.Wait)
                    {
                        prevPos = collector[i].CleanPosition;
                        break;
                    }
                }
                // Example: last wait at clean position 4, this tag at 10, "<w*0.1>" → (10-4)×0.1 =
                // 0.6 seconds, stored as an ordinary Set wait.
                var calculatedWait = (cleanPos - prevPos) * waitMultiplier;
                collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.Wait, calculatedWait, ArithmeticOperator.Set)));
                return true;
            }
            return false;
        }

        // <w n> 形式: 秒指定
        if (double.TryParse(parameters, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out var waitSeconds)
            && waitSeconds >= 0)
        {
            // Stored in seconds; CalculateCharacterTimings converts to milliseconds.
            collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.Wait, waitSeconds, ArithmeticOperator.Set)));
            return true;
        }
        return false;
    }

    /// <summary>
    /// フォントファミリータグの解析
    /// 形式: <@family, style>          → ファミリー名変更 + スタイル変更
    ///       <@family>                 → ファミリー名のみ変更（スタイルは維持）
    ///       <@, style>                → スタイルのみ変更
    ///       <@+style> / <@-style>     → スタイルの差分適用
    /// style は段落タグと同じ文字列のみ指定可能（B/I/S/U の組み合わせ、0-6）
    /// スタイル部分に + / - が含まれる場合は差分適用（<s+B>, <s-I> と同じ動作）
    /// </summary>
    private static bool TryParseFontFamilyTag(string tag, ref string? currentFont, ref bool? currentBold, ref bool? currentItalic, ref bool? currentStrikethrough, ref bool? currentUnderline, ref int? currentStyleType)
    {
        // "<@>" resets font and styles but, unlike "<s>", leaves the font size alone.
        var parameters = tag[2..^1].Trim();
        if (string.IsNullOrEmpty(parameters))
        {
            // <@> → すべてリセット
            currentFont = null;
            currentBold = null;
            currentItalic = null;
            currentStrikethrough = null;
            currentUnderline = null;
            currentStyleType = null;
            return true;
        }

        var parts = parameters.Split(',');
        bool hasValidContent = false;

        // Delta mode depends on the first character of the trimmed body. In that mode only the
        // first part is read, so "<@+B,Arial>" changes bold and ignores "Arial".
        bool isDeltaOnly = parts.Length >= 1 && parts[0].Length > 0 && (parts[0][0] == '+' || parts[0][0] == '-');

        if (isDeltaOnly)
        {
            if (!TryApplyFontStyleDelta(parts[0].Trim(), ref currentBold, ref currentItalic, ref currentStrikethrough, ref currentUnderline, ref currentStyleType))
            {
                return false;
            }
            hasValidContent = true;
        }
        else
        {
            // "<@,B>" has an empty first part and changes only the style.
            if (parts.Length >= 1 && !string.IsNullOrWhiteSpace(parts[0]))
            {
                currentFont = parts[0].Trim();
                hasValidContent = true;
            }

            if (parts.Length >= 2 && !string.IsNullOrWhiteSpace(parts[1]))
            {
                if (!TryApplyFontStyleString(parts[1].Trim(), ref currentBold, ref currentItalic, ref currentStrikethrough, ref currentUnderline, ref currentStyleType))
                {
                    return false;
                }
                hasValidContent = true;
            }
        }

        return hasValidContent;
    }

    /// <summary>
    /// フォントスタイル文字列（0-6, B, I, S, U, および + / - プレフィックス付き差分）をパースする
    /// 段落タグの <s...> サブパラメータと共通
    /// </summary>
    private static bool TryApplyFontStyleString(string decoration, ref bool? currentBold, ref bool? currentItalic, ref bool? currentStrikethrough, ref bool? currentUnderline, ref int? currentStyleType)
    {
        // Any '+' or '-' switches the whole string to delta mode. Otherwise the string is absolute
        // and every flag is written, so "B" also makes italic, strikethrough and underline
        // explicitly false and clears the style number.
        if (decoration.Contains('+') || decoration.Contains('-'))
        {
            return TryApplyFontStyleDelta(decoration, ref currentBold, ref currentItalic, ref currentStrikethrough, ref currentUnderline, ref currentStyleType);
        }

        int? styleType = null;
        bool hasStyleNum = false;

        // Each character must be a digit 0 to 6, at most once, or an ASCII letter. Letters other
        // than B, I, S and U are accepted and have no effect, while "7" or an inner space rejects
        // the string.
        foreach (var c in decoration)
        {
            if (c >= '0' && c <= '6')
            {
                if (hasStyleNum)
                {
                    return false;
                }
                styleType = c - '0';
                hasStyleNum = true;
            }
            else if (char.IsAsciiLetter(c))
            {
                // 有効な文字
            }
            else
            {
                return false;
            }
        }

        // Example: "bi3" → bold and italic true, strikethrough and underline false, style number
        // 3.
        currentBold = decoration.Contains('B', StringComparison.OrdinalIgnoreCase);
        currentItalic = decoration.Contains('I', StringComparison.OrdinalIgnoreCase);
        currentStrikethrough = decoration.Contains('S', StringComparison.OrdinalIgnoreCase);
        currentUnderline = decoration.Contains('U', StringComparison.OrdinalIgnoreCase);
        currentStyleType = styleType;
        return true;
    }

    /// <summary>
    /// 段落 <s+...> / <s-...> と同じ差分記法で、フォントファミリータグのスタイル部を適用する
    /// </summary>
    private static bool TryApplyFontStyleDelta(string decoration, ref bool? currentBold, ref bool? currentItalic, ref bool? currentStrikethrough, ref bool? currentUnderline, ref int? currentStyleType)
    {
        // Reads groups made of a sign, an optional '=', and one or more characters up to the next
        // sign. "+B-IU" sets bold and clears italic and underline; "+=S" sets strikethrough. Flags
        // not named keep their values.
        int i = 0;
        while (i < decoration.Length)
        {
            char maybeSign = decoration[i];

            if (maybeSign != '+' && maybeSign != '-')
            {
                return false;
            }

            bool enable = maybeSign == '+';
            i++;

            if (i < decoration.Length && decoration[i] == '=')
            {
                i++;
            }

            // A sign with nothing after it, or two signs in a row, rejects the string.
            if (i >= decoration.Length || decoration[i] == '+' || decoration[i] == '-')
            {
                return false;
            }

            while (i < decoration.Length && decoration[i] != '+' && decoration[i] != '-')
            {
                char c = decoration[i];
                if (c >= '0' && c <= '6')
                {
                    // Enabling sets the style number to the digit; with '-' any digit clears it,
                    // so "-3" and "-0" have the same effect.
                    currentStyleType = enable ? c - '0' : null;
                    i++;
                    continue;
                }

                // Changes go straight through the ref parameters, so an invalid character returns
                // false after earlier groups have applied; Parse then restores the saved state.
                switch (c)
                {
                    case 'B' or 'b':
                        currentBold = enable;
                        break;
                    case 'I' or 'i':
                        currentItalic = enable;
                        break;
                    case 'S' or 's':
                        currentStrikethrough = enable;
                        break;
                    case 'U' or 'u':
                        currentUnderline = enable;
                        break;
                    default:
                        return false;
                }
                i++;
            }
        }

        return true;
    }

    /// <summary>
    /// 等幅フォント字間タグの解析
    /// 形式: <ls n>      → 絶対値として n を設定
    ///       <ls+= n>   → 現在の字間に n を加算
    ///       <ls-= n>   → 現在の字間から n を減算
    ///       <ls*= n>   → 現在の字間に n を乗算
    ///       <ls/= n>   → 現在の字間に n を除算
    ///       <ls>       → リセット
    /// </summary>
    private static bool TryParseLetterSpacingTag(string tag, double baseLetterSpacing, ref double? currentCharacterSpacing)
    {
        // "<ls... >" の "... " 部分（先頭3文字 "<ls" と末尾1文字 ">" を除去）
        var parameters = tag[3..^1].Trim();

        if (string.IsNullOrEmpty(parameters))
        {
            // <ls> → 字間リセット
            currentCharacterSpacing = null;
            return true;
        }

        // Plain values set the spacing directly, negative ones included; arithmetic starts from
        // the current spacing, or baseLetterSpacing when unset, so base 2 with "<ls*=3>" gives 6.
        if (TryParseArithmeticValue(parameters, out var op, out var val))
        {
            if (op == ArithmeticOperator.Set)
            {
                currentCharacterSpacing = val;
            }
            else
            {
                var current = currentCharacterSpacing ?? baseLetterSpacing;
                currentCharacterSpacing = ApplyArithmetic(op, current, val);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// "&lt;c&gt;" records a clear with no delay; "&lt;c n&gt;" delays it by n seconds, n ≥ 0. Any
    /// other body is rejected.
    /// </summary>
    private static bool TryParseClearTag(string tag, int cleanPos, List<(int CleanPosition, TimingTag Tag)> collector)
    {
        var parameters = tag[2..^1].Trim();

        if (string.IsNullOrEmpty(parameters))
        {
            // <c> → 全体をクリア
            collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.Clear, 0, ArithmeticOperator.Set)));
            return true;
        }

        if (double.TryParse(parameters, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out var clearSeconds)
            && clearSeconds >= 0)
        {
            collector.Add((cleanPos, new TimingTag(cleanPos, TimingTagType.Clear, clearSeconds, ArithmeticOperator.Set)));
            return true;
        }
        return false;
    }

    // ---- タイミング情報の計算 ----

    /// <summary>
    /// タイミングタグから各文字の表示/非表示時刻を計算する
    /// </summary>
    public static CharacterTimingInfo? CalculateCharacterTimings(
        int textLength,
        ImmutableList<TimingTag> timingTags,
        double baseDisplayIntervalMs,
        int displayDirection,
        int hideDirection,
        int randomSeed)
        => CalculateCharacterTimings(textLength, timingTags, baseDisplayIntervalMs, displayDirection, hideDirection, randomSeed, null);

    /// <summary>
    /// タイミングタグから各文字の表示/非表示時刻を計算する
    /// </summary>
    /// <param name="textLength">テキストの文字数</param>
    /// <param name="timingTags">パース済みタイミングタグ（クリーンテキスト位置はUTF-16インデックス）</param>
    /// <param name="baseDisplayIntervalMs">ベース表示速度（出現間隔ms）</param>
    /// <param name="displayDirection">表示順序（0:昇順,1:逆順,2:ランダム）</param>
    /// <param name="hideDirection">非表示順序</param>
    /// <param name="randomSeed">ランダム並び替え用のシード</param>
    /// <param name="cleanText">タグ除去済みテキスト。指定時は表示要素（絵文字等の合成文字列）単位で時刻を計算し、各文字には所属する表示要素の時刻を割り当てる</param>
    /// <returns>文字ごとの表示/非表示時刻配列。タグなしの場合はnull</returns>
    public static CharacterTimingInfo? CalculateCharacterTimings(
        int textLength,
        ImmutableList<TimingTag> timingTags,
        double baseDisplayIntervalMs,
        int displayDirection,
        int hideDirection,
        int randomSeed,
        string? cleanText)
    {
        // Null when there are no timing tags or the text is empty.
        if (timingTags.IsEmpty || textLength == 0)
            return null;

        // クリーンテキスト位置(UTF-16インデックス)→表示要素番号の対応表
        int[]? cleanToDisplay = null;
        var displayCount = textLength;
        // A cleanText whose length differs from textLength is ignored, and each UTF-16 position is
        // then its own display unit.
        if (cleanText is not null && cleanText.Length == textLength)
        {
            // The map is read at indexes 0 to textLength inclusive; its last entry is the number
            // of display units. MapPos reads it with positions clamped into range.
            cleanToDisplay = TextDisplayUnits.BuildCleanToDisplayIndexMap(cleanText);
            displayCount = cleanToDisplay[textLength];
        }
        // タグ位置を表示要素番号空間に写像する
        int MapPos(int cleanPosition) => cleanToDisplay is not null
            ? cleanToDisplay[Math.Clamp(cleanPosition, 0, cleanToDisplay.Length - 1)]
            : Math.Clamp(cleanPosition, 0, textLength);

        // Clearタグ位置（クリーンテキスト位置）でrunを分割する
        var runPositions = timingTags
            .Where(t => t.Type == TimingTagType.Clear)
            .Select(t => t.Position)
            .OrderBy(p => p)
            .Distinct()
            .ToList();

        // contiguous runの構築
        var contiguousRuns = new List<(int Start, int Length)>();
        // Splits [0, textLength) at each distinct clear position: clears at 0, 4, 4 and 10 in a
        // text of 10 give runs (0,4) and (4,6). Runs stay in clean positions, not display units.
        int runStart = 0;
        foreach (var pos in runPositions)
        {
            if (pos > runStart)
                contiguousRuns.Add((runStart, pos - runStart));
            runStart = pos;
        }
        if (runStart < textLength)
            contiguousRuns.Add((runStart, textLength - runStart));
        if (contiguousRuns.Count == 0)
            contiguousRuns.Add((0, textLength));

        // ベース時刻テーブルとベース非表示時刻テーブルの初期化
        var displayTimesMs = new double[displayCount];
        // Hide times start at double.MaxValue, meaning never hidden unless a clear lowers them.
        var hideTimesMs = new double[displayCount];
        for (int i = 0; i < displayCount; i++)
            hideTimesMs[i] = double.MaxValue;

        // アクティブな表示速度（ms）
        double currentInterval = baseDisplayIntervalMs;
        // 累積待機時間（ms）
        double accumulatedDelayMs = 0;

        // 表示要素位置→タイミングタグのマップ
        var clearTimingPositions = new Dictionary<int, List<TimingTag>>();
        // Groups every timing tag, not only clear tags, by display unit, keeping the order of
        // timingTags within a unit. A tag mapped past the last unit, such as one at the very end
        // of the text, is never reached by the loop below.
        foreach (var group in timingTags.GroupBy(t => MapPos(t.Position)))
        {
            clearTimingPositions.TryAdd(group.Key, group.ToList());
        }

        // タグを位置順に処理して時刻テーブルを構築
        for (int pos = 0; pos < displayCount; pos++)
        {
            // この文字の位置にタグがあるか確認して処理
            if (clearTimingPositions.TryGetValue(pos, out var tags))
            {
                // Tags at a unit apply before that unit's time is set. Example with a base of 100
                // ms and "<w1>" before unit 2: units 0 and 1 appear at 0 and 100, the wait moves
                // the clock from 200 to 1200, and unit 2 appears at 1200.
                foreach (var tag in tags)
                {
                    switch (tag.Type)
                    {
                        case TimingTagType.DisplaySpeed:
                        {
                            if (tag.Operator != ArithmeticOperator.Set)
                            {
                                // Arithmetic works on speed, not interval: at 100 ms (10 per
                                // second) "*=2" gives 20 per second, i.e. 50 ms. An interval of 0
                                // counts as speed 0, and a result of 0 or less becomes interval 0,
                                // shown at once.
                                double currentSpeed = currentInterval > 0 ? 1000.0 / currentInterval : 0;
                                double newSpeed = ApplyArithmetic(tag.Operator, currentSpeed, tag.Value);
                                currentInterval = newSpeed > 0 ? 1000.0 / newSpeed : 0;
                            }
                            else
                            {
                                // Set values: negative (the -1 from "<r>") restores the base
                                // interval, 0 shows at once, and n > 0 becomes 1000/n ms, so
                                // "<r20>" gives 50 ms.
                                if (tag.Value < 0)
                                    currentInterval = baseDisplayIntervalMs; // -1は既定に戻す
                                else if (tag.Value == 0)
                                    currentInterval = 0; // 0は即表示
                                else
                                    currentInterval = 1000.0 / tag.Value; // 文字/秒を間隔msに変換
                            }
                            break;
                        }

                        // A wait of 1.5 seconds pushes this unit and every later one back by 1500
                        // ms.
                        case TimingTagType.Wait:
                            // 待機を累積
                            accumulatedDelayMs += tag.Value * 1000.0;
                            break;

                        case TimingTagType.Clear:
                            {
                                // The clear happens tag.Value seconds after the current clock.
                                // Each earlier unit hides at the earliest clear that reaches it,
                                // and later units start no sooner than the clear: with the clock
                                // at 1200 ms and "<c0.5>", earlier units hide at 1700 and this
                                // unit appears at 1700.
                                double clearTimeMs = accumulatedDelayMs + tag.Value * 1000.0;
                                // 既に書き込まれたすべての文字を更新
                                for (int prev = 0; prev < pos; prev++)
                                {
                                    hideTimesMs[prev] = Math.Min(hideTimesMs[prev], clearTimeMs);
                                }
                                accumulatedDelayMs = clearTimeMs;
                            }
                            break;
                    }
                }
            }

            // この文字の時刻を設定
            displayTimesMs[pos] = accumulatedDelayMs;
            accumulatedDelayMs += currentInterval;
        }

        // セクションごとに表示順を適用
        var displayTimesMsSorted = new double[displayCount];

        // Display direction permutes the computed times inside each run; the set of times in a run
        // stays the same, and only which unit gets which time changes.
        foreach (var (start, len) in contiguousRuns)
        {
            if (len == 0) continue;

            // このrunに対応する表示要素の範囲
            int displayStart = MapPos(start);
            // Converts the clean-position run to display units through MapPos; a run that maps to
            // no unit is skipped.
            int displayLen = MapPos(start + len) - displayStart;
            if (displayLen <= 0) continue;

            // このrunを表示要素の範囲で単純スライス
            var slicedTimings = new double[displayLen];
            Array.Copy(displayTimesMs, displayStart, slicedTimings, 0, displayLen);

            // 表示順インデックスを計算
            var displayOrderIndexes = new int[displayLen];
            switch (displayDirection)
            {
                case 0: // 昇順（そのまま）
                    for (int i = 0; i < displayLen; i++)
                        displayOrderIndexes[i] = i;
                    break;
                // Reverse: unit i takes the time of unit len-1-i, so the last unit appears first.
                case 1: // 逆順
                    for (int i = 0; i < displayLen; i++)
                        displayOrderIndexes[i] = displayLen - 1 - i;
                    break;
                case 2: // ランダム
                    // Seeded with randomSeed plus the run's clean start, so equal inputs give the
                    // same order and each run uses its own seed.
                    var random = new Random(randomSeed + start);
                    // 並び替え用インデックスのFisher-Yatesシャッフル
                    for (int i = 0; i < displayLen; i++)
                        displayOrderIndexes[i] = i;
                    for (int i = displayLen - 1; i > 0; i--)
                    {
                        // Fisher–Yates: j is drawn from 0 to i inclusive.
                        int j = random.Next(i + 1);
                        (displayOrderIndexes[i], displayOrderIndexes[j]) = (displayOrderIndexes[j], displayOrderIndexes[i]);
                    }
                    break;
                default:
                    for (int i = 0; i < displayLen; i++)
                        displayOrderIndexes[i] = i;
                    break;
            }

            // このセクションの表示時刻に表示順インデックスを適用
            for (int i = 0; i < displayLen; i++)
            {
                displayTimesMsSorted[displayStart + i] = slicedTimings[displayOrderIndexes[i]];
            }
        }

        // タイミングテーブルを表示要素→クリーンテキスト文字へ展開し、各文字に所属する表示要素の時刻を割り当てる
        double[] displayTimesMsSortedPerChar;
        double[] hideTimesMsPerChar;
        // With a display map, each clean character copies the times of its unit, so all UTF-16
        // parts of a unit show and hide together; without one, the unit arrays are already per
        // character.
        if (cleanToDisplay is not null)
        {
            displayTimesMsSortedPerChar = new double[textLength];
            hideTimesMsPerChar = new double[textLength];
            for (int cleanIndex = 0; cleanIndex < textLength; cleanIndex++)
            {
                var displaySlot = MapPos(cleanIndex);
                displayTimesMsSortedPerChar[cleanIndex] = displayTimesMsSorted[displaySlot];
                hideTimesMsPerChar[cleanIndex] = hideTimesMs[displaySlot];
            }
        }
        else
        {
            displayTimesMsSortedPerChar = displayTimesMsSorted;
            hideTimesMsPerChar = hideTimesMs;
        }

        // セクション単位の時間を計算する
        var sections = new List<CharacterTimingSection>();
        // Each section is a run with the earliest show time and earliest hide time among its
        // characters; FilterActiveSections uses these to decide visibility.
        foreach (var (start, len) in contiguousRuns)
        {
            if (len == 0) continue;

            double minDisplay = double.MaxValue;
            double minHide = double.MaxValue;

            // i ranges over clean positions, which index the per-character arrays.
            for (int i = start; i < start + len; i++)
            {
                if (displayTimesMsSortedPerChar[i] < minDisplay) minDisplay = displayTimesMsSortedPerChar[i];
                if (hideTimesMsPerChar[i] < minHide) minHide = hideTimesMsPerChar[i];
            }

            sections.Add(new CharacterTimingSection(start, len, minDisplay, minHide));
        }

        return new CharacterTimingInfo(displayTimesMsSortedPerChar, hideTimesMsPerChar, sections);
    }

    // ---- セグメント生成時の部分テキストと装飾のフィルタリング ----

    /// <summary>
    /// 現在時刻にもとづいて表示中のセクションに属する文字だけでテキスト、装飾、タイミング、ルビを抽出し直す
    /// </summary>
    public static (string fullText, ImmutableList<TextDecoration> fullDecorations, CharacterTimingInfo fullTiming, ImmutableList<RubyInfo> fullRubyInfos) FilterActiveSections(
        string fullText,
        ImmutableList<TextDecoration> fullDecorations,
        CharacterTimingInfo fullTiming,
        double currentTimeMs,
        ImmutableList<RubyInfo> rubyInfos)
    {
        // With no sections everything is returned unchanged.
        var currentSections = fullTiming.Sections;

        // セクションがない場合は全文字をそのまま返す
        if (currentSections.Count == 0)
            return (fullText, fullDecorations, fullTiming, rubyInfos);

        var sectionActive = new bool[currentSections.Count];
        bool allActive = true;

        for (int s = 0; s < currentSections.Count; s++)
        {
            var section = currentSections[s];
            // A section is visible from its earliest show time until its earliest hide time, and
            // MaxValue means it never hides: show 500 and hide 1700 make it visible for 500 ≤ t <
            // 1700.
            sectionActive[s] = currentTimeMs >= section.DisplayStartMs && (section.HideTimeMs >= double.MaxValue || currentTimeMs < section.HideTimeMs);
            
            if (!sectionActive[s])
            {
                allActive = false;
            }
        }

        // 全文字が有効ならそのまま返す
        if (allActive)
            return (fullText, fullDecorations, fullTiming, rubyInfos);

        // フィルタリングして新しいテキストを再構築する
        var newCleanTextChars = new List<char>(fullText.Length);
        var newCleanToOriginal = new List<int>(fullText.Length);

        // Set after skipping a hidden section, so the next visible section drops one leading
        // "\r\n" or "\n", and a line break that separated it from hidden text does not open the
        // result.
        bool afterEmptySection = false;
        for (int s = 0; s < currentSections.Count; s++)
        {
            var section = currentSections[s];
            if (!sectionActive[s])
            {
                afterEmptySection = true;
                continue;
            }

            // 非表示セクションの直後にある先頭の改行は除去する
            int runStart = section.Start;
            int runEnd = section.Start + section.Length;

            // runStart < runEnd guards the index; the "\r\n" check also requires two characters.
            if (afterEmptySection && runStart < runEnd)
            {
                if (runStart + 1 < runEnd && fullText[runStart] == '\r' && fullText[runStart + 1] == '\n')
                {
                    runStart += 2;
                }
                else if (fullText[runStart] == '\n')
                {
                    runStart++;
                }
            }

            for (int i = runStart; i < runEnd; i++)
            {
                newCleanToOriginal.Add(i);
                newCleanTextChars.Add(fullText[i]);
            }
            afterEmptySection = false;
        }

        var filteredText = new string(newCleanTextChars.ToArray());

        // 元のテキスト位置→フィルタ済みテキスト位置のマッピング（テキストに含まれない文字は -1）
        var origToNew = new int[fullText.Length];
        // Maps each original clean index to its index in the filtered text, or -1 for dropped
        // characters, including a dropped leading newline.
        Array.Fill(origToNew, -1);
        for (int j = 0; j < newCleanToOriginal.Count; j++)
        {
            origToNew[newCleanToOriginal[j]] = j;
        }

        // 装飾タグ情報をフィルタされたテキストに沿って正しく変換する
        var newDecorations = new List<TextDecoration>();
        // Each decoration is split into the maximal stretches of kept characters it covers, so one
        // that spans a hidden section becomes two pieces, and one lying wholly in hidden text
        // disappears.
        foreach (var d in fullDecorations)
        {
            if (d is null) continue;

            int dEnd = d.Start + d.Length;
            int currentStart = -1;

            // The loop runs one step past the end (pos == dEnd), where isKept is false, so the
            // last stretch is always flushed.
            for (int pos = d.Start; pos <= dEnd; pos++)
            {
                bool isKept = pos < dEnd && pos < fullText.Length && origToNew[pos] >= 0;

                if (isKept && currentStart < 0)
                {
                    currentStart = pos;
                }
                else if (!isKept && currentStart >= 0)
                {
                    // Consecutive kept characters stay consecutive in the filtered text, so the
                    // new length is last index minus first index plus one.
                    int segmentStartInFiltered = origToNew[currentStart];
                    int segmentEndInFiltered = origToNew[pos - 1] + 1;
                    newDecorations.Add(d with
                    {
                        Start = segmentStartInFiltered,
                        Length = segmentEndInFiltered - segmentStartInFiltered
                    });
                    currentStart = -1;
                }
            }
        }

        // タイミング情報をフィルタされたテキストに沿って正しく変換する
        var refP = new double[newCleanToOriginal.Count];
        var refH = new double[newCleanToOriginal.Count];
        // Times are copied from the original index; positions outside the original arrays default
        // to shown at 0 and never hidden.
        for (int j = 0; j < newCleanToOriginal.Count; j++)
        {
            int orig = newCleanToOriginal[j];
            refP[j] = orig < fullTiming.DisplayTimesMs.Length ? fullTiming.DisplayTimesMs[orig] : 0;
            refH[j] = orig < fullTiming.HideTimesMs.Length ? fullTiming.HideTimesMs[orig] : double.MaxValue;
        }

        // 新しいセクション情報の計算
        var newSections = new List<CharacterTimingSection>();
        // Visible sections keep their times while Start and Length are recounted in the filtered
        // text; a section left with no characters, such as one that held only a dropped newline,
        // is omitted.
        for (int s = 0; s < currentSections.Count; s++)
        {
            if (!sectionActive[s]) continue;

            var sec = currentSections[s];

            // 新しいテキストの開始位置（startIndex）
            int startIndex = -1;
            int activeLength = 0;
            for (int pos = sec.Start; pos < sec.Start + sec.Length; pos++)
            {
                if (origToNew[pos] >= 0)
                {
                    if (startIndex < 0) startIndex = origToNew[pos];
                    activeLength++;
                }
            }

            if (activeLength > 0)
            {
                newSections.Add(new CharacterTimingSection(startIndex, activeLength, sec.DisplayStartMs, sec.HideTimeMs));
            }
        }

        // フィルタ済みルビ情報（親文字の先頭と末尾が残っているルビのみ採用する）
        var newRubyInfos = new List<RubyInfo>();
        // A ruby is kept only when both its first and last base characters survive, and its range
        // is remapped; its reading and local decorations are unchanged.
        foreach (var r in rubyInfos)
        {
            int rubyEnd = r.Start + r.Length;

            if (r.Start < origToNew.Length && origToNew[r.Start] >= 0
                && rubyEnd - 1 < origToNew.Length && origToNew[rubyEnd - 1] >= 0)
            {
                newRubyInfos.Add(r with
                {
                    Start = origToNew[r.Start],
                    Length = (origToNew[rubyEnd - 1] + 1) - origToNew[r.Start]
                });
            }
        }

        var resultTiming = new CharacterTimingInfo(refP, refH, newSections);

        return (filteredText, newDecorations.ToImmutableList(), resultTiming, newRubyInfos.ToImmutableList());
    }

    /// <summary>
    /// ルビタグをパースする。
    /// エスケープされたコンマ（\,）は区切りとして扱わない。
    /// </summary>
    private static bool TryParseRubyTag(string tag, out (string RawBaseText, int RawBaseTextLength, string RubyText, int Part2Length, double OffsetY, double FontSizeMultiplier, double Step, (string? Font, bool? Bold, bool? Italic, Color? Color, Color? DecorationColor) Emph) pendingRuby)
    {
        // Form: "<rb base,reading,offsetY,sizeMultiplier,step,font,style,color,decorationColor>",
        // with everything after the reading optional. Any present numeric or colour part that
        // fails to parse rejects the tag, as does an empty base or reading.
        pendingRuby = default;

        // Anything shorter than six characters is rejected before splitting.
        if (tag.Length < 6) return false;
        var sub = tag[3..^1];

        // Splits on commas not preceded by a backslash; the "\," pairs stay in the tokens until
        // base and reading are unescaped below.
        var parts = SplitByUnescapedComma(sub);
        if (parts.Count < 2) return false;

        // 分割した各トークンのトリム前の長さを記憶しておく
        int rawBaseTextLength = parts[0].Length;
        // These untrimmed, still-escaped lengths measure base and reading as written inside the
        // tag, which Parse needs to locate them in the original text.
        int rubyTextLength = parts[1].Length;

        // 親文字と読み文字のエスケープされたコンマを戻す
        var baseText = parts[0].Trim().Replace("\\,", ",");
        var rubyText = parts[1].Trim().Replace("\\,", ",");

        // offsetY defaults to 50, and the third part is applied to that default: "30" gives 30,
        // "+=10" gives 60, "*=2" gives 100.
        double offsetY = 50.0;
        double fontSizeMult = 0;
        double step = 0;
        string? emphFont = null;
        bool? emphBold = null;
        bool? emphItalic = null;
        Color? emphColor = null;
        Color? emphDecorationColor = null;

        if (parts.Count >= 3 && !string.IsNullOrEmpty(parts[2].Trim()))
        {
            if (TryParseArithmeticValue(parts[2].Trim(), out var op, out var val))
            {
                offsetY = ApplyArithmetic(op, 50.0, val);
            }
            else
            {
                // パースに失敗した場合は、ルビタグではないと判定し false を返す
                return false;
            }
        }
        if (parts.Count >= 4 && !string.IsNullOrEmpty(parts[3].Trim()))
        {
            if (!double.TryParse(parts[3].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out fontSizeMult))
            {
                return false;
            }
        }
        if (parts.Count >= 5 && !string.IsNullOrEmpty(parts[4].Trim()))
        {
            if (!double.TryParse(parts[4].Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out step))
            {
                return false;
            }
        }
        if (parts.Count >= 6 && !string.IsNullOrWhiteSpace(parts[5]))
        {
            // エスケープされたコンマを戻してフォント名を格納
            emphFont = parts[5].Trim().Replace("\\,", ",");
        }
        if (parts.Count >= 7 && !string.IsNullOrWhiteSpace(parts[6]))
        {
            var style = parts[6].Trim();
            emphBold = style.Contains('B', StringComparison.OrdinalIgnoreCase);
            emphItalic = style.Contains('I', StringComparison.OrdinalIgnoreCase);
        }
        // Colours go through TryParseColor, so hex and WPF names both work.
        if (parts.Count >= 8 && !string.IsNullOrWhiteSpace(parts[7]))
        {
            if (!TryParseColor(parts[7], out var color))
            {
                return false;
            }
            emphColor = color;
        }
        if (parts.Count >= 9 && !string.IsNullOrWhiteSpace(parts[8]))
        {
            if (!TryParseColor(parts[8], out var dColor))
            {
                return false;
            }
            emphDecorationColor = dColor;
        }

        // 親文字やルビが空の場合はルビタグとして無効
        if (string.IsNullOrEmpty(baseText) || string.IsNullOrEmpty(rubyText))
        {
            return false;
        }

        pendingRuby = (baseText, rawBaseTextLength, rubyText, rubyTextLength, offsetY, fontSizeMult, step, (emphFont, emphBold, emphItalic, emphColor, emphDecorationColor));
        return true;
    }

    /// <summary>
    /// Splits on ',' unless it follows a backslash: "a\,b,c" gives "a\,b" and "c". A trailing comma
    /// yields a final empty token, and empty input yields one empty token.
    /// </summary>
    private static List<string> SplitByUnescapedComma(string input)
    {
        var tokens = new List<string>();
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] == '\\' && i + 1 < input.Length && input[i + 1] == ',')
            {
                sb.Append('\\');
                sb.Append(',');
                i++;
            }
            else if (input[i] == ',')
            {
                tokens.Add(sb.ToString());
                sb.Clear();
            }
            else
            {
                sb.Append(input[i]);
            }
        }
        tokens.Add(sb.ToString());
        return tokens;
    }

    /// <summary>
    /// 有効なタグ状態があるかどうかを判定する
    /// </summary>
    private static bool HasActiveState(Color? color, Color? decorationColor, double? fontSize, string? font, bool? bold, bool? italic, bool? strikethrough, bool? underline, double offsetX, double offsetY, bool isAbsolutePosition = false, double rotationZ = 0, double? characterSpacing = null, int? styleType = null) =>
        color != null || decorationColor != null || fontSize != null || font != null || (bold ?? false) || (italic ?? false) || (strikethrough ?? false) || (underline ?? false) || offsetX != 0 || offsetY != 0 || isAbsolutePosition || rotationZ != 0 || characterSpacing != null || styleType != null;

    /// <summary>
    /// 制御タグやエスケープ記号を除去した際、既存の装飾をシフトまたは縮める
    /// </summary>
    private static void AdjustExistingDecorations(ImmutableList<TextDecoration>.Builder decorations, int removedAt, int removedLength)
    {
        // 前から順に処理し、削除した場合はインデックスを戻す
        for (int i = 0; i < decorations.Count; i++)
        {
            // Decorations wholly before the removed range stay, later ones shift left, and
            // overlapping ones lose only the overlap. Removing 3 characters at 8: (12,4) → (9,4);
            // (5,10) → (5,7); (9,5) → (8,3); (8,3) is deleted.
            var d = decorations[i];

            if (d.Start >= removedAt + removedLength)
            {
                // 削除領域より右にある装飾はシフト
                decorations[i] = d with { Start = d.Start - removedLength };
            }
            else if (d.Start + d.Length > removedAt && d.Start < removedAt + removedLength)
            {
                // 削除範囲に被っている装飾
                int overlapStart = Math.Max(d.Start, removedAt);
                int overlapEnd = Math.Min(d.Start + d.Length, removedAt + removedLength);
                int overlapCount = overlapEnd - overlapStart;

                int newStart = d.Start < removedAt ? d.Start : removedAt;
                int newLength = d.Length - overlapCount;

                if (newLength > 0)
                {
                    decorations[i] = d with { Start = newStart, Length = newLength };
                }
                else
                {
                    // Deleting shifts later items down, so i steps back to visit the item now at
                    // i.
                    decorations.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// ルビ読み領域と重なる既存装飾から、ルビ読み部分に対応するローカル装飾を抽出する
    /// </summary>
    private static ImmutableList<TextDecoration> ExtractRubyTextDecorations(
        ImmutableList<TextDecoration>.Builder decorations,
        int rubyRawStartInAdjusted,
        int rubyRawLength,
        int rubyCleanLength)
    {
        // An empty reading gives no decorations. Otherwise each non-line-break decoration
        // overlapping the raw reading span is cut to that span, re-based so 0 is the first reading
        // character, and clipped to the clean reading length: reading at 16, raw length 3,
        // decoration (17,10) → local (1,2).
        if (rubyCleanLength <= 0) return ImmutableList<TextDecoration>.Empty;
        var rubyRawEnd = rubyRawStartInAdjusted + rubyRawLength;
        var result = ImmutableList.CreateBuilder<TextDecoration>();
        foreach (var d in decorations)
        {
            if (d.IsLineBreak) continue;
            var overlapStart = Math.Max(d.Start, rubyRawStartInAdjusted);
            var overlapEnd = Math.Min(d.Start + d.Length, rubyRawEnd);
            if (overlapStart >= overlapEnd) continue;

            var localStart = (overlapStart - rubyRawStartInAdjusted);
            var localLength = (overlapEnd - overlapStart);

            // clean text上の範囲にクランプ
            var cleanStart = localStart;
            var cleanLength = localLength;
            if (cleanStart < 0)
            {
                cleanLength += cleanStart;
                cleanStart = 0;
            }
            if (cleanStart + cleanLength > rubyCleanLength)
                cleanLength = rubyCleanLength - cleanStart;
            if (cleanLength <= 0) continue;

            result.Add(d with { Start = cleanStart, Length = cleanLength });
        }
        return result.ToImmutable();
    }

    /// <summary>
    /// Replaces the ruby tag in the decoration list by its clean base text. Iterates in reverse so
    /// RemoveAt skips nothing; split pieces are collected in toAdd and appended afterwards, so the
    /// list is no longer ordered by Start.
    /// </summary>
    private static void AdjustExistingDecorationsForRuby(ImmutableList<TextDecoration>.Builder decorations, int tagStartInAdjusted, int tagLength, int baseTextOffsetInTag, int rawBaseTextLength, int baseTextCleanStart, int baseTextCleanLength)
    {
        var baseTextAdjStart = tagStartInAdjusted + baseTextOffsetInTag;
        var baseTextAdjEnd = baseTextAdjStart + rawBaseTextLength;
        var tagEnd = tagStartInAdjusted + tagLength;
        // Example: "<rbAB,xyz>" at 10 (length 10, raw base at 13–14, clean base length 2) removes
        // 8 characters; a decoration (0,30) becomes (0,10), (10,2) over the base and (12,10) after
        // the tag, while its parts over "<rb", ",xyz" and ">" are dropped.
        var lengthDelta = tagLength - baseTextCleanLength;
        var baseTextCleanEnd = baseTextCleanStart + baseTextCleanLength;

        var toAdd = new List<TextDecoration>();

        // 逆順に処理：タグより右→左シフト、タグと重複→分割（親文字領域に収まるようクランプする）
        for (int i = decorations.Count - 1; i >= 0; i--)
        {
            var d = decorations[i];
            var dEnd = d.Start + d.Length;

            // Ends at or before the tag start: untouched.
            if (dEnd <= tagStartInAdjusted)
                continue;
            // Starts at or after the tag end: shifted left by the removed count.
            if (d.Start >= tagEnd)
            {
                // タグが詰まる分だけシフトする
                decorations[i] = d with { Start = d.Start - lengthDelta };
                continue;
            }

            // タグに重複：分割する
            decorations.RemoveAt(i);

            if (d.Start < tagStartInAdjusted)
            {
                toAdd.Add(d with { Start = d.Start, Length = tagStartInAdjusted - d.Start });
            }

            var overlapStart = Math.Max(d.Start, baseTextAdjStart);
            var overlapEnd = Math.Min(dEnd, baseTextAdjEnd);
            if (overlapStart < overlapEnd)
            {
                var localStart = overlapStart - baseTextAdjStart;
                var localLen = overlapEnd - overlapStart;
                // The raw base position maps onto the clean base start; clipping keeps the piece
                // inside the clean base range, since the raw base can be longer than the trimmed,
                // unescaped base.
                var cleanStart = baseTextCleanStart + localStart;
                var cleanLen = localLen;
                if (cleanStart < baseTextCleanStart)
                {
                    cleanLen -= baseTextCleanStart - cleanStart;
                    cleanStart = baseTextCleanStart;
                }
                if (cleanStart + cleanLen > baseTextCleanEnd)
                    cleanLen = baseTextCleanEnd - cleanStart;
                if (cleanLen > 0)
                    toAdd.Add(d with { Start = cleanStart, Length = cleanLen });
            }

            // The tail after the tag starts right after the base text in clean positions.
            if (dEnd > tagEnd)
            {
                toAdd.Add(d with { Start = tagEnd - lengthDelta, Length = dEnd - tagEnd });
            }
        }

        foreach (var d in toAdd)
        {
            decorations.Add(d);
        }
    }

    /// <summary>
    /// タグ情報を TextDecoration に変換する
    /// </summary>
    private static TextDecoration TagInfoToDecoration(TagDecorationInfo tag, int start, int length, double baseFontSize) => new(
        Start: start,
        Length: length,
        IsBold: tag.Bold ?? false,
        IsItalic: tag.Italic ?? false,
        Scale: tag.FontSize is not null ? tag.FontSize.Value / baseFontSize : 1.0,
        Font: tag.Font,
        Foreground: tag.Color,
        IsLineBreak: false,
        OffsetX: tag.OffsetX,
        OffsetY: tag.OffsetY,
        IsAbsoluteX: tag.IsAbsoluteX,
        IsAbsoluteY: tag.IsAbsoluteY,
        DecorationColor: tag.DecorationColor,
        RotationZ: tag.RotationZ,
        IsStrikethrough: tag.Strikethrough ?? false,
        IsUnderline: tag.Underline ?? false,
        RotationGroupId: tag.RotationGroupId,
        PositionGroupId: tag.PositionGroupId,
        CharacterSpacing: tag.CharacterSpacing,
        StyleType: tag.StyleType);

    /// <summary>
    /// タグ情報を既存の装飾にマージする
    /// 指定されたプロパティのみ上書き、nullは既存値を維持
    /// </summary>
    private static TextDecoration MergeProperties(TagDecorationInfo tag, TextDecoration existing, int start, int length, double baseFontSize) => new(
        Start: start,
        Length: length,
        IsBold: tag.Bold ?? existing.IsBold,
        IsItalic: tag.Italic ?? existing.IsItalic,
        Scale: tag.FontSize is not null ? tag.FontSize.Value / baseFontSize : existing.Scale,
        Font: tag.Font ?? existing.Font,
        Foreground: tag.Color ?? existing.Foreground,
        IsLineBreak: false,
        OffsetX: tag.IsAbsoluteX ? tag.OffsetX : tag.OffsetX != 0 ? tag.OffsetX : existing.OffsetX,
        OffsetY: tag.IsAbsoluteY ? tag.OffsetY : tag.OffsetY != 0 ? tag.OffsetY : existing.OffsetY,
        IsAbsoluteX: tag.IsAbsoluteX || existing.IsAbsoluteX,
        IsAbsoluteY: tag.IsAbsoluteY || existing.IsAbsoluteY,
        DecorationColor: tag.DecorationColor ?? existing.DecorationColor,
        RotationZ: tag.RotationZ != 0 ? tag.RotationZ : existing.RotationZ,
        IsStrikethrough: tag.Strikethrough ?? existing.IsStrikethrough,
        IsUnderline: tag.Underline ?? existing.IsUnderline,
        RotationGroupId: tag.RotationZ != 0 ? tag.RotationGroupId : existing.RotationGroupId,
        PositionGroupId: (tag.OffsetX != 0 || tag.OffsetY != 0 || tag.IsAbsoluteX || tag.IsAbsoluteY) ? tag.PositionGroupId : existing.PositionGroupId,
        CharacterSpacing: tag.CharacterSpacing ?? existing.CharacterSpacing,
        StyleType: tag.StyleType ?? existing.StyleType);

    /// <summary>
    /// 既存の装飾にタグ情報をマージする
    /// 装飾の境界が重なるたびに正しく分割し、新規装飾も同様に分割する
    /// </summary>
    private static ImmutableList<TextDecoration> MergeDecorations(
        ImmutableList<TextDecoration> existingDecorations,
        List<TagDecorationInfo> tagInfos,
        double baseFontSize)
    {
        // With no tag runs, the existing decorations are returned unchanged.
        if (tagInfos.Count == 0) return existingDecorations;

        // With no existing decorations each run is converted alone: Scale is the tag size over
        // baseFontSize (30 over 20 gives 1.5) and unset flags become false. Pieces whose
        // HasDecoration is false are dropped.
        if (existingDecorations.IsEmpty)
        {
            var result = new List<TextDecoration>();
            foreach (var tag in tagInfos)
            {
                var d = TagInfoToDecoration(tag, tag.Start, tag.Length, baseFontSize);
                if (d.HasDecoration) result.Add(d);
            }
            return ImmutableList.Create(result.ToArray());
        }

        // With both present, each position under an existing decoration gets that decoration
        // merged with the run over it, and positions under a run only get the run alone.
        var newDecorations = new List<TextDecoration>();

        // 1. 既存装飾を処理
        foreach (var existing in existingDecorations)
        {
            // 改行は状態管理不要（そのまま保持）
            if (existing.IsLineBreak) { newDecorations.Add(existing); continue; }

            // segments holds the parts of this existing decoration that no run has covered yet;
            // line-break entries, skipped above, pass through whole.
            var segments = new List<(int start, int length)> { (existing.Start, existing.Length) };

            // 全タグと照合して分割
            foreach (var tag in tagInfos)
            {
                var newSegments = new List<(int start, int length)>();

                foreach (var (segStart, segLen) in segments)
                {
                    int segEnd = segStart + segLen;
                    int tagStart = tag.Start;
                    int tagEnd = tag.Start + tag.Length;

                    // 重複なし
                    if (segEnd <= tagStart || segStart >= tagEnd)
                    {
                        newSegments.Add((segStart, segLen));
                        continue;
                    }

                    // 重複部分: プロパティをマージ
                    int overlapStart = Math.Max(segStart, tagStart);
                    int overlapEnd = Math.Min(segEnd, tagEnd);
                    // MergeProperties: a tag value that is set wins, and an unset one keeps the
                    // existing value. Offsets win when absolute or non-zero, rotation when
                    // non-zero, each group id follows its value, and the absolute flags are
                    // combined with OR.
                    var merged = MergeProperties(tag, existing, overlapStart, overlapEnd - overlapStart, baseFontSize);
                    if (merged.HasDecoration) newDecorations.Add(merged);

                    // 非重複部分は次のタグとの照合対象として残す
                    if (segStart < tagStart) newSegments.Add((segStart, tagStart - segStart));
                    // Runs never overlap one another, so each position of an existing decoration
                    // is merged at most once.
                    if (segEnd > tagEnd) newSegments.Add((tagEnd, segEnd - tagEnd));
                }

                segments = newSegments;
            }

            // 残ったセグメントはそのまま出力（タグと一切重なっていない所は原状維持）
            foreach (var (segStart, segLen) in segments)
            {
                // Pieces no run touched are copied from the existing decoration with their new
                // range.
                if (segLen > 0)
                    newDecorations.Add(existing with { Start = segStart, Length = segLen });
            }
        }

        // 2. 既存装飾と重ならない部分のタグを新規装飾として追加
        foreach (var tag in tagInfos)
        {
            // タグの範囲から既存装飾と重なる部分を差し引く
            var segments = new List<(int start, int length)> { (tag.Start, tag.Length) };

            foreach (var existing in existingDecorations)
            {
                // Line-break decorations do not block runs, so a run over a line break is still
                // emitted there.
                if (existing.IsLineBreak) continue;
                var newSegments = new List<(int start, int length)>();

                foreach (var (segStart, segLen) in segments)
                {
                    int segEnd = segStart + segLen;
                    int existStart = existing.Start;
                    int existEnd = existing.Start + existing.Length;

                    // 重複なし
                    if (segEnd <= existStart || segStart >= existEnd)
                    {
                        newSegments.Add((segStart, segLen));
                        continue;
                    }

                    // 重複部分はスキップ（既存装飾側でマージ済み）
                    // 非重複部分を残したセグメントとして構築
                    if (segStart < existStart) newSegments.Add((segStart, existStart - segStart));
                    // Only parts outside every existing decoration survive; the overlaps were
                    // already emitted in step 1.
                    if (segEnd > existEnd) newSegments.Add((existEnd, segEnd - existEnd));
                }

                segments = newSegments;
            }

            // 残ったセグメントを出力
            foreach (var (segStart, segLen) in segments)
            {
                if (segLen > 0)
                {
                    var d = TagInfoToDecoration(tag, segStart, segLen, baseFontSize);
                    if (d.HasDecoration) newDecorations.Add(d);
                }
            }
        }

        // Step 1 and step 2 output interleave by position, so the combined list is sorted by
        // Start.
        return newDecorations.ToImmutableList().Sort((a, b) => a.Start.CompareTo(b.Start));
    }
}

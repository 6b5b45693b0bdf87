/*
 * Find-and-replace over timeline items: SearchContext holds the search pattern and its mode, and
 * each result class ties one text field of one item to that context. A caller runs a class's
 * static TryMatch, which asks the context whether the field matches and, if so, builds a result
 * holding the item and the same context. A later Replace call runs that context's replacement on
 * the field's current value and writes the outcome back. Character-name results never store the
 * new string: they look the new name up in the character settings and swap the character only when
 * one is found. SearchResultViewModel separately records a hit's text, item, frame and layer.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    internal class SearchResultViewModel : Bindable
    {
        public SearchResultViewModel(string text, IItem item, int frame, int layer)
        {
            Text = text;
            Item = item;
            Frame = frame;
            Layer = layer;
        }
        public string Text { get; }
        public IItem Item { get; }
        public int Frame { get; }
        public int Layer { get; }
    }

    /// <summary>
    /// Pattern, regex flag and case flag are fixed at construction, so a result's Replace uses the
    /// same rules that found the hit.
    /// </summary>
    internal class SearchContext
    {
        private string _from;
        private bool _isRegex;
        private bool _ignoreCase;
        public SearchContext(string from, bool isRegex, bool ignoreCase)
        {
            _from = from;
            _isRegex = isRegex;
            _ignoreCase = ignoreCase;
        }

        public bool Match(string? value)
        {
            // A null or empty pattern matches every value, even a null one.
            if (string.IsNullOrEmpty(_from))
                return true;
            // With a non-empty pattern, a null or empty value never matches.
            if (string.IsNullOrEmpty(value))
                return false;
            if (_isRegex)
            {
                // The pattern is parsed on every call; if it is not valid regex syntax, the
                // exception is caught and the value counts as no match.
                try
                {
                    return Regex.IsMatch(value, _from, _ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.CultureInvariant);
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                // Plain mode is an ordinal substring test; with ignoreCase, "abc" matches "xABCy".
                return value.Contains(_from, _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            }
        }

        public string? Replace(string? target, string? to)
        {
            // A null replacement becomes empty, so the matched text is deleted.
            if (to == null)
                to = string.Empty;
            if (_isRegex)
            {
                // A null target or an invalid pattern throws inside the try, and the catch returns
                // target unchanged.
                try
                {
                    return Regex.Replace(target!, _from, to, _ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.CultureInvariant);
                }
                catch
                {
                    return target;
                }
            }
            else
            {
                // String.Replace throws on an empty oldValue, so an empty pattern returns target
                // as it is.
                if (string.IsNullOrEmpty(_from))
                    return target;
                // A null target gives null through the null-conditional call.
                return target?.Replace(_from, to, _ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
            }
        }
    }

    /// <summary>
    /// Hit on the name of a voice item's character.
    /// </summary>
    internal class VoiceItemCharacterNameSearchResult : ISearchResult
    {
        private readonly SearchContext context;
        private readonly VoiceItem item;
        public IItem Item => item;

        /// <summary>
        /// Read live, so it shows the name as it is now, not as it was when matched.
        /// </summary>
        public string? HitText => item?.Character?.Name;

        private VoiceItemCharacterNameSearchResult(VoiceItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        /// <summary>
        /// On success, the result keeps this item and this context for a later Replace.
        /// </summary>
        public static bool TryMatch(VoiceItem item, SearchContext context, out VoiceItemCharacterNameSearchResult? result)
        {
            if (context.Match(item?.Character?.Name))
            {
                result = new VoiceItemCharacterNameSearchResult(item!, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Replace edits the current name, then searches the configured characters for an exact,
        /// case-sensitive Name equal to the result and takes the first one found. Example: pattern
        /// "A" with "B" turns "Alice" into "Blice", which is applied only if a character named
        /// "Blice" exists. Otherwise the item keeps its character.
        /// </summary>
        public void Replace(string? to)
        {
            var newName = context.Replace(HitText, to);
            var character = SettingsBase<Settings.CharacterSettings>.Default.Characters.FirstOrDefault(x => x.Name == newName);
            if (character is null)
                return;
            item.Character = character;
        }
    }

    /// <summary>
    /// Same character-name matching and lookup as the voice-item version, applied to a TachieItem.
    /// </summary>
    internal class TachieItemCharacterNameSearchResult : ISearchResult
    {
        private readonly TachieItem item;
        private readonly SearchContext context;
        public IItem Item => item;

        public string? HitText => item?.Character?.Name;

        private TachieItemCharacterNameSearchResult(TachieItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        public static bool TryMatch(TachieItem item, SearchContext context, out TachieItemCharacterNameSearchResult? result)
        {
            if (context.Match(item?.Character?.Name))
            {
                result = new TachieItemCharacterNameSearchResult(item!, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
        public void Replace(string? to)
        {
            var newName = context.Replace(HitText, to);
            var character = SettingsBase<Settings.CharacterSettings>.Default.Characters.FirstOrDefault(x => x.Name == newName);
            if (character is null)
                return;
            item.Character = character;
        }
    }

    /// <summary>
    /// Same character-name matching and lookup, applied to a TachieFaceItem.
    /// </summary>
    internal class TachieFaceItemItemCharacterNameSearchResult : ISearchResult
    {
        private readonly TachieFaceItem item;
        private readonly SearchContext context;
        public IItem Item => item;

        public string? HitText => item?.Character?.Name;

        private TachieFaceItemItemCharacterNameSearchResult(TachieFaceItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        public static bool TryMatch(TachieFaceItem item, SearchContext context, out TachieFaceItemItemCharacterNameSearchResult? result)
        {
            if (context.Match(item?.Character?.Name))
            {
                result = new TachieFaceItemItemCharacterNameSearchResult(item!, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
        public void Replace(string? to)
        {
            var newName = context.Replace(HitText, to);
            var character = SettingsBase<Settings.CharacterSettings>.Default.Characters.FirstOrDefault(x => x.Name == newName);
            if (character is null)
                return;
            item.Character = character;
        }
    }

    /// <summary>
    /// Hit on a voice item's Serif; Replace writes the edited string straight back.
    /// </summary>
    internal class VoiceItemSerifSearchResult : ISearchResult
    {
        private readonly VoiceItem item;
        private readonly SearchContext context;
        public IItem Item => item;

        public string? HitText => item.Serif;

        private VoiceItemSerifSearchResult(VoiceItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        public static bool TryMatch(VoiceItem item, SearchContext context, out VoiceItemSerifSearchResult? result)
        {
            if (context.Match(item.Serif))
            {
                result = new VoiceItemSerifSearchResult(item, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        public void Replace(string? to)
        {
            // Reads Serif again at replace time, so edits made after the match are also edited.
            item.Serif = context.Replace(item.Serif, to)!;
        }
    }

    /// <summary>
    /// Hit on a voice item's Hatsuon, edited in place the same way as Serif.
    /// </summary>
    internal class VoiceItemHatsuonSearchResult : ISearchResult
    {
        private readonly VoiceItem item;
        private readonly SearchContext context;
        public IItem Item => item;

        public string? HitText => item.Hatsuon;

        private VoiceItemHatsuonSearchResult(VoiceItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        public static bool TryMatch(VoiceItem item, SearchContext context, out VoiceItemHatsuonSearchResult? result)
        {
            if (context.Match(item.Hatsuon))
            {
                result = new VoiceItemHatsuonSearchResult(item, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
        public void Replace(string? to)
        {
            item.Hatsuon = context.Replace(item.Hatsuon, to)!;
        }
    }

    /// <summary>
    /// Hit on a text item's Text, written back through HitText.
    /// </summary>
    internal class TextItemTextSearchResult : ISearchResult
    {
        private readonly TextItem item;
        private readonly SearchContext context;
        public IItem Item => item;

        public string? HitText => item?.Text;

        private TextItemTextSearchResult(TextItem item, SearchContext context)
        {
            this.item = item;
            this.context = context;
        }

        public static bool TryMatch(TextItem item, SearchContext context, out TextItemTextSearchResult? result)
        {
            if (context.Match(item.Text))
            {
                result = new TextItemTextSearchResult(item, context);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }
        public void Replace(string? to)
        {
            // The null-forgiving operator only silences the compiler; a null result from Replace
            // is still assigned.
            item.Text = context.Replace(HitText, to)!;
        }
    }
}

/*
 * Search sorts the shown timeline's items by frame, then layer, and runs each item through Find,
 * which asks one matcher per switched-on field and may give several hits per item. It keeps two
 * lists of the same length and order: the raw hits, which ReplaceAll replaces through, and the row
 * view models the pane shows. ReplaceAll searches again first, replaces every hit, records one
 * undo step and searches once more so the rows show the new text. Until SetTimelineToolInfo
 * supplies a timeline, both lists stay empty.
 */
using System.Collections.Immutable;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The search tool: finds text in the items of the shown timeline, in the fields that are
    /// switched on, and replaces every hit at once as one undo step.
    /// </summary>
    internal class SearchViewModel : Bindable, ITimelineToolViewModel
    {
        /// <summary>
        /// Both come from SetTimelineToolInfo and are null before it, so a search finds nothing and
        /// a replace records nothing.
        /// </summary>
        Timeline? timeline;
        UndoRedoManager? undoRedoManager;

        string text = string.Empty;
        public string Text { get => text; set => Set(ref text, value); }

        string replaceText = string.Empty;
        public string ReplaceText { get => replaceText; set => Set(ref replaceText, value); }

        bool isRegularExpression;
        public bool IsRegularExpression { get => isRegularExpression; set => Set(ref isRegularExpression, value); }

        /// <summary>
        /// True tells upper and lower case apart.
        /// </summary>
        bool isLetterCase;
        public bool IsLetterCase { get => isLetterCase; set => Set(ref isLetterCase, value); }

        bool isCharacterNameSearched = true;
        public bool IsCharacterNameSearched { get => isCharacterNameSearched; set => Set(ref isCharacterNameSearched, value); }
        bool isLineSearched = true;
        public bool IsLineSearched { get => isLineSearched; set => Set(ref isLineSearched, value); }
        bool isPronounceSearched;
        public bool IsPronounceSearched { get => isPronounceSearched; set => Set(ref isPronounceSearched, value); }
        bool isTextSearched = true;
        public bool IsTextSearched { get => isTextSearched; set => Set(ref isTextSearched, value); }
        bool isRemarkSearched = true;
        public bool IsRemarkSearched { get => isRemarkSearched; set => Set(ref isRemarkSearched, value); }
        bool isFilePathSearched;
        public bool IsFilePathSearched { get => isFilePathSearched; set => Set(ref isFilePathSearched, value); }
        bool isShapeNameSearched;
        public bool IsShapeNameSearched { get => isShapeNameSearched; set => Set(ref isShapeNameSearched, value); }
        bool isEffectNameSearched;
        public bool IsEffectNameSearched { get => isEffectNameSearched; set => Set(ref isEffectNameSearched, value); }

        /// <summary>
        /// The hits themselves, kept beside the rows so ReplaceAll can call Replace on each; they
        /// are rebuilt together with the rows, so index i of both is the same hit.
        /// </summary>
        ImmutableList<ISearchResult> results = [];
        ImmutableList<SearchResultViewModel> rows = [];
        /// <summary>
        /// One row per hit, in timeline order (frame, then layer).
        /// </summary>
        public ImmutableList<SearchResultViewModel> Results { get => rows; private set => Set(ref rows, value); }

        public ICommand SearchCommand { get; }
        public ICommand ReplaceAllCommand { get; }

        public SearchViewModel()
        {
            // Both commands are always enabled, so an empty Text still runs a search.
            SearchCommand = new ActionCommand(_ => true, _ => Search());
            ReplaceAllCommand = new ActionCommand(_ => true, _ =>
            {
                // Searching first makes the replace act on the items' current text and the current
                // field switches, not on hits left from an earlier search.
                Search();
                if (results.IsEmpty)
                    return;
                foreach (var result in results)
                    result.Replace(ReplaceText);
                // Recorded once after the loop, so every replacement undoes as one step; the early
                // return above records nothing when there were no hits.
                undoRedoManager?.Record();
                // Refreshes the rows; hits stay listed wherever the new text still matches, e.g. a
                // ReplaceText that contains Text.
                Search();
            });
        }

        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            timeline = info.Timeline;
            undoRedoManager = info.UndoRedoManager;
            // A new timeline drops the old hits, which point at the previous timeline's items.
            results = [];
            Results = [];
        }

        void Search()
        {
            if (timeline is null)
            {
                results = [];
                Results = [];
                return;
            }
            // The case switch is passed negated: IsLetterCase false, the default, hands true to
            // the context.
            var context = new SearchContext(Text, IsRegularExpression, !IsLetterCase);
            var found = new List<ISearchResult>();
            // This sort gives the row order; OrderBy is stable, so items with the same frame and
            // layer keep their order in Items.
            foreach (var item in timeline.Items.OrderBy(x => x.Frame).ThenBy(x => x.Layer))
                found.AddRange(Find(item, context));
            results = [.. found];
            // A hit with no HitText shows an empty string in its row.
            Results = [.. found.Select(x => new SearchResultViewModel(x.HitText ?? string.Empty, x.Item, x.Item.Frame, x.Item.Layer))];
        }

        /// <summary>
        /// Lazy; one item yields its hits in a fixed field order: character name, line,
        /// pronunciation, text, remark, file path, shape name, effect name. File path and effect
        /// name can each yield several hits.
        /// </summary>
        IEnumerable<ISearchResult> Find(IItem item, SearchContext context)
        {
            if (IsCharacterNameSearched)
            {
                if (item is VoiceItem v && VoiceItemCharacterNameSearchResult.TryMatch(v, context, out var r1) && r1 is not null)
                    yield return r1;
                if (item is TachieItem t && TachieItemCharacterNameSearchResult.TryMatch(t, context, out var r2) && r2 is not null)
                    yield return r2;
                if (item is TachieFaceItem f && TachieFaceItemItemCharacterNameSearchResult.TryMatch(f, context, out var r3) && r3 is not null)
                    yield return r3;
            }
            if (IsLineSearched && item is VoiceItem serifItem && VoiceItemSerifSearchResult.TryMatch(serifItem, context, out var r4) && r4 is not null)
                yield return r4;
            if (IsPronounceSearched && item is VoiceItem hatsuonItem && VoiceItemHatsuonSearchResult.TryMatch(hatsuonItem, context, out var r5) && r5 is not null)
                yield return r5;
            if (IsTextSearched && item is TextItem textItem && TextItemTextSearchResult.TryMatch(textItem, context, out var r6) && r6 is not null)
                yield return r6;
            // The remark is checked on every item, with no type test.
            if (IsRemarkSearched && RemarkSearchResult.TryMatch(item, context, out var r7) && r7 is not null)
                yield return r7;
            if (IsFilePathSearched && item is IFileItem fileItem && FileItemFilePathSearchResult.TryMatches(fileItem, context, out var r8))
                foreach (var r in r8)
                    yield return r;
            if (IsShapeNameSearched && item is ShapeItem shapeItem && ShapeItemShapeNameSearchResult.TryMatch(shapeItem, context, out var r9) && r9 is not null)
                yield return r9;
            if (IsEffectNameSearched && item is IVideoItem videoItem && VideoItemEffectNameSearchResult.TryMatches(videoItem, context, out var r10))
                foreach (var r in r10)
                    yield return r;
        }
    }
}

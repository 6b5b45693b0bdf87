/*
 * Represents a search hit in an item's remark text; TryMatch creates a result only when the
 * context matches the remark, and Replace rewrites the remark in place.
 */
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    class RemarkSearchResult : ISearchResult
    {
        private readonly SearchContext context;

        public IItem Item { get; }

        /// <summary>
        /// Read live from the item, so it shows the current remark rather than the text at match
        /// time.
        /// </summary>
        public string HitText => Item.Remark;


        public RemarkSearchResult(IItem item, SearchContext context)
        {
            Item = item;
            this.context = context;
        }

        public void Replace(string to)
        {
            Item.Remark = context.Replace(Item.Remark, to);
        }

        public static bool TryMatch(IItem item, SearchContext context, out RemarkSearchResult result)
        {
            if (context.Match(item.Remark))
            {
                result = new RemarkSearchResult(item, context);
                return true;
            }
            result = null;
            return false;
        }
    }
}

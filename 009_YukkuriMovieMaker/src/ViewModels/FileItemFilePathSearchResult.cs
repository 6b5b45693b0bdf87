/*
 * Wraps each file path of a file item that the search context matches as one result, so one item
 * can yield several hits; Replace rewrites that path through the context and hands the old and new
 * path to the item.
 */
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    class FileItemFilePathSearchResult : ISearchResult
    {
        private readonly IFileItem item;
        private readonly SearchContext context;

        /// <summary>
        /// Null when the file item does not also implement IItem.
        /// </summary>
        public IItem Item => item as IItem;

        public string HitText { get; }

        private FileItemFilePathSearchResult(IFileItem item, SearchContext context, string filePath)
        {
            this.item = item;
            this.context = context;

            HitText = filePath;
        }

        public static bool TryMatches(IFileItem item, SearchContext context, out FileItemFilePathSearchResult[] results)
        {
            results = item.GetFiles().Where(file => context.Match(file)).Select(file => new FileItemFilePathSearchResult(item, context, file)).ToArray();
            return results.Length > 0;
        }

        public void Replace(string to)
        {
            item.ReplaceFile(HitText, context.Replace(HitText, to));
        }
    }
}

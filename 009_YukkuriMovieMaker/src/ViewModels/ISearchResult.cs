/*
 * One search hit: the matched item, its text, and in-place replacement.
 */
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ViewModels
{
    internal interface ISearchResult
    {
        IItem Item { get; }
        string HitText { get; }
        void Replace(string to);
    }
}

using System.Globalization;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Orders display texts as a user reads them: culture-aware, ignoring case, kana type and
    /// width, with numbers inside the text compared by value.
    /// </summary>
    public class CompareText : IComparer<string>
    {
        public int Compare(string? x, string? y)
        {
            return CultureInfo.CurrentCulture.CompareInfo.Compare(x, y,
                CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth | CompareOptions.NumericOrdering);
        }
    }
}

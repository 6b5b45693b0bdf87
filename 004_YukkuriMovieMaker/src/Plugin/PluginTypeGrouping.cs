using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// Orders and groups plug-in types (shapes, brushes, transitions, tools) for the pickers: groups
    /// come in the order of their lowest sort key, items inside a group by sort key, and favourites
    /// go where the favourite display mode puts them.
    /// </summary>
    public static class PluginTypeGrouping
    {
        /// <summary>
        /// GroupHeader gathers the favourites under one "favourite" group; Separate and Float keep
        /// them in their own group, Separate listing them before all other items and Float at the
        /// top of their group.
        /// </summary>
        public static string GetDisplayGroupName(bool isFavorite, string? groupName, FavoriteDisplayMode mode)
        {
            return isFavorite && mode == FavoriteDisplayMode.GroupHeader ? Texts.Favorite : groupName ?? string.Empty;
        }

        public static IEnumerable<T> Order<T>(IEnumerable<T> items, Func<T, bool> isFavorite, Func<T, string?> getGroupName, Func<T, double>? sortKeyGetter, FavoriteDisplayMode mode)
        {
            var list = items.ToList();
            double SortKey(T x) => sortKeyGetter?.Invoke(x) ?? 0;
            var groupKeys = list
                .GroupBy(x => GetDisplayGroupName(isFavorite(x), getGroupName(x), mode))
                .ToDictionary(g => g.Key, g => g.Min(SortKey));
            return list
                .OrderBy(x => isFavorite(x) && mode != FavoriteDisplayMode.Float ? 0 : 1)
                .ThenBy(x => groupKeys[GetDisplayGroupName(isFavorite(x), getGroupName(x), mode)])
                .ThenBy(x => GetDisplayGroupName(isFavorite(x), getGroupName(x), mode), StringComparer.Ordinal)
                .ThenBy(x => isFavorite(x) && mode == FavoriteDisplayMode.Float ? 0 : 1)
                .ThenBy(SortKey);
        }
    }
}

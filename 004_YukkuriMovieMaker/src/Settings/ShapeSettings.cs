using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// How the shape picker lists the shape plug-ins: favourites, the group and place the user gave
    /// each (keyed by the plug-in type's full name), and which groups are folded.
    /// </summary>
    public class ShapeSettings : SettingsBase<ShapeSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        public override string Name => Texts.ShapeSettingsName;
        public override bool HasSettingView => true;
        public override object SettingView => new PluginTypeGroupSettingView(
            PluginLoader.ShapePlugins
                .OrderBy(x => GetOrderKey(x.GetType().FullName!, x.DefaultOrder))
                .Select(x =>
                {
                    var typeName = x.GetType().FullName!;
                    return new PluginTypeGroupSettingRow(x.Name, typeName,
                        () => Favorites.Contains(typeName),
                        value => Favorites = value ? Favorites.Add(typeName) : Favorites.Remove(typeName),
                        () => GetGroupName(typeName, x.DefaultGroupName),
                        value => GroupNames = GroupNames.SetItem(typeName, value));
                }),
            () => FavoriteDisplayMode,
            value => FavoriteDisplayMode = value,
            ids => Orders = ids.Select((id, i) => (id, i)).ToImmutableDictionary(x => x.id, x => (double)x.i));

        ImmutableHashSet<string> favorites = [];
        public ImmutableHashSet<string> Favorites { get => favorites; set => Set(ref favorites, value); }

        FavoriteDisplayMode favoriteDisplayMode = FavoriteDisplayMode.GroupHeader;
        public FavoriteDisplayMode FavoriteDisplayMode { get => favoriteDisplayMode; set => Set(ref favoriteDisplayMode, value); }

        ImmutableDictionary<string, string> groupNames = ImmutableDictionary<string, string>.Empty;
        /// <summary>
        /// Group names the user set; a type missing here is in its plug-in's default group.
        /// </summary>
        public ImmutableDictionary<string, string> GroupNames { get => groupNames; set => Set(ref groupNames, value); }

        ImmutableDictionary<string, double> orders = ImmutableDictionary<string, double>.Empty;
        /// <summary>
        /// Places from the user's reordering; empty until the user reorders.
        /// </summary>
        public ImmutableDictionary<string, double> Orders { get => orders; set => Set(ref orders, value); }

        ImmutableHashSet<string> collapsedGroups = [];
        public ImmutableHashSet<string> CollapsedGroups { get => collapsedGroups; set => Set(ref collapsedGroups, value); }

        public override void Initialize()
        {
        }

        public string GetGroupName(string typeName, string? defaultGroupName)
        {
            return GroupNames.TryGetValue(typeName, out var name) ? name : defaultGroupName ?? string.Empty;
        }

        /// <summary>
        /// The user's place when the user reordered the list (the plug-in's default order breaks
        /// no ties then, as every type got a place), else the plug-in's default order.
        /// </summary>
        public double GetOrderKey(string typeName, int defaultOrder)
        {
            if (Orders.IsEmpty)
                return defaultOrder;
            return Orders.TryGetValue(typeName, out var order) ? order : double.MaxValue;
        }

        public bool IsGroupExpanded(string groupName) => !CollapsedGroups.Contains(groupName);

        public void SetGroupExpanded(string groupName, bool isExpanded)
        {
            CollapsedGroups = isExpanded ? CollapsedGroups.Remove(groupName) : CollapsedGroups.Add(groupName);
        }
    }
}

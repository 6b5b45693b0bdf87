/*
 * Adapts one plugin type to a row in PluginTypeGroupSettingView. The row stores its display name
 * and type name, but reads and writes of IsFavorite and GroupName go straight to the delegates
 * passed in, so the row keeps no copy of those values. Each get calls its getter again.
 */
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// A plain class with no change notification, so a binding to a row does not learn of changes
    /// made through the delegates elsewhere.
    /// </summary>
    public class PluginTypeGroupSettingRow
    {
        private readonly Func<bool> getFavorite;
        private readonly Action<bool> setFavorite;
        private readonly Func<string> getGroupName;
        private readonly Action<string> setGroupName;

        public PluginTypeGroupSettingRow(string name,
                                         string typeName,
                                         Func<bool> getFavorite,
                                         Action<bool> setFavorite,
                                         Func<string> getGroupName,
                                         Action<string> setGroupName)
        {
            this.getFavorite = getFavorite;
            this.setFavorite = setFavorite;
            this.getGroupName = getGroupName;
            this.setGroupName = setGroupName;
            Name = name;
            TypeName = typeName;
        }

        public string Name { get; }

        /// <summary>
        /// The key PluginTypeGroupSettingView reports through setOrder after a drag reorders rows.
        /// </summary>
        public string TypeName { get; }

        public bool IsFavorite
        {
            get => getFavorite();
            set => setFavorite(value);
        }

        public string GroupName
        {
            get => getGroupName();
            set => setGroupName(value);
        }
    }
}

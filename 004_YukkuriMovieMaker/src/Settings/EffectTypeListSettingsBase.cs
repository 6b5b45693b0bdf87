using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Settings of an effect list page: the order the user dragged the effects into and the
    /// categories the user gave them. Effects are keyed by their Id; favourites stay in
    /// EffectSettings.FavoriteEffects, shared with the effect pickers.
    /// </summary>
    public abstract class EffectTypeListSettingsBase<T> : SettingsBase<T> where T : EffectTypeListSettingsBase<T>, new()
    {
        /// <summary>
        /// Effect ids in the user's order; empty until the user reorders the list.
        /// </summary>
        public List<string> Order { get; } = [];

        /// <summary>
        /// Categories (as category keys) the user set per effect id, replacing the effect's own.
        /// </summary>
        public Dictionary<string, string[]> Categories { get; } = [];

        /// <summary>
        /// The type whose public static string fields are the standard category keys.
        /// </summary>
        protected abstract Type CategoryDefinitionType { get; }

        public override void Initialize()
        {
        }

        public bool HasUserOrder() => Order.Count > 0;

        /// <summary>
        /// The effect's place in the user's order; an effect the order does not hold comes after
        /// all that it holds.
        /// </summary>
        public int GetOrderKey(string id)
        {
            var index = Order.IndexOf(id);
            return index < 0 ? int.MaxValue : index;
        }

        public void SetOrder(IEnumerable<string> ids)
        {
            Order.Clear();
            Order.AddRange(ids);
            Save();
        }

        /// <summary>
        /// The categories the user set for the effect, else its own.
        /// </summary>
        public string[] GetCategories(string id, string[] defaultCategories)
        {
            return Categories.TryGetValue(id, out var categories) ? categories : defaultCategories;
        }

        /// <summary>
        /// Sorts effects of the same user order by their categories' display names.
        /// </summary>
        protected string GetDefaultOrderKey(string[] categories)
        {
            return EffectTypeGrouping.JoinCategories(categories.Select(x => EffectTypeGrouping.ResolveCategoryName(x, CategoryDefinitionType)));
        }

        /// <summary>
        /// A row whose group column edits the effect's categories; clearing the text gives the
        /// effect its own categories back.
        /// </summary>
        protected PluginTypeGroupSettingRow CreateRow(string name, string id, string[] defaultCategories)
        {
            return CreateRow(name, id,
                () => GetDefaultOrderKey(GetCategories(id, defaultCategories)),
                text =>
                {
                    var categories = EffectTypeGrouping.SplitCategories(text).Select(x => EffectTypeGrouping.ToCategoryKey(x, CategoryDefinitionType)).ToArray();
                    if (categories.Length == 0)
                        Categories.Remove(id);
                    else
                        Categories[id] = categories;
                    Save();
                });
        }

        protected PluginTypeGroupSettingRow CreateRow(string name, string id, Func<string> getGroupName, Action<string> setGroupName)
        {
            return new PluginTypeGroupSettingRow(name, id,
                () =>
                {
                    lock (EffectSettings.Default.FavoriteEffects)
                        return EffectSettings.Default.FavoriteEffects.Contains(id);
                },
                value =>
                {
                    lock (EffectSettings.Default.FavoriteEffects)
                    {
                        EffectSettings.Default.FavoriteEffects.Remove(id);
                        if (value)
                            EffectSettings.Default.FavoriteEffects.Add(id);
                    }
                    EffectSettings.Default.Save();
                },
                getGroupName,
                setGroupName);
        }
    }
}

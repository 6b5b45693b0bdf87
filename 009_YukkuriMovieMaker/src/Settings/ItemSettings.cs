/*
 * Holds the workspace's item settings: default items, item colors and a list of templates.
 * Initialize hooks template changes so that any change to the list raises a change notice for the
 * name-sorted view, and it raises one at once.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace YukkuriMovieMaker.Settings
{
    public class ItemSettings : SettingsBase<ItemSettings>
    {
        public DefaultItems DefaultItems { get; } = new DefaultItems();
        public ItemColors ItemColors { get; } = new ItemColors();
        public ObservableCollection<ItemTemplate> Templates { get; } = [];
        readonly NaturalComparer comparer = new();

        [JsonIgnore]
        public IEnumerable<ItemTemplate> SortedTemplates => Templates.OrderBy(x => x.Name, comparer);
        
        public override SettingsCategory Category => SettingsCategory.Workspace;

        public override string Name => Texts.ItemSettingsName;

        public override bool HasSettingView => false;

        public override object? SettingView => null;

        public override void Initialize()
        {
            DefaultItems.Initialize();
            Templates.CollectionChanged += Templates_CollectionChanged;
            // The handler ignores both arguments, so a direct call sends the first notice for the
            // sorted view.
            Templates_CollectionChanged(null, null!);
        }

        private void Templates_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SortedTemplates));
        }
    }
}

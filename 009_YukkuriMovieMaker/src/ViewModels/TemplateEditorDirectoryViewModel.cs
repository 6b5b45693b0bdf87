/*
 * Builds a tree of template view models for one group, where None means all groups, starting below
 * a path. In tree mode each level shows subdirectories taken from the next path segment, followed
 * by the templates that sit directly at that level; both are sorted naturally. In list mode every
 * matching template appears flat. Selection is tri-state and is gathered from the children, whose
 * IsSelected changes bubble up through subscriptions. Dispose detaches these subscriptions and
 * disposes the children recursively.
 */
using System.Collections;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class TemplateEditorDirectoryViewModel : Bindable, ITemplateEditorItemViewModel
    {
        private bool isExpanded = true;
        public ItemTemplateGroup Group { get; }

        public string[] Path { get; }
        public virtual string Display => Path.LastOrDefault()!;
        public bool IsExpanded
        {
            get => isExpanded;
            set => Set(ref isExpanded, value);
        }

        public bool? IsSelected
        {
            // All returns true on an empty sequence, so a directory without items reads as
            // selected.
            get => Items.All(i => i.IsSelected == true) ? true : Items.All(i => i.IsSelected == false) ? false : null;
            set
            {
                // Assigning null changes no child but still raises the change.
                if (value == true)
                {
                    foreach (var item in Items)
                    {
                        item.IsSelected = true;
                    }
                }
                else if (value == false)
                {
                    foreach (var item in Items)
                    {
                        item.IsSelected = false;
                    }
                }
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public ITemplateEditorItemViewModel[] Items { get; }
        private static readonly NaturalComparer comparer = new();

        public TemplateEditorDirectoryViewModel(ItemTemplateGroup group, string[] path, string filter, TemplateEditorViewMode viewMode)
        {
            Group = group;
            Path = path;
            // Items is materialized here, so the whole subtree is built eagerly and recursively in
            // the constructor.
            Items = [.. CreateItems(filter, viewMode)];
        }

        private IEnumerable<ITemplateEditorItemViewModel> CreateItems(string filter, TemplateEditorViewMode viewMode)
        {

            // The last entry of a template's Path is the template itself. With Path ["a"], a
            // template at ["a","b","t"] falls under directory "b", and one at ["a","t"] is listed
            // here. Contains is case-sensitive, and an empty filter keeps everything.
            var ss = SettingsBase<ItemSettings>.Default.Templates.Where(t => Group == ItemTemplateGroup.None || t.Group == Group)
                .Where(t => viewMode == TemplateEditorViewMode.List || (Path.Length < t.Path.Length && Path.SequenceEqual(t.Path[..Path.Length])))
                .Where(t => t.Name.Contains(filter));

            // A template that is at least two segments deeper yields a directory. Directory names
            // come from templates that already passed the filter, so no empty directory is
            // created.
            var dirPaths = (viewMode != TemplateEditorViewMode.List ?
                ss.Where(t => Path.Length + 1 < t.Path.Length)
                    .Select(x => x.Path[Path.Length])
                    .Distinct()
                    .OrderBy(x => x, comparer)
                : Enumerable.Empty<string>())!;
            var vms = ss.Where(t => viewMode == TemplateEditorViewMode.List || (Path.Length + 1 == t.Path.Length))
                .OrderBy(x => x.Name, comparer);

            // Directories are yielded before templates at each level.
            foreach (var dir in dirPaths)
            {
                var vm = new TemplateEditorDirectoryViewModel(Group, [.. Path, dir], filter, viewMode);
                vm.PropertyChanged += Vm_PropertyChanged;
                yield return vm;
            }

            foreach (var item in vms)
            {
                var vm = new TemplateEditorItemViewModel(item, viewMode);
                vm.PropertyChanged += Vm_PropertyChanged;
                yield return vm;
            }
        }

        private void Vm_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsSelected))
            {
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public IEnumerable<TemplateEditorItemViewModel> GetAllTemplateItems(bool isReverse = false)
        {
            // isReverse gives the tree in reverse order depth first, and each subdirectory is also
            // walked reversed.
            var vms = isReverse ? Items.Reverse() : Items;
            foreach (var item in vms)
            {
                if (item is TemplateEditorItemViewModel item2)
                {
                    yield return item2;
                }
                else if (item is TemplateEditorDirectoryViewModel dir)
                {
                    foreach (var item3 in dir.GetAllTemplateItems(isReverse))
                    {
                        yield return item3;
                    }
                }
            }
        }

        public void Dispose()
        {
            foreach (var vm in Items)
            {
                vm.PropertyChanged -= Vm_PropertyChanged;
                vm.Dispose();
            }
        }
    }
    /// <summary>
    /// The root has an empty path, and its display text comes from the group instead of a path
    /// segment.
    /// </summary>
    internal class TemplateEditorGroupViewModel(ItemTemplateGroup group, string filter, TemplateEditorViewMode viewMode) : TemplateEditorDirectoryViewModel(group, [], filter, viewMode)
    {
        public override string Display => group.GetDisplayName();
    }
}

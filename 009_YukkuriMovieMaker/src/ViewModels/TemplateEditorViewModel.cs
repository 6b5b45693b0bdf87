/*
 * Mirrors the shared item-settings template collection as a list of editor item view models and
 * keeps a current selection. Additions and removals in the settings collection arrive through its
 * change event and are applied to the list. Each item view model is watched so that a rename
 * re-sorts. Sorting does not reorder the list; it gives each item a SortOrder index from a
 * path-aware natural comparison of names. Disposing unsubscribes from the settings collection and
 * disposes every item view model.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class TemplateEditorViewModel : Bindable, IDisposable
    {
        public ObservableCollection<TemplateEditorItemViewModel> Templates { get; } = [];
        TemplateEditorItemViewModel currentTemplate;
        public TemplateEditorItemViewModel CurrentTemplate
        {
            get => currentTemplate;
            set => Set(ref currentTemplate, value);
        }
        bool disposedValue;
        object selectedItems;

        public object SelectedItems
        {
            get => selectedItems;
            set => Set(ref selectedItems, value);
        }

        private readonly TemplatePathNaturalComparer comparer = new();
        public ICommand ChangeNameCommand { get; }
        public TemplateEditorViewModel()
        {
            foreach (var template in SettingsBase<ItemSettings>.Default.Templates)
            {
                Templates.Add(Watch(new(template, default)));
            }
            SettingsBase<ItemSettings>.Default.Templates.CollectionChanged += Templates_CollectionChanged;
            CurrentTemplate = Templates.FirstOrDefault();

            UpdateSortOrder();
        }

        private void Templates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems is not null)
            {
                // OfType skips any added entry that is not an ItemTemplate, so nulls or other
                // types never get a view model.
                foreach (var item in e.NewItems.OfType<ItemTemplate>())
                {
                    Templates.Add(Watch(new(item, default)));
                }
            }
            if (e.OldItems is not null)
            {
                // The selection's index is captured before removal so that the selection can fall
                // back to whatever item moves into that slot.
                var i = Templates.IndexOf(CurrentTemplate);
                foreach (var template in e.OldItems.OfType<ItemTemplate>())
                {
                    var viewModel = Templates.FirstOrDefault(x => x.Template == template);
                    // A removed template with no matching view model is ignored.
                    if (viewModel is not null)
                    {
                        Templates.Remove(viewModel);
                    }
                }
                if (!Templates.Contains(currentTemplate))
                {
                    // Example: with four items and the current one at index 2 removed,
                    // Templates[2] is the former index 3. If the last item was current, the new
                    // last item is chosen. If nothing was selected (-1), the first item is chosen,
                    // or null when the list is empty.
                    CurrentTemplate = i == -1 ? Templates.FirstOrDefault() : i < Templates.Count ? Templates[i] : Templates.LastOrDefault();
                }
            }
            UpdateSortOrder();
        }
        // A renamed template takes its new place in the sort order.
        TemplateEditorItemViewModel Watch(TemplateEditorItemViewModel viewModel)
        {
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(viewModel.Name)) UpdateSortOrder(); };
            return viewModel;
        }
        private class TemplatePathNaturalComparer : IComparer<string>
        {
            private readonly NaturalComparer comparer = new();

            /// <summary>
            /// Null names sort before all others. Names are split on '/' and compared segment by
            /// segment, and the first differing segment decides through NaturalComparer. When one
            /// name is a prefix of the other, the one with fewer segments comes first, so "a/b"
            /// sorts before "a/b/c".
            /// </summary>
            public int Compare(string x, string y)
            {
                if (x is null && y is null)
                {
                    return 0;
                }
                if (x is null)
                {
                    return -1;
                }
                if (y is null)
                {
                    return 1;
                }
                var a = x.Split('/');
                var b = y.Split('/');
                for (var i = 0; i < Math.Min(a.Length, b.Length); i++)
                {
                    if (a[i] == b[i])
                    {
                        continue;
                    }
                    return comparer.Compare(a[i], b[i]);
                }
                return a.Length.CompareTo(b.Length);
            }
        }
        private void UpdateSortOrder()
        {
            // OrderBy is stable, so equal names keep their list order. The SortOrder values run
            // from 0 to n-1.
            foreach (var (tv, i) in Templates.OrderBy(x => x.Name, comparer).Select((x, index) => (x, index)))
            {
                tv.SortOrder = i;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    SettingsBase<ItemSettings>.Default.Templates.CollectionChanged -= Templates_CollectionChanged;
                    foreach (var template in Templates)
                        template.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Builds the "add template" context menu and keeps it in step with the global template list in
 * ItemSettings.Default.Templates. The context menu view model listens to that collection and to
 * each template's PropertyChanged, and any change rebuilds the whole menu. A rebuild disposes the
 * previous root directory view model and top-level items, creates a fresh root for the group,
 * copies its children to the top level, and appends two command entries. Disposal removes every
 * event subscription so the static settings object no longer references the menu.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    public class AddTemplateContextMenuViewModel : Bindable, IDisposable
    {
        private readonly ItemTemplateGroup group;

        public IEnumerable<AddTemplateMenuItemViewModel> Items
        {
            get => items;
            set => Set(ref items, value);
        }

        public AddTemplateContextMenuViewModel(ItemTemplateGroup group)
        {
            this.group = group;
            var templates = ItemSettings.Default.Templates;
            // Collection changes keep the per-template handlers in step as templates come and go,
            // and the loop hooks the templates already present.
            templates.CollectionChanged += Templates_CollectionChanged;
            foreach (var item in templates)
            {
                item.PropertyChanged += Template_PropertyChanged;
            }
            CreateItems();
        }

        private void CreateItems()
        {
            ClearCurrentVM();
            // The root directory view model is kept only so the next rebuild can dispose it; its
            // children, not the root itself, become the top-level entries.
            rootAddVM = new AddTemplateDirectoryMenuItemViewModel(group, []);
            var items = new List<AddTemplateMenuItemViewModel>();
            foreach (var item in rootAddVM.Items) {
                items.Add(item);
            }
            // The register and open-editor commands always come after the template entries and
            // have no children.
            items.Add(new AddTemplateRegisterCommandMenuItemViewModel(Texts.RegisterSelectedItemsAsTemplateMenuHeader, [], AddTemplateCommandMode.Register, group));
            items.Add(new AddTemplateRegisterCommandMenuItemViewModel(Texts.CommandTypeOpenTemplateEditorWindowName, [], AddTemplateCommandMode.OpenEditor, group));
            // Assigning through the property rather than the field lets the base Set handle the
            // update for bound views.
            Items = items;
        }

        private void Templates_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed templates are unhooked before the rebuild so they no longer trigger
            // rebuilds, and added ones are hooked so their edits do.
            if (e.OldItems is not null)
            {
                foreach (ItemTemplate item in e.OldItems)
                {
                    item.PropertyChanged -= Template_PropertyChanged;
                }
            }
            if (e.NewItems is not null)
            {
                foreach (ItemTemplate item in e.NewItems)
                {
                    item.PropertyChanged += Template_PropertyChanged;
                }
            }
            CreateItems();
        }

        private void Template_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any property change on any template rebuilds the entire menu rather than patching
            // one entry.
            CreateItems();
        }

        private void ClearCurrentVM()
        {
            rootAddVM?.Dispose();
            // The items field holds the previous top-level list, and only entries that implement
            // IDisposable are disposed; nulling both fields afterwards makes a second call dispose
            // nothing.
            if (items is not null)
            {
                foreach (var item in items.OfType<IDisposable>())
                {
                    item?.Dispose();
                }
            }
            this.rootAddVM = null;
            this.items = null;
        }

        private void ClearAll()
        {
            ClearCurrentVM();
            var templates = ItemSettings.Default.Templates;
            // Mirrors the constructor's subscriptions so disposal releases every handler it
            // attached.
            templates.CollectionChanged -= Templates_CollectionChanged;
            foreach (var item in templates)
            {
                item.PropertyChanged -= Template_PropertyChanged;
            }
        }

        #region IDisposable

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!disposedValue)
            {
                if (disposing)
                {
                    ClearAll();
                }

                disposedValue = true;
            }
        }

        private bool disposedValue;
        private AddTemplateDirectoryMenuItemViewModel? rootAddVM;
        private IEnumerable<AddTemplateMenuItemViewModel>? items;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    public class AddTemplateMenuItemViewModel : Bindable, IDisposable
    {
        /// <summary>
        /// Holds a fixed header, child entries, command mode and enabled flag, and none of these
        /// change after construction.
        /// </summary>
        public AddTemplateMenuItemViewModel(string header, IEnumerable<AddTemplateMenuItemViewModel> items, AddTemplateCommandMode commandMode, bool isEnabled = true)
        {
            Header = header;
            Items = items;
            CommandMode = commandMode;
            IsEnabled = isEnabled;
        }

        public string Header { get; }
        public IEnumerable<AddTemplateMenuItemViewModel> Items { get; }
        public AddTemplateCommandMode CommandMode { get; }
        public bool IsEnabled { get; }

        #region IDisposable
        /// <summary>
        /// Only records disposal; the method is virtual so derived menu items can release their own
        /// resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        private bool disposedValue;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

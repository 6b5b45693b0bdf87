/*
 * Links a property-grid attribute to an editable layer tree. The attribute creates the control and
 * gives it a fresh view model per binding, disposing it when the binding is cleared. The view
 * model finds the PSD path, parses it into a PsdFolderViewModel tree and subscribes to every item
 * in it; a ticked item writes the full enabled list back to the owner. The isUpdating flag stops
 * the loop between the two directions: writing to the owner raises PropertyChanged, which would
 * reload, and reloading changes IsEnabled, which would write back.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Edits the shown layers (an ImmutableList of layer ids) of a parameter that also has a
    /// FilePath, as a tree of check boxes. On a character's item or face the character's file is
    /// used and written into the parameter's FilePath with the layers.
    /// </summary>
    internal class PsdLayerEditorAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        public object? CharacterParameter { get; set; }

        public override FrameworkElement Create()
        {
            return new PsdLayerEditor();
        }

        public override void SetBindings(FrameworkElement control, object? item, object? propertyOwner, PropertyInfo propertyInfo)
        {
            // An owner that does not raise PropertyChanged gets no view model, and the control is
            // left without a DataContext.
            if (propertyOwner is not INotifyPropertyChanged owner)
                return;
            // Only a PsdTachieCharacterParameter is passed on; any other CharacterParameter value
            // becomes null, and the owner's own FilePath is then read.
            control.DataContext = new PsdLayerEditorViewModel(owner, propertyInfo, CharacterParameter as PsdTachieCharacterParameter);
        }

        /// <summary>
        /// Disposing the view model detaches its handlers from the owner and the character and
        /// closes the open PSD file before the DataContext is dropped.
        /// </summary>
        public override void ClearBindings(FrameworkElement control)
        {
            (control.DataContext as IDisposable)?.Dispose();
            control.DataContext = null;
        }
    }

    /// <summary>
    /// Opens the owner's PSD file as a layer tree; ticking a layer writes the enabled ids back to
    /// the owner as one edit, and a change of the owner (undo, another file) reloads the tree.
    /// </summary>
    internal class PsdLayerEditorViewModel : Bindable, IDisposable
    {
        private readonly INotifyPropertyChanged owner;
        private readonly PropertyInfo propertyInfo;
        private readonly PropertyInfo? filePathProperty;
        private readonly PsdTachieCharacterParameter? characterParameter;
        private global::PsdParser.PsdFile? psdFile;
        private string? filePath;
        private bool isUpdating;

        private PsdFolderViewModel? rootViewModel;
        public PsdFolderViewModel? RootViewModel { get => rootViewModel; private set => Set(ref rootViewModel, value); }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public PsdLayerEditorViewModel(INotifyPropertyChanged owner, PropertyInfo propertyInfo, PsdTachieCharacterParameter? characterParameter)
        {
            this.owner = owner;
            this.propertyInfo = propertyInfo;
            this.characterParameter = characterParameter;
            // This is looked up by name on the owner's runtime type; if the owner has no FilePath
            // property, the path can come only from the character parameter, and none is written
            // back.
            filePathProperty = owner.GetType().GetProperty("FilePath");
            owner.PropertyChanged += Owner_PropertyChanged;
            if (characterParameter is not null)
                characterParameter.PropertyChanged += Owner_PropertyChanged;
            Reload();
        }

        private void Owner_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The name is compared without regard to which object raised the event, so a FilePath
            // change on the character reloads too, provided the owner also has a FilePath
            // property.
            if (e.PropertyName == propertyInfo.Name || e.PropertyName == filePathProperty?.Name)
                Reload();
        }

        /// <summary>
        /// A null value or a value of another type reads as an empty list.
        /// </summary>
        private ImmutableList<string> Layers => propertyInfo.GetValue(owner) as ImmutableList<string> ?? [];

        private void Reload()
        {
            // This skips the reload caused by this view model's own write in Item_PropertyChanged,
            // so the tree is not rebuilt in the middle of an edit.
            if (isUpdating)
                return;
            // The character's path is chosen over the owner's: with a character at a.psd and an
            // owner FilePath of b.psd, a.psd is opened.
            var filePath = characterParameter?.FilePath ?? filePathProperty?.GetValue(owner) as string;
            // The file is parsed only when the path differs from the last one; otherwise only the
            // enabled state is applied again.
            if (filePath != this.filePath)
            {
                this.filePath = filePath;
                // The old file and tree are released before parsing, so a failed open leaves no
                // tree rather than a stale one.
                psdFile?.Dispose();
                psdFile = null;
                RootViewModel = null;
                try
                {
                    if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
                    {
                        psdFile = new global::PsdParser.PsdFile(filePath);
                        var root = YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder.Parse(psdFile);
                        var rootViewModel = new PsdFolderViewModel(root, PsdFileSettings.LoadFromPsdFilePath(filePath), new(), new());
                        // Handlers go onto items at every depth, so a tick anywhere in the tree
                        // writes back.
                        Subscribe(rootViewModel);
                        RootViewModel = rootViewModel;
                    }
                }
                catch
                {
                    // Any failure to open or parse leaves no file and no tree; this.filePath stays
                    // set, so the same path is not tried again until it changes.
                    psdFile?.Dispose();
                    psdFile = null;
                }
            }
            // UpdateEnable sets items' IsEnabled, which raises Item_PropertyChanged; the flag
            // keeps those changes from being written to the owner as an edit.
            isUpdating = true;
            try
            {
                RootViewModel?.UpdateEnable(Layers);
            }
            finally
            {
                isUpdating = false;
            }
        }

        private void Subscribe(PsdFolderViewModel folder)
        {
            foreach (var item in folder.Items)
            {
                ((INotifyPropertyChanged)item).PropertyChanged += Item_PropertyChanged;
                if (item is PsdFolderViewModel child)
                    Subscribe(child);
            }
        }

        private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (isUpdating || RootViewModel is null || e.PropertyName != nameof(IPsdItemViewModel<YukkuriMovieMaker.Plugin.FileSource.Psd.PsdItem>.IsEnabled))
                return;
            isUpdating = true;
            // BeginEdit and EndEdit bracket the layers and the path so the host sees them as one
            // edit; EndEdit and the flag reset run even if a setter throws.
            BeginEdit?.Invoke(this, EventArgs.Empty);
            try
            {
                // The whole list from GetEnableItems is written, not only the toggled item.
                propertyInfo.SetValue(owner, RootViewModel.GetEnableItems().ToImmutableList());
                // For a character's item or face the character's path is stored with the layers,
                // so the ids stay tied to the file they were picked from.
                if (characterParameter is not null && filePathProperty?.CanWrite == true)
                    filePathProperty.SetValue(owner, filePath);
            }
            finally
            {
                EndEdit?.Invoke(this, EventArgs.Empty);
                isUpdating = false;
            }
        }

        public void Dispose()
        {
            owner.PropertyChanged -= Owner_PropertyChanged;
            if (characterParameter is not null)
                characterParameter.PropertyChanged -= Owner_PropertyChanged;
            psdFile?.Dispose();
            psdFile = null;
        }
    }
}

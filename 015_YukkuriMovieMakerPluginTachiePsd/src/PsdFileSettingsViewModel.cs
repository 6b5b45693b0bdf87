/*
 * View model of the PSD tachie manager: it holds the open PSD, its parsed folder tree and its
 * shared PsdFileSettings, and exposes the tree plus an animation editor for the selected layer.
 * Files arrive from the dialog command, the reload command, the constructor path or an outside
 * OpenFile call, and each route goes through OpenFile, which rebuilds all state or clears it on
 * failure.
 */
using PsdParser;
using System.IO;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.Psd;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using Microsoft.Win32;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdFileSettingsViewModel : Bindable
    {
        public ICommand OpenFileCommand { get; }
        public ICommand ReloadFileCommand { get; }

        /// <summary>
        /// psdFile, settings and root are set together by OpenFile and cleared together on failure;
        /// the open PsdFile is disposed before a new one replaces it.
        /// </summary>
        PsdFile? psdFile;
        string filePath = string.Empty;
        PsdFileSettings? settings;
        YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder? root;

        public string FileName => Path.GetFileName(filePath);
        PsdFolderViewModel? rootViewModel;
        public PsdFolderViewModel? RootViewModel { get => rootViewModel; set => Set(ref rootViewModel, value); }

        PsdLayerViewModel? selectedLayer;
        public PsdLayerViewModel? SelectedLayer
        {
            get => selectedLayer;
            set
            {
                if (Set(ref selectedLayer, value))
                {
                    // An editor is built only while a file is loaded, since it needs the settings
                    // and parsed root as well as the chosen layer's item.
                    LayerAnimationEditorViewModel = value is not null && settings is not null && root is not null
                        ? new(filePath, settings, root, value.PsdItem)
                        : null;
                }
            }
        }

        PsdLayerAnimationEditorViewModel? layerAnimationEditorViewModel;
        public PsdLayerAnimationEditorViewModel? LayerAnimationEditorViewModel { get => layerAnimationEditorViewModel; set => Set(ref layerAnimationEditorViewModel, value); }

        public PsdFileSettingsViewModel() : this(null)
        {

        }

        public PsdFileSettingsViewModel(string? value = null)
        {

            // Both commands are always executable; the dialog accepts .psd and .psb files.
            OpenFileCommand = new ActionCommand(_ => true, _ =>
            {
                var dialog = new OpenFileDialog
                {
                    Filter = Texts.PsdTachiePsdFilterName + "|*.psd;*.psb",
                };
                if (dialog.ShowDialog() == true)
                {
                    filePath = dialog.FileName;
                    OpenFile(filePath);
                }
            });
            ReloadFileCommand = new ActionCommand(_ => true, _ =>
            {
                OpenFile(filePath);
            });
            // A path that does not exist is ignored, leaving the view model empty until a file is
            // opened.
            if (value is not null && File.Exists(value))
            {
                filePath = value;
                OpenFile(filePath);
            }
        }

        public void OpenFile(string filePath)
        {
            try
            {
                psdFile?.Dispose();

                this.filePath = filePath;
                psdFile = new PsdFile(filePath);
                // Settings come from the shared cache, so edits made here change the same object
                // that other users of this path see.
                settings = PsdFileSettings.LoadFromPsdFilePath(filePath);
                root = YukkuriMovieMaker.Plugin.FileSource.Psd.PsdFolder.Parse(psdFile);
                // The root gets fresh top-level shift and switch commands; each folder makes its
                // own commands for its children.
                RootViewModel = new PsdFolderViewModel(root, settings, new(), new());
                OnPropertyChanged(nameof(FileName));
            }
            catch
            {
                // Any failure in opening, loading or parsing leaves no file loaded: every field
                // and view model is reset and FileName becomes empty.
                this.filePath = string.Empty;
                psdFile?.Dispose();
                psdFile = null;
                settings = null;
                root = null;
                SelectedLayer = null;
                LayerAnimationEditorViewModel = null;
                RootViewModel = null;
                OnPropertyChanged(nameof(FileName));
            }
        }
    }
}

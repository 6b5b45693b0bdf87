/*
 * Builds the preset picker for PSD tachie parameters. The attribute creates the editor control and
 * gives it a view model; the view model lists a custom entry followed by the saved presets; and
 * each list item renders its preset as a thumbnail on demand. Presets live in PsdFileSettings
 * loaded from the character's PSD path, and the toggle command adds or removes one and then saves.
 * Selecting a preset writes its layers and path into the tachie parameter between BeginEdit and
 * EndEdit. Changes to either parameter re-derive the selection by matching the enabled layers
 * against each preset.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.FileSource.Psd;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    class PsdPresetEditorAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        private object? characterParameter;
        public object? CharacterParameter { get => characterParameter; set => Set(ref characterParameter, value); }

        public override FrameworkElement Create()
        {
            return new PsdPresetEditor();
        }

        public override void ClearBindings(FrameworkElement control)
        {
            (control.DataContext as IDisposable)?.Dispose();
            control.DataContext = null;
        }

        public override void SetBindings(FrameworkElement control, object? item, object? propertyOwner, PropertyInfo propertyInfo)
        {
            // If either parameter has another type, no view model is set and the control keeps its
            // current DataContext.
            if (this.CharacterParameter is not PsdTachieCharacterParameter characterParameter || propertyOwner is not IPsdTachieParameter tachieParameter)
            {
                return;
            }

            control.DataContext = new PsdPresetEditorViewModel(characterParameter, tachieParameter);
        }
    }

    class PsdPresetEditorItemViewModel : Bindable
    {
        /// <summary>
        /// Shared by all items, so at most min(processor count, 4) preset thumbnails render at
        /// once; for example, 2 on a two-core machine and 4 on eight cores.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(Math.Min(Environment.ProcessorCount, 4));

        private BitmapSource? thumbnail;
        private Task? task;

        public string Name { get; }
        public BitmapSource? Thumbnail
        {
            get
            {
                // The first read starts rendering and returns null. The task check stops a second
                // render from starting while one is pending.
                if (thumbnail is null && task is null)
                {
                    task = LoadThumbnailAsync();
                }
                return thumbnail;
            }
        }
        public string FilePath { get; }
        public PsdPreset? Favorite { get; }

        public PsdPresetEditorItemViewModel(string filePath, PsdPreset favoriteSetting)
        {
            FilePath = filePath;
            Favorite = favoriteSetting;
            Name = favoriteSetting.Name;
        }

        /// <summary>
        /// The custom entry has no preset and no file, so its thumbnail is never rendered.
        /// </summary>
        public PsdPresetEditorItemViewModel()
        {
            Name = Texts.PsdTachieCustomPresetName;
            Favorite = null;
            FilePath = string.Empty;
        }

        private async Task LoadThumbnailAsync()
        {
            // The semaphore is awaited before the render is queued, so items that are waiting hold
            // no thread-pool thread.
            await semaphore.WaitAsync();
            try
            {
                await Task.Run(() =>
                {
                    try
                    {

                        if (Favorite is null)
                        {
                            return;
                        }

                        // The whole PSD is opened and parsed, and only the preset's layers are
                        // enabled before compositing at the file's full width and height.
                        using var psdFile = new global::PsdParser.PsdFile(FilePath);
                        PsdFolder psdFolder = PsdFolder.Parse(psdFile);
                        psdFolder.SetEnableItems(Favorite.Layers);

                        using var devices = new GraphicsDevices();
                        using IGraphicsDevicesAndContext devices2 = devices.CreateContext();

                        using var bitmap = PsdFileSourcePlugin.CreateBitmap(devices2, psdFolder, psdFile.Header.Width, psdFile.Header.Height);
                        // A null bitmap ends the attempt with no thumbnail.
                        if (bitmap is null)
                        {
                            return;
                        }
                        byte[] buffer = ToBuffer(devices2, bitmap);
                        this.thumbnail = ToBitmapSource(psdFile.Header.Width, psdFile.Header.Height, buffer);
                        if (this.thumbnail is not null)
                        {
                            // Invoke waits until the UI thread has raised PropertyChanged, so
                            // handlers of that notification run while the field still holds the
                            // bitmap. The fields are cleared afterwards, and a later read of
                            // Thumbnail renders again.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                OnPropertyChanged(nameof(Thumbnail));
                            });
                        }
                        this.thumbnail = null;
                        this.task = null;
                    }
                    catch
                    {
                        // Failures are swallowed. Because task stays set, the getter starts no
                        // further render for this item.
                        return;
                    }
                    finally
                    {
                        // A full, aggressive collection runs after every attempt, whether it
                        // succeeded, returned early or failed.
                        GC.Collect(2, GCCollectionMode.Aggressive);
                    }
                });
            }
            finally
            {
                // The semaphore is released only after the render finishes, so the concurrency
                // limit covers the whole Task.Run body.
                semaphore.Release();
            }
        }

        /// <summary>
        /// Encodes the Direct2D bitmap as a BMP into a preallocated buffer and returns only the
        /// pixel bytes that follow the header.
        /// </summary>
        private static byte[] ToBuffer(IGraphicsDevicesAndContext devices, ID2D1Bitmap bitmap)
        {
#pragma warning disable CA2000 // Dispose objects before losing scope
            var pixelSize = bitmap.PixelSize;
            // Holds width×height×4 pixel bytes plus a 54-byte BMP header; for example, 100×50
            // gives 20054 bytes. A MemoryStream over a fixed array cannot grow, so the encoded
            // file must fit in it.
            byte[] buffer = new byte[(pixelSize.Width * pixelSize.Height * 4) + 54];
            using var memoryStream = new MemoryStream(buffer, true);
            using var wicFactory = new Vortice.WIC.IWICImagingFactory2();
            using var encoder = wicFactory.CreateEncoder(Vortice.WIC.ContainerFormatGuids.Bmp);
            using var imageEncoder = wicFactory.CreateImageEncoder(devices.D2D.Device);

            encoder.Initialize(memoryStream, Vortice.WIC.BitmapEncoderCacheOption.NoCache);
            using var encodeFrame = encoder.CreateNewFrame(out var bag);

            using var transform = new Vortice.Direct2D1.Effects.AffineTransform2D(devices.DeviceContext);
            try
            {
                // BMP stores rows bottom-up, so the image is mirrored vertically around half its
                // height: y becomes height − y, so with height 100 the top row 0 maps to 100.
                // After the header is dropped, the rows come out top-down, as BitmapSource
                // expects.
                transform.TransformMatrix = System.Numerics.Matrix3x2.CreateScale(1, -1, new System.Numerics.Vector2(0, pixelSize.Height / 2f));
                transform.SetInput(0, bitmap, true);
                encodeFrame.Initialize(null);
                // Writing 32-bit BGRA at 96 DPI over the full pixel size keeps each row at width×4
                // bytes with no padding.
                var param = new Vortice.WIC.WICImageParameters
                {
                    PixelFormat = new Vortice.DCommon.PixelFormat(Vortice.DXGI.Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Ignore),
                    DpiX = 96,
                    DpiY = 96,
                    Left = 0,
                    Top = 0,
                    PixelWidth = pixelSize.Width,
                    PixelHeight = pixelSize.Height,
                };
                using var output = transform.Output;
                imageEncoder.WriteFrame(output, encodeFrame, ref param);
                encodeFrame.Commit();
                encoder.Commit();
                memoryStream.Flush();
            }
            finally
            {
                // Detaching the input and disposing the property bag still happen when encoding
                // throws.
                transform.SetInput(0, null, true);
                bag?.Dispose();
            }

            // Skips the 54 header bytes, leaving width×height×4 bytes of BGRA pixels.
            return buffer[54..];
#pragma warning restore CA2000 // Dispose objects before losing scope
        }

        /// <summary>
        /// Follows the same crop-and-resize path as the layer thumbnail, but the target size scales
        /// with the top main window's device scale.
        /// </summary>
        private static BitmapSource? ToBitmapSource(int width, int height, byte[] buffer)
        {
            var bitmapSource = BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null, buffer, width * 4);
            bitmapSource = ShellThumbnail.CropOpaqueRect(bitmapSource, false);
            bitmapSource = ShellThumbnail.CropIfPortrait(bitmapSource);
            var dpi = 0d;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (ZOrderedWindowEnumerable.GetTopMainWindow() is Window window)
                {
                    dpi = PresentationSource.FromVisual(window).CompositionTarget.TransformToDevice.M11;
                }
                else
                {
                    dpi = 1;
                }
            });

            // For example, at 150% display scaling M11 is 1.5 and the size becomes 150. Without a
            // main window the size stays 100.
            bitmapSource = ShellThumbnail.Resize(bitmapSource, (int)(100 * dpi));
            bitmapSource = ShellThumbnail.MemoryOptimize(bitmapSource);
            // Freezing lets the UI read the bitmap even though it is built on a thread-pool
            // thread.
            bitmapSource?.Freeze();
            return bitmapSource;
        }
    }

    class PsdPresetEditorViewModel : Bindable, IDisposable
    {
        private ImmutableList<PsdPresetEditorItemViewModel> items = [];
        /// <summary>
        /// Setting Items also raises IsSaved, which depends on the first item.
        /// </summary>
        public ImmutableList<PsdPresetEditorItemViewModel> Items { get => items; set => Set(ref items, value, nameof(Items), nameof(IsSaved)); }

        private readonly PsdTachieCharacterParameter characterParameter;
        private readonly IPsdTachieParameter tachieParameter;

        /// <summary>
        /// Replaced each time the preset list is rebuilt, so the Favorite objects held by the items
        /// are the same instances as those in settings.Presets.
        /// </summary>
        private PsdFileSettings? settings;

        private PsdPresetEditorItemViewModel? selectedItem;
        public PsdPresetEditorItemViewModel? SelectedItem
        {
            get => selectedItem;
            set
            {
                // Only an actual change pushes the selected preset into the tachie parameter.
                if (Set(ref selectedItem, value, nameof(SelectedItem), nameof(IsSaved)))
                {
                    UpdateTachieParameter();
                }
            }
        }

        /// <summary>
        /// After UpdatePresets the first item is the custom entry, so this is true when a stored
        /// preset is selected. Items must not be empty here, and the constructor fills it before
        /// any read.
        /// </summary>
        public bool IsSaved => Items.First() != SelectedItem;

        public System.Windows.Input.ICommand ToggleSaveCommand { get; }

        public PsdPresetEditorViewModel(PsdTachieCharacterParameter characterParameter, IPsdTachieParameter tachieParameter)
        {
            this.characterParameter = characterParameter;
            this.tachieParameter = tachieParameter;

            // These subscriptions are removed only by Dispose.
            characterParameter.PropertyChanged += CharacterParameter_PropertyChanged;
            tachieParameter.PropertyChanged += TachieParameter_PropertyChanged;

            // Presets are built before the selection because UpdateSelectedItem picks from Items.
            UpdatePresets();
            UpdateSelectedItem();

            ToggleSaveCommand = new ActionCommand(_ => true, _ =>
            {
                // Settings are loaded here only if the list has not loaded them yet.
                settings ??= PsdFileSettings.LoadFromPsdFilePath(characterParameter.FilePath);

                if (IsSaved)
                {
                    if (SelectedItem?.Favorite is null)
                    {
                        return;
                    }
                    // Remove matches by reference. It finds the entry because Favorite came from
                    // this same settings object.
                    settings.Presets = settings.Presets.Remove(SelectedItem.Favorite);
                }
                else
                {
                    var dialog = new InputDialog
                    {
                        Owner = ZOrderedWindowEnumerable.GetTopMainWindow(),
                    };

                    if (dialog.ShowDialog() == true)
                    {
                        var name = dialog.Result;
                        // With the same file, the preset takes the tachie parameter's current
                        // layers. Otherwise the character's PSD is parsed and the layers it
                        // enables are stored; a parse error is swallowed and nothing is added.
                        if (characterParameter.FilePath == tachieParameter.FilePath)
                        {
                            settings.Presets = settings.Presets.Add(new PsdPreset(name, tachieParameter.EnableLayers));
                        }
                        else
                        {
                            try
                            {
                                if (File.Exists(characterParameter.FilePath))
                                {
                                    using var psdFile = new global::PsdParser.PsdFile(characterParameter.FilePath);
                                    PsdFolder psdFolder = PsdFolder.Parse(psdFile);
                                    settings.Presets = settings.Presets.Add(new PsdPreset(name, [.. psdFolder.GetEnableItems()]));
                                }
                            }
                            catch { }
                        }
                    }
                }

                // Settings are written only when the PSD exists. The list is rebuilt and the
                // selection re-derived either way, so a cancelled dialog still refreshes.
                if (File.Exists(characterParameter.FilePath))
                {
                    settings.SaveFromPsdFilePath(characterParameter.FilePath);
                }

                UpdatePresets();
                UpdateSelectedItem();
            });
        }

        private void CharacterParameter_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PsdTachieCharacterParameter.FilePath))
            {
                // A new character file means a new preset list and then a new match.
                UpdatePresets();
                UpdateSelectedItem();
            }
        }

        private void TachieParameter_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Tachie edits can change which preset matches, but not which presets exist.
            if (e.PropertyName is nameof(IPsdTachieParameter.FilePath) or nameof(IPsdTachieParameter.EnableLayers))
            {
                UpdateSelectedItem();
            }
        }

        private void UpdatePresets()
        {
            Items = [.. CreatePresetEditorItemViewModels()];
        }

        private IEnumerable<PsdPresetEditorItemViewModel> CreatePresetEditorItemViewModels()
        {
            // The custom entry is yielded first, before any settings are read. The rest runs when
            // UpdatePresets collects the sequence.
            yield return new PsdPresetEditorItemViewModel();
            settings = PsdFileSettings.LoadFromPsdFilePath(characterParameter.FilePath);
            if (characterParameter.FilePath is null)
            {
                yield break;
            }
            // Saved presets follow in Name order.
            foreach (var item in settings.Presets.Select(x => new PsdPresetEditorItemViewModel(characterParameter.FilePath, x)).OrderBy(x => x.Name))
            {
                yield return item;
            }
        }

        private void UpdateSelectedItem()
        {
            // Layers are compared only when both parameters use the same file. Otherwise the
            // custom entry is chosen.
            var layers = characterParameter.FilePath == tachieParameter.FilePath ? tachieParameter.EnableLayers : null;
            // Matching is order-sensitive: a preset with [A, B] matches enabled layers [A, B] but
            // not [B, A]. With no match, the custom entry is selected.
            SelectedItem = layers is null ? Items.First() : Items.Where(x => x.Favorite?.Layers.SequenceEqual(layers) == true).FirstOrDefault() ?? Items.First();
        }

        private bool isEditing = false;
        private void UpdateTachieParameter()
        {
            // Choosing the custom entry changes nothing in the tachie parameter.
            if (SelectedItem is null || SelectedItem == Items.First() || SelectedItem.Favorite is null)
            {
                return;
            }
            // Setting the tachie parameter raises PropertyChanged, which re-runs
            // UpdateSelectedItem and can set SelectedItem again. This flag stops that nested call
            // from writing the parameter a second time.
            if (isEditing)
            {
                return;
            }

            isEditing = true;
            // BeginEdit and EndEdit bracket both assignments, and the finally block raises EndEdit
            // even if a setter throws.
            BeginEdit?.Invoke(this, EventArgs.Empty);
            try
            {
                var layers = SelectedItem.Favorite.Layers;
                var filePath = SelectedItem.FilePath;

                tachieParameter.EnableLayers = layers;
                tachieParameter.FilePath = filePath;
            }
            finally
            {
                EndEdit?.Invoke(this, EventArgs.Empty);
                isEditing = false;
            }
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, since both ClearBindings and the control's
            // DataContextChanged may dispose the same instance.
            if (!disposedValue)
            {
                if (disposing)
                {
                    characterParameter.PropertyChanged -= CharacterParameter_PropertyChanged;
                    tachieParameter.PropertyChanged -= TachieParameter_PropertyChanged;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

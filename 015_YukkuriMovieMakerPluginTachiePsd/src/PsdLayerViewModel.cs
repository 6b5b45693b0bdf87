/*
 * Supplies a view model for one PSD layer with a thumbnail that is loaded on demand, plus a flag
 * that tells whether this layer starts any eye or mouth animation in the shared settings. Reading
 * Thumbnail starts one background load. A semaphore shared by every instance makes those loads run
 * one at a time, and the finished bitmap is stored and announced through PropertyChanged on the UI
 * dispatcher. A weak PropertyChanged subscription to the settings re-announces HasAnimation
 * without the settings keeping this object alive.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.Psd;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    class PsdLayerViewModel : PsdItemViewModel<PsdLayer>, IWeakEventListener
    {
        /// <summary>
        /// The count is 1 and the field is static, so loads from all instances of this class run
        /// one after another.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(1);

        private Task task;

        public BitmapSource Thumbnail
        {
            get
            {
                // Returns null until the load finishes. The task check stops repeated reads during
                // a load from queuing more loads. A load that returned early leaves task set, so
                // that item gets no retry.
                if (thumbnail is null && task is null)
                {
                    task = LoadThumbnail();
                }
                return thumbnail;
            }
        }

        private BitmapSource thumbnail;

        private readonly PsdFileSettings settings;

        /// <summary>
        /// True when the layer's Id is the first entry in the layer list of any eye or mouth
        /// animation. Animations with empty lists are skipped.
        /// </summary>
        public bool HasAnimation => Enumerable.Any(settings.EyeAnimations, x => !x.Layers.IsEmpty && x.Layers.First() == Id) || Enumerable.Any(settings.MouthAnimations, x => !x.Layers.IsEmpty && x.Layers.First() == Id);

        public PsdLayerViewModel(PsdLayer psdLayer, PsdFileSettings settings, ShiftLayerCommand shiftLayerCommand, SwitchLayerCommand switchLayerCommand) : base(psdLayer, shiftLayerCommand, switchLayerCommand)
        {
            this.settings = settings;

            // An empty property name subscribes to every property change on the settings, and each
            // change re-raises HasAnimation.
            PropertyChangedEventManager.AddListener(settings, this, string.Empty);
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Only notifications from PropertyChangedEventManager are handled. Returning false
            // reports the event as unhandled.
            if (managerType != typeof(PropertyChangedEventManager))
            {
                return false;
            }

            OnPropertyChanged(nameof(HasAnimation));

            return true;
        }


        private Task LoadThumbnail()
        {
            // The work runs as a continuation once the semaphore is acquired. The finally block
            // releases it on every path, including early returns and exceptions.
            return semaphore.WaitAsync().ContinueWith(_ =>
            {
                try
                {

                    if (psdItem.LayerRecordAndImage is null)
                    {
                        return;
                    }
                    PsdLayer psdLayer = new PsdLayer(psdItem.LayerRecordAndImage, 0);

                    LayerImageBuffer layerImageBuffer = psdLayer.LayerImageBuffer;
                    LayerMaskBuffer layerMaskBuffer = psdLayer.LayerMaskBuffer;

                    byte[] buffer;
                    // With a mask, the image pixels are combined with it. Without image data there
                    // is nothing to show, so the load ends with thumbnail still null.
                    if (layerImageBuffer is not null && layerMaskBuffer is not null)
                    {
                        buffer = new MaskedLayerImageBuffer(layerImageBuffer, layerMaskBuffer).ToBytes();
                    }
                    else if (layerImageBuffer is not null)
                    {
                        buffer = layerImageBuffer.ToBytes();
                    }
                    else
                    {
                        return;
                    }

                    // Stride is width times 4 because Bgra32 uses 4 bytes per pixel; for example,
                    // 120 pixels wide gives 480 bytes per row.
                    BitmapSource bitmapSource = BitmapSource.Create(layerImageBuffer.Width, layerImageBuffer.Height, 96, 96, PixelFormats.Bgra32, null, buffer, layerImageBuffer.Width * 4);
                    bitmapSource = ShellThumbnail.CropOpaqueRect(bitmapSource, false);
                    bitmapSource = ShellThumbnail.CropIfPortrait(bitmapSource);
                    var dpi = 0d;
                    // Access to the window and its PresentationSource is marshalled to the UI
                    // thread. M11 is the horizontal device scale, and it is 1 when no main window
                    // is found.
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

                    bitmapSource = ShellThumbnail.Resize(bitmapSource, 100);
                    bitmapSource = ShellThumbnail.MemoryOptimize(bitmapSource);
                    // A frozen bitmap can be read from any thread, which lets the UI bind to a
                    // bitmap created in this continuation.
                    bitmapSource?.Freeze();
                    thumbnail = bitmapSource;
                    if (thumbnail is not null)
                    {
                        // PropertyChanged is raised on the UI dispatcher so bindings refresh
                        // there.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            OnPropertyChanged(nameof(Thumbnail));
                        });
                    }
                    // The bitmap is kept, so a later read of Thumbnail returns it without a new
                    // load.
                    task = null;
                }
                catch
                {
                    // Clearing both fields lets the next read of Thumbnail start a new load.
                    thumbnail = null;
                    task = null;
                }
                finally
                {
                    semaphore.Release();
                }
            });
        }
    }
}

/*
 * Defines the timeline item for a still image file. The constructor watches the shared item-color
 * setting so the item's color follows it, and the FilePath setter also raises change notices for
 * Label and Description, which derive from the path. The item reports a zero content length, so
 * its duration is set on the timeline rather than by the media. Rendering goes through
 * ImageSource, and exo export puts an image-file filter ahead of the shared drawing filters.
 * GetFiles, ReplaceFile and GetResources each add the image path to what the base item reports.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    [Item(nameof(Texts.ImageItemName), "pack://application:,,,/Resources/Icons.xaml", "Image")]
    public class ImageItem : VisualItem
    {
        string filePath = "";

        public ImageItem()
        {
            // The subscription is skipped when no settings instance exists. The weak-event manager
            // keeps the settings object from holding the item alive.
            if (ItemSettings.Default != null)
                PropertyChangedEventManager.AddHandler(ItemSettings.Default.ItemColors, OnItemColorChanged, nameof(ItemSettings.Default.ItemColors.ImageItem));
        }

        void OnItemColorChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => OnPropertyChanged(nameof(ItemColor));

        public ImageItem(string file): this()
        {
            FilePath = file;
        }

        /// <summary>
        /// The attributes are there only to make the editor draw a reset-to-default button.
        /// JsonIgnore keeps the property out of saved projects.
        /// </summary>
        [Display(GroupName = nameof(Texts.EtcGroupName), ResourceType = typeof(Texts), Order = 10000)]
        [SetToDefaultItemCommandButton]
        [Newtonsoft.Json.JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; } = default!;

        [Display(
            GroupName = nameof(Texts.ImageGroupName),
            Name = nameof(Texts.ImageItemFilePathName),
            Description = nameof(Texts.ImageItemFilePathDesc),
            ResourceType = typeof(Texts),
            Order = 200)]
        [FileSelector(FileGroupType.Image, ShowThumbnail = true, PropertyEditorSize = PropertyEditorSize.Larger)]
        public string FilePath
        {
            get => filePath;
            set
            {
                // Label and Description are computed from the path, so they are raised together
                // with FilePath.
                Set(ref filePath, value, nameof(FilePath),
                    nameof(Label), nameof(Description));
            }
        }

        /// <summary>
        /// Zero makes ResetLength pick its fixed 300-frame default for this item.
        /// </summary>
        public override TimeSpan ContentLength => TimeSpan.Zero;
        public override TimeSpan OriginalContentLength => TimeSpan.Zero;


        /// <summary>
        /// An empty path shows the item type name. A path such as "dir/photo.png" shows
        /// "photo.png". Either way, the base label is appended.
        /// </summary>
        public override string Label => (string.IsNullOrEmpty(FilePath) ? Texts.ImageItemName : Path.GetFileName(FilePath)) + base.Label;
        public override System.Windows.Media.Color ItemColor
        {
            get => ItemSettings.Default.ItemColors.ImageItem;
            // The color is stored in the shared settings, not on the item, so setting it recolors
            // every image item.
            set => Set(() => ItemSettings.Default.ItemColors.ImageItem, value);
        }
        public override string Description => Texts.ImageItemName + " / " + FilePath + base.Description;

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene) => new ImageSource(devices, this);

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // The image-file filter is listed first, then the effect, inversion, fade and
            // standard-drawing filters for the same key frame index.
            foreach (var item in this.CreateExoItems(
                keyFrameIndex => [
                $"_name=画像ファイル\r\nfile={FilePath}",
                ..this.GetDrawingExoFilters(keyFrameIndex, outputDescription)],
                IsClippingWithObjectAbove))
            {
                yield return await ValueTask.FromResult(item);
            }
        }

        public override IEnumerable<string> GetFiles()
        {
            foreach (var file in base.GetFiles())
            {
                yield return file;
            }
            // The path is yielded even when it is empty.
            yield return FilePath;
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            // Only an exact string match is replaced.
            if (FilePath == from)
            {
                FilePath = to;
            }
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            // A resource is added only when the path parses as an image resource.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.Image, out var resource))
            {
                yield return resource;
            }
        }
    }
}

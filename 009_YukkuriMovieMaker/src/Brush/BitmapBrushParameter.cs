/*
 * Describes a brush that fills with an image or video file. It holds the file path, playback rate,
 * start offset and the extend mode for each axis, and hands itself to BitmapBrushSource when a
 * brush is built. It also reports its one file for file listing and path replacement. That file is
 * further reported as a timeline resource, typed as video or image by the file-extension settings.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Brush
{
    class BitmapBrushParameter : ScalableDrawingBrushParameterBase, IFileItem, IResourceItem
    {
        string filePath = string.Empty;
        double playbackRate = 100;
        TimeSpan contentOffset = TimeSpan.Zero;
        ExtendMode extendModeX = ExtendMode.Wrap;
        ExtendMode extendModeY = ExtendMode.Wrap;

        [Display(Name = nameof(Texts.BitmapBrushParameterFilePathName), Description = nameof(Texts.BitmapBrushParameterFilePathDesc), ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Image, ShowThumbnail = true)]
        public string FilePath { get => filePath; set => Set(ref filePath, value); }

        /// <summary>
        /// The slider covers -400 to 400 percent, while the Range attribute accepts values out to
        /// ±100000; the default is 100 percent.
        /// </summary>
        [Display(Name = nameof(Texts.BitmapBrushParameterPlaybackRateName), Description = nameof(Texts.BitmapBrushParameterPlaybackRateDesc), ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", -400, 400)]
        [Range(-100000, 100000)]
        [DefaultValue(100)]
        public double PlaybackRate { get => playbackRate; set => Set(ref playbackRate, value); }

        [Display(Name = nameof(Texts.BitmapBrushParameterContentOffsetName), Description = nameof(Texts.BitmapBrushParameterContentOffsetDesc), ResourceType = typeof(Texts))]
        [TimeSpanRange]
        [TimeSpanDefaultValue
        ]
        [TimeSpanEditor]
        public TimeSpan ContentOffset { get => contentOffset; set => Set(ref contentOffset, value); }

        /// <summary>
        /// Both extend modes share display Order 450, and each uses the same text for its name and
        /// its description.
        /// </summary>
        [Display(Name = nameof(Texts.BrushParameterExtendModeX), Description = nameof(Texts.BrushParameterExtendModeX), ResourceType = typeof(Texts), Order = 450)]
        [EnumComboBox]
        public ExtendMode ExtendModeX { get => extendModeX; set => Set(ref extendModeX, value); }

        [Display(Name = nameof(Texts.BrushParameterExtendModeY), Description = nameof(Texts.BrushParameterExtendModeY), ResourceType = typeof(Texts), Order = 450)]
        [EnumComboBox]
        public ExtendMode ExtendModeY { get => extendModeY; set => Set(ref extendModeY, value); }

        /// <summary>
        /// Passes this parameter object itself rather than copied values, so the brush source reads
        /// its settings from here.
        /// </summary>
        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new BitmapBrushSource(devices, this);
        }
        public IEnumerable<string> GetFiles()
        {
            // Always yields exactly one entry, even when FilePath is still empty.
            return [FilePath];
        }

        public void ReplaceFile(string from, string to)
        {
            // The match is an exact string comparison, and any other path leaves FilePath as it
            // is.
            if (FilePath == from)
            {
                FilePath = to;
            }
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            // Reads the filePath field, which holds the same value as FilePath.
            var filetype = SettingsBase<FileSettings>.Default.FileExtensions.GetFileType(filePath);
            // Any file type whose flags include Video counts as video; every other type, including
            // one the settings do not recognise, is treated as an image.
            var resourceType = filetype.HasFlag(FileType.Video) ? TimelineResourceType.Video : TimelineResourceType.Image;
            // When the path cannot be parsed, nothing is yielded and the sequence is empty.
            if (TimelineResource.TryParseFromPath(FilePath, resourceType, out var resource))
            {
                yield return resource;
            }
        }
    }
}

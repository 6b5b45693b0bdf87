/*
 * Defines a video effect that draws an image or video file behind the item. It stores the file
 * path, the playback rate, animated position, opacity and zoom, and four animated margins. It
 * hands itself to a player-side processor for rendering. The path is also exposed through the file
 * and resource interfaces, so file listings, path replacement and resource lookup include it. For
 * exo export the settings are split into two filter blocks: one for the margins, and one scripted
 * block carrying position, opacity, zoom, file and rate.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.BackgroundImageEffectName), ["YMM4Key_EffectCategoryDecorationName"], ["背景", "background", "テクスチャ", "texture", "動画ファイル合成", "画像ファイル合成"], ResourceType = typeof(Texts))]
    class BackgroundImageEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        private string filePath = "";
        /// <summary>
        /// Playback rate in percent. It defaults to 100, and the Range attribute allows values from
        /// -100000 up to 100000, negatives included.
        /// </summary>
        private double playbackRate = 100;

        [Display(GroupName = nameof(Texts.BackgroundImageGroupName), Name = nameof(Texts.BackgroundImageEffectPlaybackRateName), Description = nameof(Texts.BackgroundImageEffectPlaybackRateDesc), Order = 140, ResourceType = typeof(Texts))]
        [Range(-100000, 100000)]
        [DefaultValue(100.0)]
        [TextBoxSlider("F1", "%", -400, 400)]
        public double PlaybackRate
        {
            get => playbackRate;
            set => Set(ref playbackRate, value);
        }

        [Display(GroupName = nameof(Texts.BackgroundImageGroupName), Name = nameof(Texts.BackgroundImageEffectFilePathName), Description = nameof(Texts.BackgroundImageEffectFilePathDesc), Order = 150, ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.ImageItem, ShowThumbnail = true)]
        public string FilePath
        {
            get => filePath;
            // The label shows the file name, so a path change also passes Label's name to Set.
            set => Set(ref filePath, value, nameof(Label));
        }

        /// <summary>
        /// Only the file-name part of the path is shown; for example, a path ending in bg.png gives
        /// the effect name, a space and bg.png. A blank path leaves just the name and a trailing
        /// space.
        /// </summary>
        public override string Label => Texts.BackgroundImageEffectName + " " + (string.IsNullOrWhiteSpace(FilePath) ? string.Empty : Path.GetFileName(FilePath));

        [Display(GroupName = nameof(Texts.BackgroundImageGroupName), Name = nameof(Texts.BackgroundImageEffectXName), Description = nameof(Texts.BackgroundImageEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.BackgroundImageGroupName), Name = nameof(Texts.BackgroundImageEffectYName), Description = nameof(Texts.BackgroundImageEffectYDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.BackgroundImageGroupName), Name = nameof(Texts.BackgroundImageEffectOpacityName), Description = nameof(Texts.BackgroundImageEffectOpacityDesc), Order = 120, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public virtual Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.BackgroundImageGroupName), Name = nameof(Texts.BackgroundImageEffectZoomName), Description = nameof(Texts.BackgroundImageEffectZoomDesc), Order = 130, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public virtual Animation Zoom { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.BackgroundImageEffectTopName), Description = nameof(Texts.BackgroundImageEffectTopDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Top { get; } = new Animation(0, 0, 100000);
        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.BackgroundImageEffectBottomName), Description = nameof(Texts.BackgroundImageEffectBottomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Bottom { get; } = new Animation(0, 0, 100000);
        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.BackgroundImageEffectLeftName), Description = nameof(Texts.BackgroundImageEffectLeftDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Left { get; } = new Animation(0, 0, 100000);
        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.BackgroundImageEffectRightName), Description = nameof(Texts.BackgroundImageEffectRightDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Right { get; } = new Animation(0, 0, 100000);

        /// <summary>
        /// All eight animations are listed here. FilePath and PlaybackRate are plain values and are
        /// not animated.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Opacity, Zoom, Left, Top, Right, Bottom];

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.BackgroundImageEffect(devices, this);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The export frame rate is passed to every ToExoString call together with
            // keyFrameIndex.
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The margin block is emitted first. Its four margins are written as whole pixels with
            // F0, and its last key is a fixed 0.
            yield return $"_name=領域拡張\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"上={Top.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"下={Bottom.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"左={Left.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"右={Right.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"塗りつぶし=0\r\n";
            // The second block carries X, Y and Zoom with two decimals. Opacity goes through
            // ToExoStringForOpacityToTransparency rather than ToExoString. Each backslash in
            // FilePath is doubled because the path is written inside a quoted string. The rate is
            // formatted with F1, so 100 is written as 100.0.
            yield return $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Opacity.ToExoStringForOpacityToTransparency(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={Zoom.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=背景画像@YMM4\r\n" +
                $"param=" +
                $"local file=\"{FilePath?.Replace(@"\", @"\\")}\";" +
                $"local playbackRate={PlaybackRate:F1};\r\n";
        }

        public override IEnumerable<string> GetFiles()
        {
            // Files reported by the base class come first. FilePath follows as stored, with no
            // check for an empty string.
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }
            yield return FilePath;
        }

        public override void ReplaceFile(string from, string to)
        {
            // The base class handles its own files first. FilePath is replaced only on an exact,
            // case-sensitive string match. The assignment goes through the setter, so Label's name
            // reaches Set as well.
            base.ReplaceFile(from, to);
            if (FilePath == from)
            {
                FilePath = to;
            }
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var resource in base.GetResources())
            {
                yield return resource;
            }
            // Reads the backing field directly. A resource is yielded only when the path parses as
            // an image resource.
            if (TimelineResource.TryParseFromPath(filePath, TimelineResourceType.Image, out var resource2))
            {
                yield return resource2;
            }
        }
    }
}

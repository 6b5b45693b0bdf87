/*
 * Defines a texture effect that combines an image or video file with the item. It has animated
 * position, zoom and rotation, plus playback rate, content offset and inversion settings. The file
 * path drives the label, the file list, relinking and the timeline resource list, so a change to
 * how FilePath is stored affects all four. Exo export writes a single video-file compositing
 * block, and Rotation, ContentOffset and IsInverted, marked YMM4Only, are not written there.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Project.Effects
{
    //テクスチャ
    [VideoEffect(nameof(Texts.TextureEffectName), [VideoEffectCategories.Decoration], ["前景", "foreground", "テクスチャ", "texture", "動画ファイル合成", "画像ファイル合成"], ResourceType = typeof(Texts))]
    internal class TextureEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        /// <summary>
        /// Appends the file name without its directory; for example, a path ending in
        /// textures\wood.png adds wood.png. A blank path leaves only the effect name followed by a
        /// trailing space.
        /// </summary>
        public override string Label
            => Texts.TextureEffectName + " " + (string.IsNullOrWhiteSpace(FilePath) ? string.Empty : Path.GetFileName(FilePath));

        private string filePath = "";
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectFilePathName), Description = nameof(Texts.TextureEffectFilePathDesc), Order = 160, ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.Texture, ShowThumbnail = true)]
        public string FilePath
        {
            get => filePath;
            // nameof(Label) is passed to Set along with the value because Label is derived from
            // this path.
            set => Set(ref filePath, value, nameof(Label));
        }

        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectXName), Description = nameof(Texts.TextureEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectYName), Description = nameof(Texts.TextureEffectYDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectZoomName), Description = nameof(Texts.TextureEffectZoomDesc), Order = 130, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public virtual Animation Zoom { get; } = new Animation(100, 0, 100000);
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectRotationName), Description = nameof(Texts.TextureEffectRotationDesc), Order = 140, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        [YMM4Only]
        public Animation Rotation { get; } = new Animation(0, -100000, 100000);
        private double playbackRate = 100;
        /// <summary>
        /// Range allows -100000 to 100000 percent while the slider shows -400 to 400, and the
        /// default of 100 matches the field initializer.
        /// </summary>
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectPlaybackRateName), Description = nameof(Texts.TextureEffectPlaybackRateDesc), Order = 170, ResourceType = typeof(Texts))]
        [Range(-100000, 100000)]
        [System.ComponentModel.DefaultValue(100.0)]
        [TextBoxSlider("F1", "%", -400, 400)]
        public double PlaybackRate
        {
            get => playbackRate;
            set => Set(ref playbackRate, value);
        }

        private TimeSpan contentOffset = TimeSpan.Zero;
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectContentOffsetName), Description = nameof(Texts.TextureEffectContentOffsetDesc), Order = 180, ResourceType = typeof(Texts))]
        [TimeSpanRange()]
        [TimeSpanDefaultValue()]
        [TimeSpanEditor]
        [YMM4Only]
        public TimeSpan ContentOffset
        {
            get => contentOffset;
            set => Set(ref contentOffset, value);
        }

        private bool isInverted = false;
        [Display(GroupName = nameof(Texts.TextureGroupName), Name = nameof(Texts.TextureEffectIsInvertedName), Description = nameof(Texts.TextureEffectIsInvertedDesc), Order = 190, ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool IsInverted
        {
            get => isInverted;
            set => Set(ref isInverted, value);
        }
        /// <summary>
        /// The position and loop flags are fixed values. PlaybackRate uses F1, so the default 100
        /// is written as 100.0; X and Y use F0, Zoom uses F1, and FilePath is written as stored.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;

            yield return $"""
                _name=動画ファイル合成
                _disable={(IsEnabled ? 0 : 1)}
                再生位置=1
                再生速度={PlaybackRate:F1}
                X={X.ToExoString(keyFrameIndex, "F0", fps)}
                Y={Y.ToExoString(keyFrameIndex, "F0", fps)}
                拡大率={Zoom.ToExoString(keyFrameIndex, "F1", fps)}
                ループ再生=1
                動画ファイルの同期=0
                ループ画像=1
                file={FilePath}
                """ + "\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.TextureEffect(devices, this);
        }

        /// <summary>
        /// Rotation is listed even though exo export omits it; PlaybackRate, ContentOffset and
        /// IsInverted are plain values and are not listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Zoom, Rotation];

        /// <summary>
        /// FilePath is yielded even when empty, after every base-class file.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }
            yield return FilePath;
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            // Uses plain string equality, so the path is replaced only when it matches from
            // exactly, including case.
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
            // A resource is yielded only when the path parses as an image-type timeline resource;
            // otherwise nothing is added beyond the base results.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.Image, out var resource))
            {
                yield return resource;
            }
        }
    }
}

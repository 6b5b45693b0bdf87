/*
 * Scales video by an overall zoom and separate horizontal and vertical factors, all percentages
 * with default 100, with an option for nearest-neighbor sampling. The Label combines the factors,
 * the exo block writes them as a resize filter, and CreateVideoEffect hands this instance with the
 * graphics devices to the player-side ZoomEffect. The attribute marks it as not AviUtl-supported,
 * and the class is internal.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.ZoomEffectName), [VideoEffectCategories.Drawing], ["zoom", "aspect", "アスペクト比", "縦横比"], isAviUtlSupported: false, isEffectItemSupported: true, ResourceType = typeof(Texts))]
    class ZoomEffect : VideoEffectBase
    {
        /// <summary>
        /// Each axis shows its factor times Zoom divided by 100, evaluated at frame 0 of a
        /// one-frame, 30 fps timeline; Zoom 200 with ZoomY 50 shows vertical 100%. The vertical
        /// value comes first.
        /// </summary>
        public override string Label => $"{Texts.ZoomEffectName} {Texts.ZoomEffectVLabel}{ZoomY.GetValue(0, 1, 30) * Zoom.GetValue(0, 1, 30) / 100:F0}%, {Texts.ZoomEffectHLabel}{ZoomX.GetValue(0, 1, 30) * Zoom.GetValue(0, 1, 30) / 100:F0}%";

        [Display(GroupName = nameof(Texts.ZoomGroupName), Name = nameof(Texts.ZoomEffectZoomName), Description = nameof(Texts.ZoomEffectZoomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation Zoom { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.ZoomGroupName), Name = nameof(Texts.ZoomEffectZoomXName), Description = nameof(Texts.ZoomEffectZoomXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation ZoomX { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.ZoomGroupName), Name = nameof(Texts.ZoomEffectZoomYName), Description = nameof(Texts.ZoomEffectZoomYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 500)]
        public Animation ZoomY { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.ZoomGroupName), Name = nameof(Texts.ZoomEffectIsNearestNeighborName), Description = nameof(Texts.ZoomEffectIsNearestNeighborDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider(PropertyEditorSize = PropertyEditorSize.Half)]
        public bool IsNearestNeighbor
        {
            get => isNearestNeighbor;
            set => Set(ref isNearestNeighbor, value);
        }
        /// <summary>
        /// Off by default.
        /// </summary>
        bool isNearestNeighbor;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // Writes the three percentages with two decimals and the nearest-neighbor switch as 1
            // or 0; the F0 format on that int changes nothing.
            yield return $"""
                _name=リサイズ
                _disable={(IsEnabled ? 0 : 1)}
                拡大率={Zoom.ToExoString(keyFrameIndex, "F2", fps)}
                X={ZoomX.ToExoString(keyFrameIndex, "F2", fps)}
                Y={ZoomY.ToExoString(keyFrameIndex, "F2", fps)}
                補間なし={(IsNearestNeighbor ? 1 : 0):F0}

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.ZoomEffect(devices, this);
        }

        /// <summary>
        /// The three percentages animate; the nearest-neighbor switch is a plain bool and is not
        /// listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Zoom, ZoomX, ZoomY];
    }
}

/*
 * Holds a four-sided crop: animated Top, Bottom, Left and Right margins in pixels, plus a
 * centering switch. CreateExoVideoFilters writes them as an exo clipping block. CreateVideoEffect
 * passes this object to the player-side CropEffect processor, which reads the same properties when
 * it renders.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("CropEffectName", ["YMM4Key_EffectCategoryCompositionName"], ["clipping", "crop", "クロップ"], false, ResourceType = typeof(Texts))]
    public class CropEffect : VideoEffectBase
    {
        /// <summary>
        /// Each side is read at frame 0 of a one-frame item at 30 fps. The label lists the opening
        /// margins rounded to whole pixels, each after its one-character side marker.
        /// </summary>
        public override string Label => $"{Texts.CropEffectName} 上{Top.GetValue(0, 1, 30):F0}px, 下{Bottom.GetValue(0, 1, 30):F0}px, 左{Left.GetValue(0, 1, 30):F0}px, 右{Right.GetValue(0, 1, 30):F0}px";

        /// <summary>
        /// The slider covers 0 to 500 px, while the Animation is built with 0 and 100000. Margins
        /// larger than the slider end can still be entered.
        /// </summary>
        [Display(GroupName = nameof(Texts.CropGroupName), Name = nameof(Texts.CropEffectTopName), Description = nameof(Texts.CropEffectTopDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Top { get; } = new Animation(0, 0, 100000);

        [Display(GroupName = nameof(Texts.CropGroupName), Name = nameof(Texts.CropEffectBottomName), Description = nameof(Texts.CropEffectBottomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Bottom { get; } = new Animation(0, 0, 100000);

        [Display(GroupName = nameof(Texts.CropGroupName), Name = nameof(Texts.CropEffectLeftName), Description = nameof(Texts.CropEffectLeftDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Left { get; } = new Animation(0, 0, 100000);

        [Display(GroupName = nameof(Texts.CropGroupName), Name = nameof(Texts.CropEffectRightName), Description = nameof(Texts.CropEffectRightDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Right { get; } = new Animation(0, 0, 100000);

        /// <summary>
        /// This is a plain bool rather than an Animation, so it holds one value for the whole item
        /// and GetAnimatables leaves it out.
        /// </summary>
        bool isCentering = true;
        [Display(GroupName = nameof(Texts.CropGroupName), Name = nameof(Texts.CropEffectIsCenteringName), Description = nameof(Texts.CropEffectIsCenteringDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsCentering { get => isCentering; set => Set(ref isCentering, value); }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // All four margins are rounded to whole pixels. The centering switch is read from the
            // backing field and written as 1 when on and 0 when off.
            yield return $"""
                _name=クリッピング
                _disable={(IsEnabled ? 0 : 1)}
                上={Top.ToExoString(keyFrameIndex, "F0", fps)}
                下={Bottom.ToExoString(keyFrameIndex, "F0", fps)}
                左={Left.ToExoString(keyFrameIndex, "F0", fps)}
                右={Right.ToExoString(keyFrameIndex, "F0", fps)}
                中心の位置を変更={(isCentering ? 1 : 0)}

                """;

        }
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.CropEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Top, Bottom, Left, Right];
    }
}

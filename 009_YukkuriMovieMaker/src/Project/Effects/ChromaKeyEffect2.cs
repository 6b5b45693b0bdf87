/*
 * Stores the settings of a chroma key video effect: a key colour, a distance mode, animated
 * threshold, smoothness and despill values, and an invert switch. CreateVideoEffect passes this
 * instance, together with the graphics devices, to ChromaKeyEffectProcessor2.
 * CreateExoVideoFilters writes the same settings as one animation-effect filter block for exo
 * export. GetAnimatables hands the three Animation values to the base class. A write-only legacy
 * Threshold property rescales values from an older scale into Threshold2.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("ChromaKeyEffectName", [VideoEffectCategories.Composition], ["chroma key"], ResourceType = typeof(Texts), IsAviUtlSupported = false)]
    public class ChromaKeyEffect2 : VideoEffectBase
    {
        /// <summary>
        /// The label appends the key colour as six uppercase hex digits, two per channel in R, G, B
        /// order, so the default green gives "#00FF00".
        /// </summary>
        public override string Label => $"{Texts.ChromaKeyEffectName} #{KeyColor.R:X2}{KeyColor.G:X2}{KeyColor.B:X2}";

        [Display(GroupName = nameof(Texts.ChromaKeyEffectName), Name = nameof(Texts.ChromaKeyEffectDistanceModeName), Description = nameof(Texts.ChromaKeyEffectDistanceModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public ChromakeyDistanceMode DistanceMode
        {
            get => distanceMode;
            set => Set(ref distanceMode, value);
        }
        ChromakeyDistanceMode distanceMode = ChromakeyDistanceMode.YUVIgnoreLuma;
        [Display(GroupName = nameof(Texts.ChromaKeyEffectName), Name = nameof(Texts.ChromaKeyEffectColorName), Description = nameof(Texts.ChromaKeyEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color KeyColor
        {
            get => keyColor;
            set => Set(ref keyColor, value);
        }
        Color keyColor = Color.FromRgb(0, 255, 0);
        [Display(GroupName = nameof(Texts.ChromaKeyEffectName), Name = nameof(Texts.Threshold), Description = nameof(Texts.ChromaKeyEffectThresholdDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 50)]
        public Animation Threshold2 { get; } = new Animation(30, 0, 100);
        [Display(GroupName = nameof(Texts.ChromaKeyEffectName), Name = nameof(Texts.Smoothness), Description = nameof(Texts.ChromaKeyEffectSmoothnessDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 10)]
        public Animation Smoothness { get; } = new Animation(2, 0, 100);
        [Display(GroupName = nameof(Texts.ChromaKeyEffectName), Name = nameof(Texts.ChromaKeyEffectDespillName), Description = nameof(Texts.ChromaKeyEffectDespillDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 50)]
        public Animation Despill { get; } = new(0, 0, 200);

        [Display(GroupName = nameof(Texts.ChromaKeyEffectName), Name = nameof(Texts.ChromaKeyEffectInvertName), Description = nameof(Texts.ChromaKeyEffectInvertDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInvert { get => isInvert; set => Set(ref isInvert, value); }
        bool isInvert;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Each animated value becomes its own track, written as two-decimal text for the given
            // keyframe index at the export frame rate. The colour reuses the label's hex form, and
            // the invert flag (1 or 0) and the integer value of DistanceMode go into param as
            // Lua-style locals.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={Threshold2.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Smoothness.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Despill.ToExoString(keyFrameIndex, "F2", fps)}
                name=クロマキー@YMM4-未実装
                param=local color={KeyColor.R:X2}{KeyColor.G:X2}{KeyColor.B:X2}
                local isInvert={(IsInvert ? 1 : 0)};local distanceMode={(int)DistanceMode};
                """;
            //出力的にTexts.ChromaKeyEffectNameの位置の展開が適切ではない為、exo出力の安定化として未実装エフェクトに変更しています。
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new ChromaKeyEffectProcessor2(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Only the three Animation properties are returned, because KeyColor, DistanceMode and
            // IsInvert are plain values rather than animations.
            return [Threshold2, Smoothness, Despill];
        }

        /// <summary>
        /// The property has no getter, so it can only be written. Assigning an old-style threshold
        /// copies it into Threshold2 and then divides every stored value by 1.51. For example, an
        /// old threshold of 45.3 ends up as 30.
        /// </summary>
        [Obsolete("Use Threshold2 instead")]
        public Animation Threshold
        {
            set
            {
                Threshold2.CopyFrom(value);
                // The scaling must come after CopyFrom, because the copy would otherwise overwrite
                // the rescaled values.
                Threshold2.MultiplyToEachValues(1 / 1.51);
            }
        }
    }
}

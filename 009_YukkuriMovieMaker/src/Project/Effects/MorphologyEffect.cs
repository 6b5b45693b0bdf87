/*
 * Holds the settings for an erode or dilate filter. Mode picks the operation, and Width and Height
 * give the animated kernel size in pixels. All three are read by the processor that
 * CreateVideoEffect builds from this object. The label names the chosen operation, and AviUtl
 * export writes no filter for this effect.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Erodes or dilates the image by a kernel of Width x Height pixels; it has no AviUtl counterpart.
    /// </summary>
    [VideoEffect(nameof(Texts.MorphologyEffectName), [VideoEffectCategories.Filtering], ["morphology", "erode", "dilate", "収縮", "膨張"], isAviUtlSupported: false, ResourceType = typeof(Texts))]
    public class MorphologyEffect : VideoEffectBase
    {
        /// <summary>
        /// Any mode other than Dilate is labelled as Erode. The Mode setter raises Label, so the
        /// name follows the combo box.
        /// </summary>
        public override string Label => $"{Texts.MorphologyEffectName} {(Mode == MorphologyEffectMode.Dilate ? Texts.MorphologyEffectModeDilateName : Texts.MorphologyEffectModeErodeName)}";

        [Display(GroupName = nameof(Texts.MorphologyGroupName), Name = nameof(Texts.MorphologyEffectModeName), Description = nameof(Texts.MorphologyEffectModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public MorphologyEffectMode Mode { get => mode; set => Set(ref mode, value, nameof(Mode), nameof(Label)); }
        /// <summary>
        /// Erode is the default operation.
        /// </summary>
        MorphologyEffectMode mode = MorphologyEffectMode.Erode;

        /// <summary>Kernel size in pixels; Direct2D's morphology effect takes 1 to 100.</summary>
        [Display(GroupName = nameof(Texts.MorphologyGroupName), Name = nameof(Texts.MorphologyEffectWidthName), Description = nameof(Texts.MorphologyEffectWidthDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "px", 1, 10)]
        public Animation Width { get; } = new Animation(1, 1, 100);

        /// <summary>
        /// The slider spans 1 to 10 px, but typed or animated values may reach 100, the same as
        /// Width.
        /// </summary>
        [Display(GroupName = nameof(Texts.MorphologyGroupName), Name = nameof(Texts.MorphologyEffectHeightName), Description = nameof(Texts.MorphologyEffectHeightDesc), Order = 120, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "px", 1, 10)]
        public Animation Height { get; } = new Animation(1, 1, 100);

        /// <summary>
        /// An empty sequence means AviUtl export writes no filter line here.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription) => [];

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.MorphologyEffect(devices, this);
        }

        /// <summary>
        /// Mode is a plain value, so only the two kernel sizes take part in animation.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Width, Height];
    }
}

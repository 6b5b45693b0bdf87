/*
 * Holds the settings for a fade through a solid color: the color, a hold percentage, and an easing
 * type and mode. CreateTransition passes this same object to each new ColorFadeTransitionSource,
 * and that source reads the properties again on every update, so edits apply without creating a
 * new source. GetAnimatables returns an empty list because none of these values change over the
 * timeline.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Player.Video;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transition
{
    class ColorFadeTransitionParameter : TransitionParameterBase
    {
        public override ITransitionSource CreateTransition(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after)
            => new ColorFadeTransitionSource(devices, before, after, this);

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];

        private Color color = Colors.Black;
        [Display(Name = nameof(Texts.ColorFadeTransitionParameterColorName), Description = nameof(Texts.ColorFadeTransitionParameterColorDesc), Order = 0, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color
        {
            get => color;
            set => Set(ref color, value);
        }

        /// <summary>
        /// Percentage of the transition during which the color fully covers the screen. The source
        /// clamps it to 0–100 and treats NaN as 0. With 40, the fade in and the fade out each take
        /// 30% of the duration.
        /// </summary>
        private double hold = 0.0;
        [Display(Name = nameof(Texts.ColorFadeTransitionParameterHoldName), Description = nameof(Texts.ColorFadeTransitionParameterHoldDesc), Order = 100, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 100)]
        [Range(0, 100)]
        [DefaultValue(0.0)]
        public double Hold
        {
            get => hold;
            set => Set(ref hold, value);
        }

        /// <summary>
        /// The easing shapes each fade side separately, not the transition as a whole, because the
        /// source feeds it a 0–1 value per side.
        /// </summary>
        private EasingType easingType = EasingType.Sine;
        [Display(Name = nameof(Texts.TransitionParameterEasingTypeName), Description = nameof(Texts.TransitionParameterEasingTypeDesc), Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingType EasingType
        {
            get => easingType;
            set => Set(ref easingType, value);
        }

        private EasingMode easingMode = EasingMode.InOut;
        /// <summary>
        /// Shares Order 200 with EasingType, so the two appear together in the editor.
        /// </summary>
        [Display(Name = nameof(Texts.TransitionParameterEasingModeName), Description = nameof(Texts.TransitionParameterEasingModeDesc), Order = 200, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public EasingMode EasingMode
        {
            get => easingMode;
            set => Set(ref easingMode, value);
        }
    }
}

/*
 * Holds the user-editable settings of a square gradient brush: a list of color stops, four
 * animated values (size, center X and Y, angle) and two fixed modes. CreateBrush hands this same
 * object to a new SquareGradientBrushSource, which reads these properties again on every update,
 * so later edits here reach an existing brush source.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    internal class SquareGradientBrushParameter : BrushParameterBase
    {
        /// <summary>
        /// The list itself is immutable, so adding or removing a stop means assigning a new list
        /// through this setter.
        /// </summary>
        [Display(Name = nameof(Texts.SquareGradientBrushParameterGradientStopsName), Description = nameof(Texts.SquareGradientBrushParameterGradientStopsDesc), ResourceType = typeof(Texts))]
        [GradientStopsEditor]
        public System.Collections.Immutable.ImmutableList<GradientStop> Stops
        {
            get => gradientStops; set => Set(ref gradientStops, value);
        }
        [Display(Name = nameof(Texts.SquareGradientBrushParameterSizeName), Description = nameof(Texts.SquareGradientBrushParameterSizeDesc), ResourceType = typeof(Texts))]
        [ConditionalUnitAnimationSlider("F1", nameof(CoordinateMode), 0, 500)]
        public Animation Size { get; } = new Animation(100, -100000, 100000);
        [Display(Name = nameof(Texts.SquareGradientBrushParameterCenterXName), Description = nameof(Texts.SquareGradientBrushParameterCenterXDesc), ResourceType = typeof(Texts))]
        [ConditionalUnitAnimationSlider("F1", nameof(CoordinateMode), -500, 500)]
        public Animation CenterX { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.SquareGradientBrushParameterCenterYName), Description = nameof(Texts.SquareGradientBrushParameterCenterYDesc), ResourceType = typeof(Texts))]
        [ConditionalUnitAnimationSlider("F1", nameof(CoordinateMode), -500, 500)]
        public Animation CenterY { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.SquareGradientBrushParameterAngleName), Description = nameof(Texts.SquareGradientBrushParameterAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);
        [Display(Name = nameof(Texts.SquareGradientBrushParameterCoordinateModeName), Description = nameof(Texts.SquareGradientBrushParameterCoordinateModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public CoordinateMode CoordinateMode
        {
            get => coordinateMode; set => Set(ref coordinateMode, value);
        }
        [Display(Name = nameof(Texts.SquareGradientBrushParameterExtendModeName), Description = nameof(Texts.SquareGradientBrushParameterExtendModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public ExtendMode ExtendMode
        {
            get => extendMode; set => Set(ref extendMode, value);
        }
        /// <summary>
        /// The field initializer first sets an empty list; the constructor then replaces it with
        /// two stops, white at offset 0 and black at offset 1.
        /// </summary>
        public SquareGradientBrushParameter()
        {
            Stops =
            [
                new GradientStop(0, System.Windows.Media.Colors.White),
                new GradientStop(1, System.Windows.Media.Colors.Black)
            ];
        }

        private System.Collections.Immutable.ImmutableList<GradientStop> gradientStops = System.Collections.Immutable.ImmutableList<GradientStop>.Empty;
        private CoordinateMode coordinateMode;
        private ExtendMode extendMode;

        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices)
        {
            return new SquareGradientBrushSource(devices, this);
        }

        /// <summary>
        /// Only these four values are animated; Stops, CoordinateMode and ExtendMode are plain
        /// values and are not listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Size, CenterX, CenterY, Angle];
    }
}

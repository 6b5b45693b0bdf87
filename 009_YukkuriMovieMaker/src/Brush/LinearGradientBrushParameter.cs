using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// Linear gradient fill: the stops run Size pixels along the direction Angle, the band centred
    /// Offset pixels from the middle of the drawing along that direction.
    /// </summary>
    internal class LinearGradientBrushParameter : BrushParameterBase
    {
        [Display(Name = nameof(Texts.LinearGradientBrushParameterGradientStopsName), Description = nameof(Texts.LinearGradientBrushParameterGradientStopsDesc), ResourceType = typeof(Texts))]
        [GradientStopsEditor]
        public ImmutableList<GradientStop> Stops { get => stops; set => Set(ref stops, value); }

        [Display(Name = nameof(Texts.LinearGradientBrushParameterAngleName), Description = nameof(Texts.LinearGradientBrushParameterAngleDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.LinearGradientBrushParameterOffsetName), Description = nameof(Texts.LinearGradientBrushParameterOffsetDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Offset { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.LinearGradientBrushParameterSizeName), Description = nameof(Texts.LinearGradientBrushParameterSizeDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 1000)]
        public Animation Size { get; } = new Animation(500, 0, 100000);

        [Display(Name = nameof(Texts.LinearGradientBrushParameterExtendModeName), Description = nameof(Texts.LinearGradientBrushParameterExtendModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public ExtendMode ExtendMode { get => extendMode; set => Set(ref extendMode, value); }

        ImmutableList<GradientStop> stops = [new GradientStop(0, System.Windows.Media.Colors.White), new GradientStop(1, System.Windows.Media.Colors.Black)];
        ExtendMode extendMode;

        public override IBrushSource CreateBrush(IGraphicsDevicesAndContext devices) => new LinearGradientBrushSource(devices, this);

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Angle, Offset, Size];
    }
}

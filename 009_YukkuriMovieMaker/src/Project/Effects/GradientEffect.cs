/*
 * Describes a gradient overlay: its type, colour stops, centre, size, rotation, opacity, extend
 * mode and blend mode. A new effect starts as a black-to-white gradient. Rendering passes this
 * object to the player's processor of the same name. Exo export writes one gradient block from the
 * first two stops and scales the width by gradient type. Stops and ExtendMode carry YMM4Only and
 * are not fully written to the exo block.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;
using GradientStop = YukkuriMovieMaker.Brush.GradientStop;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("GradientEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["Gradation"], true, true, ResourceType = typeof(Texts))]
    public class GradientEffect : VideoEffectBase
    {
        /// <summary>
        /// Falls back to an empty string if the localized name resolves to null.
        /// </summary>
        public override string Label => Texts.GradientEffectName ?? "";

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectGradientTypeName), Description = nameof(Texts.GradientEffectGradientTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public GradientType GradientType { get => gradientType; set => Set(ref gradientType, value); }

        /// <summary>
        /// The stops are held as an immutable list, so a change goes through the setter as a new
        /// list.
        /// </summary>
        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectGradientStopsName), Description = nameof(Texts.GradientEffectGradientStopsDesc), ResourceType = typeof(Texts))]
        [GradientStopsEditor]
        [YMM4Only]
        public System.Collections.Immutable.ImmutableList<GradientStop> Stops { get => gradientStops; set => Set(ref gradientStops, value); }
        /// <summary>
        /// Starts empty, but the constructor replaces it with two stops.
        /// </summary>
        System.Collections.Immutable.ImmutableList<GradientStop> gradientStops = [];

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectXName), Description = nameof(Texts.GradientEffectXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectYName), Description = nameof(Texts.GradientEffectYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectOpacityName), Description = nameof(Texts.GradientEffectOpacityDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectSizeName), Description = nameof(Texts.GradientEffectSizeDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Size { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectRotationName), Description = nameof(Texts.GradientEffectRotationDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Rotation { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Extend mode is only shown in the editor. CreateExoVideoFilters does not write it.
        /// </summary>
        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectExtendModeName), Description = nameof(Texts.GradientEffectExtendModeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        [YMM4Only]
        public ExtendMode ExtendMode { get => extendMode; set => Set(ref extendMode, value); }

        [Display(GroupName = nameof(Texts.GradientGroupName), Name = nameof(Texts.GradientEffectBlendName), Description = nameof(Texts.GradientEffectBlendDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend Blend { get => blend; set => Set(ref blend, value); }

        /// <summary>
        /// Sets the default stops through the property, so a new effect is black at position 0 and
        /// white at position 1.
        /// </summary>
        public GradientEffect()
        {
            Stops = [new GradientStop(0, Colors.Black), new GradientStop(1, Colors.White),];
        }

        /// <summary>
        /// Reads only the first two stops, so the list must hold at least two when exporting. Any
        /// stops after the second are not exported.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The width depends on the gradient type: Linear uses Size as it is, Round multiplies
            // it by 0.6 and Convex by 0.5. For example, Size 100 with Round is written as 60. Any
            // other enum value throws NotSupportedException, and no block is produced.
            var value = GradientType switch
            {
                GradientType.Linear => Size.ToExoString(keyFrameIndex, "F0", fps),
                GradientType.Round => Size.ToExoString(keyFrameIndex, "F0", fps, x => x * 0.6),
                GradientType.Convex => Size.ToExoString(keyFrameIndex, "F0", fps, x => x * 0.5),
                _ => throw new NotSupportedException($"NotSupportedGradientType : {GradientType}"),
            };
            var from = Stops[0].Color;
            var to = Stops[1].Color;

            // Colours are written as six uppercase hex digits with no prefix, so the default
            // black-to-white gives color=000000 and color2=FFFFFF. Blend and type are written as
            // their enum integer values.
            yield return $"_name=グラデーション\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"強さ={Opacity.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"中心X={X.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"中心Y={Y.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"角度={Rotation.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"幅={value}\r\n" +
                $"blend={(int)Blend}\r\n" +
                $"color={from.R:X2}{from.G:X2}{from.B:X2}\r\n" +
                $"no_color=0\r\n" +
                $"color2={to.R:X2}{to.G:X2}{to.B:X2}\r\n" +
                $"no_color2=0\r\n" +
                $"type={(int)GradientType}\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.GradientEffect(devices, this);
        }

        /// <summary>
        /// Only the five numeric animations are listed. Stops and the enum settings are not
        /// animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Opacity, Size, Rotation];

        /// <summary>
        /// A write-only setter kept for older project data. It does nothing when there are no
        /// stops; otherwise it sets the first stop's colour in place and does not replace the list.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public Color ColorFrom
        {
            set
            {
                if (Stops.IsEmpty) return;
                Stops[0].Color = value;
            }
        }

        /// <summary>
        /// A write-only setter kept for older project data. It writes the incoming colour into the
        /// second stop in place.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public Color ColorTo
        {
            set
            {
                if (Stops.Count < 0) return;
                Stops[1].Color = value;
            }
        }

        GradientType gradientType;
        ExtendMode extendMode;
        Blend blend;
    }
}

/*
 * Holds the settings of a concentration line shape: six Animation values (size, density,
 * thickness, length, center width, speed) and a stroke color, each shown in the editor through its
 * Display and slider or color picker attributes. The values reach three consumers: the two Exo
 * builders write them into exo filter sections, CreateShapeSource hands this instance to a
 * ConcentrationLineShapeParameterSource for rendering, and the shared-data pair copies them out to
 * and back from a ConcentrationLineShapeParameterData snapshot. Saving copies every value into a
 * new snapshot. Loading overwrites the values only when the store returns one.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Shape;

namespace YukkuriMovieMaker.Project.Items
{
    public class ConcentrationLineShapeParameter : ShapeParameterBase
    {
        /// <summary>
        /// The slider covers 0 to 1000 px, but the Animation is built with 2000.0 as its first
        /// argument and 5215.189175235227 as its third, so the slider range is not the bound of the
        /// stored value.
        /// </summary>
        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterSizeName), Description = nameof(Texts.ConcentrationLineShapeParameterSizeDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "px", 0, 1000)]
        public Animation Size { get; } = new Animation(2000.0, 0, 5215.189175235227, 0);

        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterDensityName), Description = nameof(Texts.ConcentrationLineShapeParameterDensityDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Density { get; } = new Animation(40.0, 0, 100.0, 0);

        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterThicknessName), Description = nameof(Texts.ConcentrationLineShapeParameterThicknessDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Thickness { get; } = new Animation(0.0, 0, 100.0, 0);

        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterLengthName), Description = nameof(Texts.ConcentrationLineShapeParameterLengthDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Length { get; } = new Animation(85.0, 0, 100.0, 0);

        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterCenterWidthName), Description = nameof(Texts.ConcentrationLineShapeParameterCenterWidthDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation CenterWidth { get; } = new Animation(10.0, 0, 100.0, 0);

        /// <summary>
        /// The slider covers 0 to 10, while the Animation is built with 25.0 and 100.0, so the
        /// slider range and the constructed values differ here too.
        /// </summary>
        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterSpeedName), Description = nameof(Texts.ConcentrationLineShapeParameterSpeedDesc), ResourceType = typeof(Texts), Order = 31)]
        [AnimationSlider("F1", "", 0, 10)]
        public Animation Speed { get; } = new Animation(25.0, 0, 100.0, 0);

        /// <summary>
        /// The stroke is a plain Color, not an Animation, so it holds one value for the whole item
        /// and is not part of GetAnimatables. The setter goes through Set like the other editable
        /// properties.
        /// </summary>
        private Color stroke = Colors.White;
        [Display(Name = nameof(Texts.ConcentrationLineShapeParameterStrokeName), Description = nameof(Texts.ConcentrationLineShapeParameterStrokeDesc), ResourceType = typeof(Texts), Order = 31)]
        [ColorPicker]
        public Color Stroke { get => stroke; set => Set(ref stroke, value); }

        public ConcentrationLineShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        /// <summary>
        /// Parameterless entry point for JsonSerializer; it passes null! as the shared data store
        /// to the main constructor.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public ConcentrationLineShapeParameter() : this(null!)
        {
        }

        /// <summary>
        /// Returns three sections in a fixed order: a text section holding a hex-encoded label, a
        /// settings effect with size, density, thickness and length on track0 to track3 plus the
        /// color, and a drawing effect with center width and speed on track0 and track1. The color
        /// is written as 0x plus two uppercase hex digits each for R, G and B, with alpha dropped,
        /// so Colors.White gives 0xFFFFFF.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            // The frame rate is read once and passed to every ToExoString call so that keyframe
            // timing matches the output video.
            var fps = desc.VideoInfo.FPS;
            return [
                $"""
                _name=テキスト
                text={ExoHelper.GetExoHexString("集中線")}
                """,
                $"""
                _name=アニメーション効果
                track0={Size.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Density.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Thickness.ToExoString(keyFrameIndex, "F2", fps)}
                track3={Length.ToExoString(keyFrameIndex, "F2", fps)}
                name=集中線（設定）@YMM4-2
                param={$"""
                color=0x{Stroke.R:X2}{Stroke.G:X2}{Stroke.B:X2}

                """}
                """,
                $"""
                _name=アニメーション効果
                track0={CenterWidth.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Speed.ToExoString(keyFrameIndex, "F2", fps)}
                name=集中線（描画）@YMM4-2
                param={$"""


                """}
                """,
            ];
        }

        /// <summary>
        /// Mask output has no text section and three effect sections instead. Each section sets
        /// _disable to 1 when the mask is off and 0 when it is on. The third section carries the
        /// mask position, rotation and blur on its tracks and writes isInverted as the literal true
        /// or false.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            var fps = desc.VideoInfo.FPS;
            return [
                $"""
                _name=アニメーション効果
                _disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}
                track0={Size.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Density.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Thickness.ToExoString(keyFrameIndex, "F2", fps)}
                track3={Length.ToExoString(keyFrameIndex, "F2", fps)}
                name=集中線マスク（設定1）@YMM4-2
                param={$"""
                color=0x{Stroke.R:X2}{Stroke.G:X2}{Stroke.B:X2}

                """}
                """,
                $"""
                _name=アニメーション効果
                _disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}
                track0={CenterWidth.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Speed.ToExoString(keyFrameIndex, "F2", fps)}
                name=集中線マスク（設定2）@YMM4-2
                param={$"""


                """}
                """,
                $"""
                _name=アニメーション効果
                _disable={(!shapeMaskParameters.IsEnabled ? 1 : 0)}
                track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}
                track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}
                track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}
                track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}
                name=集中線マスク（描画）@YMM4-2
                param={$"""
                local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}

                """}
                """,
            ];
        }

        /// <summary>
        /// The render source receives this instance together with the devices.
        /// </summary>
        public override IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices) => new ConcentrationLineShapeParameterSource(devices, this);

        /// <summary>
        /// Lists only the six Animation properties; Stroke is left out because it is not
        /// animatable.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Size, Density, Thickness, Length, CenterWidth, Speed];

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            // When the store has no snapshot the method returns early, and the current values stay
            // as they are.
            var data = sharedData.Load<ConcentrationLineShapeParameterData>();
            if (data == null) return;
            Size.CopyFrom(data.Size);
            Density.CopyFrom(data.Density);
            Thickness.CopyFrom(data.Thickness);
            Length.CopyFrom(data.Length);
            Speed.CopyFrom(data.Speed);
            CenterWidth.CopyFrom(data.CenterWidth);
            // Stroke is assigned through its property setter, so the change goes through Set like
            // an edit in the editor.
            Stroke = data.Stroke;
        }

        protected override void SaveSharedData(SharedDataStore storage)
        {
            // Each call builds a fresh snapshot of the current values and hands it to the store.
            storage.Save(new ConcentrationLineShapeParameterData(this));
        }
    }

    /// <summary>
    /// Snapshot of every setting of a concentration line shape. Its own initial Animation values
    /// (for example Size at 500.0 with 100000.0) differ from those of the shape parameter. In the
    /// constructor shown, CopyFrom replaces them with the source values.
    /// </summary>
    public class ConcentrationLineShapeParameterData
    {
        public Animation Size { get; } = new Animation(500.0, 0, 100000.0, 0);
        public Animation Density { get; } = new Animation(40.0, 0, 100.0, 0);
        public Animation Thickness { get; } = new Animation(40.0, 0, 100.0, 0);
        public Animation Length { get; } = new Animation(40.0, 0, 100.0, 0);
        public Animation Speed { get; } = new Animation(25.0, 0, 100.0, 0);
        public Animation CenterWidth { get; } = new Animation(10.0, 0, 100.0, 0);
        /// <summary>
        /// Unlike the Animation members, Stroke has a setter, so the constructor assigns the color
        /// directly.
        /// </summary>
        public System.Windows.Media.Color Stroke { get; set; }

        public ConcentrationLineShapeParameterData(ConcentrationLineShapeParameter target)
        {
            Size.CopyFrom(target.Size);
            Density.CopyFrom(target.Density);
            Thickness.CopyFrom(target.Thickness);
            Length.CopyFrom(target.Length);
            Speed.CopyFrom(target.Speed);
            CenterWidth.CopyFrom(target.CenterWidth);
            Stroke = target.Stroke;
        }
    }
}

/*
 * Holds the settings of a bar-style audio spectrum shape. It adds an animatable Thickness to the
 * Width, Height, Layout, Direction and Color it reads from its base class. These values take three
 * routes: the exo methods format them at one key frame into text sections, CreateShapeSource
 * passes the object to a BarAudioSpectrumSource for rendering, and the shared-data pair copies
 * Thickness into and out of a SharedDataStore after the base class has handled its own fields.
 * GetAnimatables appends Thickness, so it is handled together with the animations the base class
 * already lists.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry.AudioSpectrum;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    class BarAudioSpectrumParameter : LayoutableAudioSpectrumParameter
    {
        [Display(Name = nameof(Texts.BarAudioSpectrumParameterThicknessName), Description = nameof(Texts.BarAudioSpectrumParameterThicknessDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        public Animation Thickness { get; } = new Animation(4, 0, 100000, 0);

        /// <summary>
        /// The store may be null; the parameterless constructor below depends on that.
        /// </summary>
        public BarAudioSpectrumParameter(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        /// <summary>
        /// Parameterless form, which delegates with no store.
        /// </summary>
        public BarAudioSpectrumParameter() : this(null) { }

        /// <summary>
        /// Builds three exo sections in a fixed order: a text entry naming the shape, a settings
        /// effect and a drawing effect. The settings effect carries volume, frequency resolution,
        /// content offset in whole seconds to two decimals, and the audio file path. The drawing
        /// effect carries Width, Height, Thickness, layout, direction and color. Animated values
        /// are sampled at keyFrameIndex with the project frame rate and two decimals.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc, AudioSpectrumExoOutputDescription spectrumParameters)
        {
            var fps = desc.VideoInfo.FPS;
            // Each backslash in the file path is doubled so the path stays intact inside the
            // script string, and a null path interpolates as empty. Layout and Direction are
            // written as their numeric enum values. Color is written as 0xRRGGBB with two
            // uppercase hex digits per channel and no alpha; for example, R=255, G=128, B=0 gives
            // 0xFF8000.
            var filterParams = new List<string>
            {
                $"""
                _name=テキスト
                text={ExoHelper.GetExoHexString("棒線")}
                """,
                $"""
                _name=アニメーション効果
                track0={spectrumParameters.Volume.ToExoString(keyFrameIndex, "F2", fps)}
                track1={spectrumParameters.FrequencyResolution.ToExoString(keyFrameIndex, "F2", fps)}
                track2={spectrumParameters.ContentOffset.TotalSeconds:F2}
                name=棒線波形（設定）@YMM4
                param={
                    $"""
                    local file={spectrumParameters.FilePath?.Replace(@"\", @"\\")};

                    """}
                """,
                $"""
                _name=アニメーション効果
                track0={Width.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Height.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Thickness.ToExoString(keyFrameIndex, "F2", fps)}
                name=棒線波形（描画）@YMM4
                param={
                    $"""local layout={(int)Layout};"""+
                    $"""local direction={(int)Direction};"""+
                    $"""
                    local color=0x{Color.R:X2}{Color.G:X2}{Color.B:X2};

                    """}
                """
            };
            return filterParams;
        }

        /// <summary>
        /// Repeats the settings and drawing sections of the shape output under the mask script
        /// names, without the text entry. A third effect then adds the mask X, Y, rotation and
        /// blur. In that effect _disable is 0 when the mask is enabled and 1 when it is not, and
        /// isInverted is 1 only when the mask is inverted.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters, AudioSpectrumExoOutputDescription spectrumParameters)
        {
            var fps = desc.VideoInfo.FPS;
            var filterParams = new List<string>
            {
                $"""
                _name=アニメーション効果
                track0={spectrumParameters.Volume.ToExoString(keyFrameIndex, "F2", fps)}
                track1={spectrumParameters.FrequencyResolution.ToExoString(keyFrameIndex, "F2", fps)}
                track2={spectrumParameters.ContentOffset.TotalSeconds:F2}
                name=棒線波形マスク（設定）@YMM4
                param={
                    $"""
                    local file={spectrumParameters.FilePath?.Replace(@"\", @"\\")};

                    """}
                """,
                $"""
                _name=アニメーション効果
                track0={Width.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Height.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Thickness.ToExoString(keyFrameIndex, "F2", fps)}
                name=棒線波形マスク（設定2）@YMM4
                param={
                    $"""local layout={(int)Layout};"""+
                    $"""local direction={(int)Direction};"""+
                    $"""
                    local color=0x{Color.R:X2}{Color.G:X2}{Color.B:X2};

                    """}
                """,
                $"""
                _name=アニメーション効果
                _disable={(shapeMaskParameters.IsEnabled?0:1)}
                track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}
                track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}
                track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}
                track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}
                name=棒線波形マスク（描画）@YMM4
                param={
                    $"""
                    local isInverted={(shapeMaskParameters.IsInverted ? 1 : 0)};

                    """}
                """
            };
            return filterParams;
        }

        /// <summary>
        /// The source receives this parameter object itself, not separate values.
        /// </summary>
        public override IAudioSpectrumSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new BarAudioSpectrumSource(devices, this);
        }

        /// <summary>
        /// Puts Thickness after everything the base class lists; without it, Thickness would be
        /// left out of whatever the base class does with this set.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return base.GetAnimatables().Concat([Thickness]);
        }

        /// <summary>
        /// Base fields are restored first. When the store has no bar record, only those fields load
        /// and Thickness keeps its current value.
        /// </summary>
        protected override void LoadSharedData(SharedDataStore store)
        {
            base.LoadSharedData(store);
            var shared = store.Load<BarAudioSpectrumSharedData>();
            if (shared == null) return;

            shared.ApplyTo(this);
        }

        /// <summary>
        /// Base data is saved before the bar record, matching the order used when loading.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore store)
        {
            base.SaveSharedData(store);
            var shared = new BarAudioSpectrumSharedData(this);
            store.Save(shared);
        }

        /// <summary>
        /// Store record for the one bar-only field. It holds its own Animation instance and
        /// exchanges values with the parameter through CopyFrom in both directions.
        /// </summary>
        private class BarAudioSpectrumSharedData
        {
            public Animation Thickness { get; } = new Animation(4, 0, 100000, 0);


            public BarAudioSpectrumSharedData(BarAudioSpectrumParameter parameter)
            {
                this.Thickness.CopyFrom(parameter.Thickness);
            }

            public void ApplyTo(BarAudioSpectrumParameter parameter)
            {
                parameter.Thickness.CopyFrom(this.Thickness);
            }
        }
    }
}

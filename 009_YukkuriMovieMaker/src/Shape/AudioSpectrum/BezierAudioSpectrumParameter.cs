/*
 * Holds the settings of a curve-style audio spectrum. It adds an IsLineOnly switch and a Thickness
 * that the editor shows only while IsLineOnly is true. Like the bar variant, it writes its values
 * into exo sections for shape and mask output, hands itself to a BezierAudioSpectrumSource for
 * rendering, and lists Thickness among its animatables. It saves and restores IsLineOnly and
 * Thickness through a SharedDataStore after the base class has handled its own fields.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.CustomVisibilityAttributes;
using YukkuriMovieMaker.Player.Video.Items.ShapeGeometry.AudioSpectrum;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    internal class BezierAudioSpectrumParameter : LayoutableAudioSpectrumParameter
    {
        [Display(Name = nameof(Texts.BarAudioSpectrumParameterThicknessName), Description = nameof(Texts.BarAudioSpectrumParameterThicknessDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        [ShowPropertyEditorWhen(nameof(IsLineOnly), true)]
        public Animation Thickness { get; } = new Animation(1, 0, 100000, 0);

        /// <summary>
        /// Passes the store to the base class unchanged; the parameterless constructor below calls
        /// this with null.
        /// </summary>
        public BezierAudioSpectrumParameter(SharedDataStore sharedData) : base(sharedData) { }

        /// <summary>
        /// Backing field for IsLineOnly; it starts false.
        /// </summary>
        private bool isLineOnly;

        /// <summary>
        /// Turning this on makes the Thickness editor visible. It is also written into both exo
        /// drawing sections as 1 or 0.
        /// </summary>
        [Display(Name = nameof(Texts.BezierAudioSpectrumParameterIsLineOnlyName), Description = nameof(Texts.BezierAudioSpectrumParameterIsLineOnlyName), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsLineOnly
        {
            get => isLineOnly;
            set => Set(ref isLineOnly, value);
        }

        public BezierAudioSpectrumParameter() : this(null)
        {
        }

        /// <summary>
        /// Produces the same three sections as the bar shape, but under the curve script names. The
        /// drawing section also carries isLineOnly as 1 or 0, and its script text ends with the
        /// blank lines of the final raw string.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc, AudioSpectrumExoOutputDescription spectrumParameters)
        {
            var fps = desc.VideoInfo.FPS;
            // The file path has each backslash doubled and becomes empty when null. Color is
            // written as 0xRRGGBB; for example, R=0, G=160, B=255 gives 0x00A0FF.
            var filterParams = new List<string>
            {
                $"""
                _name=テキスト
                text={ExoHelper.GetExoHexString("曲線")}
                """,
                $"""
                _name=アニメーション効果
                track0={spectrumParameters.Volume.ToExoString(keyFrameIndex, "F2", fps)}
                track1={spectrumParameters.FrequencyResolution.ToExoString(keyFrameIndex, "F2", fps)}
                track2={spectrumParameters.ContentOffset.TotalSeconds:F2}
                name=曲線波形（設定）@YMM4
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
                name=曲線波形（描画）@YMM4
                param={
                    $"""local layout={(int)Layout};"""+
                    $"""local direction={(int)Direction};"""+
                    $"""
                    local color=0x{Color.R:X2}{Color.G:X2}{Color.B:X2};
                    """+
                    $"""
                    local isLineOnly={(IsLineOnly ? 1 : 0)};

                    """+
                    """


                    """}
                """
            };
            return filterParams;
        }

        /// <summary>
        /// Settings and drawing sections as for the shape output, under mask names and without the
        /// text entry. A third effect follows with mask X, Y, rotation and blur. _disable is 1 when
        /// the mask is off, and isInverted is 1 only for an inverted mask.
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
                name=曲線波形マスク（設定）@YMM4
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
                name=曲線波形マスク（設定2）@YMM4
                param={
                    $"""local layout={(int)Layout};"""+
                    $"""local direction={(int)Direction};"""+
                    $"""
                    local color=0x{Color.R:X2}{Color.G:X2}{Color.B:X2};
                    """+
                    $"""
                    local isLineOnly={(IsLineOnly ? 1 : 0)};

                    """+
                    """


                    """}
                """,
                $"""
                _name=アニメーション効果
                _disable={(shapeMaskParameters.IsEnabled?0:1)}
                track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}
                track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}
                track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}
                track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}
                name=曲線波形マスク（描画）@YMM4
                param={
                    $"""
                    local isInverted={(shapeMaskParameters.IsInverted ? 1 : 0)};
                    """+
                    """


                    """}
                """
            };
            return filterParams;
        }

        /// <summary>
        /// The source receives this parameter object, so it reads IsLineOnly and Thickness from
        /// here.
        /// </summary>
        public override IAudioSpectrumSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new BezierAudioSpectrumSource(devices, this);
        }

        /// <summary>
        /// Builds a new list of the base animatables followed by Thickness. IsLineOnly is a plain
        /// bool and is not in this list.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            var list = new List<IAnimatable>();
            list.AddRange(base.GetAnimatables());
            list.Add(Thickness);
            return list;
        }

        /// <summary>
        /// Base fields load first. With no curve record in the store, IsLineOnly and Thickness stay
        /// as they are.
        /// </summary>
        protected override void LoadSharedData(SharedDataStore store)
        {
            base.LoadSharedData(store);
            var shared = store.Load<BezierAudioSpectrumSharedData>();
            if (shared == null) return;

            shared.ApplyTo(this);
        }

        /// <summary>
        /// Saves base data first, then a record built from the current IsLineOnly and Thickness.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore store)
        {
            base.SaveSharedData(store);
            store.Save(new BezierAudioSpectrumSharedData(this));
        }

        /// <summary>
        /// Store record for the two curve-only fields.
        /// </summary>
        private class BezierAudioSpectrumSharedData
        {
            public bool IsLineOnly { get; set; }

            public Animation Thickness { get; } = new Animation(4, 0, 100000, 0);


            /// <summary>
            /// Empty record with IsLineOnly false and a freshly constructed Thickness.
            /// </summary>
            public BezierAudioSpectrumSharedData() { }
            public BezierAudioSpectrumSharedData(BezierAudioSpectrumParameter param)
            {
                this.IsLineOnly = param.IsLineOnly;
                this.Thickness = param.Thickness;
            }

            /// <summary>
            /// IsLineOnly is set through its property, so its setter runs and the editor visibility
            /// follows. The parameter keeps its own Thickness instance, which is filled through
            /// CopyFrom.
            /// </summary>
            public void ApplyTo(BezierAudioSpectrumParameter param)
            {
                param.IsLineOnly = this.IsLineOnly;
                param.Thickness.CopyFrom(this.Thickness);
            }
        }
    }
}

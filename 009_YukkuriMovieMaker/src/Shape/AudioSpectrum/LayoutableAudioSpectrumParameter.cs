/*
 * Base for spectrum shapes that share a width, height, layout, bar direction and colour.
 * Subclasses add their own settings, extend GetAnimatables and the Load/SaveSharedData pair by
 * calling these versions first, and supply the exo filters and the render source. The five shared
 * values travel through the SharedDataStore in a private record of this class, separate from any
 * record a subclass saves.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    /// <summary>
    /// Size, layout, direction and colour shared by the bar, bezier and blocks spectra.
    /// </summary>
    abstract class LayoutableAudioSpectrumParameter : SharedParameterBase, IAudioSpectrumParameter
    {
        /// <summary>
        /// Order values 0 to 40 put these settings first in the editor; the blocks subclass
        /// continues from 100 upward.
        /// </summary>
        [Display(Name = nameof(Texts.LayoutAudioSpectrumParameterWidthName), Description = nameof(Texts.LayoutAudioSpectrumParameterWidthDesc), Order = 0, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 1000)]
        public Animation Width { get; } = new Animation(500, 0, 100000, 0);

        [Display(Name = nameof(Texts.LayoutAudioSpectrumParameterHeightName), Description = nameof(Texts.LayoutAudioSpectrumParameterHeightDesc), Order = 10, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        public Animation Height { get; } = new Animation(100, 0, 100000, 0);

        [Display(Name = nameof(Texts.LayoutAudioSpectrumParameterLayoutName), Description = nameof(Texts.LayoutAudioSpectrumParameterLayoutDesc), Order = 20, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public AudioSpectrumLayout Layout { get => layout; set => Set(ref layout, value); }
        AudioSpectrumLayout layout = AudioSpectrumLayout.Linear;

        [Display(Name = nameof(Texts.LayoutAudioSpectrumParameterDirectionName), Description = nameof(Texts.LayoutAudioSpectrumParameterDirectionDesc), Order = 30, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public AudioSpectrumBarDirection Direction { get => direction; set => Set(ref direction, value); }
        AudioSpectrumBarDirection direction = AudioSpectrumBarDirection.Upward;

        [Display(Name = nameof(Texts.LayoutAudioSpectrumParameterColorName), Description = nameof(Texts.LayoutAudioSpectrumParameterColorDesc), Order = 40, ResourceType = typeof(Texts))]
        [ColorPicker]
        public System.Windows.Media.Color Color { get => color; set => Set(ref color, value); }
        System.Windows.Media.Color color = System.Windows.Media.Colors.White;

        /// <summary>
        /// Protected, so only subclasses build it, passing the store or null on to
        /// SharedParameterBase.
        /// </summary>
        protected LayoutableAudioSpectrumParameter(SharedDataStore? sharedData) : base(sharedData)
        {
        }

        /// <summary>
        /// Each subclass supplies its exo output and its render source.
        /// </summary>
        public abstract IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc, AudioSpectrumExoOutputDescription spectrumParameters);
        public abstract IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters, AudioSpectrumExoOutputDescription spectrumParameters);
        public abstract IAudioSpectrumSource CreateShapeSource(IGraphicsDevicesAndContext devices);

        /// <summary>
        /// Only Width and Height are animated; Layout, Direction and Color are plain values and are
        /// not listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Width, Height];

        protected override void LoadSharedData(SharedDataStore store)
        {
            var shared = store.Load<LayoutableAudioSpectrumSharedData>();
            // With no saved record the parameter keeps its current values.
            if (shared == null) return;
            Width.CopyFrom(shared.Width);
            Height.CopyFrom(shared.Height);
            // The plain values are set through the properties, so the change goes through Set like
            // any other edit.
            Layout = shared.Layout;
            Direction = shared.Direction;
            Color = shared.Color;
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            // Plain values go into the initializer; the two animations are filled by CopyFrom
            // because the record's Animation properties are get-only.
            var shared = new LayoutableAudioSpectrumSharedData
            {
                Layout = Layout,
                Direction = Direction,
                Color = Color,
            };
            shared.Width.CopyFrom(Width);
            shared.Height.CopyFrom(Height);
            store.Save(shared);
        }

        /// <summary>
        /// A copy of the shared values, independent of later edits.
        /// </summary>
        private class LayoutableAudioSpectrumSharedData
        {
            /// <summary>
            /// Same initial values and bounds as the public Width and Height.
            /// </summary>
            public Animation Width { get; } = new Animation(500, 0, 100000, 0);
            public Animation Height { get; } = new Animation(100, 0, 100000, 0);
            public AudioSpectrumLayout Layout { get; set; }
            public AudioSpectrumBarDirection Direction { get; set; }
            public System.Windows.Media.Color Color { get; set; }
        }
    }
}

/*
 * Adds the block count, block size and edge-only switch of the blocks spectrum to the shared
 * layout parameters. Saving and loading call the base first, so layout values and block values are
 * stored as two separate records in the same SharedDataStore. Rendering is handed to
 * BlocksAudioSpectrumSource, which is given this object. Exo output is empty.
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
    /// <summary>
    /// Draws each band as a stack of blocks. Its plug-in offers no AviUtl export, so the exo
    /// filters are empty.
    /// </summary>
    class BlocksAudioSpectrumParameter : LayoutableAudioSpectrumParameter
    {
        /// <summary>
        /// Blocks per band: the slider spans 1 to 50, while the Animation is built with 10 as its
        /// value and 1 and 1000 as its bounds.
        /// </summary>
        [Display(Name = nameof(Texts.BlocksAudioSpectrumParameterBlocksName), Description = nameof(Texts.BlocksAudioSpectrumParameterBlocksDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F0", "", 1, 50)]
        public Animation Blocks { get; } = new Animation(10, 1, 1000, 0);

        [Display(Name = nameof(Texts.BlocksAudioSpectrumParameterBlockWidthName), Description = nameof(Texts.BlocksAudioSpectrumParameterBlockWidthDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation BlockWidth { get; } = new Animation(20, 0, 100000, 0);

        [Display(Name = nameof(Texts.BlocksAudioSpectrumParameterBlockHeightName), Description = nameof(Texts.BlocksAudioSpectrumParameterBlockHeightDesc), Order = 120, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation BlockHeight { get; } = new Animation(8, 0, 100000, 0);

        [Display(Name = nameof(Texts.BlocksAudioSpectrumParameterEdgeOnlyName), Description = nameof(Texts.BlocksAudioSpectrumParameterEdgeOnlyDesc), Order = 130, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsEdgeBlockOnly { get => isEdgeBlockOnly; set => Set(ref isEdgeBlockOnly, value); }
        /// <summary>
        /// A plain bool, not an animation, so it is missing from GetAnimatables and is copied as a
        /// value in the shared record.
        /// </summary>
        bool isEdgeBlockOnly;

        public BlocksAudioSpectrumParameter(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        /// <summary>
        /// Parameterless form, the same as passing no store.
        /// </summary>
        public BlocksAudioSpectrumParameter() : this(null) { }

        /// <summary>
        /// Both exo outputs are empty, matching the plugin's false IsExoShapeSupported and
        /// IsExoMaskSupported.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc, AudioSpectrumExoOutputDescription spectrumParameters) => [];

        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters, AudioSpectrumExoOutputDescription spectrumParameters) => [];

        public override IAudioSpectrumSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new BlocksAudioSpectrumSource(devices, this);
        }

        /// <summary>
        /// Base animatables come first, then the three block animations.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [.. base.GetAnimatables(), Blocks, BlockWidth, BlockHeight];

        protected override void LoadSharedData(SharedDataStore store)
        {
            base.LoadSharedData(store);
            // With no saved record the block values stay as they are, even though base values may
            // already have been loaded just above.
            var shared = store.Load<BlocksAudioSpectrumSharedData>();
            if (shared == null) return;
            Blocks.CopyFrom(shared.Blocks);
            BlockWidth.CopyFrom(shared.BlockWidth);
            BlockHeight.CopyFrom(shared.BlockHeight);
            IsEdgeBlockOnly = shared.IsEdgeBlockOnly;
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            base.SaveSharedData(store);
            // The record owns new Animation instances and takes the values through CopyFrom
            // instead of sharing this parameter's instances.
            var shared = new BlocksAudioSpectrumSharedData { IsEdgeBlockOnly = IsEdgeBlockOnly };
            shared.Blocks.CopyFrom(Blocks);
            shared.BlockWidth.CopyFrom(BlockWidth);
            shared.BlockHeight.CopyFrom(BlockHeight);
            store.Save(shared);
        }

        /// <summary>
        /// Mirrors the block settings with the same initial values and bounds; it is the record
        /// saved to and loaded from the store.
        /// </summary>
        private class BlocksAudioSpectrumSharedData
        {
            public Animation Blocks { get; } = new Animation(10, 1, 1000, 0);
            public Animation BlockWidth { get; } = new Animation(20, 0, 100000, 0);
            public Animation BlockHeight { get; } = new Animation(8, 0, 100000, 0);
            public bool IsEdgeBlockOnly { get; set; }
        }
    }
}

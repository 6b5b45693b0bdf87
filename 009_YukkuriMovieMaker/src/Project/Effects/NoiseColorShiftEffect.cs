/*
 * Holds the settings of a noise-driven color shift effect: a displacement transform picked by Mode
 * and a noise parameter set picked by NoiseType. Both objects are exposed to the property editor
 * and returned as animatables. CreateVideoEffect passes this whole object to the player-side
 * processor of the same name. BeginEdit snapshots Mode and NoiseType, and EndEditAsync compares
 * against that snapshot, so the pair must be called in that order for a change to be noticed. On a
 * change it swaps in a fresh transform for the new mode, or asks the factory for a parameter set
 * that fits the new noise type.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project.Effects.NoiseParameters;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// IsAviUtlSupported is false, which agrees with CreateExoVideoFilters producing no lines.
    /// </summary>
    [VideoEffect("NoiseColorShiftEffectName", [ "YMM4Key_EffectCategoryFilteringName"], [ "ノイズカラーシフト", "noise color shift", "ノイズディスプレイスメントマッッピング", "ノイズディスプレイスメントマップ", "noise displacement mapping" ], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    class NoiseColorShiftEffect : VideoEffectBase
    {
        public override string Label => Texts.NoiseColorShiftEffectName;

        /// <summary>
        /// mode starts at the enum's zero value while transform starts as a Move transform; nothing
        /// links the two until EndEditAsync sees Mode change.
        /// </summary>
        DisplacementMapTransformMode mode;
        DisplacementMapTransformBase transform = new DisplacementMapMoveTransform();
        [Display(GroupName = nameof(Texts.NoiseColorShiftEffectName), Name = nameof(Texts.DisplacementMapEffectModeName), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public DisplacementMapTransformMode Mode { get => mode; set => Set(ref mode, value); }

        [Display(GroupName = nameof(Texts.NoiseColorShiftEffectName), AutoGenerateField = true, ResourceType = typeof(Texts))]
        public DisplacementMapTransformBase Transform { get => transform; set => Set(ref transform, value); }

        /// <summary>
        /// Defaults to Perlin so that it matches the initial PerlinNoiseParameter before any edit.
        /// </summary>
        NoiseType noiseType = NoiseType.Perlin;
        [Display(Order = 300, GroupName = nameof(Texts.NoiseEffectNoiseGroupName), Name = nameof(Texts.NoiseColorShiftEffectNoiseTypeName), Description = nameof(Texts.NoiseColorShiftEffectNoiseTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public NoiseType NoiseType { get => noiseType; set => Set(ref noiseType, value); }

        /// <summary>
        /// ノイズパラメーター
        /// </summary>
        NoiseParameterBase noiseParameter = new PerlinNoiseParameter(null);
        [Display(Order = 400, GroupName = nameof(Texts.NoiseEffectNoiseGroupName), ResourceType = typeof(Texts), AutoGenerateField = true)]
        public NoiseParameterBase NoiseParameter { get => noiseParameter; set => Set(ref noiseParameter, value); }

        /// <summary>
        /// Yields an empty sequence, so an exo export gets no filter for this effect.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.NoiseColorShiftEffect(devices, this);
        }

        /// <summary>
        /// Reads the properties on each call, so a transform or parameter swapped in by
        /// EndEditAsync is what gets returned afterwards.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Transform, NoiseParameter];

        DisplacementMapTransformMode oldMode;
        NoiseType oldNoiseType;
        /// <summary>
        /// The base class runs first, then the current mode and noise type are recorded for
        /// EndEditAsync to compare against.
        /// </summary>
        public override void BeginEdit()
        {
            base.BeginEdit();
            oldMode = Mode;
            oldNoiseType = noiseType;
        }

        public override ValueTask EndEditAsync()
        {
            // Only a real mode change rebuilds the transform, and the old transform's values are
            // discarded. For example, Move to Rotate yields a new default
            // DisplacementMapRotateTransform, while an edit that leaves Mode at Rotate keeps the
            // existing one.
            if (oldMode != Mode)
            {
                // Only Move, Rotate and Scale are mapped and any other value throws, so a new enum
                // member needs a case here.
                Transform = Mode switch
                {
                    DisplacementMapTransformMode.Move => new DisplacementMapMoveTransform(),
                    DisplacementMapTransformMode.Rotate => new DisplacementMapRotateTransform(),
                    DisplacementMapTransformMode.Scale => new DisplacementMapScaleTransform(),
                    _ => throw new NotImplementedException()
                };
            }
            if (oldNoiseType != noiseType)
            {
                // The factory receives the new type together with the current parameter, and
                // whatever it returns becomes NoiseParameter.
                NoiseParameter = NoiseParameterFactory.Default.CreateParameterIfNeed(noiseType, NoiseParameter);
            }
            // The replacements above are made before the base class completes the edit.
            return base.EndEditAsync();
        }

        #region 旧API

        /// <summary>
        /// This setter only writes. The value is copied into XScale only when the current transform
        /// is a Move transform; for Rotate or Scale it is dropped.
        /// </summary>
        [Obsolete("旧API")]
        public Animation X { set => (transform as DisplacementMapMoveTransform)?.XScale.CopyFrom(value); }

        /// <summary>
        /// Same as X, but the value is copied into YScale.
        /// </summary>
        [Obsolete("旧API")]
        public Animation Y { set => (transform as DisplacementMapMoveTransform)?.YScale.CopyFrom(value); }
        #endregion
    }
}

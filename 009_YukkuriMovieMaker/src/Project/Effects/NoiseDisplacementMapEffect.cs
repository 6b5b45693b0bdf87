/*
 * Holds the settings of a noise displacement mapping effect: a displacement transform chosen
 * through Mode and a noise parameter set chosen through NoiseType. Both objects are shown in the
 * editor and returned as animatables. CreateVideoEffect gives this object to the matching
 * player-side processor. BeginEdit records Mode and NoiseType so that EndEditAsync can detect a
 * change. On a change it replaces Transform with a default instance for the new mode, or replaces
 * NoiseParameter with what the factory returns for the new type.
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
    /// IsAviUtlSupported is false, in line with the empty exo output below.
    /// </summary>
    [VideoEffect("NoiseDisplacementMapEffectName", [ "YMM4Key_EffectCategoryFilteringName"], [ "ノイズディスプレイスメントマッピング", "noise displacement mapping" ], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    class NoiseDisplacementMapEffect : VideoEffectBase
    {
        public override string Label => Texts.NoiseDisplacementMapEffectName;

        /// <summary>
        /// The field defaults differ in kind: mode is the enum's zero value and transform is a Move
        /// transform, and they are only reconciled when EndEditAsync sees Mode change.
        /// </summary>
        DisplacementMapTransformMode mode;
        DisplacementMapTransformBase transform = new DisplacementMapMoveTransform();
        [Display(GroupName = nameof(Texts.NoiseDisplacementMapEffectName), Name = nameof(Texts.DisplacementMapEffectModeName), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public DisplacementMapTransformMode Mode { get => mode; set => Set(ref mode, value); }

        [Display(GroupName = nameof(Texts.NoiseDisplacementMapEffectName), AutoGenerateField = true, ResourceType = typeof(Texts))]
        public DisplacementMapTransformBase Transform { get => transform; set => Set(ref transform, value); }

        /// <summary>
        /// Perlin matches the initial PerlinNoiseParameter, so the type and the parameter object
        /// agree before any edit.
        /// </summary>
        NoiseType noiseType = NoiseType.Perlin;
        [Display(Order = 300, GroupName = nameof(Texts.NoiseEffectNoiseGroupName), Name = nameof(Texts.NoiseDisplacementMapEffectNoiseTypeName), Description = nameof(Texts.NoiseDisplacementMapEffectNoiseTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public NoiseType NoiseType { get => noiseType; set => Set(ref noiseType, value); }

        /// <summary>
        /// ノイズパラメーター
        /// </summary>
        NoiseParameterBase noiseParameter = new PerlinNoiseParameter(null);
        [Display(Order = 400, GroupName = nameof(Texts.NoiseEffectNoiseGroupName), ResourceType = typeof(Texts), AutoGenerateField = true)]
        public NoiseParameterBase NoiseParameter { get => noiseParameter; set => Set(ref noiseParameter, value); }

        /// <summary>
        /// No exo filter text is produced for this effect.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.NoiseDisplacementMapEffect(devices, this);
        }

        /// <summary>
        /// Transform and NoiseParameter are read on each call, so objects replaced during
        /// EndEditAsync are returned from then on.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Transform, NoiseParameter];

        DisplacementMapTransformMode oldMode;
        NoiseType oldNoiseType;
        /// <summary>
        /// The base BeginEdit runs first, then the snapshot is taken that EndEditAsync compares
        /// against.
        /// </summary>
        public override void BeginEdit()
        {
            base.BeginEdit();
            oldMode = Mode;
            oldNoiseType = noiseType;
        }

        public override ValueTask EndEditAsync()
        {
            // A new transform is built only if Mode differs from the snapshot, which loses the
            // previous transform's settings. For example, Scale to Move gives a fresh
            // DisplacementMapMoveTransform.
            if (oldMode != Mode)
            {
                // Modes outside Move, Rotate and Scale throw ArgumentOutOfRangeException, so any
                // added mode must be mapped here.
                Transform = Mode switch
                {
                    DisplacementMapTransformMode.Move => new DisplacementMapMoveTransform(),
                    DisplacementMapTransformMode.Rotate => new DisplacementMapRotateTransform(),
                    DisplacementMapTransformMode.Scale => new DisplacementMapScaleTransform(),
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
            if(oldNoiseType != noiseType)
            {
                // The current parameter is handed to the factory along with the new type, and its
                // result is assigned back.
                NoiseParameter = NoiseParameterFactory.Default.CreateParameterIfNeed(noiseType, NoiseParameter);
            }
            // Called last, so any replaced transform or parameter is already in place when the
            // base edit finishes.
            return base.EndEditAsync();
        }

        #region 旧API

        /// <summary>
        /// This property only writes. The value reaches XScale only if the transform is a Move
        /// transform; otherwise it is ignored.
        /// </summary>
        [Obsolete("旧API")]
        public Animation X { set => (transform as DisplacementMapMoveTransform)?.XScale.CopyFrom(value); }

        /// <summary>
        /// Same as X, but the value goes to YScale.
        /// </summary>
        [Obsolete("旧API")]
        public Animation Y { set => (transform as DisplacementMapMoveTransform)?.YScale.CopyFrom(value); }
        #endregion
    }
}

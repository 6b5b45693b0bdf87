/*
 * Describes a mosaic whose shape-specific settings live in a separate parameter object. MosaicType
 * picks the shape. When an edit ends, EndEditAsync asks the factory for a parameter that fits that
 * type. Export and animation both go through MosaicParameter, so a new shape changes what is
 * written and animated.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Effects.MosaicParameters;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Mosaic in one of several cell shapes; the shape's own parameters live in MosaicParameter,
    /// which the factory replaces when the type changes (as NoiseEffect does with its noise).
    /// </summary>
    [VideoEffect(nameof(Texts.MosaicEffectName), [VideoEffectCategories.Filtering], ["mosaic", "モザイク"], ResourceType = typeof(Texts))]
    public class MosaicEffect : VideoEffectBase
    {
        public override string Label => Texts.MosaicEffectName;

        /// <summary>
        /// Rectangle is the default shape, matching the initial parameter below.
        /// </summary>
        MosaicType mosaicType = MosaicType.Rectangle;
        /// <summary>
        /// Changing the type does not swap the parameter by itself. Until EndEditAsync runs,
        /// MosaicParameter may still belong to the previous shape.
        /// </summary>
        [Display(Order = 100, GroupName = nameof(Texts.MosaicEffectName), Name = nameof(Texts.MosaicEffectMosaicTypeName), Description = nameof(Texts.MosaicEffectMosaicTypeDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public MosaicType MosaicType { get => mosaicType; set => Set(ref mosaicType, value); }

        MosaicParameterBase mosaicParameter = new RectangleMosaicParameter(null);
        /// <summary>
        /// AutoGenerateField lists the parameter's own properties under the mosaic group.
        /// </summary>
        [Display(Order = 110, GroupName = nameof(Texts.MosaicEffectName), AutoGenerateField = true, ResourceType = typeof(Texts))]
        public MosaicParameterBase MosaicParameter { get => mosaicParameter; set => Set(ref mosaicParameter, value); }

        /// <summary>
        /// The parameter is the only animatable child, so its values are what keyframes act on.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [MosaicParameter];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Filter text comes entirely from the parameter, and IsEnabled is passed along with
            // it.
            return MosaicParameter.CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, IsEnabled);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.MosaicEffect(devices, this);
        }

        public override async ValueTask EndEditAsync()
        {
            // This runs before base.EndEditAsync, so the replacement becomes part of the finished
            // edit. The factory gets both the chosen type and the current parameter.
            MosaicParameter = MosaicParameterFactory.Default.CreateParameterIfNeed(mosaicType, MosaicParameter);
            await base.EndEditAsync();
        }
    }
}

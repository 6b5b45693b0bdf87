/*
 * Scales an item while it enters or leaves, with an overall percentage Value and separate X and Y
 * percentages. The label decides which of two captions comes first from Value, so the Value, X and
 * Y setters pass Label to Set along with their own name. Preview rendering is handed to the
 * player-side InOutZoomEffect processor with this object. Exo export writes one filter from the
 * three percentages.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.InOutZoomEffectName), [VideoEffectCategories.Transition], ["zoom"], false, true, ResourceType = typeof(Texts))]
    internal class InOutZoomEffect : InOutEffectBase
    {
        /// <summary>
        /// Below 100 percent the In caption goes first; at 100 or above the Out caption does. For
        /// example, the default 0 puts InZoomEffectLabel first, while 150 puts OutZoomEffectLabel
        /// first.
        /// </summary>
        public override string Label => Value < 100 ? CreateLabelText(Texts.InZoomEffectLabel, Texts.OutZoomEffectLabel) : CreateLabelText(Texts.OutZoomEffectLabel, Texts.InZoomEffectLabel);

        /// <summary>
        /// Value has no initializer and starts at 0, while X and Y start at 100.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutZoomEffectValueName), Description = nameof(Texts.InOutZoomEffectValueDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 400)]
        [Range(0, 100000)]
        [DefaultValue(0.0)]
        public double Value
        {
            get;
            set => Set(ref field, value, nameof(Value), nameof(Label));
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutZoomEffectXName), Description = nameof(Texts.InOutZoomEffectXDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 400)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double X
        {
            get;
            set => Set(ref field, value, nameof(X), nameof(Label));
        } = 100;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutZoomEffectYName), Description = nameof(Texts.InOutZoomEffectYDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "%", 0, 400)]
        [Range(0, 100000)]
        [DefaultValue(100.0)]
        public double Y
        {
            get;
            set => Set(ref field, value, nameof(Y), nameof(Label));
        } = 100;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, Exo.ExoOutputDescription exoOutputDescription)
        {
            // Each value is written with one decimal, so 100 becomes "100.0".
            yield return GetExoFilter("拡大しながら登場", [Value.ToString("F1"), X.ToString("F1"), Y.ToString("F1")]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutZoomEffect(devices, this);
        }
    }
}

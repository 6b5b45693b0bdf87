/*
 * Rotates an item as it enters or leaves, with one angle per axis in degrees and a switch for 3D
 * rotation. Each setter goes through the base Set helper. The live preview is built by handing
 * this settings object to the player-side InOutRotateEffect processor, which reads the values from
 * it. Export to the exo format writes one filter line from the three angles instead. A write-only
 * Value property maps a single angle onto ValueZ when older data is loaded.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.InOutRotateEffectName), [VideoEffectCategories.Transition], ["rotation", "rotate", "angle"], true, true, ResourceType = typeof(Texts))]
    internal class InOutRotateEffect : InOutEffectBase
    {
        /// <summary>
        /// Both arguments are the same text, so the label is identical whichever of the two texts
        /// CreateLabelText picks.
        /// </summary>
        public override string Label => CreateLabelText(Texts.InOutRotateEffectLabel, Texts.InOutRotateEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutRotateEffectValueXName), Description = nameof(Texts.InOutRotateEffectValueXDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -360, 360)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double ValueX
        {
            get;
            set => Set(ref field, value);
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutRotateEffectValueYName), Description = nameof(Texts.InOutRotateEffectValueYDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -360, 360)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double ValueY
        {
            get;
            set => Set(ref field, value);
        }
        /// <summary>
        /// The initializer below starts a new effect at 90 degrees about the Z axis, so a freshly
        /// added effect turns a quarter turn about Z while X and Y start at 0.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutRotateEffectValueZName), Description = nameof(Texts.InOutRotateEffectValueZDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -360, 360)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double ValueZ
        {
            get;
            set => Set(ref field, value);
        } = 90;

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutRotateEffectIs3DName), Description = nameof(Texts.InOutRotateEffectIs3DDesc), Order = 0, ResourceType = typeof(Texts))]
        [DefaultValue(false)]
        [ToggleSlider]
        [YMM4Only]
        public bool Is3D
        {
            get;
            set => Set(ref field, value);
        }
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, Exo.ExoOutputDescription exoOutputDescription)
        {
            // The angles are passed in X, Y, Z order, each as a one-decimal string in the current
            // culture; for example, 12.34 becomes "12.3".
            yield return GetExoFilter("回転しながら登場", [ValueX.ToString("F1"), ValueY.ToString("F1"), ValueZ.ToString("F1")]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutRotateEffect(devices, this);
        }

        /// <summary>
        /// There is no getter, so the value can only be written. Assigning 45 here sets ValueZ to
        /// 45 and leaves X and Y untouched.
        /// </summary>
        [Obsolete("旧API。古いバージョンで作成したプロジェクトファイル用。")]
        public double Value
        {
            set => ValueZ = value;
        }
    }
}

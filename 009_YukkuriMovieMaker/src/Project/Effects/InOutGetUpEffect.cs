/*
 * Holds the settings for a get-up transition: a baseline picked from BaseLine and an Is3D toggle.
 * Exo export writes only the baseline, as its integer value. CreateVideoEffect passes this
 * instance to the player-side processor of the same name, so that processor sees both settings
 * through it.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InOutGetUpEffectName", ["YMM4Key_EffectCategoryTransitionName"], [], false, true, ResourceType = typeof(Texts))]
    class InOutGetUpEffect : InOutEffectBase
    {
        public override string Label => CreateLabelText(Texts.InGetUpEffectLabel, Texts.OutGetUpEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutGetUpEffectBaseName), Description = nameof(Texts.InOutGetUpEffectBaseDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public BaseLine Base
        {
            get => baseline;
            set => Set(ref baseline, value);
        }
        /// <summary>
        /// Bottom is the starting baseline, which exports as "1".
        /// </summary>
        BaseLine baseline = BaseLine.Bottom;

        /// <summary>
        /// Exo output uses each member's position as its number (Top 0, Bottom 1, up to TrueCenterY
        /// 7), so reordering or inserting members changes exported files. Display keys do not match
        /// member names one for one: CenterX shows the OriginX text and TrueCenterX the CenterX
        /// text.
        /// </summary>
        public enum BaseLine
        {
            [Display(Name = nameof(Texts.BaseLineTopName), Description = nameof(Texts.BaseLineTopDesc), ResourceType = typeof(Texts))]
            Top,
            [Display(Name = nameof(Texts.BaseLineBottomName), Description = nameof(Texts.BaseLineBottomDesc), ResourceType = typeof(Texts))]
            Bottom,
            [Display(Name = nameof(Texts.BaseLineLeftName), Description = nameof(Texts.BaseLineLeftDesc), ResourceType = typeof(Texts))]
            Left,
            [Display(Name = nameof(Texts.BaseLineRightName), Description = nameof(Texts.BaseLineRightDesc), ResourceType = typeof(Texts))]
            Right,
            [Display(Name = nameof(Texts.BaseLineOriginXName), Description = nameof(Texts.BaseLineOriginXDesc), ResourceType = typeof(Texts))]
            CenterX,
            [Display(Name = nameof(Texts.BaseLineOriginYName), Description = nameof(Texts.BaseLineOriginYDesc), ResourceType = typeof(Texts))]
            CenterY,
            [Display(Name = nameof(Texts.BaseLineCenterXName), Description = nameof(Texts.BaseLineCenterXDesc), ResourceType = typeof(Texts))]
            TrueCenterX,
            [Display(Name = nameof(Texts.BaseLineCenterYName), Description = nameof(Texts.BaseLineCenterYDesc), ResourceType = typeof(Texts))]
            TrueCenterY,
        }

        /// <summary>
        /// Order 999 keeps this toggle after the other settings in the group.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutGetUpEffectIs3DName), Description = nameof(Texts.InOutGetUpEffectIs3DDesc), Order = 999, ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool Is3D
        {
            get => is3D;
            set => Set(ref is3D, value);
        }
        bool is3D = false;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The cast keeps the enum's numeric value, so Left becomes "2"; Is3D has no part in
            // this output.
            yield return GetExoFilter("起き上がりながら登場", [$"{(int)Base}"]);
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutGetUpEffect(devices, this);
        }
    }
}

/*
 * Skews an item while it enters or leaves, by an angle along X and an angle along Y. The skew
 * turns around a center point picked from the SkewCenterPoint enum or given as CenterX and
 * CenterY. Every setter routes through the base Set helper. The preview processor is the
 * player-side InOutSkewEffect, built with this object so it reads the current settings. The exo
 * export writes one filter from the four numbers and then appends the center point choice as a
 * script variable, even though the attribute sets IsAviUtlSupported to false.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.InOutSkewEffectName), [VideoEffectCategories.Transition], ["skew"], true, true, IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class InOutSkewEffect : InOutEffectBase
    {
        public override string Label => CreateLabelText(Texts.InOutSkewEffectLabel, Texts.InOutSkewEffectLabel);

        /// <summary>
        /// The slider spans -90 to 90 degrees, while Range accepts typed values up to ±100000;
        /// AngleY below uses the same bounds.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutSkewEffectAngleXName), Description = nameof(Texts.InOutSkewEffectAngleXDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -90, 90)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double AngleX
        {
            get;
            set => Set(ref field, value);
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutSkewEffectAngleYName), Description = nameof(Texts.InOutSkewEffectAngleYDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -90, 90)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        public double AngleY
        {
            get;
            set => Set(ref field, value);
        }

        /// <summary>
        /// There is no initializer, so a new effect starts at the enum's default (zero) value.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutSkewEffectCenterPointName), Description = nameof(Texts.InOutSkewEffectCenterPointDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SkewCenterPoint CenterPoint
        {
            get;
            set => Set(ref field, value);
        }

        /// <summary>
        /// CenterX and CenterY carry SkewCenterPointCustomVisible and, unlike the angles, have a
        /// slider span of ±500.
        /// </summary>
        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutSkewEffectCenterXName), Description = nameof(Texts.InOutSkewEffectCenterXDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        [SkewCenterPointCustomVisible]
        public double CenterX
        {
            get;
            set => Set(ref field, value);
        }

        [Display(GroupName = nameof(Texts.InOutGroupName), Name = nameof(Texts.InOutSkewEffectCenterYName), Description = nameof(Texts.InOutSkewEffectCenterYDesc), Order = 0, ResourceType = typeof(Texts))]
        [TextBoxSlider("F1", "°", -500, 500)]
        [Range(-100000, 100000)]
        [DefaultValue(0.0)]
        [SkewCenterPointCustomVisible]
        public double CenterY
        {
            get;
            set => Set(ref field, value);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, Exo.ExoOutputDescription exoOutputDescription)
        {
            // Unlike the other in/out effects, these numbers use ToString() without a format, so
            // full precision is kept (0.125 stays "0.125"). The center point enum is then cast to
            // int and appended as its own line: when its underlying number is 1, the line is
            // "local centerPoint=1;" followed by CRLF.
            yield return GetExoFilter("傾斜変形しながら登場退場", [AngleX.ToString(),AngleY.ToString(),CenterX.ToString(), CenterY.ToString()])
                + $"local centerPoint={(int)CenterPoint};" + "\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.InOutSkewEffect(devices, this);
        }
    }
}

/*
 * Defines a skew effect with animated X and Y angles and a center point chosen from an enum. The
 * custom center coordinates appear in the editor only when the enum is set to Custom.
 * SkewCenterPointCustomVisibleAttribute marks those properties and supplies a binding to
 * CenterPoint, and SkewCenterPointCustomVisibleConverter turns that value into Visible or
 * Collapsed. Settings reach rendering through a processor built from this instance and reach exo
 * export as one filter block.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using System.Windows.Data;

namespace YukkuriMovieMaker.Project.Effects
{
    //傾斜
    [VideoEffect(nameof(Texts.SkewEffectName), [VideoEffectCategories.Drawing], ["skew"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class SkewEffect : VideoEffectBase
    {
        public override string Label => Texts.SkewEffectName;

        /// <summary>
        /// The slider covers -90 to 90 degrees, while the Animation constructor is given -100000
        /// and 100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.SkewEffectAngleXName), Description = nameof(Texts.SkewEffectAngleXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -90, 90)]
        public Animation AngleX { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.SkewEffectAngleYName), Description = nameof(Texts.SkewEffectAngleYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -90, 90)]
        public Animation AngleY { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Not animated, so it is absent from GetAnimatables; its backing field is declared further
        /// down and starts at the enum's default value.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.SkewEffectCenterPointName), Description = nameof(Texts.SkewEffectCenterPointDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SkewCenterPoint CenterPoint
        {
            get => centerPoint;
            set => Set(ref centerPoint, value);
        }

        /// <summary>
        /// Hidden in the editor unless CenterPoint is Custom, but still exported and animated
        /// whichever center point is chosen.
        /// </summary>
        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.SkewEffectCenterXName), Description = nameof(Texts.SkewEffectCenterXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [SkewCenterPointCustomVisibleAttribute]
        public Animation CenterX { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.SkewGroupName), Name = nameof(Texts.SkewEffectCenterYName), Description = nameof(Texts.SkewEffectCenterYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [SkewCenterPointCustomVisibleAttribute]
        public Animation CenterY { get; } = new Animation(0, -100000, 100000);
        private SkewCenterPoint centerPoint;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // CenterPoint is written as its integer value inside the param line, and the nested
            // interpolated string adds the trailing \r\n that ends the block.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={AngleX.ToExoString(keyFrameIndex, "F2", fps)}
                track1={AngleY.ToExoString(keyFrameIndex, "F2", fps)}
                track2={CenterX.ToExoString(keyFrameIndex, "F2", fps)}
                track3={CenterY.ToExoString(keyFrameIndex, "F2", fps)}
                name=傾斜変形変形@YMM4-未実装
                param={$"local centerPoint={(int)CenterPoint}\r\n"}
                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.SkewEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [AngleX, AngleY, CenterX, CenterY];
    }

    [AttributeUsage(AttributeTargets.Property)]
    class SkewCenterPointCustomVisibleAttribute : Attribute, YukkuriMovieMaker.ItemEditor.ICustomVisibilityAttribute
    {
        /// <summary>
        /// Binds to the CenterPoint property with the item itself as source, so visibility follows
        /// changes to the chosen center point.
        /// </summary>
        public Binding GetBinding(object item)
        {
            return new Binding(nameof(SkewEffect.CenterPoint)) { Source = item, Converter = new SkewCenterPointCustomVisibleConverter() };
        }
    }

    class SkewCenterPointCustomVisibleConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Only SkewCenterPoint.Custom gives Visible; any other value, including null or a value of
        /// another type, gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SkewCenterPoint point && point == SkewCenterPoint.Custom)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only the source-to-target direction is supported; this throws, so the binding must stay
        /// one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}

/*
 * An inner halftone shadow effect. It has an animated offset, opacity, blur, dot distance, dot
 * size and strength, plus a fixed blend mode, dot layout and colour. The label shows the colour as
 * hex and is refreshed whenever the colour changes. Exo export splits the settings into two filter
 * entries, a settings pass and a drawing pass, and the drawing pass carries the colour, layout and
 * blend as param values. The attribute marks it as unavailable for effect items and for AviUtl.
 * Rendering is delegated to a player-side processor that receives this instance.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InnerHalfToneShadowEffectName", ["YMM4Key_EffectCategoryDecorationName"], ["ハーフトーン陰（内側）", "inner halftone shadow"], IsAviUtlSupported = false, IsEffectItemSupported = false
        , ResourceType = typeof(Texts))]
    public class InnerHalfToneShadowEffect : VideoEffectBase
    {
        /// <summary>
        /// Each RGB channel is formatted as two uppercase hex digits, so the default white gives
        /// "#FFFFFF" after the name. Alpha is not shown.
        /// </summary>
        public override string Label => $"{Texts.InnerHalfToneShadowEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}";

        [Display(GroupName = nameof(Texts.InnerHalfToneShadowGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectXName), Description = nameof(Texts.InnerHalfToneShadowEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.InnerHalfToneShadowGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectYName), Description = nameof(Texts.InnerHalfToneShadowEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.InnerHalfToneShadowGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectOpacityName), Description = nameof(Texts.InnerHalfToneShadowEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.InnerHalfToneShadowGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectBlurName), Description = nameof(Texts.InnerHalfToneShadowEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        public Animation Blur { get; } = new Animation(20, 0, 250);

        /// <summary>
        /// Has no initializer, so the blend starts at the enum's zero value.
        /// </summary>
        Blend blendMode;
        [Display(GroupName = nameof(Texts.InnerHalfToneShadowGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectBlendModeName), Description = nameof(Texts.InnerHalfToneShadowEffectBlendModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend BlendMode { get => blendMode; set => Set(ref blendMode, value); }
        HalfToneLayout layout = HalfToneLayout.Rhombus;
        [Display(GroupName = nameof(Texts.InnerHalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectLayoutName), Description = nameof(Texts.InnerHalfToneShadowEffectLayoutDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public HalfToneLayout Layout { get => layout; set => Set(ref layout, value); }

        [Display(GroupName = nameof(Texts.InnerHalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectDistanceName), Description = nameof(Texts.InnerHalfToneShadowEffectDistanceDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0.1, 50)]
        public Animation Distance { get; } = new Animation(5, 0.1, 500);
        [Display(GroupName = nameof(Texts.InnerHalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectSizeName), Description = nameof(Texts.InnerHalfToneShadowEffectSizeDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Size { get; } = new Animation(100, 0, 100);
        System.Windows.Media.Color color = Colors.White;
        [Display(GroupName = nameof(Texts.InnerHalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectColorName), Description = nameof(Texts.InnerHalfToneShadowEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
        [ColorPicker]
        public System.Windows.Media.Color Color { get => color; set => Set(ref color, value, nameof(Label)); }
        [Display(GroupName = nameof(Texts.InnerHalfToneShadowEffectHalfToneGroupName), Name = nameof(Texts.InnerHalfToneShadowEffectStrengthName), Description = nameof(Texts.InnerHalfToneShadowEffectStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        /// <summary>
        /// BlendMode, Layout and Color are plain properties and are not included, so they cannot
        /// vary over time.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Opacity, Blur, Distance, Size, Strength];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The first entry carries the offset, opacity and blur values under the settings-pass
            // name.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Opacity.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=網点影（内側）（設定）@YMM4-未実装\r\n" +
                $"param=\r\n";

            // The second entry carries dot distance, size and strength under the drawing-pass
            // name.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Distance.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Size.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Strength.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=網点影（内側）（描画）@YMM4-未実装\r\n" +
                $"param=" +
                $"color=0x{color.R:X2}{color.G:X2}{color.B:X2};" +
                $"local layout={(int)Layout};" +
                $"local blend={(int)BlendMode};" +
                $"\r\n";

        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor is built from this instance, so it reads the current properties rather
            // than a copy taken here.
            return new Player.Video.Effects.InnerHalfToneShadowEffect(devices, this);
        }
    }
}

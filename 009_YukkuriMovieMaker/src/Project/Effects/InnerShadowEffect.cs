/*
 * Describes an inner shadow made of offset, opacity, blur and blend settings, plus a Brush that
 * supplies its fill. The brush can carry files and timeline resources, so the IFileItem and
 * IResourceItem members chain the base results with the brush's. X, Y, Opacity, Blur and the brush
 * are reported as animatables. The same settings feed both the exo block and
 * InnerShadowEffectProcessor. The write-only Color property lets older project data set the colour
 * of a solid brush.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;

using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;
using Brush = YukkuriMovieMaker.Plugin.Brush.Brush;
using Color = System.Windows.Media.Color;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InnerShadowEffectName", ["YMM4Key_EffectCategoryDecorationName"], ["陰", "inner shadow"], true, true,
        IsAviUtlSupported = false, IsEffectItemSupported = false, ResourceType = typeof(Texts))]

    public class InnerShadowEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        [Display(GroupName = nameof(Texts.InnerShadowGroupName), Name = nameof(Texts.InnerShadowEffectXName), Description = nameof(Texts.InnerShadowEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.InnerShadowGroupName), Name = nameof(Texts.InnerShadowEffectYName), Description = nameof(Texts.InnerShadowEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.InnerShadowGroupName), Name = nameof(Texts.InnerShadowEffectOpacityName), Description = nameof(Texts.InnerShadowEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(50, 0, 100);

        /// <summary>
        /// No initializer is given, so the blend mode starts at the enum's default value.
        /// </summary>
        private Blend blendMode;

        [Display(GroupName = nameof(Texts.InnerShadowGroupName), Name = nameof(Texts.InnerShadowEffectBlendModeName), Description = nameof(Texts.InnerShadowEffectBlendModeDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend BlendMode
        {
            get => blendMode;
            set => Set(ref blendMode, value);
        }

        /// <summary>
        /// Default blur is 3 px. The slider covers 0 to 10, while the Animation is built with an
        /// upper bound of 250.
        /// </summary>
        [Display(GroupName = nameof(Texts.InnerShadowGroupName), Name = nameof(Texts.InnerShadowEffectBlurName), Description = nameof(Texts.InnerShadowEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        public Animation Blur { get; } = new Animation(3, 0, 250);

        /// <summary>
        /// Get-only, so the same brush instance stays attached for its whole life.
        /// AutoGenerateField is set to true for it under its own group.
        /// </summary>
        [Display(GroupName = nameof(Texts.InnerShadowEffectBrushGroupName), Order = 200, ResourceType = typeof(Texts), AutoGenerateField = true)]
        public Plugin.Brush.Brush Brush { get; } = new Plugin.Brush.Brush();

        /// <summary>
        /// Falls back to an empty string if the localized text is null.
        /// </summary>
        public override string Label => Texts.InnerShadowEffectName ?? "";

        /// <summary>
        /// The brush is listed with the numeric animations, so its animated values are handled
        /// along with them.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Opacity, Blur, Brush];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The exo output takes a single colour from the brush through GetSolidColorBrushColor.
            var color = Brush.GetSolidColorBrushColor();
            // The colour is written as six hex digits in R, G, B order, so R=255, G=128, B=0 gives
            // 0xFF8000. BlendMode is written as its integer value.
            yield return
                $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={X.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Y.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Opacity.ToExoString(keyFrameIndex, "F2", fps)}
                track3={Blur.ToExoString(keyFrameIndex, "F2", fps)}
                name=影（内側）@YMM4-未実装
                param=color=0x{color.R:X2}{color.G:X2}{color.B:X2};local blend={(int)BlendMode};

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new InnerShadowEffectProcessor(devices, this);
        }

        /// <summary>
        /// Base files come first, then any files the brush references.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
                yield return item;

            foreach (var item in Brush.GetFiles())
                yield return item;
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            // Both the base and the brush are updated, so a path used in either place is replaced.
            Brush.ReplaceFile(from, to);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
                yield return item;

            // The explicit TimelineResource type in the foreach casts each item the brush returns.
            foreach (TimelineResource item in Brush.GetResources())
            {
                yield return item;
            }
        }
        /// <summary>
        /// Setter only. It applies the colour when the brush parameter is a
        /// SolidColorBrushParameter and does nothing for any other brush type.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public Color Color
        {
            set
            {
                if (Brush.Parameter is SolidColorBrushParameter param)
                {
                    param.Color = value;
                }
            }
        }
    }
}

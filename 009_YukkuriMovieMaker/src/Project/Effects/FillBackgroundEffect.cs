/*
 * Defines a background-fill video effect with a brush, blend mode, opacity, corner rounding and
 * four animated margins. The Brush object is owned by the effect and supplies both animatable
 * state and any files or timeline resources. For that reason, file listing, file replacement and
 * resource listing each run the base implementation first and then forward to the brush. Rendering
 * is delegated to a player-side processor of the same name that receives this object. Exo export
 * writes an area-extension filter for the margins, followed by a script block carrying opacity,
 * rounding and one solid color.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Registered under the decoration category with the keywords background and fill.
    /// </summary>
    [VideoEffect("FillBackgroundEffectName", ["YMM4Key_EffectCategoryDecorationName"], ["background", "fill"], false, ResourceType = typeof(Texts))]
    internal class FillBackgroundEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        /// <summary>
        /// Falls back to an empty string if the localized text is null.
        /// </summary>
        public override string Label => Texts.FillBackgroundEffectName ?? "";

        [Display(GroupName = nameof(Texts.FillBackgroundGroupName), Name = nameof(Texts.FillBackgroundEffectBlendName), Description = nameof(Texts.FillBackgroundEffectBlendDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend BlendMode { get => blendMode; set => Set(ref blendMode, value); }
        Blend blendMode;

        [Display(GroupName = nameof(Texts.FillBackgroundGroupName), Name = nameof(Texts.FillBackgroundEffectIsBackgroundOnlyName), Description = nameof(Texts.FillBackgroundEffectIsBackgroundOnlyDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool IsBackgroundOnly { get => isBackgroundOnly; set => Set(ref isBackgroundOnly, value); }
        bool isBackgroundOnly;

        [Display(GroupName = nameof(Texts.FillBackgroundGroupName), Name = nameof(Texts.FillBackgroundEffectOpacityName), Description = nameof(Texts.FillBackgroundEffectOpacityDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.FillBackgroundGroupName), Name = nameof(Texts.FillBackgroundEffectRoundName), Description = nameof(Texts.FillBackgroundEffectRoundDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        public Animation Round { get; } = new Animation(0, 0, 100000);

        [Display(GroupName = nameof(Texts.FillBackgroundEffectBrushGroupName), Order = 50, ResourceType = typeof(Texts), AutoGenerateField = true)]
        public Plugin.Brush.Brush Brush { get; } = new Plugin.Brush.Brush();

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FillBackgroundEffectTopName), Description = nameof(Texts.FillBackgroundEffectTopDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Top { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FillBackgroundEffectBottomName), Description = nameof(Texts.FillBackgroundEffectBottomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Bottom { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FillBackgroundEffectLeftName), Description = nameof(Texts.FillBackgroundEffectLeftDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Left { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FillBackgroundEffectRightName), Description = nameof(Texts.FillBackgroundEffectRightDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Right { get; } = new Animation(0, -100000, 100000);

        [Obsolete("古いプロジェクト用")]
        public System.Windows.Media.Color Color { set { if (Brush.Parameter is SolidColorBrushParameter p) p.Color = value; } }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The brush is reduced to one Color value here, since the exo block carries a single
            // color.
            var color = Brush.GetSolidColorBrushColor();
            // Yields two sections in order. This first one writes the margins as whole pixels (F0)
            // into an area-extension filter, with its own fill option set to 0.
            yield return
                $"_name=領域拡張\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"上={Top.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"下={Bottom.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"左={Left.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"右={Right.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"塗りつぶし=0\r\n";
            // The second section passes Opacity as track0 and Round as track1, both with two
            // decimals. Both sections use the same _disable value, so disabling the effect
            // disables both.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Opacity.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Round.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=背景塗りつぶし@YMM4\r\n" +
                $"param=" +
                $"color=0x{color.R:x2}{color.G:x2}{color.B:x2};" +
                $"\r\n";
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.FillBackgroundEffect(devices, this);
        }

        /// <summary>
        /// Brush sits alongside the numeric animations so its own animated parameters are handled
        /// together with the effect.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Opacity, Left, Top, Right, Bottom, Round, Brush];
        /// <summary>
        /// Yields the base files first, then the brush's; the sequence is lazy and does not remove
        /// duplicates.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }
            foreach (var item in Brush.GetFiles())
            {
                yield return item;
            }
        }

        /// <summary>
        /// Applies the rename to the base first and then to the brush, so a path held by the brush
        /// is updated too.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            Brush.ReplaceFile(from, to);
        }

        /// <summary>
        /// Same order as GetFiles: base resources first, then brush resources, yielded lazily.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            foreach (var item in Brush.GetResources())
            {
                yield return item;
            }
        }
    }
}

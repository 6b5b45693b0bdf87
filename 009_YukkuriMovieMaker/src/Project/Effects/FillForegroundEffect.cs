/*
 * Defines a foreground-fill video effect that applies a brush with a blend mode and animated
 * opacity. As in the background fill, the owned Brush supplies animatable state, files and
 * timeline resources. The file and resource members chain the base results before the brush's.
 * Rendering is delegated to a player-side processor that receives this object. Exo export writes
 * one script block with the opacity, a solid color and the blend mode.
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
    /// Unlike the background fill, this registration passes true as the positional argument and
    /// sets IsAviUtlSupported to true.
    /// </summary>
    [VideoEffect("FillForegroundEffectName", ["YMM4Key_EffectCategoryDecorationName"], ["fill foreground"], true, IsAviUtlSupported = true, ResourceType = typeof(Texts))]
    internal class FillForegroundEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        public override string Label => Texts.FillForegroundEffectName;

        [Display(GroupName = nameof(Texts.FillForegroundGroupName), Name = nameof(Texts.FillForegroundEffectBlendName), Description = nameof(Texts.FillForegroundEffectBlendDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Blend BlendMode { get => blendMode; set => Set(ref blendMode, value); }
        Blend blendMode;

        [Display(GroupName = nameof(Texts.FillForegroundGroupName), Name = nameof(Texts.FillForegroundEffectIsBrushOnlyName), Description = nameof(Texts.FillForegroundEffectIsBrushOnlyDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        [YMM4Only]
        public bool IsBrushOnly { get => isBrushOnly; set => Set(ref isBrushOnly, value); }
        bool isBrushOnly;

        [Display(GroupName = nameof(Texts.FillForegroundGroupName), Name = nameof(Texts.FillForegroundEffectOpacityName), Description = nameof(Texts.FillForegroundEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.FillForegroundEffectBrushGroupName), ResourceType = typeof(Texts), Order = 200, AutoGenerateField = true)]
        public Plugin.Brush.Brush Brush { get; } = new Plugin.Brush.Brush();

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The brush is reduced to one color, which is written as six hex digits just as in the
            // background fill.
            var color = Brush.GetSolidColorBrushColor();
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Opacity.ToExoStringForOpacityToTransparency(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=前景塗りつぶし@YMM4\r\n" +
                $"param=" +
                $"color=0x{color.R:x2}{color.G:x2}{color.B:x2};" +
                $"blend={(int)BlendMode};" +
                $"\r\n";
        }

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.FillForegroundEffect(devices, this);
        }

        /// <summary>
        /// Brush is included so its animated parameters are treated as part of this effect.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Opacity, Brush];
        /// <summary>
        /// Base files come first, then the brush's, yielded lazily without removing duplicates.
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
        /// Renames in the base first and then in the brush, so both hold the new path.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            Brush.ReplaceFile(from, to);
        }

        /// <summary>
        /// Yields resources in the same order as GetFiles.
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

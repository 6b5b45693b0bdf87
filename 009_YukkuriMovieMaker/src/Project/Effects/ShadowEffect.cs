/*
 * Defines the shadow decoration effect's settings and turns them into either a rendering processor
 * or exo filter text. Offset, opacity, zoom, angle and blur are Animation values, and the shadow
 * fill is a Brush. These and the brush are listed as animatables, while the rotate-at-center
 * toggle is a plain bool changed through Set. File and resource queries combine the base-class
 * results with the brush's, so paths held by the brush are reported and relinked as well.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Project.Effects
{
    //影
    [VideoEffect(nameof(Texts.ShadowEffectName), [VideoEffectCategories.Decoration], ["陰", "shadow"], false, ResourceType = typeof(Texts))]
    public class ShadowEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        /// <summary>
        /// Falls back to an empty string when the localized resource lookup returns null, so the
        /// label is never null.
        /// </summary>
        public override string Label => Texts.ShadowEffectName ?? "";

        /// <summary>
        /// The slider spans -100 to 100 px, narrower than the -100000 and 100000 passed to the
        /// Animation constructor; Y and Angle follow the same pattern.
        /// </summary>
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectXName), Description = nameof(Texts.ShadowEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation X { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectYName), Description = nameof(Texts.ShadowEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectOpacityName), Description = nameof(Texts.ShadowEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(50, 0, 100);
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectZoomName), Description = nameof(Texts.ShadowEffectZoomDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public virtual Animation Zoom { get; } = new Animation(100, 0, 100000);
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectAngleName), Description = nameof(Texts.ShadowEffectAngleDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectBlurName), Description = nameof(Texts.ShadowEffectBlurDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        public Animation Blur { get; } = new Animation(3, 0, 250);
        /// <summary>
        /// Supplies the shadow's fill; exo export takes only its solid color, and its files and
        /// resources are merged into this effect's own lists.
        /// </summary>
        [Display(GroupName = nameof(Texts.ShadowEffectBrushGroupName), Order = 200, ResourceType = typeof(Texts), AutoGenerateField = true)]
        public Plugin.Brush.Brush Brush { get; } = new Plugin.Brush.Brush();


        private bool isRotateAtCenter;
        [Display(GroupName = nameof(Texts.ShadowGroupName), Name = nameof(Texts.ShadowEffectIsRotateAtCenterName), Description = nameof(Texts.ShadowEffectIsRotateAtCenterDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider()]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsRotateAtCenter
        {
            get => isRotateAtCenter;
            set => Set(ref isRotateAtCenter, value);
        }
        /// <summary>
        /// IsRotateAtCenter is absent because it is a plain bool rather than an IAnimatable, while
        /// Brush is listed with the Animation values.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Opacity, Zoom, Blur, Angle, Brush];

        /// <summary>
        /// Yields two filter blocks: the first carries X, Y, Opacity and Blur as track0 to track3,
        /// and the second carries Angle and Zoom as track0 and track1 plus a param line. Both write
        /// _disable=0 when the effect is enabled and 1 when it is not.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            var color = Brush.GetSolidColorBrushColor();
            // In a raw string literal the indentation up to the closing quotes is stripped, so
            // this block ends at param= with no trailing newline.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={X.ToExoString(keyFrameIndex, "F2", fps)}
                track1={Y.ToExoString(keyFrameIndex, "F2", fps)}
                track2={Opacity.ToExoString(keyFrameIndex, "F2", fps)}
                track3={Blur.ToExoString(keyFrameIndex, "F2", fps)}
                name=影（設定）@YMM4-2
                param=
                """;
            // The param line packs two locals separated by a semicolon. For example, R=255, G=128,
            // B=0 with rotation at center on gives local color=0xFF8000;local isRotateAtCenter=1.
            yield return "_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={Angle.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={Zoom.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=影（描画）@YMM4-2\r\n" +
                $"param=" +
                $"local color=0x{color.R:X2}{color.G:X2}{color.B:X2}" + //色は固定
                $";local isRotateAtCenter={(IsRotateAtCenter ? 1 : 0)}" +
                $"";
        }

        /// <summary>
        /// Fully qualified because the processor class shares this class's name; it is given the
        /// devices together with this instance.
        /// </summary>
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.ShadowEffect(devices, this);
        }

        /// <summary>
        /// Base-class files come first, then the brush's, with no removal of duplicates.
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
        /// Forwards the replacement to both the base class and the brush, so a relinked path is
        /// updated wherever it appears.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            Brush.ReplaceFile(from, to);
        }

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

        /// <summary>
        /// Write-only: the value reaches the brush only when the brush's parameter is a
        /// SolidColorBrushParameter and is dropped otherwise, and nothing reads it back.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public Color Color
        {
            set
            {
                if (Brush.Parameter is SolidColorBrushParameter p)
                {
                    p.Color = value;
                }
            }
        }

    }
}

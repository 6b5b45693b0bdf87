/*
 * Describes an outline effect: thickness, blur, offset, opacity, zoom, rotation, a stroke brush
 * and two toggles. Label shows the thickness. Exo export chooses one of two text formats from a
 * global setting, and both formats take their color from StrokeBrush. File and resource
 * enumeration and file replacement combine the base results with StrokeBrush's, so files the brush
 * refers to are visible through IFileItem and IResourceItem. Rendering is done by the player-side
 * OutlineEffect built in CreateVideoEffect.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("OutlineEffectName", [ "YMM4Key_EffectCategoryDecorationName" ], [ "アウトライン", "outline" ], false, ResourceType = typeof(Texts))]
    public class OutlineEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        /// <summary>
        /// Thickness is sampled with the fixed arguments 0, 1, 30 and shown with no decimals. For
        /// example, 3.4 gives "3px".
        /// </summary>
        public override string Label => $"{Texts.OutlineEffectName} {StrokeThickness.GetValue(0, 1, 30):F0}px";

        /// <summary>
        /// This property only writes. The color is applied only when the brush currently holds a
        /// SolidColorBrushParameter; any other brush leaves the value unused.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public Color StrokeColor
        {
            set
            {
                if (StrokeBrush.Parameter is SolidColorBrushParameter c)
                {
                    c.Color = value;
                }
            }
        }

        [Display(Order = 100, GroupName = nameof(Texts.OutlineGroupName), Name = nameof(Texts.OutlineEffectIsOutlineOnlyName), Description = nameof(Texts.OutlineEffectIsOutlineOnlyDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOutlineOnly
        {
            get => isOutlineOnly;
            set => Set(ref isOutlineOnly, value, nameof(Label));
        }
        bool isOutlineOnly;

        [Display(Order = 100, GroupName = nameof(Texts.OutlineGroupName), Name = nameof(Texts.OutlineEffectStrokeThicknessName), Description = nameof(Texts.OutlineEffectStrokeThicknessDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 10)]
        public Animation StrokeThickness { get; } = new Animation(3, 0, 500);

        [Display(Order = 100, GroupName = nameof(Texts.OutlineGroupName), Name = nameof(Texts.OutlineEffectBlurName), Description = nameof(Texts.OutlineEffectBlurDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 5)]
        public Animation Blur { get; } = new Animation(0, 0, 1000);

        [Display(Order = 100, GroupName = nameof(Texts.OutlineDrawingGroupName), Name = nameof(Texts.OutlineXName), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -50, 50)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(Order = 100, GroupName = nameof(Texts.OutlineDrawingGroupName), Name = nameof(Texts.OutlineYName), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -50, 50)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(Order = 100, GroupName = nameof(Texts.OutlineDrawingGroupName), Name = nameof(Texts.OutlineEffectOpacityName), Description = nameof(Texts.OutlineEffectOpacityDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(Order = 100, GroupName = nameof(Texts.OutlineDrawingGroupName), Name = nameof(Texts.OutlineZoomName), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public Animation Zoom { get; } = new Animation(100, 0, 100000);

        [Display(Order = 100, GroupName = nameof(Texts.OutlineDrawingGroupName), Name = nameof(Texts.OutlineRotationName), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Rotation { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// The brush is a get-only object that is never replaced, so file, resource and animatable
        /// lookups always reach the same instance.
        /// </summary>
        [Display(GroupName = nameof(Texts.OutlineEffectStrokeBrushGroupName), Order = 200, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public Plugin.Brush.Brush StrokeBrush { get; } = new();

        [Display(Order = 100, GroupName = nameof(Texts.OutlineGroupName), Name = nameof(Texts.OutlineEffectIsAngularName), Description = nameof(Texts.OutlineEffectIsAngularDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        [ItemEditor.YMM4Only]
        public bool IsAngular
        {
            get => isAngular;
            set => Set(ref isAngular, value, nameof(Label));
        }
        bool isAngular;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // The global setting picks the format: when it is off, the YMM4 script block is
            // written; when it is on, the built-in outline filter block is written.
            if (!Settings.YMMSettings.Default.IsAviUtlOutlineEffect)
            {
                // Blur is doubled on export, so 3 becomes 6 in track1. Opacity goes through the
                // opacity-to-transparency conversion for track2. The brush color is written as 0x
                // with two hex digits each for R, G and B, so (255, 128, 0) becomes 0xFF8000.
                var effect = "_name=アニメーション効果\r\n" +
                    $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                    $"track0={StrokeThickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"track1={Blur.ToExoString(keyFrameIndex, "F2", fps, x => x * 2)}\r\n" +
                    $"track2={Opacity.ToExoStringForOpacityToTransparency(keyFrameIndex, "F2", fps)}\r\n" +
                    $"name=縁取り@YMM4\r\n" +
                    $"param=" +
                    $"local color=0x{StrokeBrush.GetSolidColorBrushColor().R:X2}{StrokeBrush.GetSolidColorBrushColor().G:X2}{StrokeBrush.GetSolidColorBrushColor().B:X2};" +
                    $"local isOutlineOnly={(IsOutlineOnly ? 1 : 0)}\r\n";
                yield return effect;
            }
            else
            {
                // Size and blur are written with no decimals and without the doubling, the color
                // has no 0x prefix, and no opacity track is written. Neither format includes X, Y,
                // Zoom, Rotation or IsAngular.
                var effect = $"_name=縁取り\r\n" +
                    $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                    $"サイズ={StrokeThickness.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                    $"ぼかし={Blur.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                    $"color={StrokeBrush.GetSolidColorBrushColor().R:X2}{StrokeBrush.GetSolidColorBrushColor().G:X2}{StrokeBrush.GetSolidColorBrushColor().B:X2}\r\n" +
                    $"file=\r\n";
                yield return effect;
            }
        }

        /// <summary>
        /// StrokeBrush is included so that the brush's own animated values are handled with the
        /// effect's.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Zoom, Rotation, Opacity, StrokeThickness, Blur, StrokeBrush];


        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.OutlineEffect(devices, this);
        }

        /// <summary>
        /// Base files come first, then the brush's; entries that appear in both are not merged.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }
            foreach (var item in StrokeBrush.GetFiles())
            {
                yield return item;
            }
        }

        /// <summary>
        /// The base class and the brush both get the same from and to paths, so a file referenced
        /// by either one is replaced.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            StrokeBrush.ReplaceFile(from, to);
        }

        /// <summary>
        /// Yields base resources first, then the brush's, in the same order as GetFiles.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            foreach (var item in StrokeBrush.GetResources())
            {
                yield return item;
            }
        }
    }
}

/*
 * Describes a frame-line decoration as editable, animatable settings: a frame type, thickness,
 * opacity, four margins and a brush, plus where it is drawn relative to the item. The settings
 * feed three paths. CreateVideoEffect hands this whole object to the player's processor of the
 * same name for rendering. CreateExoVideoFilters turns the settings into two filter text blocks
 * for exo export. The file and resource methods forward to both the base class and the brush, so
 * anything the brush references is listed, renamed and collected with the effect.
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

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// The attribute registers the effect with a localized name key, a decoration category key and
    /// the search words "frame line" and "frame border".
    /// </summary>
    [VideoEffect("FrameLineEffectName", ["YMM4Key_EffectCategoryDecorationName"], ["frame line", "frame border"], false, true, ResourceType = typeof(Texts))]
    class FrameLineEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        /// <summary>
        /// Builds the label from the localized effect name, the display name of the current frame
        /// type and the thickness from GetValue(0, 1, 30), shown with no decimals. For example, a
        /// value of 12.4 shows as "12px".
        /// </summary>
        public override string Label => $"{Texts.FrameLineEffectName} {GetFrameLineTypeString()}{Thickness.GetValue(0, 1, 30):F0}px";


        /// <summary>
        /// Chooses whether the frame is drawn behind or in front of the item. It starts as Back.
        /// </summary>
        [Display(GroupName = nameof(Texts.FrameLineGroupName), Name = nameof(Texts.RenderPlacement), Description = nameof(Texts.RenderPlacement), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public RenderPlacement RenderPlacement { get => renderPlacement; set => Set(ref renderPlacement, value); }
        RenderPlacement renderPlacement = RenderPlacement.Back;

        [Display(GroupName = nameof(Texts.FrameLineGroupName), Name = nameof(Texts.FrameLineEffectTypeName), Description = nameof(Texts.FrameLineEffectTypeDesc), ResourceType = typeof(Texts), Order = 100)]
        [EnumComboBox]
        public FrameLineType Type
        {
            get => type;
            // Passes Label's name as well as Type's, because the label text includes the frame
            // type's display name.
            set => Set(ref type, value, nameof(Type), nameof(Label));
        }
        FrameLineType type;

        /// <summary>
        /// The opacity slider shows percent from 0 to 100, the same as the bounds the Animation is
        /// built with.
        /// </summary>
        [Display(GroupName = nameof(Texts.FrameLineGroupName), Name = nameof(Texts.FrameLineEffectOpacityName), Description = nameof(Texts.FrameLineEffectOpacityDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Opacity { get; } = new Animation(100, 0, 100);

        /// <summary>
        /// The slider spans 0 to 100 px, but the Animation is built with 10, 0 and 100000, so
        /// stored or animated values can go past the slider's end.
        /// </summary>
        [Display(GroupName = nameof(Texts.FrameLineGroupName), Name = nameof(Texts.FrameLineEffectThicknessName), Description = nameof(Texts.FrameLineEffectThicknessDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Thickness { get; } = new Animation(10, 0, 100000);

        /// <summary>
        /// The four margins share one group. Top and Bottom use Order 100 and Left and Right use
        /// 110, which sets their order in the editor. Each accepts negative values down to -100000.
        /// </summary>
        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FrameLineEffectTopName), Description = nameof(Texts.FrameLineEffectTopDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "px", -100, 100)]
        public Animation Top { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FrameLineEffectBottomName), Description = nameof(Texts.FrameLineEffectBottomDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F0", "px", -100, 100)]
        public Animation Bottom { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FrameLineEffectLeftName), Description = nameof(Texts.FrameLineEffectLeftDesc), ResourceType = typeof(Texts), Order = 110)]
        [AnimationSlider("F0", "px", -100, 100)]
        public Animation Left { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MarginGroupName), Name = nameof(Texts.FrameLineEffectRightName), Description = nameof(Texts.FrameLineEffectRightDesc), ResourceType = typeof(Texts), Order = 110)]
        [AnimationSlider("F0", "px", -100, 100)]
        public Animation Right { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// The brush is a nested, self-describing object. AutoGenerateField lets the editor build
        /// its fields, and it is also listed among the animatables below.
        /// </summary>
        [Display(GroupName = nameof(Texts.FrameLineEffectBrushGroupName), ResourceType = typeof(Texts), AutoGenerateField = true, Order = 200)]
        public YukkuriMovieMaker.Plugin.Brush.Brush Brush { get; } = new YukkuriMovieMaker.Plugin.Brush.Brush();

        /// <summary>
        /// A write-only setter kept for loading older project data. The colour reaches the effect
        /// only when the brush currently holds a solid-colour parameter. With any other brush kind,
        /// the value is discarded.
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public Color Color
        {
            set
            {
                if (Brush.Parameter is SolidColorBrushParameter p)
                    p.Color = value;
            }
        }

        /// <summary>
        /// Finds the enum field that matches the current type through reflection and returns the
        /// localized name from its DisplayAttribute. Label uses this text.
        /// </summary>
        string GetFrameLineTypeString()
        {
            var enumType = typeof(FrameLineType);
            var name = enumType.GetEnumName(type);
            return (enumType.GetField(name).GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault() as DisplayAttribute).GetName();
        }

        /// <summary>
        /// Returns two filter blocks in a fixed order. The first carries the four margins with fill
        /// turned off. The second carries the frame type as its integer value, the thickness and
        /// opacity to two decimals, and the colour as a param. Both blocks write _disable as 0 when
        /// the effect is enabled and 1 when it is not.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Only the red, green and blue parts of this colour are written below. Alpha is not
            // exported.
            var color = Brush.GetSolidColorBrushColor();

            // The colour is written as lowercase two-digit hex with a 0x prefix. For example,
            // R=255, G=128, B=0 gives "color=0xff8000;".
            return [
                $"_name=領域拡張\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"上={Top.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"下={Bottom.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"左={Left.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"右={Right.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                $"塗りつぶし=0\r\n" +
                $"",
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"track0={((int)Type):F0}\r\n" +
                $"track1={Thickness.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={Opacity.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=枠線@YMM4\r\n" +
                $"param=" +
                $"color=0x{color.R:x2}{color.G:x2}{color.B:x2};" +
                $"\r\n",
            ];
        }

        /// <summary>
        /// Rendering passes the whole settings object, so the processor reads the live property
        /// values.
        /// </summary>
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.FrameLineEffect(devices, this);
        }

        /// <summary>
        /// The brush is listed with the numeric animations, so its own animated values take part
        /// with this effect's.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Opacity, Thickness, Left, Top, Right, Bottom, Brush];

        /// <summary>
        /// Yields the base class's files first and then the brush's, so files the brush uses count
        /// as files of this effect.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles()) yield return item;
            foreach (var item in Brush.GetFiles()) yield return item;
        }

        /// <summary>
        /// Applies the rename to both the base class and the brush, matching the two sources that
        /// GetFiles reports.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            Brush.ReplaceFile(from, to);
        }

        /// <summary>
        /// Combines resources in the same base-then-brush order as GetFiles.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources()) yield return item;
            foreach (var item in Brush.GetResources()) yield return item;
        }
    }
}

/*
 * Sets an item's drawing reference point per axis, either to a preset or to a Custom pixel offset,
 * along with an IsKeepPosition toggle. Horizontal and Vertical select the mode, and X and Y are
 * shown and labelled only while their axis is Custom. CreateVideoEffect gives the player-side
 * processor both the graphics devices and this object. The same settings are written as one AviUtl
 * animation-effect block, and the obsolete Mode setter splits one combined value into the two
 * axes.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect(nameof(Texts.CenterPointEffectName), [VideoEffectCategories.Drawing], ["描画基準", "center point", "base point"], false, true, ResourceType = typeof(Texts))]
    internal class CenterPointEffect : VideoEffectBase
    {
        public override string Label => Texts.CenterPointEffectName + CenterPointLabel();

        /// <summary>
        /// Builds the bracketed suffix of Label. A Custom axis shows its offset at one decimal, and
        /// any other axis shows the localized Display name of its enum member. For example,
        /// Horizontal Custom with X at 12.34 and Vertical Top gives X:12.3px, then Top's display
        /// name, wrapped in full-width parentheses.
        /// </summary>
        private string CenterPointLabel()
        {
            var s = new StringBuilder();
            //描画原点位置
            if (Horizontal == CenterPointHorizontal.Custom)
                s.Append($"X:{X.GetValue(0, 1, 30):F1}px, ");
            else
            {
                // Finds the enum value's field by reflection using its name. The value must be a
                // named member and every non-Custom member needs a DisplayAttribute; otherwise the
                // null-forgiving chain throws a NullReferenceException.
                s.Append($"{typeof(CenterPointHorizontal).GetField(Horizontal.ToString())!.GetCustomAttribute<DisplayAttribute>()!.GetName()}, ");
            }
            if (Vertical == CenterPointVertical.Custom)
                s.Append($"Y:{Y.GetValue(0, 1, 30):F1}px");
            else
            {
                // Does the same lookup with the same requirement for CenterPointVertical, with no
                // trailing separator because this is the last part.
                s.Append($"{typeof(CenterPointVertical).GetField(Vertical.ToString())!.GetCustomAttribute<DisplayAttribute>()!.GetName()}");
            }
            return $"（{s}）";
        }

        /// <summary>
        /// Names Label in the Set call because the label text depends on this value; X is visible
        /// in the editor only while this is Custom.
        /// </summary>
        [Display(GroupName = nameof(Texts.CenterPointGroupName), Name = nameof(Texts.CenterPointEffectHorizontalName), Description = nameof(Texts.CenterPointEffectHorizontalDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public CenterPointHorizontal Horizontal { get => horizontal; set => Set(ref horizontal, value, nameof(Label)); }
        CenterPointHorizontal horizontal;

        [Display(GroupName = nameof(Texts.CenterPointGroupName), Name = nameof(Texts.CenterPointEffectVerticalName), Description = nameof(Texts.CenterPointEffectVerticalDesc), ResourceType = typeof(Texts))]
        [EnumComboBox]
        public CenterPointVertical Vertical { get => vertical; set => Set(ref vertical, value, nameof(Label)); }
        CenterPointVertical vertical;

        /// <summary>
        /// Unlike the two axis setters, this one does not name Label, because the label does not
        /// include it; the value reaches the exo output only as isPositionChanged.
        /// </summary>
        [Display(GroupName = nameof(Texts.CenterPointGroupName), Name = nameof(Texts.CenterPointEffectIsKeepPositionName), Description = nameof(Texts.CenterPointEffectIsKeepPositionDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsKeepPosition { get => isKeepPosition; set => Set(ref isKeepPosition, value); }
        bool isKeepPosition;

        /// <summary>
        /// Emits one AviUtl block per call. Horizontal and Vertical are written as their integer
        /// values on track0 and track1. X and Y are converted at the given keyframe with two
        /// decimals using the project frame rate, and the toggle goes into the script param as 1 or
        /// 0.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // _disable is the inverse of IsEnabled: 0 when enabled and 1 when disabled.
            yield return
$@"_name=アニメーション効果
_disable={(IsEnabled ? 0 : 1)}
track0={(int)Horizontal:D}
track1={(int)Vertical:D}
track2={X.ToExoString(keyFrameIndex, "F2", fps)}
track3={Y.ToExoString(keyFrameIndex, "F2", fps)}
name=中心位置@YMM4-2
param=local isPositionChanged={(isKeepPosition ? 1 : 0)}
";
        }

        [Obsolete("古いプロジェク用")]
        public CenterPointMode Mode
        {
            // Write-only, with no getter: assigning it only translates into Horizontal and
            // Vertical.
            set
            {
                // Takes Vertical from the row of the combined value: Top, Bottom, or Center mapped
                // to Origin.
                Vertical = value switch
                {
                    CenterPointMode.Custom => CenterPointVertical.Custom,
                    CenterPointMode.LeftTop or CenterPointMode.CenterTop or CenterPointMode.RightTop => CenterPointVertical.Top,
                    CenterPointMode.LeftBottom or CenterPointMode.CenterBottom or CenterPointMode.RightBottom => CenterPointVertical.Bottom,
                    CenterPointMode.LeftCenter or CenterPointMode.CenterCenter or CenterPointMode.RightCenter => CenterPointVertical.Origin,
                    _ => throw new NotImplementedException(),
                };
                // Takes Horizontal from the column, with Center mapped to Origin, so LeftBottom
                // becomes Left and Bottom. Both switches cover the same ten values, so an unlisted
                // value throws in the first switch before either property changes.
                Horizontal = value switch
                {
                    CenterPointMode.Custom => CenterPointHorizontal.Custom,
                    CenterPointMode.CenterTop or CenterPointMode.CenterCenter or CenterPointMode.CenterBottom => CenterPointHorizontal.Origin,
                    CenterPointMode.LeftTop or CenterPointMode.LeftCenter or CenterPointMode.LeftBottom => CenterPointHorizontal.Left,
                    CenterPointMode.RightTop or CenterPointMode.RightCenter or CenterPointMode.RightBottom => CenterPointHorizontal.Right,
                    _ => throw new NotImplementedException(),
                };
            }
        }


        /// <summary>
        /// Shown in the editor only while Horizontal is Custom, and only then included in the
        /// label.
        /// </summary>
        [Display(GroupName = nameof(Texts.CenterPointGroupName), Name = nameof(Texts.CenterPointEffectXName), Description = nameof(Texts.CenterPointEffectXDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [EnumEqualsVisibility<CenterPointHorizontal>(nameof(Horizontal), CenterPointHorizontal.Custom)]
        public Animation X { get; } = new Animation(0, -100000, 100000, 0);
        [Display(GroupName = nameof(Texts.CenterPointGroupName), Name = nameof(Texts.CenterPointEffectYName), Description = nameof(Texts.CenterPointEffectYDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        [EnumEqualsVisibility<CenterPointVertical>(nameof(Vertical), CenterPointVertical.Custom)]
        public Animation Y { get; } = new Animation(0, -100000, 100000, 0);

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // Unlike the camera effects, the processor gets the graphics devices as well as this
            // object.
            return new Player.Video.Effects.CenterPointEffect(devices, this);
        }

        /// <summary>
        /// Only X and Y are animations; the enum and bool settings are plain fields.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y];
    }
}

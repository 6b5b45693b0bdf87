/*
 * Holds the settings of a layout effect that duplicates an item: the side as an enum, an animated
 * distance, and switches for top-bottom flip, left-right flip and centering. The Label getter
 * builds a readable summary from localized format strings, the enum's DisplayAttribute and the
 * current distance. CreateVideoEffect gives the object to the player-side CopyAndReverseEffect.
 * Exo export writes one animation-effect block with Distance as its track and the other settings
 * as param locals.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("CopyAndReverseEffectName", [VideoEffectCategories.Layout], [], false, ResourceType = typeof(Texts))]
    internal class CopyAndReverseEffect : VideoEffectBase
    {
        public override string Label
        {
            get
            {
                // The connecting word is added only when at least one flip switch is on; otherwise
                // it is an empty string.
                var reverse = (IsTopBottomReversed || IsLeftRightReversed ? Texts.CopyAndReverseEffectLabelAnd : string.Empty);
                // Picks the "both" text when both flips are on, otherwise the text for whichever
                // single flip is on, otherwise empty. With the defaults (top-bottom on, left-right
                // off), the top-bottom text is chosen.
                var reversedSides = IsTopBottomReversed && IsLeftRightReversed ? Texts.CopyAndReverseEffectLabelBoth : IsTopBottomReversed ? Texts.CopyAndReverseEffectLabelTopBotton : IsLeftRightReversed ? Texts.CopyAndReverseEffectLabelLeftRight : string.Empty;

                // The side name comes from the DisplayAttribute on the matching enum field, found
                // by reflection. A field without that attribute contributes an empty name.
                // Distance is read at frame 0, so an animated distance shows only its first value,
                // and the default prints "0.0px".
                return string.Format(Texts.CopyAndReverseEffectLabel, Texts.CopyAndReverseEffectLabelDuplicate, reverse, reversedSides) + $" {(typeof(TopBottomLeftRight).GetField(position.ToString())?.GetCustomAttributes(typeof(DisplayAttribute), false)?.FirstOrDefault() is DisplayAttribute display ? display.GetName() : "")}, {Distance.GetValue(0, 1, 30):F1}px";
            }
        }

        [Display(GroupName = nameof(Texts.CopyAndReverseGroupName), Name = nameof(Texts.CopyAndReverseEffectPositionName), Description = nameof(Texts.CopyAndReverseEffectPositionDesc), Order = 100, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TopBottomLeftRight Position { get => position; set => Set(ref position, value, nameof(Label)); }
        private TopBottomLeftRight position = TopBottomLeftRight.Bottom;

        [Display(GroupName = nameof(Texts.CopyAndReverseGroupName), Name = nameof(Texts.CopyAndReverseEffectDistanceName), Description = nameof(Texts.CopyAndReverseEffectDistanceDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -100, 100)]
        public Animation Distance { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.CopyAndReverseGroupName), Name = nameof(Texts.CopyAndReverseEffectIsTopBottomReversedName), Description = nameof(Texts.CopyAndReverseEffectIsTopBottomReversedDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsTopBottomReversed { get => isTopBottomReversed; set => Set(ref isTopBottomReversed, value); }
        private bool isTopBottomReversed = true;


        [Display(GroupName = nameof(Texts.CopyAndReverseGroupName), Name = nameof(Texts.CopyAndReverseEffectIsLeftRightReversedName), Description = nameof(Texts.CopyAndReverseEffectIsLeftRightReversedDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsLeftRightReversed { get => isLeftRightReversed; set => Set(ref isLeftRightReversed, value); }
        bool isLeftRightReversed;

        [Display(GroupName = nameof(Texts.CopyAndReverseGroupName), Name = nameof(Texts.CopyAndReverseEffectIsCenteringName), Description = nameof(Texts.CopyAndReverseEffectIsCenteringDesc), Order = 100, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsCentering { get => isCentering; set => Set(ref isCentering, value); }
        private bool isCentering = true;


        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Distance is the only track. Position is written as its integer enum value, and each
            // switch as 1 or 0.
            yield return $"""
                _name=アニメーション効果
                _disable={(IsEnabled ? 0 : 1)}
                track0={Distance.ToExoString(keyFrameIndex, "F2", fps)}
                name=複製して反転@YMM4
                param=local pos={(int)Position:F0};local revtb={(IsTopBottomReversed ? 1 : 0)};local revlr={(IsLeftRightReversed ? 1 : 0)};local centering={(IsCentering ? 1 : 0)};
                
                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.CopyAndReverseEffect(devices, this);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Distance is the only Animation, since the side and the three switches are plain
            // fields.
            return [Distance];
        }
    }
}

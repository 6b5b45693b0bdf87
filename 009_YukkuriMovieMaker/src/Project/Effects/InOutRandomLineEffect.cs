/*
 * Defines the in/out transition form of the random-line effect. Its direction, line count and
 * randomness are fixed numbers here, not animations. The line count and randomness start from
 * RandomLineEffect's internal defaults, so both effects begin with the same values.
 * CreateVideoEffect builds a processor from the devices and this instance, and the exo export is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Transition;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("InOutRandomLineEffectName", ["YMM4Key_EffectCategoryTransitionName"], ["ランダムライン", "ライン", "走査線", "random line", "randomline", "scanline"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    class InOutRandomLineEffect : InOutEffectBase
    {
        /// <summary>
        /// Hands both the in and the out label texts to the base helper, which composes the label.
        /// </summary>
        public override string Label => CreateLabelText(Texts.InRandomLineEffectLabel, Texts.OutRandomLineEffectLabel);

        [Display(GroupName = nameof(Texts.InOutGroupName),
                 Name = nameof(Texts.RandomLineEffectDirectionName),
                 Description = nameof(Texts.RandomLineEffectDirectionDesc),
                 ResourceType = typeof(Texts),
                 Order = 0
             )]
        [EnumComboBox]
        public RandomLineDirection Direction
        {
            get => direction;
            set => Set(ref direction, value);
        }
        /// <summary>
        /// Same starting direction as RandomLineEffect.
        /// </summary>
        RandomLineDirection direction = RandomLineDirection.Horizontal;

        [Display(GroupName = nameof(Texts.InOutGroupName),
                 Name = nameof(Texts.RandomLineEffectLinesName),
                 Description = nameof(Texts.RandomLineEffectLinesDesc),
                 ResourceType = typeof(Texts),
                 Order = 10
             )]
        [TextBoxSlider("F0", "", 1, 10000)]
        [Range(1, 100_000)]
        [DefaultValue(4000)]
        public double Lines
        {
            get => lines;
            set => Set(ref lines, value);
        }
        /// <summary>
        /// The shared default of 4000 matches the DefaultValue attribute above. Changing only one
        /// of them makes the initial value and the declared default disagree. The Range attribute
        /// allows up to 100000, beyond the slider's 10000.
        /// </summary>
        double lines = RandomLineEffect.DefaultLines;

        [Display(GroupName = nameof(Texts.InOutGroupName),
                 Name = nameof(Texts.RandomLineEffectRandomnessName),
                 Description = nameof(Texts.RandomLineEffectRandomnessDesc),
                 ResourceType = typeof(Texts),
                 Order = 20
             )]
        [TextBoxSlider("F1", "%", 0, 100)]
        [Range(0, 100)]
        [DefaultValue(100)]
        public double Randomness
        {
            get => randomness;
            set => Set(ref randomness, value);
        }
        /// <summary>
        /// The shared default of 100 matches DefaultValue(100). The value is limited to 0..100 by
        /// the Range attribute.
        /// </summary>
        double randomness = RandomLineEffect.DefaultRandomness;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Nothing is written for exo output.
            return [];
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor receives the devices and this instance, and reads Direction, Lines and
            // Randomness from it.
            return new Player.Video.Effects.InOutRandomLineEffect(devices, this);
        }
    }
}

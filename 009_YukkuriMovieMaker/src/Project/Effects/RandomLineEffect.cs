/*
 * Defines the composition form of the random-line effect, with a direction and animated progress,
 * line count and randomness. Its internal default constants are also read by
 * InOutRandomLineEffect, so both effects start with the same values. CreateVideoEffect builds a
 * processor from the devices and this instance, and the exo export is empty.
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
    [VideoEffect("RandomLineEffectName", ["YMM4Key_EffectCategoryCompositionName"], ["ランダムライン", "ライン", "走査線", "random line", "randomline", "scanline"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    class RandomLineEffect : VideoEffectBase
    {
        /// <summary>
        /// The label is the fixed localized name, with no values appended.
        /// </summary>
        public override string Label => Texts.RandomLineEffectName;

        [Display(GroupName = nameof(Texts.RandomLineEffectName),
                 Name = nameof(Texts.RandomLineEffectDirectionName),
                 Description = nameof(Texts.RandomLineEffectDirectionDesc),
                 ResourceType = typeof(Texts),
                 Order = 10
             )]
        [EnumComboBox]
        public RandomLineDirection Direction
        {
            get => direction;
            set => Set(ref direction, value);
        }
        /// <summary>
        /// Starts horizontal, like the in/out version.
        /// </summary>
        RandomLineDirection direction = RandomLineDirection.Horizontal;

        /// <summary>
        /// Used as the starting progress, halfway through the 0..100 range.
        /// </summary>
        internal const double DefaultProgress = 50;
        [Display(GroupName = nameof(Texts.RandomLineEffectName),
                 Name = nameof(Texts.RandomLineEffectProgressName),
                 Description = nameof(Texts.RandomLineEffectProgressDesc),
                 ResourceType = typeof(Texts),
                 Order = 0
             )]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Progress { get; } = new Animation(DefaultProgress, 0, 100);

        /// <summary>
        /// Shared with InOutRandomLineEffect's Lines field, so changing it also changes that
        /// effect's default.
        /// </summary>
        internal const double DefaultLines = 4000;
        [Display(GroupName = nameof(Texts.RandomLineEffectName),
                 Name = nameof(Texts.RandomLineEffectLinesName),
                 Description = nameof(Texts.RandomLineEffectLinesDesc),
                 ResourceType = typeof(Texts),
                 Order = 20
             )]
        [AnimationSlider("F0", "", 1, 10000)]
        public Animation Lines { get; } = new Animation(DefaultLines, 1, 100_000);

        /// <summary>
        /// Shared with InOutRandomLineEffect as its starting randomness.
        /// </summary>
        internal const double DefaultRandomness = 100;
        [Display(GroupName = nameof(Texts.RandomLineEffectName),
                 Name = nameof(Texts.RandomLineEffectRandomnessName),
                 Description = nameof(Texts.RandomLineEffectRandomnessDesc),
                 ResourceType = typeof(Texts),
                 Order = 30
             )]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Randomness { get; } = new Animation(DefaultRandomness, 0, 100);

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // Nothing is written for exo output.
            return [];
        }     

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor receives the devices and this instance.
            return new Player.Video.Effects.RandomLineEffect(devices, this);
        }

        /// <summary>
        /// Direction is an enum rather than an Animation, so only the three animations are listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Progress, Lines, Randomness];
    }
}

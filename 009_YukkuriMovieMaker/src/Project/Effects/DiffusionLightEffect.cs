/*
 * Defines a filtering effect with an animated strength, an animated diffusion width and a toggle.
 * CreateVideoEffect builds a processor from the graphics devices and this instance.
 * CreateExoVideoFilters writes the same settings as one text block in the exo format, converting
 * each animation with the output frame rate.
 */
#nullable enable

using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("DiffusionLightEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["diffusion light", "拡散光", "diffused light", "glow"], isAviUtlSupported: true, ResourceType = typeof(Texts))]
    public class DiffusionLightEffect : VideoEffectBase
    {
        /// <summary>
        /// Strength is sampled at frame 0 and printed without decimals, so the default reads as
        /// "50%".
        /// </summary>
        public override string Label => $"{Texts.DiffusionLightEffectName} {Strength.GetValue(0, 1, 30):F0}%";

        [Display(GroupName = nameof(Texts.DiffusionLightGroupName), Name = nameof(Texts.DiffusionLightEffectStrengthName), Description = nameof(Texts.DiffusionLightEffectStrengthDesc), ResourceType = typeof(Texts), Order = 100)]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(50, 0, 100, 0);

        [Display(GroupName = nameof(Texts.DiffusionLightGroupName), Name = nameof(Texts.DiffusionLightEffectDiffusionName), Description = nameof(Texts.DiffusionLightEffectDiffusionDesc), ResourceType = typeof(Texts), Order = 200)]
        [AnimationSlider("F1", "px", 0, 100)]
        public Animation Diffusion { get; } = new(12, 0, 500, 0);

        [Display(GroupName = nameof(Texts.DiffusionLightGroupName), Name = nameof(Texts.DiffusionLightEffectIsHardBorderModeName), Description = nameof(Texts.DiffusionLightEffectIsHardBorderModeDesc), ResourceType = typeof(Texts), Order = 300)]
        [ToggleSlider]
        public bool IsHardBorderMode
        { 
            get => isHardBorderMode;
            set => Set(ref isHardBorderMode, value);
        }
        /// <summary>
        /// Starts off, so a new effect exports 0 for this flag.
        /// </summary>
        bool isHardBorderMode = false;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The frame rate is passed to every ToExoString call so the animations are written for
            // the target video's timing.
            int fps = exoOutputDescription.VideoInfo.FPS;

            // Each key=value pair ends with \r\n. _disable is the inverse of IsEnabled (enabled
            // writes 0), strength keeps one decimal, diffusion is written as a whole number, and
            // the toggle becomes 1 or 0.
            yield return $"_name=拡散光\r\n" +
                         $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                         $"強さ={Strength.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                         $"拡散={Diffusion.ToExoString(keyFrameIndex, "F0", fps)}\r\n" +
                         $"サイズ固定={(IsHardBorderMode ? 1 : 0)}\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            // The processor gets the devices and this instance, so it reads settings at render
            // time.
            return new Player.Video.Effects.DiffusionLightEffect(devices, this);
        }

        /// <summary>
        /// IsHardBorderMode is a bool rather than an Animation, so only the two animations are
        /// listed.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength, Diffusion];
        
    }
}

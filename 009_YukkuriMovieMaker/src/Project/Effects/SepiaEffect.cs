/*
 * Defines a sepia effect with an animated strength and sepia intensity. In exo it maps to a 単色化
 * filter with luminance preservation on and a tint color derived from the intensity. Rendering is
 * delegated to a player-side processor, and an obsolete write-only Intensity property forwards to
 * SepiaIntensity.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("SepiaEffectName", [VideoEffectCategories.Filtering], ["sepia"], true,
        ResourceType = typeof(Texts))]
    public class SepiaEffect : VideoEffectBase
    {
        public override string Label => $"{Texts.SepiaEffectName} {Strength.GetValue(0, 1, 30):F1}%, {SepiaIntensity.GetValue(0, 1, 30):F1}%";

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength, SepiaIntensity];

        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.SepiaEffect(devices, this);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // The tint uses one sampled intensity i, so it does not follow keyframes. R is always
            // 255, G = 229 − 9i/100 and B = 104 + 64i/100, with the byte cast truncating. At the
            // default 0.5, G = 228.955 → 228 and B = 104.32 → 104, which gives FFE468. At 100, the
            // color is FFDCA8.
            var color = Color.FromRgb(255, (byte)(229 - (9 * SepiaIntensity.GetValue(0, 1, 30) / 100)), (byte)(104 + (64 * SepiaIntensity.GetValue(0, 1, 30) / 100)));
            // Only Strength is exported as an animatable string. 輝度を保持する is always 1, and the
            // color is written as six hex digits.
            yield return $"_name=単色化\r\n" +
                         $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                         $"強さ={Strength.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                         $"輝度を保持する=1\r\n" +
                         $"color={color.R:X2}{color.G:X2}{color.B:X2}\r\n";
        }

        /// <summary>
        /// Write-only. Assigning it sets SepiaIntensity.From, so older callers still set that
        /// value.
        /// </summary>
        [System.Obsolete("古いAPI")]
        public double Intensity
        {
            set => SepiaIntensity.From = value;
        }

        [Display(GroupName = nameof(Texts.SepiaGroupName), Name = nameof(Texts.SepiaEffectStrengthName), Description = nameof(Texts.SepiaEffectStrengthDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100, 0);

        [Display(GroupName = nameof(Texts.SepiaGroupName), Name = nameof(Texts.SepiaEffectSepiaIntensityName), Description = nameof(Texts.SepiaEffectSepiaIntensityDesc), ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation SepiaIntensity { get; } = new Animation(0.5, 0, 100, 0);
    }
}

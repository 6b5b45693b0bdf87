/*
 * Holds the settings for a single-colour filter: a fixed Color, an animated Strength and a
 * KeepBrightness switch. CreateVideoEffect hands the whole effect to the processor that draws
 * preview and render, and CreateExoVideoFilters writes the same three settings as one AviUtl
 * filter block.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// Paints the image in one colour (strength in percent, optionally keeping the brightness);
    /// the AviUtl export names the built-in 単色化 filter.
    /// </summary>
    [VideoEffect(nameof(Texts.MonocolorizationEffectName), [VideoEffectCategories.Filtering], ["monocolorization", "単色化"], ResourceType = typeof(Texts))]
    public class MonocolorizationEffect : VideoEffectBase
    {
        /// <summary>
        /// The colour is shown as uppercase RGB hex without alpha, so white reads #FFFFFF. The
        /// Color setter also raises Label so this text refreshes.
        /// </summary>
        public override string Label => $"{Texts.MonocolorizationEffectName} #{Color.R:X2}{Color.G:X2}{Color.B:X2}";

        [Display(GroupName = nameof(Texts.MonocolorizationEffectName), Name = nameof(Texts.MonocolorizationEffectColorName), Description = nameof(Texts.MonocolorizationEffectColorDesc), Order = 100, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color Color { get => color; set => Set(ref color, value, nameof(Color), nameof(Label)); }
        /// <summary>
        /// White is the default colour.
        /// </summary>
        Color color = Colors.White;

        [Display(GroupName = nameof(Texts.MonocolorizationEffectName), Name = nameof(Texts.MonocolorizationEffectStrengthName), Description = nameof(Texts.MonocolorizationEffectStrengthDesc), Order = 110, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Strength { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.MonocolorizationEffectName), Name = nameof(Texts.MonocolorizationEffectKeepBrightnessName), Description = nameof(Texts.MonocolorizationEffectKeepBrightnessDesc), Order = 120, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool KeepBrightness { get => keepBrightness; set => Set(ref keepBrightness, value); }
        /// <summary>
        /// Brightness is kept by default.
        /// </summary>
        bool keepBrightness = true;

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // The timeline frame rate is passed so the animated strength can be written for this
            // keyframe index.
            var fps = exoOutputDescription.VideoInfo.FPS;
            // Each key=value line ends in CRLF. _disable is the inverse of IsEnabled, the
            // brightness switch is written as 1 or 0, and the colour is lowercase hex, so white
            // becomes ffffff, unlike the uppercase label.
            yield return $"_name=単色化\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"強さ={Strength.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"輝度を保持する={(KeepBrightness ? 1 : 0)}\r\n" +
                $"color={Color.R:x2}{Color.G:x2}{Color.B:x2}\r\n";
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.MonocolorizationEffect(devices, this);
        }

        /// <summary>
        /// Only Strength is animatable; Color and KeepBrightness stay fixed over the whole item.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Strength];
    }
}

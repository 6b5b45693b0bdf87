/*
 * Defines a video effect with six on/off switches: position, opacity, zoom, rotation, inversion
 * and camera. Each switch is a plain bool raised through Set so the editor sees changes. None of
 * them is an Animation, so the effect exposes no animatables. CreateVideoEffect passes this
 * instance itself to a player-side processor of the same name. CreateExoVideoFilters writes the
 * switches as 1/0 values into a single script-call block for exo export.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects
{
    /// <summary>
    /// The attribute supplies the localized name key, the drawing category key and the search
    /// keywords, and marks the effect as not AviUtl-supported.
    /// </summary>
    [VideoEffect("DrawLazyEffectEffectName", ["YMM4Key_EffectCategoryDrawingName"], ["遅延", "lazy"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class DrawLazyEffectEffect : VideoEffectBase
    {
        public override string Label => Texts.DrawLazyEffectEffectName;

        [Display(GroupName = nameof(Texts.DrawLazyEffectEffectGroupName), Name = nameof(Texts.DrawLazyEffectEffectIsXYZName), Description = nameof(Texts.DrawLazyEffectEffectIsXYZDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsXYZ { get => isXYZ; set => Set(ref isXYZ, value); }

        [Display(GroupName = nameof(Texts.DrawLazyEffectEffectGroupName), Name = nameof(Texts.DrawLazyEffectEffectIsOpacityName), Description = nameof(Texts.DrawLazyEffectEffectIsOpacityDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsOpacity { get => isOpacity; set => Set(ref isOpacity, value); }

        [Display(GroupName = nameof(Texts.DrawLazyEffectEffectGroupName), Name = nameof(Texts.DrawLazyEffectEffectIsZoomName), Description = nameof(Texts.DrawLazyEffectEffectIsZoomDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsZoom { get => isZoom; set => Set(ref isZoom, value); }

        [Display(GroupName = nameof(Texts.DrawLazyEffectEffectGroupName), Name = nameof(Texts.DrawLazyEffectEffectIsRotationName), Description = nameof(Texts.DrawLazyEffectEffectIsRotationDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsRotation { get => isRotation; set => Set(ref isRotation, value); }
        
        [Display(GroupName = nameof(Texts.DrawLazyEffectEffectGroupName), Name = nameof(Texts.DrawLazyEffectEffectIsInvertName), Description = nameof(Texts.DrawLazyEffectEffectIsInvertDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsInvert { get => isInvert; set => Set(ref isInvert, value); }

        [Display(GroupName = nameof(Texts.DrawLazyEffectEffectGroupName), Name = nameof(Texts.DrawLazyEffectEffectIsCameraName), Description = nameof(Texts.DrawLazyEffectEffectIsCameraDesc), ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsCamera { get => isCamera; set => Set(ref isCamera, value); }
        
        /// <summary>
        /// Backing fields for the toggles; all default to false, so a new instance starts with
        /// every switch off.
        /// </summary>
        bool isXYZ;
        bool isRotation;
        bool isCamera;
        bool isZoom;
        bool isOpacity;
        bool isInvert;

        /// <summary>
        /// Yields exactly one exo section, an animation-effect block that names the script and
        /// writes each toggle as a `local` assignment ending in a semicolon. keyFrameIndex and
        /// exoOutputDescription go unused because nothing here is animated.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            // _disable is the inverse of IsEnabled, so an enabled effect writes _disable=0; a
            // toggle that is on writes, for example, local isZoom=1;.
            yield return
                $"_name=アニメーション効果\r\n" +
                $"_disable={(IsEnabled ? 0 : 1)}\r\n" +
                $"name=遅延効果を適用@YMM4\r\n" +
                $"param=" +
                $"local isXYZ={(IsXYZ ? 1 : 0)};" +
                $"local isOpacity={(IsOpacity ? 1 : 0)};" +
                $"local isZoom={(IsZoom ? 1 : 0)};" +
                $"local isRotation={(IsRotation ? 1 : 0)};" +
                $"local isInvert={(IsInvert ? 1 : 0)};" +
                $"local isCamera={(IsCamera ? 1 : 0)};" +
                $"\r\n";
        }
        /// <summary>
        /// Hands over this object rather than copies of the six flags, so the processor reads the
        /// toggles through the same reference.
        /// </summary>
        public override Player.Video.IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Effects.DrawLazyEffectEffect(devices, this);
        }

        /// <summary>
        /// Empty because the effect has no Animation properties; only the bool toggles carry its
        /// state.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}

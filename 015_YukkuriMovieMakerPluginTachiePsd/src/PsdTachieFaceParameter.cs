/*
 * Holds per-face portrait settings that the tachie source reads while drawing. When a face is
 * enabled, its layer list replaces the item's list as a whole rather than being merged with it;
 * its switches control blinking and the mouth mode. The file path is kept only so the layer ids
 * stay tied to their file; the character parameter reports the file as a resource.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    /// <summary>
    /// Per-face settings: when enabled, its layers replace the item's; blinking and the mouth
    /// animation can be switched per face.
    /// </summary>
    internal class PsdTachieFaceParameter : Animatable, ITachieFaceParameter, IPsdTachieParameter
    {
        /// <summary>
        /// There is no Display attribute; the layer editor writes this together with EnableLayers
        /// when a character's file is used.
        /// </summary>
        private string filePath = string.Empty;
        public string FilePath { get => filePath; set => Set(ref filePath, value); }

        /// <summary>
        /// New faces start enabled, so their layers replace the item's right away.
        /// </summary>
        private bool isEnabled = true;
        [Display(Name = nameof(Texts.PsdTachieFaceParameterIsEnabledName), Description = nameof(Texts.PsdTachieFaceParameterIsEnabledDesc), Order = 0, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }

        /// <summary>
        /// The PsdPresetEditor attribute places the preset picker on this row, full width, between
        /// the enable switch and the layer tree.
        /// </summary>
        [Display(Name = nameof(Texts.PsdTachieFaceParameterPresetDummyName), Description = nameof(Texts.PsdTachieFaceParameterPresetDummyDesc), Order = 1, ResourceType = typeof(Texts))]
        [PsdPresetEditor(PropertyEditorSize = PropertyEditorSize.FullWidth)]
        public object? PresetDummy { get; set; }

        /// <summary>
        /// Enabled with an empty list, a face shows no layers at all, because the item's list is
        /// not used as a fallback.
        /// </summary>
        private ImmutableList<string> enableLayers = [];
        [Display(Name = nameof(Texts.PsdTachieFaceParameterEnableLayersName), Description = nameof(Texts.PsdTachieFaceParameterEnableLayersDesc), Order = 2, ResourceType = typeof(Texts))]
        [PsdLayerEditor(PropertyEditorSize = PropertyEditorSize.FullWidth)]
        public ImmutableList<string> EnableLayers { get => enableLayers; set => Set(ref enableLayers, value); }

        /// <summary>
        /// When this is false, the source skips blinking; with no face at all, blinking stays on.
        /// </summary>
        private bool eyeAnimation = true;
        [Display(Name = nameof(Texts.PsdTachieFaceParameterEyeAnimationName), Description = nameof(Texts.PsdTachieFaceParameterEyeAnimationDesc), Order = 3, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool EyeAnimation { get => eyeAnimation; set => Set(ref eyeAnimation, value); }

        /// <summary>
        /// This is the same mode the source uses when there is no face.
        /// </summary>
        private MouthAnimationMode mouthAnimation = MouthAnimationMode.VowelLipSyncPriority;
        [Display(Name = nameof(Texts.PsdTachieFaceParameterMouthAnimationName), Description = nameof(Texts.PsdTachieFaceParameterMouthAnimationDesc), Order = 4, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public MouthAnimationMode MouthAnimation { get => mouthAnimation; set => Set(ref mouthAnimation, value); }

        public IEnumerable<string> GetFiles()
        {
            // An unset path yields nothing, so the face reports no file.
            if (!string.IsNullOrEmpty(FilePath))
                yield return FilePath;
        }

        public void ReplaceFile(string from, string to)
        {
            // Only an exact match, compared case-sensitively, is replaced.
            if (FilePath == from)
                FilePath = to;
        }

        /// <summary>
        /// The character parameter already reports the file as a resource.
        /// </summary>
        public IEnumerable<TimelineResource> GetResources() => [];

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}

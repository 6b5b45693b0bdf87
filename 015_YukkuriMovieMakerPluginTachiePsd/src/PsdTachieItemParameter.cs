/*
 * Holds per-item portrait settings that the tachie source reads: the layer ids drawn when no
 * enabled face overrides them, and whether the character is hidden while silent. FilePath records
 * which file the ids were picked from and is reported by GetFiles so that file moves can rewrite
 * it.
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
    /// Per-item settings of a layered-image portrait: the layers shown (and the file they were
    /// picked from), a preset picker, and hiding while the character does not speak.
    /// </summary>
    internal class PsdTachieItemParameter : Animatable, ITachieItemParameter, IPsdTachieParameter
    {
        /// <summary>
        /// There is no Display attribute; the layer editor writes this along with EnableLayers when
        /// a character's file is used.
        /// </summary>
        private string filePath = string.Empty;
        public string FilePath { get => filePath; set => Set(ref filePath, value); }

        [Display(Name = nameof(Texts.PsdTachieItemParameterPresetDummyName), Description = nameof(Texts.PsdTachieItemParameterPresetDummyDesc), Order = 0, ResourceType = typeof(Texts))]
        [PsdPresetEditor(PropertyEditorSize = PropertyEditorSize.FullWidth)]
        public object? PresetDummy { get; set; }

        /// <summary>
        /// These are used unless the face is enabled, in which case the face's list replaces this
        /// one entirely.
        /// </summary>
        private ImmutableList<string> enableLayers = [];
        [Display(Name = nameof(Texts.PsdTachieItemParameterEnableLayersName), Description = nameof(Texts.PsdTachieItemParameterEnableLayersDesc), Order = 1, ResourceType = typeof(Texts))]
        [PsdLayerEditor(PropertyEditorSize = PropertyEditorSize.FullWidth)]
        public ImmutableList<string> EnableLayers { get => enableLayers; set => Set(ref enableLayers, value); }

        /// <summary>
        /// When true, the source shows a 1×1 empty bitmap whenever the voice volume is -1.
        /// </summary>
        private bool isHiddenWhenNoSpeech;
        [Display(Name = nameof(Texts.PsdTachieItemParameterIsHiddenWhenNoSpeechName), Description = nameof(Texts.PsdTachieItemParameterIsHiddenWhenNoSpeechDesc), Order = 2, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsHiddenWhenNoSpeech { get => isHiddenWhenNoSpeech; set => Set(ref isHiddenWhenNoSpeech, value); }

        public IEnumerable<string> GetFiles()
        {
            // An empty path yields nothing, so items that were never edited report no file.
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

        /// <summary>
        /// No values are animated over time.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}

/*
 * Holds the twelve face-part file paths of an animation tachie: eyebrow, eye, mouth, hair,
 * complexion, body, three back slots and three other slots. Each slot is edited through a
 * file-selector attribute that names its part category. IsEqualsFace and CopyFaceFrom compare and
 * copy all twelve slots as one face. GetFiles and ReplaceFile let the host list and rename the
 * referenced files, and GetResources maps the paths to tachie resource folders. The class declares
 * no animatable values.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Project;
using static YukkuriMovieMaker.Resources.Localization.Texts;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class ParameterBase : Animatable, IFileItem, IResourceItem
    {
        /// <summary>
        /// Holds null and is excluded from JSON. Its attributes only place a preset selector in the
        /// property panel.
        /// </summary>
        [Display(Name = $"{nameof(ParameterBasePresetDummyName)}", Description = $"{nameof(ParameterBasePresetDummyDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [PresetComboBox]
        [JsonIgnore]
        public object PresetDummy { get; } = null!;

        /// <summary>
        /// Each slot holds a full file path or null. The Parts value passed to the selector names
        /// the part category.
        /// </summary>
        [Display(Name = $"{nameof(ParameterBaseEyebrowName)}", Description = $"{nameof(ParameterBaseEyebrowDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "眉")]
        public string? Eyebrow { get => eyebrow; set => Set(ref eyebrow, value); }
        string? eyebrow = null;

        [Display(Name = $"{nameof(ParameterBaseEyeName)}", Description = $"{nameof(ParameterBaseEyeDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "目")]
        public string? Eye { get => eye; set => Set(ref eye, value); }
        string? eye = null;

        [Display(Name = $"{nameof(ParameterBaseMouthName)}", Description = $"{nameof(ParameterBaseMouthDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "口")]
        public string? Mouth { get => mouth; set => Set(ref mouth, value); }
        string? mouth = null;

        [Display(Name = $"{nameof(ParameterBaseHairName)}", Description = $"{nameof(ParameterBaseHairDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "髪")]
        public string? Hair { get => hair; set => Set(ref hair, value); }
        string? hair = null;

        [Display(Name = $"{nameof(ParameterBaseComplexionName)}", Description = $"{nameof(ParameterBaseComplexionDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "顔色")]
        public string? Complexion { get => complexion; set => Set(ref complexion, value); }
        string? complexion = null;

        [Display(Name = $"{nameof(ParameterBaseBodyName)}", Description = $"{nameof(ParameterBaseBodyDesc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "体")]
        public string? Body { get => body; set => Set(ref body, value); }
        string? body = null;

        /// <summary>
        /// All three back slots use the same category, so any back file can fill any of them.
        /// </summary>
        [Display(Name = $"{nameof(ParameterBaseBack1Name)}", Description = $"{nameof(ParameterBaseBack1Desc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "後")]
        public string? Back1 { get => back1; set => Set(ref back1, value); }
        string? back1 = null;

        [Display(Name = $"{nameof(ParameterBaseBack2Name)}", Description = $"{nameof(ParameterBaseBack2Desc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "後")]
        public string? Back2 { get => back2; set => Set(ref back2, value); }
        string? back2 = null;

        [Display(Name = $"{nameof(ParameterBaseBack3Name)}", Description = $"{nameof(ParameterBaseBack3Desc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "後")]
        public string? Back3 { get => back3; set => Set(ref back3, value); }
        string? back3 = null;

        /// <summary>
        /// The three other slots likewise share one category.
        /// </summary>
        [Display(Name = $"{nameof(ParameterBaseEtc1Name)}", Description = $"{nameof(ParameterBaseEtc1Desc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "他")]
        public string? Etc1 { get => etc1; set => Set(ref etc1, value); }
        string? etc1 = null;

        [Display(Name = $"{nameof(ParameterBaseEtc2Name)}", Description = $"{nameof(ParameterBaseEtc2Desc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "他")]
        public string? Etc2 { get => etc2; set => Set(ref etc2, value); }
        string? etc2 = null;

        [Display(Name = $"{nameof(ParameterBaseEtc3Name)}", Description = $"{nameof(ParameterBaseEtc3Desc)}", ResourceType = typeof(Resources.Localization.Texts))]
        [FileSelectorForAnimationTachieFace(Parts = "他")]
        public string? Etc3 { get => etc3; set => Set(ref etc3, value); }
        string? etc3 = null;

        /// <summary>
        /// Returns false for null. Strings are compared ordinally, and two null slots count as
        /// equal.
        /// </summary>
        public bool IsEqualsFace(ParameterBase? parameter)
        {
            return parameter != null
                && Eyebrow == parameter.Eyebrow
                && Eye == parameter.Eye
                && Mouth == parameter.Mouth
                && Hair == parameter.Hair
                && Complexion == parameter.Complexion
                && Body == parameter.Body
                && Back1 == parameter.Back1
                && Back2 == parameter.Back2
                && Back3 == parameter.Back3
                && Etc1 == parameter.Etc1
                && Etc2 == parameter.Etc2
                && Etc3 == parameter.Etc3;
        }

        /// <summary>
        /// Overwrites every slot, including with null where the source slot is empty. Passing null
        /// throws.
        /// </summary>
        public void CopyFaceFrom(ParameterBase parameter)
        {
            Eyebrow = parameter.Eyebrow;
            Eye = parameter.Eye;
            Mouth = parameter.Mouth;
            Hair = parameter.Hair;
            Complexion = parameter.Complexion;
            Body = parameter.body;
            Back1 = parameter.Back1;
            Back2 = parameter.Back2;
            Back3 = parameter.Back3;
            Etc1 = parameter.Etc1;
            Etc2 = parameter.Etc2;
            Etc3 = parameter.Etc3;
        }

        /// <summary>
        /// Returns all twelve backing fields in a fixed order, nulls included. Callers filter out
        /// empty entries.
        /// </summary>
        public IEnumerable<string> GetFiles()
        {
            return [eyebrow, eye, mouth, hair, complexion, body, back1, back2, back3, etc1, etc2, etc3];
        }

        /// <summary>
        /// Matches exactly and ordinally. A file used in several slots is replaced in each of them.
        /// </summary>
        public void ReplaceFile(string from, string to)
        {
            if (Eyebrow == from) Eyebrow = to;
            if (Eye == from) Eye = to;
            if (Mouth == from) Mouth = to;
            if (Hair == from) Hair = to;
            if (Complexion == from) Complexion = to;
            if (Body == from) Body = to;
            if (Back1 == from) Back1 = to;
            if (Back2 == from) Back2 = to;
            if (Back3 == from) Back3 = to;
            if (Etc1 == from) Etc1 = to;
            if (Etc2 == from) Etc2 = to;
            if (Etc3 == from) Etc3 = to;
        }
        public IEnumerable<TimelineResource> GetResources()
        {
            // Takes the parent of each part's folder. For example, C:\t\目\a.png gives C:\t\目 and
            // then C:\t, so parts from one tachie collapse to a single directory after Distinct.
            var targetDirectories = GetFiles()
                .Where(x => !string.IsNullOrWhiteSpace(x))
#pragma warning disable CS8604 // Null 参照引数の可能性があります。
                .Select(x => Path.GetDirectoryName(x))
#pragma warning restore CS8604 // Null 参照引数の可能性があります。
                .Where(x => !string.IsNullOrWhiteSpace(x))
#pragma warning disable CS8604 // Null 参照引数の可能性があります。
                .Select(Path.GetDirectoryName)
#pragma warning restore CS8604 // Null 参照引数の可能性があります。
                .Distinct();

            foreach (var dir in targetDirectories)
            {
#pragma warning disable CS8604 // Null 参照引数の可能性があります。
                // Only directories that TryParseFromPath accepts as tachie resources are yielded.
                if (TimelineResource.TryParseFromPath(dir, TimelineResourceType.Tachie, out var resource))
#pragma warning restore CS8604 // Null 参照引数の可能性があります。
                {
                    yield return resource;
                }
            }
        }

        /// <summary>
        /// No animatable children, so there is nothing to animate or propagate.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}

/*
 * Categorizes the resources a timeline uses, each with a localized name and description looked up
 * from Texts by key. The members carry no explicit numbers, so they run from 0 (Video) to 13
 * (ImageView) by position.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// Because the values are implicit, inserting or reordering a member renumbers every member
    /// after it; adding a member at the end, after ImageView, keeps the existing numbers. Video is
    /// 0 and is what default(TimelineResourceType) yields.
    /// </summary>
    public enum TimelineResourceType
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeVideoName), Description = nameof(Texts.TimelineResourceTypeVideoDesc))]
        Video,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeImageName), Description = nameof(Texts.TimelineResourceTypeImageDesc))]
        Image,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeAudioName), Description = nameof(Texts.TimelineResourceTypeAudioDesc))]
        Audio,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeCustomVoiceName), Description = nameof(Texts.TimelineResourceTypeCustomVoiceDesc))]
        CustomVoice,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeTachieName), Description = nameof(Texts.TimelineResourceTypeTachieDesc))]
        Tachie,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeFontName), Description = nameof(Texts.TimelineResourceTypeFontDesc))]
        Font,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeVoiceName), Description = nameof(Texts.TimelineResourceTypeVoiceDesc))]
        Voice,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeApplicationName), Description = nameof(Texts.TimelineResourceTypeApplicationDesc))]
        Application,
        /// <summary>
        /// From VideoEffect through Directory, the Description key is the same key as Name, so
        /// description and name resolve to the same localized string.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeVideoEffectName), Description = nameof(Texts.TimelineResourceTypeVideoEffectName))]
        VideoEffect,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeAudioEffectName), Description = nameof(Texts.TimelineResourceTypeAudioEffectName))]
        AudioEffect,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypePluginName), Description = nameof(Texts.TimelineResourceTypePluginName))]
        Plugin,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeOtherName), Description = nameof(Texts.TimelineResourceTypeOtherName))]
        Other,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeDirectoryName), Description = nameof(Texts.TimelineResourceTypeDirectoryName))]
        Directory,
        /// <summary>
        /// ImageView reuses Image's Name and Description keys, so it displays exactly like Image
        /// while keeping its own value, 13.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.TimelineResourceTypeImageName), Description = nameof(Texts.TimelineResourceTypeImageDesc))]
        ImageView,
    }
}

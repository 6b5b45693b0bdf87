/*
 * Groups an item template can belong to, one per kind of item plus None, SceneTimeline and the
 * filter value All. ItemTemplateGroupEx turns a value into its label by reading the member's
 * DisplayAttribute through reflection. The text it returns therefore comes from the same Texts
 * keys named in the attributes here.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum ItemTemplateGroup
    {
        /// <summary>
        /// None is implicitly 0 and so the default. The implicit run ends with SceneTimeline at 14,
        /// and All is set to -1, outside that range.
        /// </summary>
        [Display(Name = nameof(Texts.ItemTemplateGroupNoneName), Description = nameof(Texts.ItemTemplateGroupNoneDesc), ResourceType = typeof(Texts))]
        None,
        [Display(Name = nameof(Texts.ItemTemplateGroupVoiceItemName), Description = nameof(Texts.ItemTemplateGroupVoiceItemDesc), ResourceType = typeof(Texts))]
        VoiceItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupTextItemName), Description = nameof(Texts.ItemTemplateGroupTextItemDesc), ResourceType = typeof(Texts))]
        TextItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupVideoItemName), Description = nameof(Texts.ItemTemplateGroupVideoItemDesc), ResourceType = typeof(Texts))]
        VideoItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupAudioItemName), Description = nameof(Texts.ItemTemplateGroupAudioItemDesc), ResourceType = typeof(Texts))]
        AudioItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupImageItemName), Description = nameof(Texts.ItemTemplateGroupImageItemDesc), ResourceType = typeof(Texts))]
        ImageItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupShapeItemName), Description = nameof(Texts.ItemTemplateGroupShapeItemDesc), ResourceType = typeof(Texts))]
        ShapeItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupTachieItemName), Description = nameof(Texts.ItemTemplateGroupTachieItemDesc), ResourceType = typeof(Texts))]
        TachieItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupTachieFaceItemName), Description = nameof(Texts.ItemTemplateGroupTachieFaceItemDesc), ResourceType = typeof(Texts))]
        TachieFaceItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupEffectItemName), Description = nameof(Texts.ItemTemplateGroupEffectItemDesc), ResourceType = typeof(Texts))]
        EffectItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupFrameBufferItemName), Description = nameof(Texts.ItemTemplateGroupFrameBufferItemDesc), ResourceType = typeof(Texts))]
        FrameBufferItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupGroupItemName), Description = nameof(Texts.ItemTemplateGroupGroupItemDesc), ResourceType = typeof(Texts))]
        GroupItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupTransitionItemName), Description = nameof(Texts.ItemTemplateGroupTransitionItemDesc), ResourceType = typeof(Texts))]
        TransitionItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupSceneName), Description = nameof(Texts.ItemTemplateGroupSceneName), ResourceType = typeof(Texts))]
        SceneItem,
        [Display(Name = nameof(Texts.ItemTemplateGroupSceneTimelineName), Description = nameof(Texts.ItemTemplateGroupSceneTimelineDesc), ResourceType = typeof(Texts))]
        SceneTimeline,
        /// <summary>
        /// Every group: a filter for menus that list all templates, never stored on a template, so
        /// the group combo box leaves it out.
        /// </summary>
        [Display(AutoGenerateField = false)]
        All = -1,
    }

    public static class ItemTemplateGroupEx
    {
        /// <summary>
        /// The name from the member's DisplayAttribute, or the member name when it has none.
        /// </summary>
        public static string GetDisplayName(this ItemTemplateGroup group)
        {
            // Finds the public static field named by the value's text. For a value outside the
            // enum, such as (ItemTemplateGroup)99, ToString gives "99", no field matches and field
            // is null.
            var field = typeof(ItemTemplateGroup).GetField(group.ToString());
            // Takes the first DisplayAttribute declared on the field, ignoring inherited ones. A
            // null field skips the lookup and leaves attr null.
            var attr = field?.GetCustomAttributes(typeof(DisplayAttribute), false).OfType<DisplayAttribute>().FirstOrDefault();
            // GetName resolves the Name key against Texts. All's attribute sets no Name, so
            // GetName returns null and the result falls back to "All", just as the "99" case falls
            // back to "99".
            return attr?.GetName() ?? group.ToString();
        }
    }
}

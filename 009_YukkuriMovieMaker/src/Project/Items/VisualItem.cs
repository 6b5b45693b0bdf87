/*
 * Abstract base for timeline items that are drawn on screen. It holds six Animation values for
 * position, opacity, zoom and rotation, plus plain settings for fades, blending, inversion,
 * clipping, always-on-top and Z ordering, and an immutable list of video effects. The Display and
 * slider attributes carry localized labels, grouping, order and slider ranges for these
 * properties. The overrides merge the item's own animations and resources with those of its
 * effects and pass file queries and replacements on to the effects. Subclasses supply the
 * renderable source through CreateVideoSource.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Project.Items
{
    public abstract class VisualItem : BaseItem, IVideoItem, IFileItem, IResourceItem
    {
        /// <summary>
        /// The slider covers only -500 to 500 px, but the Animation is built with limits of -100000
        /// and 100000, so the stored value can go well past the slider's span.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemXName), Description = nameof(Resources.Localization.Texts.VisualItemXDesc), Order = 100, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new(0, -100000, 100000);

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemYName), Description = nameof(Resources.Localization.Texts.VisualItemYDesc), Order = 110, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new(0, -100000, 100000);

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemZName), Description = nameof(Resources.Localization.Texts.VisualItemZDesc), Order = 110, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new(0, -100000, 100000);

        /// <summary>
        /// Opacity starts at 100, and the Animation's limits of 0 and 100 match the slider's
        /// percent range.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemOpacityName), Description = nameof(Resources.Localization.Texts.VisualItemOpacityDesc), Order = 120, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public virtual Animation Opacity { get; } = new(100, 0, 100);

        /// <summary>
        /// Zoom starts at 100 percent. Its slider tops out at 400, but the Animation allows up to
        /// 100000, so larger zooms are still possible.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemZoomName), Description = nameof(Resources.Localization.Texts.VisualItemZoomDesc), Order = 130, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "%", 0, 400)]
        public virtual Animation Zoom { get; } = new(100, 0, 100000);

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemRotationName), Description = nameof(Resources.Localization.Texts.VisualItemRotationDesc), Order = 140, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Rotation { get; } = new(0, -100000, 100000); // 1回転以上させたい場合もあるかもしれないので、回転量がわかりにくい-180～180にはしない

        /// <summary>
        /// The slider spans 0 to 1 second, while Range allows up to 100000. The DefaultValue of 0
        /// matches the fadeIn field's initializer.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemFadeInName), Description = nameof(Resources.Localization.Texts.VisualItemFadeInDesc), Order = 140, ResourceType = typeof(Resources.Localization.Texts))]
        [TextBoxSlider("F2", "SecUnit", 0.0, 1.0, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        public virtual double FadeIn { get => fadeIn; set => Set(ref fadeIn, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemFadeOutName), Description = nameof(Resources.Localization.Texts.VisualItemFadeOutDesc), Order = 140, ResourceType = typeof(Resources.Localization.Texts))]
        [TextBoxSlider("F2", "SecUnit", 0.0, 1.0, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        public virtual double FadeOut { get => fadeOut; set => Set(ref fadeOut, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemBlendName), Description = nameof(Resources.Localization.Texts.VisualItemBlendDesc), Order = 150, ResourceType = typeof(Resources.Localization.Texts))]
        [EnumComboBox]
        public virtual Blend Blend { get => blend; set => Set(ref blend, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemIsInvertedName), Description = nameof(Resources.Localization.Texts.VisualItemIsInvertedDesc), Order = 160, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public virtual bool IsInverted { get => isInverted; set => Set(ref isInverted, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemIsClippingWithObjectAboveName), Description = nameof(Resources.Localization.Texts.VisualItemIsClippingWithObjectAboveDesc), Order = 170, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public virtual bool IsClippingWithObjectAbove { get => isClippingWithObjectAbove; set => Set(ref isClippingWithObjectAbove, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemIsAlwaysOnTopName), Description = nameof(Resources.Localization.Texts.VisualItemIsAlwaysOnTopDesc), Order = 180, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public virtual bool IsAlwaysOnTop { get => isAlwaysOnTop; set => Set(ref isAlwaysOnTop, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.VisualItemIsZOrderEnabledName), Description = nameof(Resources.Localization.Texts.VisualItemIsZOrderEnabledDesc), Order = 190, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public virtual bool IsZOrderEnabled { get => isZOrderEnabled; set => Set(ref isZOrderEnabled, value); }

        /// <summary>
        /// The list is immutable, so an edit assigns a whole new list through the setter instead of
        /// changing it in place.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.EffectGroupName), Order = 999, ResourceType = typeof(Resources.Localization.Texts))]
        [VideoEffectSelector]
        public virtual ImmutableList<IVideoEffect> VideoEffects { get => videoEffects; set => Set(ref videoEffects, value); }

        /// <summary>
        /// Backing fields for the Set-based properties. The fade and toggle initializers match the
        /// defaults shown on the properties.
        /// </summary>
        private double fadeIn = 0;
        private double fadeOut = 0;
        /// <summary>
        /// blend has no initializer, so it starts at default(Blend).
        /// </summary>
        private Blend blend;
        private bool isInverted = false;
        private bool isClippingWithObjectAbove = false;
        private bool isAlwaysOnTop = false;
        private bool isZOrderEnabled = false;
        /// <summary>
        /// An empty collection expression, so an item with no effects adds nothing to the
        /// animatables, files or resources below.
        /// </summary>
        private ImmutableList<IVideoEffect> videoEffects = [];

        /// <summary>
        /// Parameterless constructor. All the starting state comes from the property and field
        /// initializers above.
        /// </summary>
        public VisualItem()
        {
        }

        /// <summary>
        /// The item's own six animations come first, in a fixed order, followed by every effect in
        /// list order. For example, two effects give eight animatables.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [X, Y, Z, Opacity, Zoom, Rotation, .. VideoEffects];

        /// <summary>
        /// Only effects that implement IFileItem add files, and no base files are included.
        /// SelectMany is deferred, so the effect list is read when the result is enumerated, not
        /// when this method is called.
        /// </summary>
        public override IEnumerable<string> GetFiles() => VideoEffects.OfType<IFileItem>().SelectMany(x => x.GetFiles());

        /// <summary>
        /// The rename is passed on to each effect that implements IFileItem. Effects without file
        /// references are skipped.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            foreach (var item in VideoEffects.OfType<IFileItem>())
            {
                item.ReplaceFile(from, to);
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. The base resources
        /// are yielded first, then those of the effects.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            // VideoEffects is read only when enumeration reaches this loop, so a list assigned
            // after the call but before that point is the one used.
            foreach (var item in VideoEffects.OfType<IResourceItem>().SelectMany(x => x.GetResources()))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Each concrete item builds its own video source from the graphics devices and the scene.
        /// </summary>
        public abstract ISource CreateVideoSource(Commons.IGraphicsDevices devices, Scene scene);
    }
}

/*
 * Defines a timeline item with zero length and no media of its own, whose picture is built by
 * compositing the items that a CompositeItemPicker over this group selects. Preview and render go
 * through CreateVideoSource, and GroupEffects gives the user's video effects with the group's own
 * grouped drawing effect appended last. Exo export writes a group-control filter block from the
 * keyframed position, zoom and rotation, then the shared video filters. Many drawing properties
 * are overridden only to attach editor attributes, so they show only when frame compression is on.
 */
global using GroupItem = YukkuriMovieMaker.Project.Items.GroupItem;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Effects;
using Newtonsoft.Json;
using PropertyEditorVisibilityAttributes = YukkuriMovieMaker.ItemEditor.PropertyEditorVisibilityAttributes;
using PropertyEditors = YukkuriMovieMaker.ItemEditor.PropertyEditors;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// Registers the item type under a localized name key with an icon taken from the application's
    /// icon resource dictionary.
    /// </summary>
    [Item("GroupItemName", "pack://application:,,,/Resources/Icons.xaml", "select-group")]
    public class GroupItem : VisualItem
    {
        bool isGroupOnly = false;
        bool isCompressFrame = false;
        /// <summary>
        /// Not initialized, so it starts at the enum's default value until the editor or loaded
        /// project data sets it.
        /// </summary>
        GroupItemCompositeCenter compositeCenter;
        bool isClippingWithObjectAbove = false;
        /// <summary>
        /// Created once in the constructor with a reference back to this group, so every read of
        /// GroupEffects appends the same instance.
        /// </summary>
        readonly YukkuriMovieMaker.Project.Effects.GroupedDrawingEffect groupedDrawingEffect;

        /// <summary>
        /// The color lives in shared item settings, not on the item, so setting it changes the
        /// color of every group item at once.
        /// </summary>
        public override Color ItemColor
        {
            get => Settings.ItemSettings.Default.ItemColors.GroupItem;
            set => Set(() => Settings.ItemSettings.Default.ItemColors.GroupItem, value);
        }

        /// <summary>
        /// A group has no media of its own, so both lengths are zero and the item's span comes only
        /// from its timeline placement.
        /// </summary>
        public override TimeSpan ContentLength
        {
            get => TimeSpan.Zero;
        }

        public override TimeSpan OriginalContentLength
        {
            get => TimeSpan.Zero;
        }

        /// <summary>
        /// The prefix changes with IsCompressFrame; that is why the IsCompressFrame setter also
        /// raises change notifications for Label and Description.
        /// </summary>
        public override string Label => (isCompressFrame ? Resources.Localization.Texts.GroupItemCompositeDesc : Resources.Localization.Texts.GroupItemName) + base.Label;
        public override string Description => (isCompressFrame ? Resources.Localization.Texts.GroupItemCompositeDesc : Resources.Localization.Texts.GroupItemName) + base.Description;

        /// <summary>
        /// Starts at 50 to match the DefaultValue attribute, and the Range attribute keeps editor
        /// input between 1 and 999.
        /// </summary>
        private int groupRange = 50;

        [Display(GroupName = nameof(Resources.Localization.Texts.TargetGroupName), Name = nameof(Resources.Localization.Texts.GroupItemGroupRangeName), Description = nameof(Resources.Localization.Texts.GroupItemGroupRangeDesc), Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [TextBoxSlider("F0", "", 0, 10)]
        [Range(1, 999)]
        [DefaultValue(50d)]
        public int GroupRange { get => groupRange; set => Set(ref groupRange, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.TargetGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsGroupOnlyName), Description = nameof(Resources.Localization.Texts.GroupItemIsGroupOnlyDesc), Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool IsGroupOnly { get => isGroupOnly; set => Set(ref isGroupOnly, value); }

        /// <summary>
        /// Raises change notifications for Label and Description as well, since both text prefixes
        /// depend on this flag.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.TargetGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsCompressFrameName), Description = nameof(Resources.Localization.Texts.GroupItemIsCompressFrameDesc), Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool IsCompressFrame { get => isCompressFrame; set => Set(ref isCompressFrame, value, nameof(IsCompressFrame), nameof(Label), nameof(Description)); }

        /// <summary>
        /// When on, the audio of the items this group covers is mixed into one bus and the group's
        /// audio effects run on the mix; otherwise the effects run on each item's audio.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.AudioEffectGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsAudioCompositeName), Description = nameof(Resources.Localization.Texts.GroupItemIsAudioCompositeDesc), Order = 998, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool IsAudioComposite { get => isAudioComposite; set => Set(ref isAudioComposite, value); }
        /// <summary>
        /// Starts false, so the audio effects run on each covered item's audio until this is turned
        /// on.
        /// </summary>
        bool isAudioComposite = false;

        [AudioEffectSelector]
        [Display(GroupName = nameof(Resources.Localization.Texts.AudioEffectGroupName), Name = null, Description = null, Order = 999, ResourceType = typeof(Resources.Localization.Texts))]
        public System.Collections.Immutable.ImmutableList<IAudioEffect> AudioEffects { get => audioEffects; set => Set(ref audioEffects, value); }
        /// <summary>
        /// Starts as the empty immutable list, so the list is never null and an edit sets a whole
        /// new list, which raises a change notification.
        /// </summary>
        System.Collections.Immutable.ImmutableList<IAudioEffect> audioEffects = System.Collections.Immutable.ImmutableList<IAudioEffect>.Empty;

        /// <summary>
        /// Only the getter is overridden, to add editor attributes; the animation object itself
        /// comes from the base class.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemOpacityName), Description = nameof(Resources.Localization.Texts.GroupItemOpacityDesc), Order = 120, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override Animation Opacity => base.Opacity;

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemFadeInName), Description = nameof(Resources.Localization.Texts.GroupItemFadeInDesc), Order = 140, ResourceType = typeof(Resources.Localization.Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override double FadeIn { get => base.FadeIn; set => base.FadeIn = value; }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemFadeOutName), Description = nameof(Resources.Localization.Texts.GroupItemFadeOutDesc), Order = 140, ResourceType = typeof(Resources.Localization.Texts))]
        [TextBoxSlider("F2", "SecUnit", 0, 1, ResourceType = typeof(Resources.Localization.Texts))]
        [Range(0, 100000)]
        [DefaultValue(0d)]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override double FadeOut { get => base.FadeOut; set => base.FadeOut = value; }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemBlendName), Description = nameof(Resources.Localization.Texts.GroupItemBlendDesc), Order = 150, ResourceType = typeof(Resources.Localization.Texts))]
        [EnumComboBox]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override Blend Blend { get => base.Blend; set => base.Blend = value; }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemCompositeCenterName), Description = nameof(Resources.Localization.Texts.GroupItemCompositeCenterDesc), Order = 150, ResourceType = typeof(Resources.Localization.Texts))]
        [EnumComboBox]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public GroupItemCompositeCenter CompositeCenter { get => compositeCenter; set => Set(ref compositeCenter, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsInvertedName), Description = nameof(Resources.Localization.Texts.GroupItemIsInvertedDesc), Order = 160, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override bool IsInverted { get => base.IsInverted; set => base.IsInverted = value; }

        /// <summary>
        /// Unlike the neighbouring overrides, this one keeps its own backing field instead of
        /// forwarding to the base property, and the exo export reads it from here.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsClippingWithObjectAboveName), Description = nameof(Resources.Localization.Texts.GroupItemIsClippingWithObjectAboveDesc), Order = 180, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override bool IsClippingWithObjectAbove { get => isClippingWithObjectAbove; set => Set(ref isClippingWithObjectAbove, value); }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsAlwaysOnTopName), Description = nameof(Resources.Localization.Texts.GroupItemIsAlwaysOnTopDesc), Order = 170, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override bool IsAlwaysOnTop { get => base.IsAlwaysOnTop; set => base.IsAlwaysOnTop = value; }

        [Display(GroupName = nameof(Resources.Localization.Texts.DrawGroupName), Name = nameof(Resources.Localization.Texts.GroupItemIsZOrderEnabledName), Description = nameof(Resources.Localization.Texts.GroupItemIsZOrderEnabledDesc), Order = 180, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        [PropertyEditorVisibilityAttributes.ShowOnlyGroupItemCompressFrame]
        public override bool IsZOrderEnabled { get => base.IsZOrderEnabled; set => base.IsZOrderEnabled = value; }


        /// <summary>
        /// Builds the grouped drawing effect first so GroupEffects is usable right after
        /// construction.
        /// </summary>
        public GroupItem()
        {
            groupedDrawingEffect = new(this);
            // When the shared settings are not loaded, no handler is attached, and later color
            // changes in settings are not re-raised as ItemColor changes.
            if (Settings.ItemSettings.Default != null)
            {
                // The weak-event manager keeps the long-lived settings object from holding this
                // item alive, and the name filter limits callbacks to the group color.
                PropertyChangedEventManager.AddHandler(Settings.ItemSettings.Default.ItemColors, OnItemColorChanged, nameof(Settings.ItemSettings.Default.ItemColors.GroupItem));
            }
        }

        /// <summary>
        /// Forwards a color change in shared settings as a change of this item's ItemColor, so
        /// bound views refresh.
        /// </summary>
        private void OnItemColorChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ItemColor));
        }

        /// <summary>
        /// Holds no value; its attributes make the property editor place a reset-to-default button
        /// in the misc group, and JsonIgnore keeps it out of saved projects.
        /// </summary>
        [Display(GroupName = nameof(Resources.Localization.Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Resources.Localization.Texts))]
        [PropertyEditors.SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        /// <summary>
        /// JsonIgnore keeps this derived sequence out of the saved JSON; it concatenates lazily, so
        /// a later edit of VideoEffects shows on the next enumeration.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<IVideoEffect> GroupEffects => VideoEffects.Concat([groupedDrawingEffect]);

        /// <summary>
        /// Each call builds a new composite source over this item, with a new picker that decides
        /// which items go into the composite.
        /// </summary>
        public override ISource CreateVideoSource(Commons.IGraphicsDevices devices, Scene scene)
        {
            return new CompositeSource(devices, scene, this, new CompositeItemPicker(this));
        }

        /// <summary>
        /// The items come from a synchronous sequence, and each await on an already completed
        /// ValueTask finishes at once.
        /// </summary>
        public async override IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // The clipping flag is passed to item creation, while the filter text for each
            // keyframe index comes from GetExoFilter.
            foreach (var exoItem in this.CreateExoItems(keyFrameIndex => GetExoFilter(keyFrameIndex, outputDescription), IsClippingWithObjectAbove))
            {
                yield return await ValueTask.FromResult(exoItem);
            }
        }

        /// <summary>
        /// Yields one filter block per call: the group-control block first, then the object filters
        /// shared by video items, each line ending in CRLF.
        /// </summary>
        private IEnumerable<string> GetExoFilter(int keyFrameIndex, ExoOutputDescription outputDescription)
        {
            // The frame rate is needed to turn keyframe timing into exo values for X, Y, zoom and
            // rotation.
            int fps = outputDescription.VideoInfo.FPS;
            //グループ制御
            yield return
                "_name=グループ制御\r\n" +
                $"X={X.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                $"Y={Y.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                "Z=0.0\r\n" +
                $"拡大率={Zoom.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                "X軸回転=0.00\r\n" +
                "Y軸回転=0.00\r\n" +
                $"Z軸回転={Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                "上位グループ制御の影響を受ける=1\r\n" +
                $"同じグループのオブジェクトを対象にする={(IsGroupOnly ? 1 : 0):F0}\r\n" +
                $"range={GroupRange:F0}\r\n";

            //オブジェクト
            foreach (var item in this.GetVideoExoFilters(keyFrameIndex, outputDescription))
            {
                // Object filters follow the group-control block, so that block stays first in the
                // exo output.
                yield return item;
            }
        }
    }
}

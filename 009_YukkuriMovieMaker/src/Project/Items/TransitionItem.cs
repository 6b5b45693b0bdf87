/*
 * A timeline item that runs a transition plugin. It returns fixed neutral values for the
 * IVideoItem placement members and hands rendering to TransitionSource. The selected plugin type
 * supplies the label and description text, and when an edit session ends with a different type it
 * also supplies a new parameter object. Files, resources, animatables and file replacement all
 * walk the same three sources: the transition parameter, then BeforeVideoEffects, then
 * AfterVideoEffects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Transition;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Transition;

namespace YukkuriMovieMaker.Project.Items
{
    [Item(nameof(Texts.TransitionItemName), "pack://application:,,,/Resources/Icons.xaml", "gradient-horizontal")]
    public class TransitionItem : BaseItem, IVideoItem
    {
        #region Label
        /// <summary>
        /// The plugin's display name is placed in front of whatever text the base label supplies.
        /// </summary>
        public override string Label => GetTransitionName() + base.Label;
        #endregion

        #region Description
        public override string Description => Texts.TransitionItemName + " / " + GetTransitionName() + base.Description;
        #endregion

        string GetTransitionName()
        {
            // The name is looked up on every call, so the label follows TransitionType without
            // caching.
            return TransitionFactory.GetPlugin(TransitionType).Name;
        }

        #region ItemColor

        public override Color ItemColor
        {
            // The colour is read from and written to the shared default ItemSettings rather than
            // to this instance, so every transition item shows the same colour and changing one
            // changes them all.
            get => YukkuriMovieMaker.Plugin.SettingsBase<ItemSettings>.Default.ItemColors.TransitionItem;
            set => Set(() => YukkuriMovieMaker.Plugin.SettingsBase<ItemSettings>.Default.ItemColors.TransitionItem, value);
        }
        #endregion


        #region X
        /// <summary>
        /// Each read constructs a new Animation, so changes made to the returned object are not
        /// kept by this item.
        /// </summary>
        public Animation X => new(0, -100000, 100000, 0);
        #endregion
        #region Y
        public Animation Y => new(0, -100000, 100000, 0);
        #endregion
        #region Z
        public Animation Z => new(0, -100000, 100000, 0);
        #endregion
        #region Opacity
        public Animation Opacity => new(100, 0, 100, 0);
        #endregion
        #region Zoom
        public Animation Zoom => new(100, 0, 100000, 0);
        #endregion
        #region Rotation
        public Animation Rotation => new(0, -100000, 100000, 0);
        #endregion
        #region FadeIn
        /// <summary>
        /// Fades are fixed at zero; the transition itself is expected to carry any fading.
        /// </summary>
        public double FadeIn => 0;
        #endregion
        #region FadeOut
        public double FadeOut => 0;
        #endregion

        #region IsInverted
        public bool IsInverted => false;
        #endregion

        #region Blend
        public Blend Blend => Blend.Normal;
        #endregion
        #region IsAlwaysOnTop
        public bool IsAlwaysOnTop => false;
        #endregion
        #region IsZOrderEnabled
        public bool IsZOrderEnabled => false;
        #endregion
        #region IsClippingWithObjectAbove
        /// <summary>
        /// The setter discards its value, so this property always reads false.
        /// </summary>
        public bool IsClippingWithObjectAbove { get => false; set { } }
        #endregion
        #region VideoEffects
        /// <summary>
        /// Assignments here are ignored and every read returns an empty list; effects for this item
        /// are held in BeforeVideoEffects and AfterVideoEffects instead.
        /// </summary>
        public ImmutableList<IVideoEffect> VideoEffects { get => []; set { } }
        #endregion

        /// <summary>
        /// The starting transition is whichever plugin type the loader reports as primary for
        /// ITransitionPlugin.
        /// </summary>
        private Type transitionType = PluginLoader.GetPrimaryPluginType<ITransitionPlugin>();

        [Display(GroupName = nameof(Texts.TransitionItemGroupName), Name = nameof(Texts.TransitionItemTransitionTypeName), Description = nameof(Texts.TransitionItemTransitionTypeDesc), Order = 100, ResourceType = typeof(Texts))]
        [TransitionTypeComboBox]
        public Type TransitionType
        {
            get => transitionType;
            // Label and Description are named alongside because both are computed from this type.
            set => Set(ref transitionType, value, nameof(Label), nameof(Description));
        }

        /// <summary>
        /// The initial parameter is a push transition parameter, chosen independently of the
        /// default transitionType above. It is replaced only in EndEditAsync.
        /// </summary>
        ITransitionParameter transitionParameter = new PushTransitionParameter();
        [Display(GroupName = nameof(Texts.TransitionItemGroupName), AutoGenerateField = true, Order = 100, ResourceType = typeof(Texts))]
        public ITransitionParameter TransitionParameter
        {
            get => transitionParameter;
            set => Set(ref transitionParameter, value);
        }

        ImmutableList<IVideoEffect> beforeVideoEffects = [];
        [Display(GroupName = nameof(Texts.TransitionItemBeforeVideoEffectName), Order = 100, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        public ImmutableList<IVideoEffect> BeforeVideoEffects { get => beforeVideoEffects; set => Set(ref beforeVideoEffects, value); }

        ImmutableList<IVideoEffect> afterVideoEffects = [];
        [Display(GroupName = nameof(Texts.TransitionItemAfterVideoEffectName), Order = 100, ResourceType = typeof(Texts))]
        [VideoEffectSelector]
        public ImmutableList<IVideoEffect> AfterVideoEffects { get => afterVideoEffects; set => Set(ref afterVideoEffects, value); }

        #region SetToDefaultDummy

        /// <summary>
        /// The property only drives generation of the reset-to-default button, and JsonIgnore keeps
        /// it out of the saved project.
        /// </summary>
        [Display(GroupName = nameof(Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }
        #endregion

        #region ContentLength
        public override TimeSpan ContentLength => TimeSpan.Zero;
        #endregion

        #region OriginalContentLength
        public override TimeSpan OriginalContentLength => TimeSpan.Zero;
        #endregion

        public TransitionItem()
        {
            // Only the parameter present at construction is subscribed here.
            SubscribeChildUndoRedoable(TransitionParameter);
        }

        /// <summary>
        /// Holds the type as it was when the current edit began, so EndEditAsync can tell whether
        /// it changed.
        /// </summary>
        Type? oldTransitionType;
        public override void BeginEdit()
        {
            base.BeginEdit();
            oldTransitionType = transitionType;
        }

        public override async ValueTask EndEditAsync()
        {
            await base.EndEditAsync();

            // The check runs after the base edit completes. For example, switching from type A to
            // type B and back to A within one edit leaves the types equal, so the existing
            // parameter is kept.
            if (oldTransitionType != transitionType)
            {
                // A fresh parameter from the new plugin replaces the old one, so settings
                // belonging to the previous transition are dropped.
                TransitionParameter = TransitionFactory.GetPlugin(transitionType).CreateTransitionParameter();
            }
        }

        #region IVideoItem

        public YukkuriMovieMaker.Player.Video.ISource CreateVideoSource(YukkuriMovieMaker.Commons.IGraphicsDevices devices, Scene scene)
            => new TransitionSource(devices, scene, this);

        /// <summary>
        /// No exo items are produced; the awaited completed task only makes this a valid async
        /// iterator that yields nothing.
        /// </summary>
        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            await Task.CompletedTask;
            yield break;
        }

        /// <summary>
        /// Files are yielded in a fixed order: transition parameter first, then before effects,
        /// then after effects. Effects that are not IFileItem are skipped by OfType.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            if (TransitionParameter is IFileItem fileItem)
            {
                foreach (string f in fileItem.GetFiles())
                {
                    yield return f;
                }
            }
            foreach (IFileItem item in BeforeVideoEffects.OfType<IFileItem>())
            {
                foreach (string file in item.GetFiles())
                {
                    yield return file;
                }
            }
            foreach (IFileItem item in AfterVideoEffects.OfType<IFileItem>())
            {
                foreach (string file in item.GetFiles())
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// Base resources come first, then those from the parameter and both effect lists. The
        /// transition plugin's own resource is appended last, and only when one can be created from
        /// TransitionType.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }

            if (TransitionParameter is IResourceItem resourceItem)
            {
                foreach (var item in resourceItem.GetResources())
                {
                    yield return item;
                }
            }

            foreach (IResourceItem item in BeforeVideoEffects.OfType<IResourceItem>())
            {
                foreach (var item2 in item.GetResources())
                {
                    yield return item2;
                }
            }
            foreach (IResourceItem item in AfterVideoEffects.OfType<IResourceItem>())
            {
                foreach (var item2 in item.GetResources())
                {
                    yield return item2;
                }

            }
            if (TimelineResource.TryCreateFromPlugin(TransitionType, out var resource))
            {
                yield return resource;
            }
        }

        /// <summary>
        /// The same three sources that GetFiles reads are updated, so a path reported there can be
        /// replaced here.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            if (TransitionParameter is IFileItem fileItem)
            {
                fileItem.ReplaceFile(from, to);
            }
            foreach (IFileItem item in BeforeVideoEffects.OfType<IFileItem>())
            {
                item.ReplaceFile(from, to);
            }
            foreach (IFileItem item in AfterVideoEffects.OfType<IFileItem>())
            {
                item.ReplaceFile(from, to);
            }
        }
        #endregion

        /// <summary>
        /// The parameter is listed ahead of the before and after effects, spread in their stored
        /// order.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [TransitionParameter, .. BeforeVideoEffects, .. AfterVideoEffects];
    }
}

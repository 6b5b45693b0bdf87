/*
 * Defines a timeline item that has no media length of its own and hands video rendering to a
 * FrameBufferSource built from the item itself. Three toggle properties are stored through Set, so
 * edits raise change notifications, and they appear in the draw group of the property editor. The
 * item's color is kept in the shared item settings, not on the item, so the constructor subscribes
 * to that setting and re-raises ItemColor when it changes. Export to exo text writes a name line
 * and the clear flag as 0 or 1, then the drawing filters for each key frame.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    [Item("FrameBufferItemName", "pack://application:,,,/Resources/Icons.xaml", "blur")]
    public class FrameBufferItem : VisualItem
    {
        [Display(GroupName = $"{nameof(Resources.Localization.Texts.DrawGroupName)}", Name = $"{nameof(Resources.Localization.Texts.FrameBufferItemClearBackgroundName)}", Description = $"{nameof(Resources.Localization.Texts.FrameBufferItemClearBackgroundDesc)}", Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool ClearBackground
        {
            get => clearBackground;
            set => Set(ref clearBackground, value);
        }
        private bool clearBackground = false;

        [Display(GroupName = $"{nameof(Resources.Localization.Texts.DrawGroupName)}", Name = $"{nameof(Resources.Localization.Texts.FrameBufferItemIsAlphaEnabledName)}", Description = $"{nameof(Resources.Localization.Texts.FrameBufferItemIsAlphaEnabledDesc)}", Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool IsAlphaEnabled
        {
            get => isAlphaEnabled;
            set => Set(ref isAlphaEnabled, value);
        }
        private bool isAlphaEnabled = false;

        [Display(GroupName = $"{nameof(Resources.Localization.Texts.DrawGroupName)}", Name = $"{nameof(Resources.Localization.Texts.FrameBufferItemIsFrameOutImageRenderingEnabledName)}", Description = $"{nameof(Resources.Localization.Texts.FrameBufferItemIsFrameOutImageRenderingEnabledDesc)}", Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool IsFrameOutImageRenderingEnabled
        {
            get => isFrameOutImageRenderingEnabled;
            set => Set(ref isFrameOutImageRenderingEnabled, value);
        }
        private bool isFrameOutImageRenderingEnabled = false;


        /// <summary>
        /// This getter-only property is never assigned, so it is always null, and JsonIgnore keeps
        /// it out of saved projects; its attributes make the editor place a reset-to-default button
        /// in the Etc group.
        /// </summary>
        [Display(GroupName = $"{nameof(Resources.Localization.Texts.EtcGroupName)}", Order = 10000, ResourceType = typeof(Resources.Localization.Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        /// <summary>
        /// Zero because the item plays no media of its own.
        /// </summary>
        public override TimeSpan ContentLength => TimeSpan.Zero;

        public override TimeSpan OriginalContentLength => TimeSpan.Zero;

        /// <summary>
        /// The localized item name comes first, followed by whatever the base label adds.
        /// </summary>
        public override string Label => Resources.Localization.Texts.FrameBufferItemName + base.Label;

        /// <summary>
        /// Both get and set go to the global ItemSettings instance, so changing the color on one
        /// frame buffer item changes it for all of them.
        /// </summary>
        public override Color ItemColor { get => SettingsBase<ItemSettings>.Default.ItemColors.FrameBufferItem; set => Set(() => SettingsBase<ItemSettings>.Default.ItemColors.FrameBufferItem, value); }
        public override string Description => Resources.Localization.Texts.FrameBufferItemDesc + base.Description;

        public FrameBufferItem()
        {
            // When settings are not loaded, the subscription is skipped and the item does not
            // follow color changes. PropertyChangedEventManager is a weak event manager, so the
            // subscription does not keep the item alive.
            if(SettingsBase<ItemSettings>.Default is not null)
                PropertyChangedEventManager.AddHandler(SettingsBase<ItemSettings>.Default.ItemColors, OnItemColorChanged, nameof(ItemSettings.ItemColors.FrameBufferItem));
        }

        private void OnItemColorChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ItemColor));
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            // The source receives the item itself, not a copy of its property values.
            return new FrameBufferSource(devices, this);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // CreateExoItems calls this lambda once per key frame index. ClearBackground is
            // written as 1 or 0 after the name line, and the spread appends that index's drawing
            // filters. IsClippingWithObjectAbove is passed through unchanged.
            foreach (var item in this.CreateExoItems(keyFrameIndex => [
                    $"_name=フレームバッファ\r\n"
                    + $"フレームバッファをクリア={(int)(ClearBackground ? 1 : 0):F0}\r\n",
                    .. this.GetDrawingExoFilters(keyFrameIndex, outputDescription),
                ], IsClippingWithObjectAbove))
            {
                yield return item;
            }
        }
    }
}

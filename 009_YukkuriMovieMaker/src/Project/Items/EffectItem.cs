/*
 * Timeline item with no media of its own (both content lengths are zero) that carries a video
 * effect list and a shape mask. Its color comes from shared item settings, and a weak
 * property-changed subscription re-raises ItemColor. Label and Description follow the first
 * enabled effect and are re-notified when the effect list is replaced. The mask shape type is set
 * through ShapeType2, and its parameter object is rebuilt in EndEditAsync when the type changed
 * since BeginEdit. For exo export, each keyframe section gets a frame buffer, the effect filters,
 * the mask filters and a closing standard draw section.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using System.Collections.Immutable;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items
{
    [Item("EffectItemName", "pack://application:,,,/Resources/Icons.xaml", "blur")]
    public class EffectItem : VisualItem
    {
        public EffectItem()
        {
            // Only the initial shape parameter instance is registered here as an undo/redo child.
            SubscribeChildUndoRedoable(ShapeParameter);
            // Without loaded settings no color handler is attached. PropertyChangedEventManager
            // holds the listener weakly, so the shared settings object does not keep each item
            // alive.
            if (ItemSettings.Default is not null)
            {
                // Only changes to the EffectItem color entry reach the handler.
                PropertyChangedEventManager.AddHandler(ItemSettings.Default.ItemColors, OnItemColorChanged, nameof(ItemSettings.Default.ItemColors.EffectItem));
            }
        }

        private void OnItemColorChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ItemColor));
        }

        public override Color ItemColor
        {
            // The color lives in shared settings, so setting it on one effect item changes it for
            // all of them.
            get => ItemSettings.Default.ItemColors.EffectItem;
            set => Set(() => ItemSettings.Default.ItemColors.EffectItem, value);
        }

        /// <summary>
        /// Uses the display name from the VideoEffectAttribute on the first enabled effect's type,
        /// or the generic item name when none is enabled. The base " / remark" suffix is then
        /// appended.
        /// </summary>
        public override string Label => (VideoEffects.Where(x => x.IsEnabled).FirstOrDefault() is IVideoEffect effect ? effect.GetType().GetCustomAttributes(true).OfType<VideoEffectAttribute>().First().GetName() : Resources.Localization.Texts.EffectItemName) + base.Label;

        /// <summary>
        /// When no effect is enabled, only the generic name is returned and the remark is left out.
        /// </summary>
        public override string Description => VideoEffects.Where(x => x.IsEnabled).FirstOrDefault() is IVideoEffect ive ? Resources.Localization.Texts.EffectItemName + " / " + ive.Label + base.Description : Resources.Localization.Texts.EffectItemName;

        public override TimeSpan ContentLength => TimeSpan.Zero;
        public override TimeSpan OriginalContentLength => TimeSpan.Zero;

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Resources.Localization.Texts))]
        [JsonIgnore]
        public override Animation Zoom => new(100);

        [Display(AutoGenerateFilter = false, ResourceType = typeof(Resources.Localization.Texts))]
        [JsonIgnore]
        public override bool IsInverted
        {
            // Always false; assignments are ignored.
            get => false;
            set
            { }
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Resources.Localization.Texts))]
        [SetToDefaultItemCommandButton]
        [JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }

        [Display(GroupName = nameof(Resources.Localization.Texts.AreaGroupName), Name = nameof(Resources.Localization.Texts.EffectItemInvertMaskName), Description = nameof(Resources.Localization.Texts.EffectItemInvertMaskDesc), Order = 250, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider()]
        public bool InvertMask
        {
            get => invertMask; set => Set(ref invertMask, value);
        }
        bool invertMask;


        [Display(GroupName = nameof(Resources.Localization.Texts.AreaGroupName), Name = nameof(Resources.Localization.Texts.EffectItemBlurName), Description = nameof(Resources.Localization.Texts.EffectItemBlurDesc), Order = 250, ResourceType = typeof(Resources.Localization.Texts))]
        [AnimationSlider("F1", "", 0d, 50d)]
        public Animation Blur { get; } = new(0, 0, 250, 0);

        [Display(GroupName = nameof(Resources.Localization.Texts.AreaGroupName), Order = 200, AutoGenerateField = true, ResourceType = typeof(Resources.Localization.Texts))]
        public IShapeParameter ShapeParameter
        {
            get => shapeParameter;
            set => Set(ref shapeParameter, value);
        }

        [Display(GroupName = nameof(Resources.Localization.Texts.EffectGroupName), Name = null, Description = null, Order = 999, ResourceType = typeof(Resources.Localization.Texts))]
        [VideoEffectSelector(IsEffectItem = true)]
        public override ImmutableList<IVideoEffect> VideoEffects
        {
            get => base.VideoEffects;
            set
            {
                // Label and Description depend on the effect list, so both are re-notified after
                // replacement.
                base.VideoEffects = value;
                OnPropertyChanged(nameof(Label));
                OnPropertyChanged(nameof(Description));
            }
        }


        [Display(GroupName = nameof(Resources.Localization.Texts.AreaGroupName), Name = nameof(Resources.Localization.Texts.EffectItemShapeTypeName), Description = nameof(Resources.Localization.Texts.EffectItemShapeTypeDesc), Order = 200, ResourceType = typeof(Resources.Localization.Texts))]
        [MaskShapeTypeComboBox()]
        public Type ShapeType2
        {
            get => shapeType;
            set => Set(ref shapeType, value);
        }
        /// <summary>
        /// Defaults to the primary registered shape plugin type, while the parameter starts as a
        /// rectangle with no shared data.
        /// </summary>
        Type shapeType = PluginLoader.GetPrimaryPluginType<IShapePlugin>();
        IShapeParameter shapeParameter = new RectangleShapeParameter(null);

        private void Effect_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Label));
            OnPropertyChanged(nameof(Description));
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            return new EffectSource(devices, this);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // CreateExoItems calls the callback once per keyframe section to get that section's
            // filter text. The awaited ValueTask only wraps an already computed item.
            foreach (var item in this.CreateExoItems(keyFrameIndex =>
            {
                return GetExoFilter(keyFrameIndex, outputDescription);
            }, IsClippingWithObjectAbove))
            {
                yield return await ValueTask.FromResult(item);
            }
        }

        IEnumerable<string> GetExoFilter(int keyFrameIndex, ExoOutputDescription outputDescription)
        {
            var fps = outputDescription.VideoInfo.FPS;
            // フレームバッファ系の前にもフレームバッファ
            yield return """
                _name=フレームバッファ
                フレームバッファをクリア=0

                """;

            // The item's video effect filters come directly after the leading frame buffer.
            foreach (var item in ItemEx.GetVideoExoFilters(this, keyFrameIndex, outputDescription))
            {
                yield return item;
            }

            // The mask takes the item's own position, rotation, blur and inversion.
            var maskDescription = new ShapeMaskExoOutputDescription(true, X, Y, Rotation, Blur, InvertMask);
            // A null shape parameter produces no mask sections.
            foreach (var item in ShapeParameter?.CreateMaskExoFilter(keyFrameIndex, outputDescription, maskDescription) ?? [])
            {
                yield return item;
            }

            // Draws at the origin with no zoom or rotation, turning opacity into exo transparency.
            // Blend values above 100 are written as 0.
            yield return $"""
                _name=標準描画
                X=0
                Y=0
                Z=0.0
                拡大率=100
                透明度={Opacity.ToExoStringForOpacityToTransparency(keyFrameIndex, "F2", fps)}
                回転=0
                blend={((int)Blend > 100 ? 0 : (int)Blend)}
                """ + "\r\n";
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Blur and the shape parameter join the base animatables so they are handled with
            // them.
            return base.GetAnimatables().Concat([Blur, ShapeParameter]);
        }

        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }
            // Files referenced by the mask shape are listed after the base ones.
            if (ShapeParameter is IFileItem file)
            {
                foreach (var item in file.GetFiles())
                {
                    yield return item;
                }
            }
        }
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            if (ShapeParameter is IResourceItem resource)
            {
                foreach (var item in resource.GetResources())
                {
                    yield return item;
                }
            }
            // The shape plugin type itself is also reported as a resource when one can be made
            // from it.
            if (TimelineResource.TryCreateFromPlugin(ShapeType2, out var timelineResource))
            {
                yield return timelineResource;
            }
        }
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            // Replacement reaches the mask shape's files as well.
            if (ShapeParameter is IFileItem file)
            {
                file.ReplaceFile(from, to);
            }
        }

        Type? oldShapeType;

        public override void BeginEdit()
        {
            // Snapshot of the shape type, compared in EndEditAsync.
            oldShapeType = ShapeType2;
            base.BeginEdit();
        }

        public override async ValueTask EndEditAsync()
        {
            // The parameter is rebuilt when it is missing or the type changed. The old parameter's
            // shared data is passed on so common settings carry over to the new shape.
            if (ShapeParameter == null || oldShapeType != ShapeType2)
            {
                ShapeParameter = Shape.ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter(ShapeParameter?.GetSharedData());
            }
            await base.EndEditAsync();
        }

        /// <summary>
        /// 古いプロジェクト用
        /// </summary>
        [Obsolete("古いプロジェクト用")]
        public ShapeType ShapeType { set => ShapeType2 = value.ToPluginType(); }
    }
}

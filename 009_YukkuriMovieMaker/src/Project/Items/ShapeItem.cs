/*
 * Defines a timeline item that draws a shape chosen by plugin type, keeping the type in ShapeType2
 * and its settings in ShapeParameter. Rendering, exo export, animation, file and resource listing
 * all hand off to the current parameter when it supports the relevant interface. BeginEdit records
 * the type so that EndEditAsync can rebuild the parameter once the type changes, carrying over its
 * shared data. Write-only legacy properties let older project data be deserialized into the
 * parameter.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Json;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Shape;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Newtonsoft.Json;
using Color = System.Windows.Media.Color;
using System.ComponentModel;

namespace YukkuriMovieMaker.Project.Items
{
    [Item(nameof(Texts.ShapeItemName), "pack://application:,,,/Resources/Icons.xaml", "Shape")]
    public class ShapeItem : VisualItem
    {
        /// <summary>
        /// Both the label and the description begin with the current plugin's name, so they change
        /// whenever ShapeType2 changes.
        /// </summary>
        public override string Label => Shape.ShapeFactory.GetPlugin(ShapeType2).Name + base.Label;

        /// <summary>
        /// The color lives in global item settings rather than on the instance, so setting it on
        /// one shape item changes it for every shape item.
        /// </summary>
        public override Color ItemColor
        {
            get => ItemSettings.Default.ItemColors.ShapeItem;
            set => Set(() => ItemSettings.Default.ItemColors.ShapeItem, value);
        }

        public override string Description => Texts.ShapeItemName + " / " + Shape.ShapeFactory.GetPlugin(ShapeType2).Name + base.Description;

        [Display(GroupName = nameof(Texts.EtcGroupName), Order = 10000, ResourceType = typeof(Texts))]
        [SetToDefaultItemCommandButton]
        [Newtonsoft.Json.JsonIgnore]
        [Obsolete("コントロール生成用ダミープロパティ")]
        public object SetToDefaultDummy { get; }


        /// <summary>
        /// Starts as the primary shape plugin type, so a new item has a shape type before any user
        /// choice.
        /// </summary>
        private System.Type shapeType2 = PluginLoader.GetPrimaryPluginType<IShapePlugin>();
        [Display(GroupName = nameof(Texts.ShapeGroupName), Name = nameof(Texts.ShapeItemShapeTypeName), Description = nameof(Texts.ShapeItemShapeTypeDesc), Order = 200, ResourceType = typeof(Texts))]
        [ShapeTypeComboBox]
        public System.Type ShapeType2
        {
            // A null assignment is silently ignored, so the type is never null. Label and
            // Description are named alongside ShapeType2 because both are built from the plugin
            // name.
            get => shapeType2; set
            {
                if (value is null) return;
                Set(ref shapeType2, value, nameof(ShapeType2), nameof(Label), nameof(Description));
            }
        }

        /// <summary>
        /// Starts as a rectangle parameter regardless of the initial ShapeType2, and the setter
        /// ignores null.
        /// </summary>
        private IShapeParameter shapeParameter = new RectangleShapeParameter();

        [Display(GroupName = nameof(Texts.ShapeGroupName), Order = 235, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IShapeParameter ShapeParameter
        {
            get => shapeParameter; set
            {
                if (value is null) return;
                Set(ref shapeParameter, value);
            }
        }

        /// <summary>
        /// A shape has no intrinsic media, so both lengths are zero.
        /// </summary>
        public override TimeSpan ContentLength => TimeSpan.Zero;

        public override TimeSpan OriginalContentLength => TimeSpan.Zero;

        public ShapeItem()
        {
            // The weak event manager listens only to the ShapeItem color entry, and the guard
            // skips the subscription when no settings instance exists.
            if (ItemSettings.Default != null)
                PropertyChangedEventManager.AddHandler(ItemSettings.Default.ItemColors, OnItemColorChanged, nameof(ItemSettings.Default.ItemColors.ShapeItem));
        }

        private void OnItemColorChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Re-raises the change as ItemColor so bindings on each item refresh after the shared
            // setting changes.
            OnPropertyChanged(nameof(ItemColor));
        }

        public override ISource CreateVideoSource(IGraphicsDevices devices, Scene scene)
        {
            return new ShapeSource(devices, this);
        }

        public override async IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription)
        {
            // The lambda runs once per keyframe index and puts the shape's own exo filters ahead
            // of the common drawing filters. A null parameter yields null for that keyframe.
            foreach (var item in ItemEx.CreateExoItems(this, keyFrameIndex =>
            {
                var p = shapeParameter;
                if (p == null)
                {
                    return null;
                }
                return Enumerable.Concat(p.CreateShapeItemExoFilter(keyFrameIndex, outputDescription), ItemEx.GetDrawingExoFilters(this, keyFrameIndex, outputDescription));
            }, IsClippingWithObjectAbove, 0, false))
                yield return await ValueTask.FromResult(item);

        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Appends the parameter so that its animated values are included with the item's own.
            return base.GetAnimatables().Concat([ShapeParameter]);
        }

        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }
            // File references are reported only when the parameter implements IFileItem, after
            // those from the base item.
            if (ShapeParameter is IFileItem s)
            {
                foreach (var sf in s.GetFiles())
                {
                    yield return sf;
                }
            }
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            // Replacement reaches the base item first, then the parameter if it holds files.
            if (ShapeParameter is IFileItem s)
            {
                s.ReplaceFile(from, to);
            }
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }
            if(ShapeParameter is IResourceItem s)
            {
                foreach (var r in s.GetResources())
                    yield return r;
            }
            // Also reports the shape plugin as a resource whenever one can be created from its
            // type.
            if (TimelineResource.TryCreateFromPlugin(ShapeType2, out var pr))
            {
                yield return pr;
            }
        }

        private System.Type? oldShapeType;

        public override void BeginEdit()
        {
            // Recorded before editing begins so that EndEditAsync can tell whether the type was
            // switched during the edit.
            oldShapeType = ShapeType2;
            base.BeginEdit();
        }

        public override async ValueTask EndEditAsync()
        {
            // If the type changed or there is no parameter, a new parameter comes from the new
            // plugin, seeded with the old parameter's shared data when one exists. This happens
            // before the base edit finishes.
            if(ShapeParameter is null || oldShapeType != ShapeType2)
            {
                ShapeParameter = ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter(ShapeParameter?.GetSharedData());
            }
            await base.EndEditAsync();
        }
        #region 旧アイテムデータ用
        [Obsolete("旧プロジェクトファイル用")]
        [JsonConverter(typeof(AnimationJsonConverter), int.MinValue, int.MaxValue)]
        public Animation Size
        {
            // The setter only writes: it creates a parameter from the current plugin if none
            // exists, then copies the size animation into it as a SizeAndAspectShapeParameterBase.
            set
            {
                if (ShapeParameter is null)
                    ShapeParameter = ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter(null!);
                (ShapeParameter as SizeAndAspectShapeParameterBase)!.Size.CopyFrom(value);
            }
        }
        [Obsolete("旧プロジェクトファイル用")]
        [JsonConverter(typeof(AnimationJsonConverter), int.MinValue, int.MaxValue)]
        public Animation AspectRate
        {
            // Follows the same pattern as Size, writing the aspect animation.
            set
            {
                if (ShapeParameter is null)
                    ShapeParameter = ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter(null!);
                (ShapeParameter as SizeAndAspectShapeParameterBase)!.AspectRate.CopyFrom(value);
            }
        }
        
        [Obsolete("旧プロジェクトファイル用")]
        [JsonConverter(typeof(AnimationJsonConverter), int.MinValue, int.MaxValue)]
        public Animation StrokeThickness
        {
            // Creates a parameter when needed, then copies the thickness animation into it as a
            // StrokeShapeParameterBase.
            set
            {
                if (ShapeParameter is null)
                    ShapeParameter = ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter(null!);
                (ShapeParameter as StrokeShapeParameterBase)!.StrokeThickness.CopyFrom(value);
            }
        }
        [Obsolete("旧プロジェクトファイル用")]
        public Color Stroke
        {
            set
            {
                // Assigns the color directly rather than copying an animation.
                if (ShapeParameter is null)
                    ShapeParameter = ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter(null!);
                (ShapeParameter as StrokeShapeParameterBase)!.Stroke = value;
            }
        }
        [Obsolete("古いプロジェクトファイル用")]
        public ShapeType ShapeType { set => ShapeType2 = value.ToPluginType(); }
        #endregion
    }

}

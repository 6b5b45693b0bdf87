/*
 * Declares a mask effect whose shape comes from a shape plugin chosen by type, along with animated
 * position, opacity, angle and blur and an invert switch. ShapeType2 picks the plugin and
 * ShapeParameter holds that plugin's settings. The two are brought in step only in EndEditAsync,
 * which rebuilds the parameter when the type has changed since BeginEdit. File and resource
 * queries merge the base results with what the shape parameter and plugin contribute.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using VideoEffects = YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Shape;

namespace YukkuriMovieMaker.Project.Effects
{
#pragma warning disable CA1822
    [VideoEffect(nameof(Texts.MaskEffectName), [VideoEffectCategories.Composition], ["mask", "マスク", "crop", "clipping", "クロップ", "クリッピング"])]
    class MaskEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        public override string Label => Texts.MaskEffectName;

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectShapeTypeName),
            Description = nameof(Texts.MaskEffectShapeTypeDesc), Order = 100, ResourceType = typeof(Texts))]
        [MaskShapeTypeComboBox]
        public Type ShapeType2
        {
            get => shapeType;
            // Set is given both ShapeType2 and Label as property names.
            set => Set(ref shapeType, value, nameof(ShapeType2), nameof(Label));
        }
        /// <summary>
        /// Starts as the primary IShapePlugin type from PluginLoader, set independently of
        /// shapeParameter below.
        /// </summary>
        private Type shapeType = PluginLoader.GetPrimaryPluginType<IShapePlugin>();

        [Display(GroupName = nameof(Texts.MaskGroupName), Order = 100, AutoGenerateField = true, ResourceType = typeof(Texts))]
        public IShapeParameter ShapeParameter
        {
            get => shapeParameter;
            set => Set(ref shapeParameter, value);
        }
        /// <summary>
        /// Starts as a rectangle parameter whatever shapeType holds. EndEditAsync replaces it only
        /// when it is null or ShapeType2 has changed since BeginEdit.
        /// </summary>
        private IShapeParameter shapeParameter = new RectangleShapeParameter();

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectXName), Description = nameof(Texts.MaskEffectXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectYName), Description = nameof(Texts.MaskEffectYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectOpacityName), Description = nameof(Texts.MaskEffectOpacityDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public virtual Animation Opacity { get; } = new Animation(100, 0, 100);

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectAngleName), Description = nameof(Texts.MaskEffectAngleDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectBlurName), Description = nameof(Texts.MaskEffectBlurDesc), Order = 200, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 50)]
        public Animation Blur { get; } = new Animation(0, 0, 250);

        [Display(GroupName = nameof(Texts.MaskGroupName), Name = nameof(Texts.MaskEffectInvertMaskName), Description = nameof(Texts.MaskEffectInvertMaskDesc), Order = 200, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool InvertMask
        {
            get => invertMask;
            set => Set(ref invertMask, value);
        }
        private bool invertMask = false;

        [Obsolete("古いプロジェクト用")]
        public ShapeType ShapeType
        {
            // This property is write-only. It converts the given ShapeType with ToPluginType and
            // stores the result through ShapeType2, so the value goes through the same Set call.
            set
            {
                ShapeType2 = value.ToPluginType();
            }
        }
        /// <summary>
        /// Delegates the exo output to the current shape parameter with a descriptor built from
        /// IsEnabled, X, Y, Angle, Blur and InvertMask; Opacity is not passed. When ShapeParameter
        /// is null, the ?. makes the method return null rather than a sequence.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            return ShapeParameter?.CreateMaskExoFilter(keyFrameIndex, exoOutputDescription, new(IsEnabled, X, Y, Angle, Blur, InvertMask));
        }
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new VideoEffects.MaskEffect(devices, this);
        }

        /// <summary>
        /// ShapeParameter is listed as an IAnimatable next to the five Animation properties.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            X,
            Y,
            Opacity,
            Angle,
            Blur,
            ShapeParameter,
        ];

        /// <summary>
        /// Holds ShapeType2 as it was at BeginEdit, and stays null until BeginEdit first runs.
        /// </summary>
        System.Type? oldShapeType;
        public override void BeginEdit()
        {
            oldShapeType = ShapeType2;
            base.BeginEdit();
        }
        public override async ValueTask EndEditAsync()
        {
            // Rebuilds the parameter from the plugin for the current type when there is none or
            // the type changed since BeginEdit. If the old parameter implements ISharedParameter,
            // its shared data seeds the new one; otherwise null is passed. Without a prior
            // BeginEdit, oldShapeType is null, so any non-null ShapeType2 triggers a rebuild. This
            // step runs before the base call.
            if (ShapeParameter == null || oldShapeType != ShapeType2)
                ShapeParameter = ShapeFactory.GetPlugin(ShapeType2).CreateShapeParameter((ShapeParameter as ISharedParameter)?.GetSharedData());
            await base.EndEditAsync();
        }

        /// <summary>
        /// Yields the base files first, then those of the shape parameter when it implements
        /// IFileItem. Duplicates are not removed.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }

            if (ShapeParameter is IFileItem p)
            {
                foreach (var item in p.GetFiles())
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Forwards the replacement to the base and, when it implements IFileItem, to the shape
        /// parameter, covering the same two sources as GetFiles.
        /// </summary>
        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);
            (ShapeParameter as IFileItem)?.ReplaceFile(from, to);
        }

        /// <summary>
        /// Yields the base resources first, then the shape parameter's when it implements
        /// IResourceItem. Last comes one resource for the shape plugin type itself, when
        /// TimelineResource.TryCreateFromPlugin succeeds for ShapeType2.
        /// </summary>
        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
            {
                yield return item;
            }

            if (ShapeParameter is IResourceItem p)
            {
                foreach (var item in p.GetResources())
                {
                    yield return item;
                }
            }

            if (TimelineResource.TryCreateFromPlugin(ShapeType2, out var r))
            {
                yield return r;
            }
        }
    }
}

/*
 * Describes a displacement-map distortion built from three parts: a brush (a bitmap brush at
 * first) supplies the pattern, Blur softens it, and a swappable transform object sets how the
 * pattern is applied. Mode chooses the transform class, but the swap happens only in EndEditAsync,
 * when the mode saved by BeginEdit differs from the current one. Each transform turns its
 * animations into two scale-like floats and a centre through GetParameterValue. File and resource
 * queries are forwarded to the brush. Write-only legacy properties copy values into the brush
 * parameter or the move transform.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Numerics;
using System.Threading.Tasks;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects
{
    [VideoEffect("DisplacementMapEffectName", ["YMM4Key_EffectCategoryFilteringName"], ["displacement mapping", "ディスプレイスメントマッピング", "ディスプレイスメントマップ"], IsAviUtlSupported = false, ResourceType = typeof(Texts))]
    internal class DisplacementMapEffect : VideoEffectBase, IFileItem, IResourceItem
    {
        public override string Label => Texts.DisplacementMapEffectName;

        /// <summary>
        /// Starts as a move transform. It is replaced only through the Transform setter, which
        /// EndEditAsync calls when Mode has changed.
        /// </summary>
        DisplacementMapTransformBase transform = new DisplacementMapMoveTransform();
        [Display(GroupName = "DisplacementMapGroupName", Name = "DisplacementMapEffectBlurName", Description = "DisplacementMapEffectBlurDesc", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", 0, 50)]
        public Animation Blur { get; } = new Animation(10, 0, 250);


        /// <summary>
        /// Created with the bitmap brush plugin. The exo export and the legacy setters act only
        /// while its Parameter is a BitmapBrushParameter.
        /// </summary>
        [Display(GroupName = "DisplacementMapPatternGroupName", ResourceType = typeof(Texts), AutoGenerateField = true)]
        public YukkuriMovieMaker.Plugin.Brush.Brush Brush { get; } = YukkuriMovieMaker.Plugin.Brush.Brush.Create<BitmapBrushPlugin>();

        /// <summary>
        /// Setting Mode does not touch Transform, so the two can disagree until EndEditAsync brings
        /// them back in line after an edit.
        /// </summary>
        private DisplacementMapTransformMode mode;
        [Display(GroupName = "DisplacementMapGroupName", Name = "DisplacementMapEffectModeName", ResourceType = typeof(Texts))]
        [EnumComboBox]
        public DisplacementMapTransformMode Mode
        {
            get => mode;
            set => Set(ref mode, value);
        }


        [Display(GroupName = "DisplacementMapGroupName", AutoGenerateField = true, ResourceType = typeof(Texts))]
        public DisplacementMapTransformBase Transform
        {
            get => transform;
            set => Set(ref transform, value);
        }

        private bool isPatternMapPreviewEnabled = false;
        [Display(GroupName = "DisplacementMapGroupName", Name = "DisplacementMapPatternMapPreview", ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool IsPatternMapPreviewEnabled
        {
            get => isPatternMapPreviewEnabled;
            set => Set(ref isPatternMapPreviewEnabled, value);
        }

        /// <summary>
        /// Transform and Brush are listed next to Blur. Mode and the preview toggle are not.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [Transform, Blur, Brush];

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // With any other brush parameter, or with a rotate or scale transform, nothing is
            // yielded and the export gets no block for this effect.
            if (Brush.Parameter is not BitmapBrushParameter parameter)
                yield break;

            // This local shadows the transform field; it is the same object cast to the move type.
            if (Transform is not DisplacementMapMoveTransform transform)
                yield break;

            string path = parameter.FilePath;

            // The move transform's XScale and YScale go out as param0 and param1. The bitmap brush
            // supplies position, angle, aspect and file path. Blur is doubled (10 becomes 20.0),
            // and the transparency correction is always 0.
            yield return $"""
                _name=ディスプレイスメントマップ
                _disable={(IsEnabled ? 0 : 1)}
                param0={transform.XScale.ToExoString(keyFrameIndex, "F1", fps)}
                param1={transform.YScale.ToExoString(keyFrameIndex, "F1", fps)}
                X={parameter.X.ToExoString(keyFrameIndex, "F1", fps)}
                Y={parameter.Y.ToExoString(keyFrameIndex, "F1", fps)}
                回転={parameter.Angle.ToExoString(keyFrameIndex, "F1", fps)}
                縦横比={parameter.Aspect.ToExoString(keyFrameIndex, "F1", fps)}
                ぼかし={Blur.ToExoString(keyFrameIndex, "F1", fps, x => x * 2)}
                透過補正=0
                name={path}

                """;
        }

        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.DisplacementMapEffect(devices, this);
        }

        /// <summary>
        /// Yields the base files first, then every file the brush reports. ReplaceFile and
        /// GetResources follow the same base-then-brush order.
        /// </summary>
        public override IEnumerable<string> GetFiles()
        {
            foreach (var item in base.GetFiles())
            {
                yield return item;
            }

            foreach (var item in Brush.GetFiles())
            {
                yield return item;
            }
        }

        public override void ReplaceFile(string from, string to)
        {
            base.ReplaceFile(from, to);

            Brush.ReplaceFile(from, to);
        }

        public override IEnumerable<TimelineResource> GetResources()
        {
            foreach (var item in base.GetResources())
                yield return item;

            foreach (var item in Brush.GetResources())
                yield return item;
        }

        /// <summary>
        /// Mode as it stood at the last BeginEdit. Before any BeginEdit it holds the enum's default
        /// value.
        /// </summary>
        DisplacementMapTransformMode oldMode;
        public override void BeginEdit()
        {
            base.BeginEdit();

            oldMode = Mode;
        }

        public override async ValueTask EndEditAsync()
        {
            await base.EndEditAsync();

            // Only a real change of Mode swaps the transform. The new object is freshly built, so
            // the old transform's animations are dropped. For example, switching Move to Rotate
            // discards XScale and YScale for a new rotate transform with its own initial
            // animations. A value outside the three cases throws InvalidOperationException.
            if (oldMode != Mode)
            {
                Transform = Mode switch
                {
                    DisplacementMapTransformMode.Move => new DisplacementMapMoveTransform(),
                    DisplacementMapTransformMode.Rotate => new DisplacementMapRotateTransform(),
                    DisplacementMapTransformMode.Scale => new DisplacementMapScaleTransform(),
                    _ => throw new InvalidOperationException(),
                };
            }
        }

        /// <summary>
        /// Write-only, with no getter. It sets the bitmap brush's file path and does nothing when
        /// the brush parameter is of another type.
        /// </summary>
        [Obsolete("旧API")]
        public string FilePath
        {
            set
            {
                if (Brush.Parameter is not BitmapBrushParameter parameter)
                    return;
                parameter.FilePath = value;
            }
        }
        /// <summary>
        /// Copies only into a move transform. The value is ignored if Transform is a rotate or
        /// scale transform at the moment this is set.
        /// </summary>
        [Obsolete("旧API")]
        public Animation XScale
        {
            set
            {
                if (Transform is DisplacementMapMoveTransform transform)
                    transform.XScale.CopyFrom(value);
            }
        }
        [Obsolete("旧API")]
        public Animation YScale
        {
            set
            {
                if (Transform is DisplacementMapMoveTransform transform)
                    transform.YScale.CopyFrom(value);
            }
        }
        /// <summary>
        /// X, Y, Rotation and Aspect each copy into the matching animation of the bitmap brush
        /// parameter, with Rotation going to Angle. They are ignored for other brush parameters.
        /// </summary>
        [Obsolete("旧API")]
        public Animation X
        {
            set
            {
                if (Brush.Parameter is not BitmapBrushParameter parameter)
                    return;
                parameter.X.CopyFrom(value);
            }
        }
        [Obsolete("旧API")]
        public Animation Y
        {
            set
            {
                if (Brush.Parameter is not BitmapBrushParameter parameter)
                    return;
                parameter.Y.CopyFrom(value);
            }
        }
        [Obsolete("旧API")]
        public Animation Rotation
        {
            set
            {
                if (Brush.Parameter is not BitmapBrushParameter parameter)
                    return;
                parameter.Angle.CopyFrom(value);
            }
        }
        [Obsolete("旧API")]
        public Animation Aspect
        {
            set
            {
                if (Brush.Parameter is not BitmapBrushParameter parameter)
                    return;
                parameter.Aspect.CopyFrom(value);
            }
        }
    }

    /// <summary>
    /// Returns XScale and YScale as the two scale outputs and fixes the centre at 0,0.
    /// </summary>
    internal class DisplacementMapMoveTransform : DisplacementMapTransformBase
    {
        [Display(Name = "DisplacementMapEffectXScaleName", Description = "DisplacementMapEffectXScaleDesc", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -200, 200)]
        public Animation XScale { get; } = new Animation(0, -100000, 100000);

        [Display(Name = "DisplacementMapEffectYScaleName", Description = "DisplacementMapEffectYScaleDesc", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -200, 200)]
        public Animation YScale { get; } = new Animation(0, -100000, 100000);

        public override void GetParameterValue(TimelineItemSourceDescription desc, out float xScale, out float yScale, out float centerX, out float centerY)
        {
            // Each animation is sampled at the item's current frame within its duration, at the
            // item's fps.
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            xScale = (float)XScale.GetValue(frame, length, fps);
            yScale = (float)YScale.GetValue(frame, length, fps);
            centerX = centerY = 0;
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [XScale, YScale];
    }
    /// <summary>
    /// Puts one angle, converted to radians, into both scale outputs, and adds an animated centre
    /// in pixels.
    /// </summary>
    internal class DisplacementMapRotateTransform : DisplacementMapTransformBase
    {

        [Display(Name = "DisplacementMapEffectAngle", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        [Display(Name = "DisplacementMapEffectCenterX", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation CenterX { get; } = new Animation(0, -100000, 100000);

        [Display(Name = "DisplacementMapEffectCenterY", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation CenterY { get; } = new Animation(0, -100000, 100000);

        public override void GetParameterValue(TimelineItemSourceDescription desc, out float xScale, out float yScale, out float centerX, out float centerY)
        {
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            // Degrees to radians: 90 gives 90 / 180 × π ≈ 1.5708, which is written to both xScale
            // and yScale.
            xScale = yScale = (float)Angle.GetValue(frame, length, fps) / 180 * MathF.PI;
            centerX = (float)CenterX.GetValue(frame, length, fps);
            centerY = (float)CenterY.GetValue(frame, length, fps);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [Angle, CenterX, CenterY];
    }
    /// <summary>
    /// Reports two percentage scales as plain factors, plus an animated centre.
    /// </summary>
    internal class DisplacementMapScaleTransform : DisplacementMapTransformBase
    {

        /// <summary>
        /// The slider spans 10–100 %, while the Animation is built with 10 and 100000. Values above
        /// 100 can still be entered.
        /// </summary>
        [Display(Name = "DisplacementMapEffectScaleX", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 10, 100)]
        public Animation ScaleX { get; } = new Animation(100, 10, 100000);

        [Display(Name = "DisplacementMapEffectScaleY", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 10, 100)]
        public Animation ScaleY { get; } = new Animation(100, 10, 100000);

        [Display(Name = "DisplacementMapEffectCenterX", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation CenterX { get; } = new Animation(0, -100000, 100000);

        [Display(Name = "DisplacementMapEffectCenterY", ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation CenterY { get; } = new Animation(0, -100000, 100000);

        public override void GetParameterValue(TimelineItemSourceDescription desc, out float xScale, out float yScale, out float centerX, out float centerY)
        {
            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;
            // Percent to factor: 150 gives 1.5, and 10 gives 0.1.
            xScale = (float)ScaleX.GetValue(frame, length, fps) / 100;
            yScale = (float)ScaleY.GetValue(frame, length, fps) / 100;
            centerX = (float)CenterX.GetValue(frame, length, fps);
            centerY = (float)CenterY.GetValue(frame, length, fps);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [ScaleX, ScaleY, CenterX, CenterY];
    }
}

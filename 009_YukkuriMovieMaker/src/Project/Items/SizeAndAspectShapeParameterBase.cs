/*
 * Holds the size settings for shapes sized either by one overall size plus an aspect rate, or by
 * separate width and height. SizeMode chooses which pair GetSize reads and which pair the editor
 * shows. GetBorderRate and Resize both build on GetSize. The values travel through the shared data
 * store as a SizeAndAspectShapeParameterBaseData snapshot, saved after the stroke base's own data.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public abstract class SizeAndAspectShapeParameterBase : StrokeShapeParameterBase, IResizableShapeParameter
    {
        [Display(Name = "SizeAndAspectShapeParameterBaseSizeName", Description = "SizeAndAspectShapeParameterBaseSizeDesc", Order = 10, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        [SizeModeDisplaySwitch(SizeMode.SizeAspect)]
        public Animation Size { get; } = new Animation(100, 0, 100000);
        [Display(Name = "SizeAndAspectShapeParameterBaseAspectRateName", Description = "SizeAndAspectShapeParameterBaseAspectRateDesc", Order = 20, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "", -100, 100)]
        [SizeModeDisplaySwitch(SizeMode.SizeAspect)]
        public Animation AspectRate { get; } = new Animation(0, -100, 100);

        [Display(Name = "SizeAndAspectShapeParameterBaseWidthName", Description = "SizeAndAspectShapeParameterBaseWidthDesc", Order = 20, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        [SizeModeDisplaySwitch(SizeMode.WidthHeight)]
        public Animation Width { get; } = new Animation(100, 0, 100000);
        [Display(Name = "SizeAndAspectShapeParameterBaseHeightName", Description = "SizeAndAspectShapeParameterBaseHeightDesc", Order = 20, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "px", 0, 500)]
        [SizeModeDisplaySwitch(SizeMode.WidthHeight)]
        public Animation Height { get; } = new Animation(100, 0, 100000);

        protected SizeAndAspectShapeParameterBase(SharedDataStore? sharedData = null) : base(sharedData)
        {
        }

        SizeMode sizeMode;
        [Display(Name = "SizeAndAspectShapeParameterBaseSizeModeName", Description = "SizeAndAspectShapeParameterBaseSizeModeDesc", Order = 10, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public SizeMode SizeMode
        {
            get => sizeMode;
            set => Set(ref sizeMode, value);
        }

        /// <summary>
        /// In size/aspect mode a positive rate narrows the width and a negative rate shortens the
        /// height, while the other side stays at size. For example, size 100 with rate 50 gives
        /// width 50 and height 100, and rate -50 gives width 100 and height 50. In width/height
        /// mode rectSize is the larger side, so 80 by 120 gives 120.
        /// </summary>
        public virtual (double rectSize, double width, double height) GetSize(int frame, int totalFrame, int fps)
        {
            if (sizeMode == SizeMode.WidthHeight)
            {
                var w = Width.GetValue(frame, totalFrame, fps);
                var h = Height.GetValue(frame, totalFrame, fps);
                return (Math.Max(w, h), w, h);
            }
            else
            {
                var size = Size.GetValue(frame, totalFrame, fps);
                var aspect = AspectRate.GetValue(frame, totalFrame, fps);
                var w = size * (1 - Math.Max(0, aspect / 100));
                var h = size * (1 + Math.Min(0, aspect / 100));
                return (size, w, h);
            }
        }

        /// <summary>
        /// Gives the fraction of each measure left after the stroke is taken off both edges. For
        /// example, thickness 4 on size 100 gives 1 - 8/100 = 0.92. A stroke wider than half a side
        /// gives a negative rate.
        /// </summary>
        public (double squareRate, double widthRate, double heightRate) GetBorderRate(int frame, int length, int fps)
        {
            var (size, w, h) = GetSize(frame, length, fps);
            var thickness = StrokeThickness.GetValue(frame, length, fps);
            var sRate = 1 - (thickness * 2) / size;
            var wRate = 1 - (thickness * 2) / w;
            var hRate = 1 - (thickness * 2) / h;

            return (sRate, wRate, hRate);
        }

        /// <summary>
        /// Base data is stored first and this class's snapshot after it, so each class keeps its
        /// own entry in the store.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore storage)
        {
            base.SaveSharedData(storage);
            storage.Save(new SizeAndAspectShapeParameterBaseData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            base.LoadSharedData(sharedData);
            var data = sharedData.Load<SizeAndAspectShapeParameterBaseData>();
            // When the store holds no entry of this type, the current values stay unchanged.
            if (data is null)
                return;
            SizeMode = data.SizeMode;
            Size.CopyFrom(data.Size);
            AspectRate.CopyFrom(data.AspectRate);
            Width.CopyFrom(data.Width);
            Height.CopyFrom(data.Height);
        }
        public override HashCode ToParameterHashCode(int frame, int totalFrame, int fps)
        {
            var r = base.ToParameterHashCode(frame, totalFrame, fps);
            // The mode is added because it decides which animation pair GetSize reads.
            r.Add(sizeMode);
            return r;
        }
        protected override IEnumerable<IAnimatable> GetAnimatables() => base.GetAnimatables().Concat(new IAnimatable[] { Size, AspectRate, Width, Height });

        /// <summary>
        /// Scales the shape by separate horizontal and vertical factors, rewriting every keyframe
        /// value rather than only the current one.
        /// </summary>
        public void Resize(double xScale, double yScale)
        {
            if (SizeMode == SizeMode.SizeAspect)
            {
                // The shape is measured at frame 0 of a one-frame span at 30 fps, so the new size
                // and rate come from the start of each animation.
                var (size, w, h) = GetSize(0, 1, 30);
                var aspect = AspectRate.GetValue(0, 1, 30);
                // Each scaled side is kept at least 1, so the ratios below never divide by zero.
                var x = Math.Max(1, w * xScale);
                var y = Math.Max(1, h * yScale);
                var scale = Math.Max(1, Math.Max(x, y));
                // Rebuilds the rate so that GetSize reproduces the scaled sides. For example, size
                // 100, rate 0, xScale 2 and yScale 1 give x 200 and y 100, so scale is 200 and the
                // rate is (100/200 - 1) * 100 = -50. GetSize then returns width 200 and height
                // 100.
                var newaspect = Math.Clamp(x < y ? 1 - x / y : y / x - 1, -1, 1) * 100;
                Size.MultiplyToEachValues(scale / size);
                // A rate of zero cannot be multiplied toward a new value. Every keyframe is
                // therefore shifted by 0.01 first and then multiplied by newaspect / 0.01, which
                // turns 0.01 into exactly newaspect.
                if (aspect == 0)
                {
                    AspectRate.AddToEachValues(0.01);
                    AspectRate.MultiplyToEachValues(newaspect / 0.01);
                }
                else
                {
                    // A nonzero rate is scaled by the ratio of new to old, which keeps the
                    // proportions between keyframes.
                    AspectRate.MultiplyToEachValues(newaspect / aspect);
                }
            }
            else if (SizeMode == SizeMode.WidthHeight)
            {
                Width.MultiplyToEachValues(xScale);
                Height.MultiplyToEachValues(yScale);
            }
        }
    }

    /// <summary>
    /// Snapshot of the size settings for the shared data store. Its animations use the same
    /// defaults and limits as the live parameter.
    /// </summary>
    public class SizeAndAspectShapeParameterBaseData
    {
        public SizeMode SizeMode { get; }
        public Animation Size { get; } = new Animation(100, 0, 100000);
        public Animation AspectRate { get; } = new Animation(0, -100, 100);

        public Animation Width { get; } = new Animation(100, 0, 100000);
        public Animation Height { get; } = new Animation(100, 0, 100000);

        public SizeAndAspectShapeParameterBaseData()
        {
        }

        public SizeAndAspectShapeParameterBaseData(SizeAndAspectShapeParameterBase from)
        {
            SizeMode = from.SizeMode;
            Size.CopyFrom(from.Size);
            AspectRate.CopyFrom(from.AspectRate);
            Width.CopyFrom(from.Width);
            Height.CopyFrom(from.Height);
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SizeModeDisplaySwitchAttribute : Attribute, ICustomVisibilityAttribute
    {
        static readonly EqualsToVisibilityConverter converter = new();
        public SizeModeDisplaySwitchAttribute(SizeMode sizeMode) => SizeMode = sizeMode;

        public SizeMode SizeMode { get; set; }

        /// <summary>
        /// Binds to the item's SizeMode and passes this attribute's mode as the converter
        /// parameter, so the decorated property is shown only while the two modes match.
        /// </summary>
        public Binding GetBinding(object item)
        {
            return new Binding(nameof(SizeMode))
            {
                Converter = converter,
                Source = item,
                ConverterParameter = SizeMode,
            };
        }

        public class EqualsToVisibilityConverter : System.Windows.Data.IValueConverter
        {
            public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
            {
                if (value is SizeMode sizeMode && parameter is SizeMode targetMode)
                {
                    return sizeMode == targetMode ? Visibility.Visible : Visibility.Collapsed;
                }
                // Anything other than a pair of SizeMode values yields UnsetValue, so the binding
                // falls back to its default visibility.
                return DependencyProperty.UnsetValue;
            }

            public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
        }
    }
}

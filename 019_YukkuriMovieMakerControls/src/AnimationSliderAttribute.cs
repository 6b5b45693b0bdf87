/*
 * Configures an AnimationSlider property editor from attribute arguments. The constructor derives
 * the slider step from the numeric format string, Create builds the control, and SetBindings
 * copies the settings plus the edited animations into it. GetAnimations keeps only animations
 * whose range and loop match the first one, and ClearBindings detaches that list again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationSliderAttribute : PropertyEditorAttribute2
    {
        public AnimationSliderAttribute(string stringFormat, string unitText, double defaultMin, double defaultMax) 
        {
            StringFormat = stringFormat;
            UnitText = unitText;
            (Delta, _) = stringFormat switch
            {
                var f when f.StartsWith('F') => int.TryParse(f[1..], out var n) ? (Math.Pow(0.1, n), n) : (1, 0),
                var f when f.StartsWith('D') => (1, 0),
                _ => throw new NotSupportedException("Not supported string format : " + stringFormat),
            };
            DefaultMin = defaultMin;
            DefaultMax = defaultMax;
        }

        public string StringFormat { get; }
        public string UnitText { get; }
        public double Delta { get; }
        public double DefaultMin { get; }
        public double DefaultMax { get; }
        public int Delay { get; }
        public Type? ResourceType { get; set; }
        public override FrameworkElement Create()
        {
            return new AnimationSlider();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ArgumentNullException.ThrowIfNull(control);
            // An empty selection throws here, before index 0 is read below.
            ArgumentOutOfRangeException.ThrowIfZero(itemProperties.Length);

            var firstItem = itemProperties[0];
            var propertyOwner = firstItem.PropertyOwner;
            var propertyInfo = firstItem.PropertyInfo;

            var slider = control as AnimationSlider ?? throw new ArgumentException("control must be " + nameof(AnimationSlider));
            slider.StringFormat = StringFormat;
            slider.Unit = GetUnitText();
            slider.Delta = Delta;
            slider.DefaultMin = DefaultMin;
            slider.DefaultMax = DefaultMax;
            slider.Delay = Delay;
            // DefaultValue is copied only when the first owner's property currently holds an
            // Animation.
            if (propertyInfo.GetValue(propertyOwner) is Animation animation)
            {
                slider.DefaultValue = animation.DefaultValue;
            }
            slider.Animation = itemProperties[0].GetValue<Animation>();
            slider.Animations = GetAnimations(itemProperties);
        }

        private string GetUnitText()
        {
            // With ResourceType set, UnitText is the name of a static string property on that
            // type, read by reflection.
            return ResourceType is not null
                ? (string)ResourceType.GetProperty(UnitText)!.GetValue(null)!
                : UnitText;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            // Controls that are not AnimationSlider are left untouched.
            if (control is not AnimationSlider slider)
                return;

            slider.Animations = null;
        }

        private static Animation[] GetAnimations(ItemProperty[] itemProperties)
        {
            var animations = itemProperties
                .Select(x => x.GetValue<Animation>())
                .OfType<Animation>();
            var basicAnimation = animations.FirstOrDefault();
            // If the first animation ranges 0 to 100 without looping, only others with exactly
            // that range and loop setting are kept; with no animations the result is empty.
            return basicAnimation is not null
                ? animations.Where(x => x.MinValue == basicAnimation.MinValue
                    && x.MaxValue == basicAnimation.MaxValue
                    && x.Loop == basicAnimation.Loop).ToArray()
                : [];
        }
    }
}

/*
 * Wraps the first element of a sequence of animation values in a bindable view model for use in
 * XAML bindings. The converter is its own markup extension and returns itself from ProvideValue,
 * so it can be written inline. The wrapper listens to the value's PropertyChanged and re-raises it
 * as a change of Value until it is disposed.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Shape
{
    internal class ActiveValuesToFirstAnimationValueViewModelConverter : MarkupExtension, IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Input that is not a sequence of AnimationValue yields UnsetValue, so the binding
            // uses its fallback or default value.
            if (value is IEnumerable<AnimationValue> l)
            {
                // Only the first element is wrapped, and each conversion creates a new wrapper.
                return new AnimationValueViewModel(l.First());
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    internal class AnimationValueViewModel : Bindable, IDisposable
    {
        private readonly AnimationValue animationValue;

        public double Value => this.animationValue.Value;

        public AnimationValueViewModel(AnimationValue animationValue)
        {
            this.animationValue = animationValue;
            // While this handler is attached, the animation value holds a reference to the
            // wrapper; Dispose detaches it.
            this.animationValue.PropertyChanged += AnimationValue_PropertyChanged;
        }

        private void AnimationValue_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every property change on the source is reported as a change of Value, whichever
            // property changed.
            OnPropertyChanged(nameof(Value));
        }

        public void Dispose()
        {
            this.animationValue.PropertyChanged -= AnimationValue_PropertyChanged;
        }
    }
}

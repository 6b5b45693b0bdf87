/*
 * Provides a Grid that hosts a TextBoxSlider and a highlight layer behind it, and ties both to an
 * AnimationValueSliderViewModel taken from the DataContext. It attaches only while the control is
 * loaded, and detaches on unload or when the DataContext changes before load. Attaching copies the
 * view model's ranges and format onto the slider, binds Value two-way and MinScale one-way, and
 * then reports the slider's current scale. Slider edit and scale events are passed to the view
 * model's commands, and the highlight follows its IsHighlighted property.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace YukkuriMovieMaker.Controls
{
    internal sealed class AnimationValueSliderAdapter : Grid
    {
        /// <summary>
        /// The highlight layer is added before the slider, so it draws underneath it.
        /// </summary>
        private readonly Grid highlight;
        private AnimationValueSliderViewModel? attachedViewModel;
        /// <summary>
        /// Set while the view model's settings are applied to the slider. ScaleChanged events
        /// raised in that window are not forwarded.
        /// </summary>
        private bool isApplyingViewModel;

        internal TextBoxSlider Slider { get; }

        internal bool IsHighlightVisible => highlight.Visibility == Visibility.Visible;

        public AnimationValueSliderAdapter()
        {
            highlight = CreateHighlight();
            Slider = new TextBoxSlider { VerticalAlignment = VerticalAlignment.Center };

            Children.Add(highlight);
            Children.Add(Slider);

            DataContextChanged += AnimationValueSliderAdapter_DataContextChanged;
            Loaded += AnimationValueSliderAdapter_Loaded;
            Unloaded += AnimationValueSliderAdapter_Unloaded;
            Slider.BeginEdit += Slider_BeginEdit;
            Slider.EndEdit += Slider_EndEdit;
            Slider.ScaleChanged += Slider_ScaleChanged;
        }

        private static Grid CreateHighlight()
        {
            var grid = new Grid { Visibility = Visibility.Collapsed };

            var fill = new Rectangle { Opacity = 0.1 };
            // A resource reference keeps the fill in step with the system highlight color if that
            // color changes.
            fill.SetResourceReference(Shape.FillProperty, SystemColors.HighlightBrushKey);

            // A 1-wide stroke on the left edge, pulled 3 units outside the cell by its negative
            // margin.
            var marker = new Rectangle
            {
                Opacity = 1,
                Width = 1,
                Margin = new Thickness(-3, 0, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            marker.SetResourceReference(Shape.StrokeProperty, SystemColors.HighlightBrushKey);

            grid.Children.Add(fill);
            grid.Children.Add(marker);

            return grid;
        }

        private void AnimationValueSliderAdapter_Loaded(object sender, RoutedEventArgs e)
        {
            Attach(DataContext as AnimationValueSliderViewModel);
        }

        private void AnimationValueSliderAdapter_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }

        private void AnimationValueSliderAdapter_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Before load only a detach happens. The Loaded handler attaches the DataContext view
            // model later.
            if (IsLoaded)
            {
                Attach(e.NewValue as AnimationValueSliderViewModel);
            }
            else
            {
                Detach();
            }
        }

        private void Attach(AnimationValueSliderViewModel? viewModel)
        {
            // Re-attaching the same instance would rebuild its bindings for nothing, so that case
            // returns early.
            if (ReferenceEquals(attachedViewModel, viewModel))
            {
                return;
            }

            // The old view model is always released first. A null DataContext therefore leaves the
            // slider cleared.
            Detach();
            if (viewModel is null)
            {
                return;
            }

            attachedViewModel = viewModel;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            UpdateAutomationName();

            isApplyingViewModel = true;
            try
            {
                Slider.DefaultMin = viewModel.DefaultMin;
                Slider.DefaultMax = viewModel.DefaultMax;
                Slider.DefaultValue = viewModel.DefaultValue;
                Slider.Min = viewModel.MinValue;
                Slider.Max = viewModel.MaxValue;
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one, so a delay of 2.5 becomes 2.
                Slider.Delay = Convert.ToInt32(viewModel.Delay);
                Slider.Delta = viewModel.Delta;
                Slider.Unit = viewModel.Unit;
                Slider.StringFormat = viewModel.StringFormat;
                Slider.SetBinding(TextBoxSlider.ValueProperty, new Binding(nameof(AnimationValueSliderViewModel.Value))
                {
                    Source = viewModel,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                });
                Slider.SetBinding(TextBoxSlider.MinScaleProperty, new Binding(nameof(AnimationValueSliderViewModel.MinScale))
                {
                    Source = viewModel,
                    Mode = BindingMode.OneWay,
                });
            }
            finally
            {
                isApplyingViewModel = false;
            }

            // Forwards the scale once, after all settings are applied, because ScaleChanged events
            // during application were suppressed.
            viewModel.ScaleChangedCommand.Execute(new TextBoxSlider.ScaleChangedEventArgs(Slider.Scale));
            UpdateHighlight();
        }

        private void Detach()
        {
            if (attachedViewModel is not null)
            {
                attachedViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            attachedViewModel = null;

            // Clears bindings and local values so the slider falls back to its own defaults and
            // keeps no link to the old view model.
            BindingOperations.ClearBinding(Slider, TextBoxSlider.ValueProperty);
            BindingOperations.ClearBinding(Slider, TextBoxSlider.MinScaleProperty);
            Slider.AutomationName = null;
            Slider.ClearValue(TextBoxSlider.DefaultMixProperty);
            Slider.ClearValue(TextBoxSlider.DefaultMaxProperty);
            Slider.ClearValue(TextBoxSlider.DefaultValueProperty);
            Slider.ClearValue(TextBoxSlider.MinProperty);
            Slider.ClearValue(TextBoxSlider.MaxProperty);
            Slider.ClearValue(TextBoxSlider.DelayProperty);
            Slider.ClearValue(TextBoxSlider.DeltaProperty);
            Slider.ClearValue(TextBoxSlider.UnitProperty);
            Slider.ClearValue(TextBoxSlider.StringFormatProperty);
            highlight.Visibility = Visibility.Collapsed;
        }

        internal void UpdateAutomationName()
        {
            // The name comes from the nearest AnimationSlider above this control in the visual
            // tree. It is null when nothing is attached or no such ancestor exists.
            Slider.AutomationName = attachedViewModel is null ? null : this.FindVisualAncestor<AnimationSlider>()?.GetValueAutomationName(attachedViewModel);
        }

        private T? FindVisualAncestor<T>() where T : DependencyObject
        {
            // The search starts at the parent, not at this control, and returns null once it
            // passes the root.
            for (var current = VisualTreeHelper.GetParent(this); current is not null; current = VisualTreeHelper.GetParent(current))
            {
                if (current is T result)
                {
                    return result;
                }
            }
            return default;
        }

        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A null or empty property name means every property may have changed, so the
            // highlight is refreshed in that case too.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(AnimationValueSliderViewModel.IsHighlighted))
            {
                UpdateHighlight();
            }
        }

        private void UpdateHighlight()
        {
            highlight.Visibility = attachedViewModel?.IsHighlighted == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Slider_BeginEdit(object? sender, EventArgs e)
        {
            // Edits do nothing while detached, because the null-conditional skips the command.
            attachedViewModel?.InvokeBeginEditCommand.Execute(null);
        }

        private void Slider_EndEdit(object? sender, EventArgs e)
        {
            attachedViewModel?.InvokeEndEditCommand.Execute(null);
        }

        private void Slider_ScaleChanged(object? sender, TextBoxSlider.ScaleChangedEventArgs e)
        {
            if (!isApplyingViewModel)
            {
                attachedViewModel?.ScaleChangedCommand.Execute(e);
            }
        }
    }
}

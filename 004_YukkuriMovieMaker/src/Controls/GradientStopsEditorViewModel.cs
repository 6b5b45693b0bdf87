/*
 * Edits a list of gradient stops stored in one or more item properties and keeps a WPF brush
 * preview of it. Only the first property is read and written directly. Every edit runs between
 * InvokeBeginEdit, which snapshots the stops, and InvokeEndEdit, which compares against that
 * snapshot; on a change it copies cloned stops to the other properties and refreshes the brush and
 * the stop order. One GradientStopEditorViewModel wraps each stop and passes its edit and change
 * events up here. When the first property's owner reports a change to it, the stop list is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;
using GradientStop = YukkuriMovieMaker.Brush.GradientStop;

namespace YukkuriMovieMaker.Controls
{
    internal class GradientStopsEditorViewModel : Bindable, IDisposable, IPropertyEditorControl
    {
        private readonly ItemProperty property;
        private readonly ItemProperty[] properties = [];
        private readonly ICommand removeStopCommand;
        private readonly INotifyPropertyChanged? propertyOwnerNotifier;
        /// <summary>
        /// Snapshot taken in InvokeBeginEdit and compared in InvokeEndEdit to tell whether an edit
        /// actually changed any stop.
        /// </summary>
        private GradientStop[] currentStops = [];
        private readonly GradientStopComparer comparer = new();
        public ObservableCollection<GradientStopEditorViewModel> Stops { get; } = new ObservableCollection<GradientStopEditorViewModel>();

        private LinearGradientBrush brush;
        public LinearGradientBrush Brush { get => brush; set => Set(ref brush, value); }
        public ICommand AddStopCommand { get; }

        public event EventHandler? BeginEdit;

        public event EventHandler? EndEdit;

        public GradientStopsEditorViewModel(ItemProperty[] properties)
        {
            // With no properties the constructor returns before any command, stop view model or
            // subscription is set up.
            if (properties == null || properties.Length == 0)
            {
                return;
            }
            removeStopCommand = new ActionCommand(_ =>
            {
                // Removal is allowed only while more than two stops remain, so this command never
                // leaves fewer than two.
                return Stops.Count > 2;
            },
            x =>
            {
                if (x is not GradientStopEditorViewModel vm)
                {
                    return;
                }
                InvokeBeginEdit();
                // Writes back a new immutable list that filters out the clicked stop's model,
                // between the begin/end pair so the change is propagated.
                property.SetValue(property.GetValue<IEnumerable<GradientStop>>().Where(a => a != vm.Model).ToImmutableList());
                InvokeEndEdit();
            });
            property = properties.First();
            this.properties = properties;
            // Stop view models are created in offset order, and each one is hooked so its edits
            // reach this view model's BeginEdit/EndEdit and its changes refresh the brush.
            foreach (var b in property.GetValue<IEnumerable<GradientStop>>().Select(x => new GradientStopEditorViewModel(x, removeStopCommand)).OrderBy(x => x.Offset))
            {
                b.BeginEdit += StopViewModel_BeginEdit;
                b.EndEdit += StopViewModel_EndEdit;
                b.PropertyChanged += StopViewModel_PropertyChanged;
                Stops.Add(b);
            }
            // The notifier is kept in a field so Dispose can unsubscribe from it.
            if(property.PropertyOwner is INotifyPropertyChanged notifier)
            {
                this.propertyOwnerNotifier = notifier;
                notifier.PropertyChanged += Inp_PropertyChanged;
            }
            UpdateBrush();
            AddStopCommand = new ActionCommand(_ => true, arg =>
            {
                // Only a left click adds a stop; other buttons and non-mouse arguments are
                // ignored.
                if (arg is not MouseButtonEventArgs e || e.ChangedButton != MouseButton.Left)
                {
                    return;
                }
                var suorce = (FrameworkElement)e.Source;
                var pos = e.GetPosition(suorce);
                // The offset is the click's horizontal fraction of the element's width, e.g. x =
                // 50 on an element 200 wide gives 0.25.
                var offset = pos.X / suorce.ActualWidth;
                // prev is the nearest stop left of the click and next the nearest to its right; if
                // one side has none, the first or last stop is used, so a click outside all stops
                // gets equal offsets and takes that outer stop's color.
                var prev = Stops.Where(x => x.Offset < offset).OrderByDescending(x => x.Offset).DefaultIfEmpty(Stops.First()).First();
                var next = Stops.Where(x => x.Offset > offset).OrderBy(x => x.Offset).DefaultIfEmpty(Stops.Last()).First();
                Color color;
                if (next.Offset != prev.Offset)
                {
                    // Each channel is interpolated linearly: prev at 0 with R = 0, next at 1 with
                    // R = 200 and a click at 0.25 give R = 0 + 200 * 0.25 / 1 = 50.
                    color = Color.FromArgb(
                        (byte)(prev.Color.A + (next.Color.A - prev.Color.A) * (offset - prev.Offset) / (next.Offset - prev.Offset)),
                        (byte)(prev.Color.R + (next.Color.R - prev.Color.R) * (offset - prev.Offset) / (next.Offset - prev.Offset)),
                        (byte)(prev.Color.G + (next.Color.G - prev.Color.G) * (offset - prev.Offset) / (next.Offset - prev.Offset)),
                        (byte)(prev.Color.B + (next.Color.B - prev.Color.B) * (offset - prev.Offset) / (next.Offset - prev.Offset)));
                }
                else
                {
                    color = next.Color;
                }

                var stop = new GradientStop()
                {
                    Color = color,
                    Offset = offset,
                };
                InvokeBeginEdit();
                // The new stop is appended to the current value and the list is re-sorted by
                // offset before being written as an immutable list.
                var list = property.GetValue<IEnumerable<GradientStop>>().Concat([stop]).OrderBy(x => x.Offset).ToImmutableList();
                property.SetValue(list);
                InvokeEndEdit();
            });
        }

        private void Inp_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only a notification for the bound property's own name triggers a rebuild; the old
            // view models are unhooked and disposed so they stop listening to their models.
            if (e.PropertyName == property.PropertyInfo.Name)
            {
                var firstProperty = properties.First();
                foreach(var x in Stops)
                {
                    x.BeginEdit -= StopViewModel_BeginEdit;
                    x.EndEdit -= StopViewModel_EndEdit;
                    x.PropertyChanged -= StopViewModel_PropertyChanged;
                    x.Dispose();
                }
                Stops.Clear();
                foreach (var b in firstProperty.GetValue<IEnumerable<GradientStop>>().Select(x => new GradientStopEditorViewModel(x, removeStopCommand)).OrderBy(x => x.Offset))
                {
                    b.BeginEdit += StopViewModel_BeginEdit;
                    b.EndEdit += StopViewModel_EndEdit;
                    b.PropertyChanged += StopViewModel_PropertyChanged;
                    Stops.Add(b);
                }
                UpdateBrush();
            }
        }

        private void StopViewModel_BeginEdit(object? sender, EventArgs e)
        {
            InvokeBeginEdit();
        }

        private void StopViewModel_EndEdit(object? sender, EventArgs e)
        {
            InvokeEndEdit();
        }

        private void StopViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            UpdateBrush();
        }

        private void InvokeBeginEdit()
        {
            // The snapshot holds clones because the stop editors change the models in place, and
            // the comparison in InvokeEndEdit needs the values from before the edit.
            currentStops = property.GetValue<IEnumerable<GradientStop>>().Select(x => x.Clone()).ToArray();
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }
        private void InvokeEndEdit()
        {
            // Compares element by element with comparer; if nothing changed, the other properties
            // are not touched and only EndEdit is raised.
            if (!property.GetValue<IEnumerable<GradientStop>>().ToArray().SequenceEqual(currentStops, comparer))
            {
                // Each other property gets its own clones so it does not share mutable stop
                // objects with the first property.
                foreach (var other in properties.Where(x => x != property))
                {
                    other.SetValue(property.GetValue<IEnumerable<GradientStop>>().Select(x => x.Clone()).ToImmutableList());
                }
                UpdateBrush();
                // Stops is refilled in offset order because an edit can move a stop past its
                // neighbours; the same view model instances are reused, so their subscriptions
                // stay in place.
                var stops = Stops.ToArray();
                Stops.Clear();
                foreach (var stop in stops.OrderBy(x => x.Offset))
                    Stops.Add(stop);
            }
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateBrush()
        {
            // Converts the first property's stops to WPF gradient stops and assigns a whole new
            // brush so the Set call raises a change for bindings.
            var stops = new GradientStopCollection();
            foreach (var stop in property.GetValue<IEnumerable<GradientStop>>().Select(x => new System.Windows.Media.GradientStop(x.Color, x.Offset)))
                stops.Add(stop);
            Brush = new LinearGradientBrush(stops);
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // Unhooks from the owner and from every stop view model and disposes them; the flag
            // makes repeated calls do nothing.
            if (!disposedValue)
            {
                if (propertyOwnerNotifier != null)
                {
                    propertyOwnerNotifier.PropertyChanged -= Inp_PropertyChanged;
                }
                foreach(var stop in Stops)
                {
                    stop.BeginEdit -= StopViewModel_BeginEdit;
                    stop.EndEdit -= StopViewModel_EndEdit;
                    stop.PropertyChanged -= StopViewModel_PropertyChanged;
                    stop.Dispose();
                }
                Stops.Clear();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// Wraps one stop model for a single stop handle, passing Offset and Color through to the model
    /// and raising change notifications when the model changes.
    /// </summary>
    class GradientStopEditorViewModel : Bindable, IPropertyEditorControl, IDisposable
    {
        public event EventHandler? BeginEdit;

        public event EventHandler? EndEdit;

        public GradientStop Model { get; }
        /// <summary>
        /// The setters write straight to the shared model, so the parent's brush updates through
        /// PropertyChanged before EndEdit fires.
        /// </summary>
        public double Offset { get => Model.Offset; set => Set(() => Model.Offset, value); }
        public Color Color { get => Model.Color; set => Set(() => Model.Color, value); }
        public ICommand BeginEditCommand { get; }
        public ICommand EndEditCommand { get; }

        public ICommand RemoveStopCommand { get; }

        public ICommand MiddleClickRemoveCommand { get; }

        /// <summary>
        /// Keeps BeginEdit and EndEdit paired: a second begin, or an end without a begin, is
        /// ignored.
        /// </summary>
        private bool isEditing = false;

        public GradientStopEditorViewModel(GradientStop stop, ICommand removeStopCommand)
        {
            Model = stop;

            BeginEditCommand = new ActionCommand(_ => true, _ =>
            {
                if (isEditing)
                    return;
                isEditing = true;
                BeginEdit?.Invoke(this, EventArgs.Empty);
            });
            EndEditCommand = new ActionCommand(_ => true, _ =>
            {
                if (!isEditing)
                    return;
                EndEdit?.Invoke(this, EventArgs.Empty);
                isEditing = false;
            });
            RemoveStopCommand = removeStopCommand;
            // A middle click removes this stop through the parent's command, under the same
            // more-than-two rule.
            MiddleClickRemoveCommand = new ActionCommand(_ =>
            {
                return removeStopCommand.CanExecute(this);
            }, x =>
            {
                if (x is not MouseButtonEventArgs e || e.ChangedButton != MouseButton.Middle)
                {
                    return;
                }
                removeStopCommand.Execute(this);
            });

            stop.PropertyChanged += Stop_PropertyChanged;
        }

        private void Stop_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Maps the model's property names to this view model's names so bindings on Offset and
            // Color refresh.
            if (e.PropertyName == nameof(Model.Offset))
            {
                OnPropertyChanged(nameof(Offset));
            }
            else if (e.PropertyName == nameof(Model.Color))
            {
                OnPropertyChanged(nameof(Color));
            }
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                Model.PropertyChanged -= Stop_PropertyChanged;

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}

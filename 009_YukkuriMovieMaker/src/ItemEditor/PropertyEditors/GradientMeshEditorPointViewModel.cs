/*
 * Keeps an editor-side view of one mesh point in step with its model. It listens to the point's
 * own property changes, to its ten position and handle animations, and to each AnimationValue
 * inside them. A colour change rebuilds a frozen Brush, a handle's custom flag raises
 * HandleCustomChanged with the matching direction, and any animation or value change bumps
 * PositionRevision so listeners redraw. Dispose removes the subscriptions that the constructor and
 * SubscribeAnimationValues added.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Numerics;
using System.Windows.Media;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Wraps one GradientMeshPoint for the editor and raises Brush and PositionRevision when its
    /// colour or animated position changes, and HandleCustomChanged when a handle is switched
    /// between automatic and custom.
    /// </summary>
    internal class GradientMeshEditorPointViewModel : Bindable, IDisposable
    {
        private System.Windows.Media.Brush brush = Brushes.Transparent;
        private bool isSelected;
        private int positionRevision;
        /// <summary>
        /// These are the values currently subscribed. Keeping them lets the handlers be removed
        /// from exactly these values when an animation's value list changes, and on Dispose.
        /// </summary>
        private ImmutableList<AnimationValue> subscribedAnimationValues = [];

        public GradientMeshPoint Model { get; }

        public event Action<GradientMeshEditorPointViewModel, GradientMeshHandleDirection>? HandleCustomChanged;

        public System.Windows.Media.Brush Brush
        {
            get => this.brush;
            private set => Set(ref this.brush, value);
        }

        public bool IsSelected
        {
            get => this.isSelected;
            set => Set(ref this.isSelected, value);
        }

        /// <summary>
        /// The number itself carries no meaning. Only its change notification matters: each bump
        /// signals that some position or handle value changed.
        /// </summary>
        public int PositionRevision
        {
            get => this.positionRevision;
            private set => Set(ref this.positionRevision, value);
        }

        public GradientMeshEditorPointViewModel(GradientMeshPoint model)
        {
            this.Model = model;
            this.Model.PropertyChanged += OnModelPropertyChanged;
            foreach (var animation in GetAnimations())
            {
                animation.PropertyChanged += OnAnimationPropertyChanged;
            }
            // The values are subscribed after the animations, so changes to either level bump the
            // revision from the start.
            SubscribeAnimationValues();
            UpdateBrush();
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GradientMeshPoint.Color))
                UpdateBrush();
            else if (e.PropertyName == nameof(GradientMeshPoint.IsLeftHandleCustom))
                HandleCustomChanged?.Invoke(this, GradientMeshHandleDirection.Left);
            else if (e.PropertyName == nameof(GradientMeshPoint.IsRightHandleCustom))
                HandleCustomChanged?.Invoke(this, GradientMeshHandleDirection.Right);
            else if (e.PropertyName == nameof(GradientMeshPoint.IsUpHandleCustom))
                HandleCustomChanged?.Invoke(this, GradientMeshHandleDirection.Up);
            else if (e.PropertyName == nameof(GradientMeshPoint.IsDownHandleCustom))
                HandleCustomChanged?.Invoke(this, GradientMeshHandleDirection.Down);
        }

        private void OnAnimationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When an animation's value list changes, the subscriptions are rebuilt so that new
            // values are watched and removed ones are released. The revision is bumped for every
            // animation change, whether or not a rebuild happened.
            if (e.PropertyName is nameof(Animation.Values) or "ActiveValues")
                SubscribeAnimationValues();
            this.PositionRevision++;
        }

        private void OnAnimationValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AnimationValue.Value))
                this.PositionRevision++;
        }

        private void SubscribeAnimationValues()
        {
            foreach (var value in this.subscribedAnimationValues)
            {
                value.PropertyChanged -= OnAnimationValuePropertyChanged;
            }
            // Distinct stops a value shared by two animations from being subscribed twice, which
            // would raise the revision twice per change and leave one handler behind after a
            // single removal.
            this.subscribedAnimationValues = [.. GetAnimations().SelectMany(animation => animation.Values).Distinct()];
            foreach (var value in this.subscribedAnimationValues)
            {
                value.PropertyChanged += OnAnimationValuePropertyChanged;
            }
        }

        private void UpdateBrush()
        {
            // A new frozen brush is made for each colour change, so it can be shared and drawn
            // without change tracking.
            var newBrush = new SolidColorBrush(this.Model.Color);
            newBrush.Freeze();
            this.Brush = newBrush;
        }

        private IEnumerable<Animation> GetAnimations()
        {
            // Handle offsets move the drawn handles, so they bump the revision too.
            return new[] { this.Model.X, this.Model.Y, this.Model.LeftHandleX, this.Model.LeftHandleY, this.Model.RightHandleX, this.Model.RightHandleY, this.Model.UpHandleX, this.Model.UpHandleY, this.Model.DownHandleX, this.Model.DownHandleY };
        }

        public void Dispose()
        {
            this.Model.PropertyChanged -= OnModelPropertyChanged;
            foreach (var animation in GetAnimations())
            {
                animation.PropertyChanged -= OnAnimationPropertyChanged;
            }
            foreach (var value in this.subscribedAnimationValues)
            {
                value.PropertyChanged -= OnAnimationValuePropertyChanged;
            }
        }
    }
}

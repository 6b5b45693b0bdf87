// Stand-in for Microsoft.Xaml.Behaviors.Wpf: the attach/detach core (IAttachedObject, Behavior, collections, Interaction).
// Written from the project's callers; only the members they use, working in WPF.
using System.Collections.Specialized;
using System.Windows.Media.Animation;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/xaml/behaviors", "i")]

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        DependencyObject? AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    /// <summary>Base of behaviors and triggers: a Freezable bound to one element.</summary>
    public abstract class AttachedBase : Animatable, IAttachedObject
    {
        private DependencyObject? associatedObject;
        private readonly Type associatedType;

        protected AttachedBase(Type associatedType) => this.associatedType = associatedType;

        protected DependencyObject? AssociatedObjectCore => associatedObject;
        DependencyObject? IAttachedObject.AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, associatedObject)) return;
            if (associatedObject is not null)
                throw new InvalidOperationException("Already attached to another element.");
            if (dependencyObject is not null && !associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException($"{GetType().Name} can only attach to {associatedType.Name}.");
            WritePreamble();
            associatedObject = dependencyObject;
            WritePostscript();
            OnAttachedCore();
        }

        public void Detach()
        {
            OnDetachingCore();
            WritePreamble();
            associatedObject = null;
            WritePostscript();
        }

        private protected abstract void OnAttachedCore();
        private protected abstract void OnDetachingCore();

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
    }

    public abstract class Behavior : AttachedBase
    {
        protected Behavior(Type associatedType) : base(associatedType) { }
        protected DependencyObject? AssociatedObject => AssociatedObjectCore;
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        private protected override void OnAttachedCore() => OnAttached();
        private protected override void OnDetachingCore() => OnDetaching();
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected new T AssociatedObject => (T)base.AssociatedObject!;
    }

    /// <summary>A collection whose items follow the element the collection is attached to.</summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject, IAttachedObject
    {
        private DependencyObject? associatedObject;
        private readonly List<T> snapshot = [];

        protected AttachableCollection() => ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;

        DependencyObject? IAttachedObject.AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, associatedObject)) return;
            if (associatedObject is not null) throw new InvalidOperationException("Collection already attached.");
            WritePreamble();
            associatedObject = dependencyObject;
            WritePostscript();
            foreach (var item in this) item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (var item in this) item.Detach();
            WritePreamble();
            associatedObject = null;
            WritePostscript();
        }

        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Items removed or added after attaching are detached or attached at once.
            foreach (var old in snapshot.Except(this).ToList())
            {
                if (associatedObject is not null) old.Detach();
                snapshot.Remove(old);
            }
            // Except drops repeats, so adding an item the collection already holds is silently
            // ignored in this stub; the library throws InvalidOperationException for a duplicate
            // item.
            foreach (var added in this.Except(snapshot).ToList())
            {
                snapshot.Add(added);
                if (associatedObject is not null) added.Attach(associatedObject);
            }
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    /// <summary>The attached collections XAML writes as i:Interaction.Behaviors and i:Interaction.Triggers.</summary>
    public static class Interaction
    {
        // Registered under other names so XAML goes through the getters, which create and attach.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnCollectionChanged));
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnCollectionChanged));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj.GetValue(BehaviorsProperty) is not BehaviorCollection c)
                obj.SetValue(BehaviorsProperty, c = new BehaviorCollection());
            return c;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj.GetValue(TriggersProperty) is not TriggerCollection c)
                obj.SetValue(TriggersProperty, c = new TriggerCollection());
            return c;
        }

        private static void OnCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IAttachedObject old && old.AssociatedObject is not null) old.Detach();
            // A collection already attached to another element is left unattached here; the
            // library throws InvalidOperationException rather than host one collection twice.
            if (e.NewValue is IAttachedObject @new && @new.AssociatedObject is null) @new.Attach(d);
        }
    }
}

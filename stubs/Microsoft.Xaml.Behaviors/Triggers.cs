// Stand-in for Microsoft.Xaml.Behaviors.Wpf: triggers and actions (TriggerBase, TriggerAction, EventTrigger, InvokeCommandAction).
// Written from the project's callers; only the members they use, working in WPF.
using System.Reflection;
using System.Windows.Input;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    [ContentProperty(nameof(Actions))]
    public abstract class TriggerBase : AttachedBase
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(Actions), typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase(Type associatedType) : base(associatedType)
            => SetValue(ActionsPropertyKey, new TriggerActionCollection());

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsProperty);
        protected DependencyObject? AssociatedObject => AssociatedObjectCore;

        /// <summary>Runs every action of this trigger with the given parameter.</summary>
        protected void InvokeActions(object? parameter)
        {
            foreach (var action in Actions) action.CallInvoke(parameter);
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        private protected override void OnAttachedCore()
        {
            Actions.Attach(AssociatedObjectCore!);
            OnAttached();
        }
        private protected override void OnDetachingCore()
        {
            OnDetaching();
            Actions.Detach();
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T)) { }
        protected new T AssociatedObject => (T)base.AssociatedObject!;
    }

    public abstract class TriggerAction : AttachedBase
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(TriggerAction), new FrameworkPropertyMetadata(true));

        protected TriggerAction(Type associatedType) : base(associatedType) { }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }
        protected DependencyObject? AssociatedObject => AssociatedObjectCore;

        internal void CallInvoke(object? parameter)
        {
            if (IsEnabled) Invoke(parameter!);
        }

        protected abstract void Invoke(object parameter);
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        private protected override void OnAttachedCore() => OnAttached();
        private protected override void OnDetachingCore() => OnDetaching();
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T)) { }
        protected new T AssociatedObject => (T)base.AssociatedObject!;
    }

    /// <summary>Fires its actions when the named CLR event of the element is raised (default Loaded).</summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>
        /// Events are looked up only on the element the trigger is attached to, while the library's
        /// EventTrigger can also listen on a SourceObject or SourceName.
        /// </summary>
        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register(nameof(EventName), typeof(string), typeof(EventTrigger), new FrameworkPropertyMetadata("Loaded", (d, e) => ((EventTrigger)d).Rehook((string?)e.OldValue)));

        private Delegate? handler;

        public EventTrigger() { }
        public EventTrigger(string eventName) => EventName = eventName;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        protected override void OnAttached() => Hook(EventName);
        protected override void OnDetaching() => Unhook(EventName);

        private void Rehook(string? oldName)
        {
            if (AssociatedObjectCore is null) return;
            if (oldName is not null) Unhook(oldName);
            Hook(EventName);
        }

        private void Hook(string name)
        {
            var info = AssociatedObjectCore?.GetType().GetEvent(name)
                ?? throw new ArgumentException($"Event '{name}' not found on {AssociatedObjectCore?.GetType().Name}.");
            var method = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance)!;
            handler = Delegate.CreateDelegate(info.EventHandlerType!, this, method);
            info.AddEventHandler(AssociatedObjectCore, handler);
        }

        private void Unhook(string name)
        {
            if (handler is null || AssociatedObjectCore is null) return;
            AssociatedObjectCore.GetType().GetEvent(name)?.RemoveEventHandler(AssociatedObjectCore, handler);
            handler = null;
        }

        private void OnEvent(object? sender, EventArgs e) => InvokeActions(e);
    }

    /// <summary>Executes Command with CommandParameter, or with the event arguments when asked to.</summary>
    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

        public ICommand? Command { get => (ICommand?)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool PassEventArgsToCommand { get; set; }

        /// <summary>
        /// Only Command is used here, while the library's action can also find a command by
        /// CommandName and turn event arguments into the parameter with EventArgsConverter or
        /// EventArgsParameterPath.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (AssociatedObject is null || Command is null) return;
            var arg = CommandParameter ?? (PassEventArgsToCommand ? parameter : null);
            if (Command.CanExecute(arg)) Command.Execute(arg);
        }
    }
}

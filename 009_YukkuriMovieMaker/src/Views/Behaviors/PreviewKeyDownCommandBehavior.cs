/*
 * Executes an ICommand when one key is pressed with an exact modifier combination while the
 * element or a descendant has focus, and marks that key handled. Key, Modifier, Command and
 * CommandParameter are dependency properties, so each can be bound. The check runs in the
 * tunneling PreviewKeyDown, before child controls handle the key.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;

namespace YukkuriMovieMaker.Views.Behaviors
{
    internal class PreviewKeyDownCommandBehavior : Behavior<UIElement>
    {
        public Key Key
        {
            get { return (Key)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public ModifierKeys Modifier
        {
            get { return (ModifierKeys)GetValue(ModifierProperty); }
            set { SetValue(ModifierProperty, value); }
        }
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Key.None is the default, so the command cannot fire until a real key is set.
        /// </summary>
        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.Register(nameof(Key), typeof(Key), typeof(PreviewKeyDownCommandBehavior), new PropertyMetadata(Key.None));

        /// <summary>
        /// The default of None means the key must be pressed with no modifiers at all.
        /// </summary>
        public static readonly DependencyProperty ModifierProperty =
            DependencyProperty.Register(nameof(Modifier), typeof(ModifierKeys), typeof(PreviewKeyDownCommandBehavior), new PropertyMetadata(ModifierKeys.None));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(PreviewKeyDownCommandBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(PreviewKeyDownCommandBehavior), new PropertyMetadata(null));

        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            }
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            }
            base.OnDetaching();
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers are compared with ==, so the combination must match exactly: with
            // Modifier=Control and Key=S, Ctrl+S fires but Ctrl+Shift+S does not. A key the IME
            // consumed arrives as ImeProcessed and does not match.
            if (Keyboard.Modifiers == Modifier && Key == e.Key && Command is not null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
                // Handled is set only when the command actually runs; if CanExecute is false, the
                // key continues to child controls.
                e.Handled = true;
            }
        }
    }
}

/*
 * Trigger that runs its attached actions when Enter is pressed in its TextBox. The KeyDown handler
 * is added on attach and removed on detach, so a detached trigger no longer fires.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class EnterKeyDownTrigger : TriggerBase<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.KeyDown += AssociatedObject_KeyDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
        }

        private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                InvokeActions(null);
            }
        }
    }
}

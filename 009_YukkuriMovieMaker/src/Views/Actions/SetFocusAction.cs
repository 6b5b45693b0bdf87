/*
 * Trigger action that gives keyboard focus to the element it is attached to.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Views.Actions;

class SetFocusAction : TriggerAction<UIElement>
{
    protected override void Invoke(object parameter)
    {
        AssociatedObject?.Focus();
    }
}

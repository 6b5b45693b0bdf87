/*
 * Trigger action that moves keyboard focus from the attached element to its window's content,
 * using FocusHelper.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.Actions;

class MoveFocusToWindowContentAction : TriggerAction<FrameworkElement>
{
    protected override void Invoke(object parameter)
    {
        FocusHelper.FocusWindowContent(AssociatedObject);
    }
}

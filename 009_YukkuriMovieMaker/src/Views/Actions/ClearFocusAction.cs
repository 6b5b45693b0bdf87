/*
 * Trigger action that takes focus away from the attached element by focusing its window's content
 * through FocusHelper.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.Actions;

class ClearFocusAction : TriggerAction<FrameworkElement>
{
    protected override void Invoke(object parameter)
    {
        FocusHelper.FocusWindowContent(AssociatedObject);
    }
}

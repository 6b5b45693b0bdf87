/*
 * Trigger action that, whenever fired, passes its associated element to
 * FocusHelper.FocusWindowContent and ignores the trigger parameter.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.Actions
{
    public class ClearFocusAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            FocusHelper.FocusWindowContent(AssociatedObject);
        }
    }
}

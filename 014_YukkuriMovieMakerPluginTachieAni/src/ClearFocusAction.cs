/*
 * Trigger action that, when fired, moves focus from its TextBox to the window content.
 */
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class ClearFocusAction : TriggerAction<TextBox>
    {
        protected override void Invoke(object parameter)
        {
            FocusHelper.FocusWindowContent(AssociatedObject);
        }
    }
}

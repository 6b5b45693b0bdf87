/*
 * Picks a container style per menu item: ToolMenuGroup items get GroupStyle, and every other item,
 * including null, gets ToolStyle; both styles must be set from outside.
 */
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    internal class ToolMenuItemContainerStyleSelector : StyleSelector
    {
        public Style ToolStyle { get; set; }
        public Style GroupStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is Controls.ToolMenuGroup)
            {
                return GroupStyle;
            }
            else
            {
                return ToolStyle;
            }
        }
    }
}

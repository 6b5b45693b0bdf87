/*
 * Restores a ComboBox's selection after its ItemsSource is replaced, by finding the previously
 * selected item in the new collection and selecting it by position. Changes are observed through a
 * DependencyPropertyDescriptor value-changed hook, because ItemsSource has no changed event of its
 * own.
 */
using Microsoft.Xaml.Behaviors;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views.Behaviors
{
    class ReSelectOnItemsSourceChangedBehavior : Behavior<ComboBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            DependencyPropertyDescriptor
                .FromProperty(ComboBox.ItemsSourceProperty, typeof(ItemsControl))
                .AddValueChanged(AssociatedObject, new EventHandler(OnSourceChanged));
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in OnAttached.
            DependencyPropertyDescriptor
                .FromProperty(ComboBox.ItemsSourceProperty, typeof(ItemsControl))
                .RemoveValueChanged(AssociatedObject, new EventHandler(OnSourceChanged));
        }

        private void OnSourceChanged(object? sender, EventArgs e)
        {
            if (AssociatedObject?.ItemsSource == null)
            {
                return;
            }

            bool find = false;
            int reselectionIndex = -1;
            // The index starts at -1 and is incremented before each test, so after the break it
            // holds the matching position; a match on the third item leaves 2.
            foreach (var i in AssociatedObject.ItemsSource)
            {
                reselectionIndex++;
                // Strings match by value, so an equal but distinct string in the new list is still
                // reselected; other items must be the same reference, because == on object
                // compares references.
                if (AssociatedObject.SelectedItem is string oldString && i is string newString)
                {
                    if (oldString == newString)
                    {
                        find = true;
                        break;
                    }
                }
                if (AssociatedObject.SelectedItem == i)
                {
                    find = true;
                    break;
                }
            }

            // Without a match the selection is left as the ComboBox set it.
            if (find)
            {
                AssociatedObject.SelectedIndex = reselectionIndex;
            }
        }
    }
}

/*
 * Attached bool for an AvalonDock LayoutItem that pushes the item's IsSelected value into its
 * model. IsSelected is observed through a DependencyPropertyDescriptor. Each change is copied to
 * the model when the model is a DocumentAreaViewModel or an IToolAreaViewModel.
 */
using System.ComponentModel;
using System.Windows;
using AvalonDock.Controls;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.AttachedProperties;

internal class SyncIsSelectedPropertyToModel
{
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(SyncIsSelectedPropertyToModel),
        new PropertyMetadata(false, OnIsEnabledChanged));

    private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not LayoutItem layoutItem) { return; }
        var descriptor = DependencyPropertyDescriptor.FromProperty(LayoutItem.IsSelectedProperty, typeof(LayoutItem));
        // True subscribes to IsSelected changes; anything else removes the subscription.
        if (e.NewValue is bool isEnabled && isEnabled)
        {
            descriptor.AddValueChanged(layoutItem, OnIsSelectedChanged);
        }
        else
        {
            descriptor.RemoveValueChanged(layoutItem, OnIsSelectedChanged);
        }
        // The current value is copied right away on both enabling and disabling, so the model
        // matches even before the next change.
        Sync(layoutItem);
    }

    private static void OnIsSelectedChanged(object? sender, EventArgs e)
    {
        if(sender is not LayoutItem layoutItem) { return; }
        Sync(layoutItem);
    }

    static void Sync(LayoutItem item)
    {
        // Models of any other type are left alone.
        if(item.Model is DocumentAreaViewModel documentItem)
        {
            documentItem.IsSelected = item.IsSelected;
        }
        else if(item.Model is IToolAreaViewModel toolArea)
        {
            toolArea.IsSelected = item.IsSelected;
        }
    }

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }
}

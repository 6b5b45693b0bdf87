/*
 * Hosts a view model for gradient stops. Each time ItemProperties is set, it detaches from and
 * disposes the view model in DataContext, builds a new one from the new properties, and relays
 * that view model's BeginEdit and EndEdit as its own. The attribute creates the control at full
 * width, passes the item properties in, and sets them to null to clear.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// GradientStopsEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class GradientStopsEditor : UserControl, IPropertyEditorControl
    {
        public ItemProperty[] ItemProperties
        {
            get { return (ItemProperty[])GetValue(ItemPropertiesProperty); }
            set { SetValue(ItemPropertiesProperty, value); }
        }

        public static readonly DependencyProperty ItemPropertiesProperty =
            DependencyProperty.Register(nameof(ItemProperties), typeof(ItemProperty[]), typeof(GradientStopsEditor), new PropertyMetadata(Array.Empty<ItemProperty>(), ItemPropertiesChanged));

        /// <summary>
        /// Setting ItemProperties to null, as ClearBindings does, runs only the teardown: the old
        /// view model is detached and disposed, and no new one is created.
        /// </summary>
        private static void ItemPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GradientStopsEditor)d;

            // Handlers are removed before disposal so the old view model cannot raise edit events
            // through this control afterwards.
            if (control.DataContext is IPropertyEditorControl vme)
            {
                vme.BeginEdit -= control.Vm_BeginEdit;
                vme.EndEdit -= control.Vm_EndEdit;
            }
            if (control.DataContext is IDisposable d2)
            {
                d2.Dispose();
            }

            if (e.NewValue is not ItemProperty[] itemProperties)
            {
                return;
            }

            var vm = new GradientStopsEditorViewModel(itemProperties);
            vm.BeginEdit += control.Vm_BeginEdit;
            vm.EndEdit += control.Vm_EndEdit;

            control.DataContext = vm;
        }

        private void Vm_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void Vm_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public GradientStopsEditor()
        {
            InitializeComponent();
        }
    }

    public class GradientStopsEditorAttribute : PropertyEditorAttribute2
    {
        public GradientStopsEditorAttribute()
        {
            PropertyEditorSize = PropertyEditorSize.FullWidth;
        }

        public override FrameworkElement Create() => new GradientStopsEditor();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((GradientStopsEditor)control).ItemProperties = itemProperties;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            ((GradientStopsEditor)control).ItemProperties = null!;
        }
    }
}

/*
 * A full-width property editor for mesh deformation. A new MeshDeformationEditorViewModel is built
 * from the item properties on each binding. The control passes the view model's BeginEdit and
 * EndEdit on as its own events, answers its message-box requests with a real message box owned by
 * this window, and hands editor info to the view model and the two point sliders.
 */
using System.CodeDom.Compiler;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// MeshDeformationEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class MeshDeformationEditor : IPropertyEditorControl2
    {
        /// <summary>
        /// SetBindings does not fill this; ClearBindings sets it to null.
        /// </summary>
        public ItemProperty[] ItemProperties { get; internal set; }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public MeshDeformationEditor()
        {
            this.InitializeComponent();
            this.DataContextChanged += MeshDeformationEditor_DataContextChanged;
        }

        private void MeshDeformationEditor_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Every replaced DataContext that is IDisposable is disposed, including the view model
            // that ClearBindings clears.
            if (e.OldValue is IDisposable od)
            {
                od.Dispose();
            }
            if (e.NewValue is MeshDeformationEditorViewModel vm)
            {
                vm.BeginEdit += this.OnBeginEdit;
                vm.EndEdit += this.OnEndEdit;
                vm.MessageBox.Requested += this.OnMessageBoxRequested;
            }
        }

        /// <summary>
        /// The reset's confirmation: the answer goes back to the view model.
        /// </summary>
        private void OnMessageBoxRequested(object? sender, ViewModels.MessageBoxViewModel.MessageBoxEventArgs e)
        {
            e.Result = MessageBox.Show(Window.GetWindow(this), e.Message, e.Caption, e.Button, e.Image, e.DefaultResult, e.Options);
        }

        private void OnBeginEdit(object? sender, EventArgs e)
        {
            // Raised with this control as the sender, not the view model, so listeners see the
            // editor.
            this.BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void OnEndEdit(object? sender, EventArgs e)
        {
            this.EndEdit?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The view model (when the DataContext is one) and the point sliders get the info.
        /// </summary>
        public void SetEditorInfo(IEditorInfo frame)
        {
            (this.DataContext as MeshDeformationEditorViewModel)?.SetEditorInfo(frame);
            this.xSlider.SetEditorInfo(frame);
            this.ySlider.SetEditorInfo(frame);
        }
    }

    internal class MeshDeformationEditorAttribute : PropertyEditorAttribute2
    {
        public MeshDeformationEditorAttribute() : base()
        {
            this.PropertyEditorSize = PropertyEditorSize.FullWidth;
        }

        public override FrameworkElement Create() => new MeshDeformationEditor();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not MeshDeformationEditor editor)
            {
                return;
            }

            // A new view model for every binding. The DataContextChanged handler disposes the
            // previous one when it is replaced.
            editor.DataContext = new MeshDeformationEditorViewModel(itemProperties);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not MeshDeformationEditor editor)
            {
                return;
            }
            editor.ItemProperties = null;
            // Setting null fires DataContextChanged, which disposes the view model that is being
            // removed.
            editor.DataContext = null;
        }
    }
}

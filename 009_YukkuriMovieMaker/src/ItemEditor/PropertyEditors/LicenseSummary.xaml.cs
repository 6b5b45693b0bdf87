/*
 * A property editor that shows a voice license summary from a LicenseSummaryViewModel set as its
 * DataContext. It opens the terms dialog whenever the view model sets a non-null ModalViewModel.
 * It accepts BeginEdit and EndEdit subscriptions but discards them, so it never reports edits.
 */
using System.CodeDom.Compiler;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// LicenseSummary.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseSummary : IPropertyEditorControl
    {
        /// <summary>
        /// The add and remove bodies are empty, so handlers are never stored or called.
        /// </summary>
        public event EventHandler? BeginEdit
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler? EndEdit
        {
            add
            {
            }

            remove
            {
            }
        }

        public LicenseSummary()
        {
            InitializeComponent();
            // The terms detail: setting the view model's ModalViewModel shows it as a dialog through
            // the main window's modal host (it closes when its DialogResult changes).
            DataContextChanged += (_, e) =>
            {
                // Unhooking the old view model keeps a replaced or cleared one from opening
                // dialogs on this control.
                if (e.OldValue is LicenseSummaryViewModel old)
                    old.PropertyChanged -= ViewModel_PropertyChanged;
                if (e.NewValue is LicenseSummaryViewModel vm)
                    vm.PropertyChanged += ViewModel_PropertyChanged;
            };
        }

        void ViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a non-null ModalViewModel opens a dialog. The view model sets it back to null
            // at once, and that second change is ignored here.
            if (e.PropertyName != nameof(LicenseSummaryViewModel.ModalViewModel) || sender is not LicenseSummaryViewModel { ModalViewModel: { } modal })
                return;
            Views.MainView.ShowModal(Window.GetWindow(this), modal);
        }

        void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}

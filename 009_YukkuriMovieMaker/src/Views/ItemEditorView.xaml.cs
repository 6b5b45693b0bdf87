using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// ItemEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class ItemEditorView : UserControl
    {
        /// <summary>
        /// Builds the controls from XAML; the editor info and the focus request, which the
        /// PropertiesEditor takes through methods, are handed over here.
        /// </summary>
        public ItemEditorView()
        {
            InitializeComponent();
            DataContextChanged += (_, e) =>
            {
                if (e.OldValue is ItemEditorViewModel old)
                    old.PropertyChanged -= ViewModel_PropertyChanged;
                if (e.NewValue is not ItemEditorViewModel vm)
                    return;
                vm.PropertyChanged += ViewModel_PropertyChanged;
                if (vm.EditorInfo is not null)
                    editor.SetEditorInfo(vm.EditorInfo);
                vm.FocusToDefaultPropertyEditorRequest.Subscribe(x => { if (x) editor.FocusToDefaultPropertyEditor(); });
            };
        }

        private void ViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ItemEditorViewModel.EditorInfo) && sender is ItemEditorViewModel { EditorInfo: { } info })
                editor.SetEditorInfo(info);
        }
    }
}

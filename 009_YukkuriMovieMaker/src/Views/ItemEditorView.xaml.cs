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
            // Only the shown view listens and holds the focus request, which it lets go when it is
            // unloaded, so the views a layout restore leaves behind (same view model) do not.
            ItemEditorViewModel? followed = null;
            IDisposable? focusRequest = null;
            void Follow(bool isLoaded)
            {
                var vm = isLoaded ? DataContext as ItemEditorViewModel : null;
                if (ReferenceEquals(vm, followed))
                    return;
                if (followed is not null)
                    followed.PropertyChanged -= ViewModel_PropertyChanged;
                focusRequest?.Dispose();
                followed = vm;
                if (vm is null)
                    return;
                vm.PropertyChanged += ViewModel_PropertyChanged;
                if (vm.EditorInfo is not null)
                    editor.SetEditorInfo(vm.EditorInfo);
                focusRequest = vm.FocusToDefaultPropertyEditorRequest.Subscribe(x => { if (x) editor.FocusToDefaultPropertyEditor(); });
            }
            DataContextChanged += (_, _) => Follow(IsLoaded);
            Loaded += (_, _) => Follow(true);
            Unloaded += (_, _) => Follow(false);
        }

        private void ViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ItemEditorViewModel.EditorInfo) && sender is ItemEditorViewModel { EditorInfo: { } info })
                editor.SetEditorInfo(info);
        }
    }
}

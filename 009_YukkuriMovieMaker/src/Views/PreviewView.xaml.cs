using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// PreviewView.xaml の相互作用ロジック
    /// </summary>
    public partial class PreviewView : UserControl
    {
        /// <summary>
        /// Loads the XAML-declared layout; without InitializeComponent the control would render
        /// empty. A player thread's failure, which the view model sets in AudioThreadException or
        /// VideoThreadException, is shown as the feedback dialog.
        /// </summary>
        public PreviewView()
        {
            InitializeComponent();
            // Only the shown view listens, so the views a layout restore leaves behind (same view
            // model) do not show the dialog again.
            PreviewViewModel? followed = null;
            void Follow(bool isLoaded)
            {
                var vm = isLoaded ? DataContext as PreviewViewModel : null;
                if (ReferenceEquals(vm, followed))
                    return;
                if (followed is not null)
                    followed.PropertyChanged -= ViewModel_PropertyChanged;
                followed = vm;
                if (vm is not null)
                    vm.PropertyChanged += ViewModel_PropertyChanged;
            }
            DataContextChanged += (_, _) => Follow(IsLoaded);
            Loaded += (_, _) => Follow(true);
            Unloaded += (_, _) => Follow(false);
        }

        private void ViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs a)
        {
            if (sender is PreviewViewModel vm && a.PropertyName is nameof(PreviewViewModel.AudioThreadException) or nameof(PreviewViewModel.VideoThreadException))
                MainView.ShowModal(Window.GetWindow(this), a.PropertyName == nameof(PreviewViewModel.AudioThreadException) ? vm.AudioThreadException : vm.VideoThreadException);
        }

        /// <summary>
        /// The picture area's size, which the view model fits the frame into.
        /// </summary>
        private void PreviewArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext is PreviewViewModel vm)
            {
                vm.ActualWidth = e.NewSize.Width;
                vm.ActualHeight = e.NewSize.Height;
            }
        }
    }
}

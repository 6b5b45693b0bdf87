using System.Windows.Controls;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// Offers a voice resource to download (VoiceResourceViewModel); the download's progress and
    /// failure dialogs set in its ModalViewModel are shown over this dialog until they close.
    /// </summary>
    public partial class VoiceResourceView : UserControl
    {
        public VoiceResourceView()
        {
            InitializeComponent();
            DataContextChanged += (_, e) =>
            {
                if (e.NewValue is VoiceResourceViewModel vm)
                    vm.PropertyChanged += (_, a) => { if (a.PropertyName == nameof(VoiceResourceViewModel.ModalViewModel)) MainView.ShowModal(Window.GetWindow(this), vm.ModalViewModel); };
            };
        }
    }
}

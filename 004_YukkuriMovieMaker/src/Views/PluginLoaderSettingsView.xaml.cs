namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// The plug-in settings page: lists the view models given as DataContext.ViewModels
    /// (PluginLoaderSettingsViewModels, which joins once its category view model exists).
    /// </summary>
    public partial class PluginLoaderSettingsView : UserControl
    {
        public PluginLoaderSettingsView()
        {
            InitializeComponent();
        }
    }
}

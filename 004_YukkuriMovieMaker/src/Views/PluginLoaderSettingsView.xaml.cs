namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// The plug-in settings page: lists the view models of its DataContext,
    /// PluginLoaderSettingsViewModels (the plug-in list, then the file-source categories).
    /// </summary>
    public partial class PluginLoaderSettingsView : UserControl
    {
        public PluginLoaderSettingsView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;

namespace YukkuriMovieMaker.Updater
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; the window has no code of its own.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}

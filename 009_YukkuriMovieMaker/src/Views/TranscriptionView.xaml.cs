namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// The transcription tool pane's view.
    /// </summary>
    public partial class TranscriptionView : System.Windows.Controls.UserControl
    {
        public TranscriptionView()
        {
            InitializeComponent();
        }
    }
}

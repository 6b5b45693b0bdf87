using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// CharacterEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class CharacterEditorView : UserControl
    {
        /// <summary>
        /// Loads the XAML-declared layout; without InitializeComponent the control would render
        /// empty.
        /// </summary>
        public CharacterEditorView()
        {
            InitializeComponent();
        }
    }
}

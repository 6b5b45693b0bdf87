using System.Windows.Controls;

namespace YukkuriMovieMaker.KanjiToYomi
{
    /// <summary>
    /// The user dictionary's conversion preview (DataContext: UserDictionaryPreviewViewModel).
    /// </summary>
    public partial class UserDictionaryPreviewView : UserControl
    {
        public UserDictionaryPreviewView()
        {
            InitializeComponent();
        }
    }
}

using System.CodeDom.Compiler;
using System.Windows;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// LicenseSummary.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseSummary : IPropertyEditorControl
    {
        /// <summary>
        /// Handlers are never stored, so this control never raises BeginEdit or EndEdit.
        /// </summary>
        public event EventHandler? BeginEdit
        {
            add
            {
            }

            remove
            {
            }
        }

        public event EventHandler? EndEdit
        {
            add
            {
            }

            remove
            {
            }
        }

        public LicenseSummary()
        {
            InitializeComponent();
        }

        void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}

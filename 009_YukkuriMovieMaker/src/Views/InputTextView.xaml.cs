/*
 * Code-behind of a user control with no logic of its own; its XAML supplies layout and bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// InputTextView.xaml の相互作用ロジック
    /// </summary>
    public partial class InputTextView : UserControl
    {
        public InputTextView()
        {
            InitializeComponent();
        }
    }
}

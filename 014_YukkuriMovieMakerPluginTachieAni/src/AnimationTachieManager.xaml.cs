using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Tachie.AnimationTachie;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// AnimationTachieManager.xaml の相互作用ロジック
    /// </summary>
    public partial class AnimationTachieManager : UserControl
    {
        /// <summary>
        /// Only the XAML layout is loaded here; this control adds no code-behind logic of its own.
        /// </summary>
        public AnimationTachieManager()
        {
            InitializeComponent();
        }
    }
}

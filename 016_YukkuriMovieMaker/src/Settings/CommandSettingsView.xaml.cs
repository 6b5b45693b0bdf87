/*
 * Exposes static lists of command types and keys for the command settings view to bind to; each
 * list is built once when the class is first used, and the constructor only loads the XAML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// CommandSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class CommandSettingView : UserControl
    {
        public static IEnumerable<CommandTypeViewModel> CommandTypeViewModels { get; } =
            Enum.GetValues<CommandType>()
                .Cast<CommandType>()
                .Select(x => new CommandTypeViewModel(x))
                .Where(x => x.Visible)
                .ToList();

        /// <summary>
        /// Builds one entry per enum name rather than per value, so aliased Key members each get
        /// their own entry.
        /// </summary>
        public static IEnumerable<KeyViewModel> KeyViewModels { get; }
            = Enum.GetNames<System.Windows.Input.Key>()
            .Select(x => new KeyViewModel(x))
            .ToList();

        public static IEnumerable<KeyViewModel> AccessKeyViewModels { get; }
            = Enumerable.Range(0x2C,26).Prepend(0) // A~Z
            .Cast<System.Windows.Input.Key>()
            .Select(x =>new KeyViewModel(x.ToString()))
            .ToList();

        public CommandSettingView()
        {
            InitializeComponent();
        }
    }
}

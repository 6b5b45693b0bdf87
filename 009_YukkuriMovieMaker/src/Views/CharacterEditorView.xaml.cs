using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views
{
    /// <summary>
    /// CharacterEditorView.xaml の相互作用ロジック
    /// </summary>
    public partial class CharacterEditorView : UserControl
    {
        /// <summary>
        /// Loads the XAML-declared layout; without InitializeComponent the control would render
        /// empty. The editor info, which the PropertiesEditor takes through a method, is handed
        /// over here.
        /// </summary>
        public CharacterEditorView()
        {
            InitializeComponent();
            DataContextChanged += (_, _) =>
            {
                if (DataContext is CharacterEditorViewModel vm)
                    vm.EditorInfo.Subscribe(info => { if (info is not null) editor.SetEditorInfo(info); });
            };
        }

        /// <summary>
        /// Asks for the current character's group's new name and renames the group (before, after).
        /// </summary>
        private void RenameGroup_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is not CharacterEditorViewModel { CurrentCharacter.Value: { } character } vm)
                return;
            var before = character.GroupName;
            var dialog = new InputDialog(Texts.GroupNameWindowTitle, Texts.GroupNameWindowMessage, before ?? "") { Owner = Window.GetWindow(this) };
            if (dialog.ShowDialog() == true && dialog.Value != before)
                vm.RenameGroupCommand.Execute(Tuple.Create<object, object>(before!, dialog.Value));
        }
    }
}

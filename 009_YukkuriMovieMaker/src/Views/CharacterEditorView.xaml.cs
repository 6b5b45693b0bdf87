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
            // Only the shown view listens, and it lets its subscription go when the DataContext
            // changes or it is unloaded, also in the views a layout restore leaves behind.
            CharacterEditorViewModel? followed = null;
            IDisposable? editorInfo = null;
            void Follow(bool isLoaded)
            {
                var vm = isLoaded ? DataContext as CharacterEditorViewModel : null;
                if (ReferenceEquals(vm, followed))
                    return;
                editorInfo?.Dispose();
                followed = vm;
                editorInfo = vm?.EditorInfo.Subscribe(info => { if (info is not null) editor.SetEditorInfo(info); });
            }
            DataContextChanged += (_, _) => Follow(IsLoaded);
            Loaded += (_, _) => Follow(true);
            Unloaded += (_, _) => Follow(false);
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

using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// A combo box of the face presets saved in the character folder; choosing one copies its part
    /// paths into the edited parameter. Its buttons register the edited face as a preset under a
    /// name asked for, and unregister the chosen preset.
    /// </summary>
    class PresetComboBoxAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        object? characterParameter;
        public object? CharacterParameter { get => characterParameter; set => Set(ref characterParameter, value); }

        /// <summary>
        /// The handlers read the character folder and the edited parameter from the combo box's
        /// Tag, which SetBindings sets.
        /// </summary>
        public override FrameworkElement Create()
        {
            var editor = new ComboBox() { DisplayMemberPath = nameof(Preset.Name) };
            var register = new Button() { Content = "+", ToolTip = Texts.AnimationTachieRegisterPresetButtonToolTip, Padding = new Thickness(6, 0, 6, 0) };
            var unregister = new Button() { Content = "-", ToolTip = Texts.AnimationTachieUnregisterPresetButtonToolTip, Padding = new Thickness(6, 0, 6, 0) };
            DockPanel.SetDock(register, Dock.Right);
            DockPanel.SetDock(unregister, Dock.Right);
            editor.SelectionChanged += (s, e) =>
            {
                if (editor.SelectedItem is Preset preset && editor.Tag is (string, ParameterBase parameter))
                    parameter.CopyFaceFrom(preset.Parameter);
            };
            register.Click += (s, e) =>
            {
                if (editor.Tag is not (string directory, ParameterBase parameter)) return;
                var dialog = new InputDialog(Texts.AnimationTachiePresetWindowTitle, Texts.AnimationTachiePresetTypePresetNameTextBlockPlaceHolder, "") { Owner = Window.GetWindow(editor) };
                if (dialog.ShowDialog() != true || string.IsNullOrWhiteSpace(dialog.Value)) return;
                PresetFile.Write(directory, [.. PresetFile.Read(directory), new Preset(dialog.Value, parameter)]);
                editor.ItemsSource = PresetFile.Read(directory).ToList();
            };
            unregister.Click += (s, e) =>
            {
                if (editor.SelectedItem is not Preset preset || editor.Tag is not (string directory, ParameterBase)) return;
                PresetFile.Write(directory, PresetFile.Read(directory).Where(x => x.Name != preset.Name));
                editor.ItemsSource = PresetFile.Read(directory).ToList();
            };
            return new DockPanel() { Children = { unregister, register, editor } };
        }

        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, System.Reflection.PropertyInfo propertyInfo)
        {
            var editor = (ComboBox)((DockPanel)control).Children[2];
            var directory = (CharacterParameter as CharacterParameter)?.Directory;
            editor.ItemsSource = string.IsNullOrEmpty(directory) ? [] : PresetFile.Read(directory).ToList();
            editor.Tag = string.IsNullOrEmpty(directory) ? null : (directory, propertyOwner);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var editor = (ComboBox)((DockPanel)control).Children[2];
            editor.ItemsSource = null;
            editor.Tag = null;
        }
    }
    /// <summary>
    /// The character folder's preset file, kept apart from the WPF editor so it loads without WPF.
    /// </summary>
    static class PresetFile
    {
        /// <summary>
        /// The preset file in the character folder: sections as <see cref="Preset.Parse"/> reads
        /// them, separated by blank lines as <see cref="Preset.Write"/> writes them.
        /// </summary>
        public const string FileName = "preset.ini";

        /// <summary>
        /// Writes the presets, each as <see cref="Preset.Write"/> writes it, as the character
        /// folder's preset file in place of the one there.
        /// </summary>
        public static void Write(string tachieDir, IEnumerable<Preset> presets)
        {
            // Read is lazy over the same file: the presets are taken before it is overwritten.
            var list = presets.ToList();
            using var writer = new StreamWriter(Path.Combine(tachieDir, FileName), false, Encoding.UTF8);
            foreach (var preset in list)
                preset.Write(writer);
        }

        /// <summary>
        /// Reads every section of the character folder's preset file; a missing file gives none.
        /// </summary>
        public static IEnumerable<Preset> Read(string tachieDir)
        {
            var path = Path.Combine(tachieDir, FileName);
            if (!File.Exists(path)) yield break;
            var text = File.ReadAllText(path, Encoding.UTF8).ReplaceLineEndings("\r\n");
            foreach (var section in text.Split("\r\n\r\n", StringSplitOptions.RemoveEmptyEntries))
            {
                var preset = Preset.Parse(tachieDir, section.Trim('\r', '\n'));
                if (preset != null) yield return preset;
            }
        }
    }
}

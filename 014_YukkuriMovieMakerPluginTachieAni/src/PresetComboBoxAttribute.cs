using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// A combo box of the face presets saved in the character folder; choosing one copies its part
    /// paths into the edited parameter.
    /// </summary>
    class PresetComboBoxAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        object? characterParameter;
        public object? CharacterParameter { get => characterParameter; set => Set(ref characterParameter, value); }

        public override FrameworkElement Create() => new ComboBox() { DisplayMemberPath = nameof(Preset.Name) };

        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, System.Reflection.PropertyInfo propertyInfo)
        {
            var editor = (ComboBox)control;
            var directory = (CharacterParameter as CharacterParameter)?.Directory;
            editor.ItemsSource = string.IsNullOrEmpty(directory) ? [] : PresetFile.Read(directory).ToList();
            editor.SelectionChanged += (s, e) =>
            {
                if (editor.SelectedItem is Preset preset && propertyOwner is ParameterBase parameter)
                    parameter.CopyFaceFrom(preset.Parameter);
            };
        }

        public override void ClearBindings(FrameworkElement control)
        {
            ((ComboBox)control).ItemsSource = null;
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

/*
 * Property-editor attribute for a single part file. It makes a FileSelector locked to the folder
 * formed by joining the character's Directory with the Parts subfolder, and binds its value to the
 * edited property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    class FileSelectorForAnimationTachieFaceAttribute : PropertyEditorAttribute, IPropertyEditorForTachieParameterAttribute
    {
        static readonly PathConverter pathConverter = new();

        object? characterParameter;
        public object? CharacterParameter { get => characterParameter; set => Set(ref characterParameter, value); }
        public string? Parts { get; set; }

        public override FrameworkElement Create() => new FileSelector();

        public override void SetBindings(FrameworkElement control, object item, object propertyOwner, System.Reflection.PropertyInfo propertyInfo)
        {
            var editor = (FileSelector)control;
            var sozaiParameter = this.CharacterParameter as CharacterParameter;
            editor.FileType = FileType.Image;
            editor.FileGroup = FileGroupType.Image;
            editor.ShowThumbnail = true;
            // Lists only names with at most one dot, so numbered frames are hidden: "eye.0.png"
            // has two dots and is excluded.
            editor.ListupFilter = (x) => !Path.GetFileName(x).Where(c => c == '.').Skip(1).Any();
            editor.IsDirectoryPathLocked = true;
            var multiBinding = new MultiBinding
            {
                Converter = pathConverter,
                Bindings =
                {
                    new Binding(nameof(global::YukkuriMovieMaker.Plugin.Tachie.AnimationTachie.CharacterParameter.Directory)) { Source = sozaiParameter },
                    new Binding(nameof(Parts)) { Source = this },
                },
            };
            editor.SetBinding(FileSelector.DirectoryPathProperty, multiBinding);
            editor.SetBinding(FileSelector.ValueProperty, new Binding(propertyInfo.Name) { Source = propertyOwner });
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FileSelector.ValueProperty);
            BindingOperations.ClearBinding(control, FileSelector.DirectoryPathProperty);
        }
    }
    class PathConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            values.OfType<string>().Aggregate((x, y) => Path.Combine(x, y));

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) => throw new NotImplementedException();
    }
}

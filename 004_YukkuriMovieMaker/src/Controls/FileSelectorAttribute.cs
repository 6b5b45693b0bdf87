/*
 * Describes a file-path property editor as an attribute. The constructor takes a file group and
 * reads that group's file type from the saved file settings. Create makes a FileSelector.
 * SetBindings copies the attribute's options onto that control, sets its folder from the first
 * item's current path, and binds its value to each selected property whose own
 * FileSelectorAttribute has the same group, type and custom filter. ClearBindings removes that
 * value binding again.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class FileSelectorAttribute : PropertyEditorAttribute2
    {
        public bool ShowThumbnail { get; set; } = false;
        public string? CustomFilterName { get; set; }
        public string? CustomFilterValue { get; set; }
        public Type? ResourceType { get; set; }
        public FileGroupType FileGroup { get; set; } = FileGroupType.VideoItem;
        public FileType FileType { get; set; } = FileType.動画;

        public double Height { get; set; } = 26.0;

        public FileSelectorAttribute(FileGroupType group)
        {
            FileGroup = group;
            // The group's file type replaces the 動画 default at construction. C# applies named
            // attribute arguments after the constructor runs, so a FileType given in the attribute
            // usage overrides this value.
            FileType = SettingsBase<FileSettings>.Default.Groups.GetGroup(FileGroup).FileType;
        }

        public override FrameworkElement Create()
        {
            return new FileSelector();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // 要素
            FileSelector fileSelector = (FileSelector)control;
            fileSelector.FileGroup = FileGroup;
            fileSelector.FileType = FileType;
            fileSelector.ShowThumbnail = ShowThumbnail;
            fileSelector.Height = Height;
            // A custom filter is used only when both its name and its value are non-empty.
            // Otherwise both are set to null, so the selector gets no custom filter at all.
            if (!string.IsNullOrEmpty(CustomFilterName) && !string.IsNullOrEmpty(CustomFilterValue))
            {
                fileSelector.Filter = CustomFilterValue;
                fileSelector.FilterName = GetCustomFilterName();
            }
            else
            {
                fileSelector.Filter = null;
                fileSelector.FilterName = null;
            }

            // ファイルパスのプロパティ
            var firstItemProperty = itemProperties[0];
            // Only the first item's path is read, and the cast requires the property to be a
            // string. For example, D:\media\clip.mp4 gives the folder D:\media, and a null path
            // gives a null folder.
            string currentFilePath = (string)firstItemProperty.PropertyInfo.GetValue(firstItemProperty.PropertyOwner)!;
            fileSelector.DirectoryPath = Path.GetDirectoryName(currentFilePath);

            // Made into an array so that the binding gets a fixed set of only the matching
            // properties.
            var targetItemProperties = GetTargetProperties(itemProperties).ToArray();

            fileSelector.SetBinding(FileSelector.ValueProperty, ItemPropertiesBinding.Create2(targetItemProperties));
        }

        /// <summary>
        /// Keeps only properties whose FileSelectorAttribute matches this one on group, type,
        /// filter name and filter value. Properties without the attribute, or with any difference,
        /// are skipped, so a mixed selection binds only compatible items.
        /// </summary>
        private IEnumerable<ItemProperty> GetTargetProperties(ItemProperty[] itemProperties)
        {
            foreach (var target in itemProperties)
            {
                if (target.PropertyInfo.GetCustomAttribute<FileSelectorAttribute>() is not FileSelectorAttribute fileSelectorAttribute)
                    continue;
                if (fileSelectorAttribute.FileGroup != FileGroup)
                    continue;
                if (fileSelectorAttribute.FileType != FileType)
                    continue;
                if (fileSelectorAttribute.CustomFilterName != CustomFilterName)
                    continue;
                if (fileSelectorAttribute.CustomFilterValue != CustomFilterValue)
                    continue;
                yield return target;
            }
        }

        /// <summary>
        /// When ResourceType is set, CustomFilterName is taken as the name of a static property on
        /// that type, and that property's value is returned, or null if there is no such property.
        /// Otherwise the name is used as written.
        /// </summary>
        private string? GetCustomFilterName()
        {
            if (ResourceType is not null)
                return (string?)ResourceType.GetProperty(CustomFilterName!)?.GetValue(null);
            return CustomFilterName;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FileSelector.ValueProperty);
        }
    }
}

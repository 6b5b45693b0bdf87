/*
 * Property-editor attribute that builds a FileSelector and binds its Value to the marked string
 * properties. SetBindings copies this attribute's settings onto the control and applies a custom
 * filter only when both filter name and value are given. It then seeds the start directory from
 * the first item's current path and binds Value to just those items whose own
 * FileSelectorAttribute matches this one. ClearBindings removes that Value binding.
 */
using PropertyEditorAttribute = YukkuriMovieMaker.Commons.PropertyEditorAttribute2;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace YukkuriMovieMaker.Controls
{
    public class FileSelectorAttribute(FileGroupType group) : PropertyEditorAttribute
    {
        public bool ShowThumbnail { get; set; }
        public FileGroupType FileGroup { get; set; } = group;
        /// <summary>
        /// This initializer reads the primary-constructor group, so the
        /// default type follows the group passed in. An explicit FileType in the attribute usage
        /// overrides it.
        /// </summary>
        public FileType FileType { get; set; } = SettingsBase<FileSettings>.Default.Groups.GetGroup(group).FileType;
        public string? CustomFilterName { get; set; }
        public string? CustomFilterValue { get; set; }
        public Type? ResourceType { get; set; }
        public double Height { get; set; } = 26;

        public override FrameworkElement Create()
        {
            return new FileSelector();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var fileSelector = (FileSelector)control;
            fileSelector.FileGroup = FileGroup;
            fileSelector.FileType = FileType;
            fileSelector.ShowThumbnail = ShowThumbnail;
            fileSelector.Height = Height;
            // Both parts must be non-empty; if only one is set, the control's filter and filter
            // name are reset to null rather than keeping earlier values.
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

            // itemProperties must hold at least one entry and its property must be a string; only
            // the first item decides the starting folder, e.g. "C:\a\b.wav" gives "C:\a".
            var itemProperty = itemProperties[0];
            var filePath = (string)itemProperty.PropertyInfo.GetValue(itemProperty.PropertyOwner)!;
            fileSelector.DirectoryPath = Path.GetDirectoryName(filePath);

            // The filtered sequence is turned into an array before building the binding, so the
            // attribute checks run once here.
            var itemPropertyArray = GetTargetProperties(itemProperties).ToArray();

            fileSelector.SetBinding(FileSelector.ValueProperty, ItemPropertiesBinding.Create2(itemPropertyArray));
        }

        private IEnumerable<ItemProperty> GetTargetProperties(ItemProperty[] itemProperties)
        {
            foreach (var i in itemProperties)
            {
                // An item with no FileSelectorAttribute is skipped, as is one whose group, file
                // type, filter name or filter value differs from this attribute's.
                var attribute = i.PropertyInfo.GetCustomAttribute<FileSelectorAttribute>();
                if (attribute is not null
                    && attribute.FileGroup == FileGroup
                    && attribute.FileType == FileType
                    && attribute.CustomFilterName == CustomFilterName
                    && attribute.CustomFilterValue == CustomFilterValue)
                {
                    yield return i;
                }
            }
        }

        private string? GetCustomFilterName()
        {
            if (ResourceType is not null)
            {
                // ResourceType is read as a holder of static string properties, and the property
                // named by CustomFilterName supplies the shown filter name.
                return (string)ResourceType.GetProperty(CustomFilterName!)!.GetValue(null)!;
            }
            return CustomFilterName;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FileSelector.ValueProperty);
        }
    }
}

/*
 * Wraps one ItemTemplate for the editor. Name, group, layer and key gesture are read from and
 * written to the template, while selection and sort order exist only in the view model. The rename
 * command rejects invalid names. Dispose must be called to detach the handler this object attaches
 * to the template's PropertyChanged.
 */
using System.ComponentModel;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class TemplateEditorItemViewModel : Bindable, ITemplateEditorItemViewModel
    {
        private readonly TemplateEditorViewMode viewMode;
        private int sortOrder;

        public ItemTemplate Template { get; }

        public ItemTemplateGroup Group
        {
            get => Template.Group;
            set => Set(() => Template.Group, value);
        }

        public string Display
        {
            // In tree mode the last path segment is shown; in list mode the full name is shown.
            get => viewMode != TemplateEditorViewMode.List ? Template.Path.LastOrDefault()! : Template.Name;
        }

        private bool? isSelected = false;
        public bool? IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }

        public string Name
        {
            get => Template.Name;
            set => Set(() => Template.Name, value);
        }

        public int Layer
        {
            get => Template.Layer;
            set => Set(() => Template.Layer, value);
        }

        public ICommand ChangeNameCommand { get; }

        public int SortOrder
        {
            get => sortOrder;
            set => Set(ref sortOrder, value);
        }

        public bool IsControl
        {
            // Each modifier setter builds a new KeyGestureEx that keeps the key and the other
            // modifiers and toggles only this flag. For example, Ctrl+Shift with IsShift set to
            // false leaves Ctrl.
            get => Template.KeyGesture.Modifiers.HasFlag(ModifierKeys.Control);
            set => Set(() => Template.KeyGesture, new KeyGestureEx(Template.KeyGesture.Key, value ? Template.KeyGesture.Modifiers | ModifierKeys.Control : Template.KeyGesture.Modifiers & ~ModifierKeys.Control));
        }

        public bool IsShift
        {
            get => Template.KeyGesture.Modifiers.HasFlag(ModifierKeys.Shift);
            set => Set(() => Template.KeyGesture, new KeyGestureEx(Template.KeyGesture.Key, value ? Template.KeyGesture.Modifiers | ModifierKeys.Shift : Template.KeyGesture.Modifiers & ~ModifierKeys.Shift));
        }

        public bool IsAlt
        {
            get => Template.KeyGesture.Modifiers.HasFlag(ModifierKeys.Alt);
            set => Set(() => Template.KeyGesture, new KeyGestureEx(Template.KeyGesture.Key, value ? Template.KeyGesture.Modifiers | ModifierKeys.Alt : Template.KeyGesture.Modifiers & ~ModifierKeys.Alt));
        }

        public Key Key
        {
            get => Template.KeyGesture.Key;
            // Changing the key keeps the current modifiers.
            set => Set(() => Template.KeyGesture, new KeyGestureEx(value, Template.KeyGesture.Modifiers));
        }
        public TemplateEditorItemViewModel(ItemTemplate template, TemplateEditorViewMode viewMode)
        {
            Template = template;
            this.viewMode = viewMode;
            Template.PropertyChanged += Template_PropertyChanged;
            // The execute step repeats the canExecute test, so a direct call is checked too. A
            // name is rejected if it is empty, starts or ends with '/', or exactly matches the
            // name of any template, including this one, so renaming to the current name is
            // refused.
            ChangeNameCommand = new ActionCommand(
                arg => arg is string name && !string.IsNullOrEmpty(name) && !SettingsBase<ItemSettings>.Default.Templates.Any(x => x.Name == name) && !name.EndsWith('/') && !name.StartsWith('/'),
                arg =>
                {
                    if (arg is not string name || string.IsNullOrEmpty(name) || SettingsBase<ItemSettings>.Default.Templates.Any(x => x.Name == name) || name.EndsWith('/') || name.StartsWith('/'))
                        return;
                    Template.Name = name;
                });
        }

        // The template's changes (a rename from elsewhere too) reach the views bound here; the
        // shown name follows the template's name.
        void Template_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A null property name is passed on as an empty string, which WPF bindings treat as
            // "all properties changed".
            OnPropertyChanged(e.PropertyName ?? "");
            if (e.PropertyName == nameof(ItemTemplate.Name))
                OnPropertyChanged(nameof(Display));
        }

        public void Dispose()
        {
            Template.PropertyChanged -= Template_PropertyChanged;
        }
    }
}

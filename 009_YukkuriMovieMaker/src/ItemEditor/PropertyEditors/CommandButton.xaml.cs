/*
 * Builds a property-editor control that shows either a plain button or a drop-down menu button
 * from a sequence of command sets, plus two editor attributes that create the control and fill it
 * with reset-to-default commands. Whenever CommandSets changes, Init rebuilds the control's
 * content. ButtonContent supplies the label whenever a command set has no Name. The attributes'
 * SetBindings assign CommandSets and then ButtonContent. ClearBindings sets both back to null,
 * which leaves the control empty.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// CommandButton.xaml の相互作用ロジック
    /// </summary>
    public partial class CommandButton : UserControl, IPropertyEditorControl
    {
        public string? ButtonContent
        {
            get { return (string?)GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        /// <summary>
        /// The label reaches the buttons through a binding, so setting ButtonContent after
        /// CommandSets still updates the text without another Init.
        /// </summary>
        public static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register(nameof(ButtonContent), typeof(string), typeof(CommandButton), new PropertyMetadata(null));


        public IEnumerable<CommandSet>? CommandSets
        {
            get { return (IEnumerable<CommandSet>?)GetValue(CommandSetsProperty); }
            set { SetValue(CommandSetsProperty, value); }
        }

        /// <summary>
        /// The callback runs Init on every change of value, including a change to null.
        /// </summary>
        public static readonly DependencyProperty CommandSetsProperty = DependencyProperty.Register(nameof(CommandSets), typeof(IEnumerable<CommandSet>), typeof(CommandButton), new PropertyMetadata(null, (s, a) => ((CommandButton)s).Init()));

        private void Init()
        {
            // Clearing first means a null or empty sequence leaves the control blank instead of
            // keeping the previous button.
            this.Content = null;
            if (CommandSets == null || !CommandSets.Any()) return;

            // Skip(1).Any() tells one set from several without counting the whole sequence. For
            // example, one set gives a plain Button, and three sets give the menu form.
            if (!CommandSets.Skip(1).Any())
            {
                var commandSet = CommandSets.Single();
                Button button = new()
                {
                    Command = commandSet.Command,
                    CommandParameter = commandSet.Parameter
                };
                // A set's Name takes priority. Without a Name, the label follows ButtonContent.
                if (commandSet.Name != null)
                {
                    button.Content = commandSet.Name;
                }
                else
                {
                    button.SetBinding(ContentProperty, new Binding(nameof(ButtonContent)) { Source = this });
                }
                this.Content = button;
            }
            else
            {
                // With several sets, a ToggleButton opens a menu that lists them.
                ToggleButton toggleButton = new();
                // The menu generates one item per CommandSet, and each item's data is that set.
                // The style's bindings therefore read Name, Command and Parameter from each entry.
                ContextMenu contextMenu = new()
                {
                    PlacementTarget = toggleButton,
                    Placement = PlacementMode.Bottom,
                    ItemsSource = CommandSets,
                    ItemContainerStyle = new(typeof(MenuItem))
                    {
                        Setters =
                        {
                            new Setter(MenuItem.HeaderProperty, new Binding(nameof(CommandSet.Name))),
                            new Setter(MenuItem.CommandProperty, new Binding(nameof(CommandSet.Command))),
                            new Setter(MenuItem.CommandParameterProperty, new Binding(nameof(CommandSet.Parameter)))
                        }
                    }
                };
                toggleButton.SetBinding(ContentProperty, new Binding(nameof(ButtonContent)) { Source = this });
                // IsChecked binds two-way by default. Clicking the toggle checks it and opens the
                // menu, and closing the menu unchecks it again.
                toggleButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(contextMenu.IsOpen)) { Source = contextMenu });
                // Assigning the menu as the ContextMenu also lets a right-click open it.
                toggleButton.ContextMenu = contextMenu;

                this.Content = toggleButton;
            }
        }

        /// <summary>
        /// The accessors discard handlers, so this control never reports edit sessions.
        /// </summary>
        public event EventHandler? BeginEdit
        {
            add { }
            remove { }
        }

        public event EventHandler? EndEdit
        {
            add { }
            remove { }
        }
    }

    public partial class CommandSet
    {
        /// <summary>
        /// Name starts as null, so a set built only through this constructor takes its label from
        /// ButtonContent when it is the only set.
        /// </summary>
        public CommandSet(ICommand? command, object? parameter)
        {
            Command = command;
            Parameter = parameter;
        }

        public string? Name { get; set; }
        public ICommand? Command { get; set; }
        public object? Parameter { get; set; }
    }

    public class SetToDefaultItemCommandButtonAttribute : PropertyEditorAttribute
    {
        public SetToDefaultItemCommandButtonAttribute()
        {
            PropertyEditorSize = PropertyEditorSize.Small;
        }

        public override FrameworkElement Create()
        {
            return new CommandButton();
        }

        /// <summary>
        /// Gives a single command set with no name, so the button's text comes from ButtonContent.
        /// </summary>
        public override void SetBindings(FrameworkElement control, object item, object? propertyOwner, PropertyInfo propertyInfo)
        {
            // The cast expects the control made by Create.
            var c = (CommandButton)control;
            c.CommandSets = new[]
            {
                new CommandSet(SettingsBase<CommandSettings>.Default[CommandType.SetToDefaultItem], null)
            };
            c.ButtonContent = Texts.SetToDefaultButtonContent;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var c = (CommandButton)control;
            // Setting null runs Init, which removes the button.
            c.CommandSets = null;
            c.ButtonContent = null;
        }
    }

    public class SetToDefaultItemCommandButtonForVoiceItemAttribute : PropertyEditorAttribute
    {
        public SetToDefaultItemCommandButtonForVoiceItemAttribute()
        {
            PropertyEditorSize = PropertyEditorSize.Small;
        }

        public override FrameworkElement Create()
        {
            return new CommandButton();
        }

        public override void SetBindings(FrameworkElement control, object item, object? propertyOwner, PropertyInfo propertyInfo)
        {
            var c = (CommandButton)control;
            // Three named sets produce the drop-down form, and each entry is headed by its own
            // text.
            c.CommandSets = new[]
            {
                // The menu's headers bind Name.
                new CommandSet(SettingsBase<CommandSettings>.Default[CommandType.VoiceDefault], null) { Name = Texts.CommandTypeSetToCharacterVoiceName },
                new CommandSet(SettingsBase<CommandSettings>.Default[CommandType.VoiceUseDefault], null) { Name = Texts.CommandTypeSetToCharacterJimakuName },
                new CommandSet(SettingsBase<CommandSettings>.Default[CommandType.VoiceUseDefaultWithoutPhono], null) { Name = Texts.CommandTypeSetToCharacterFaceName },
            };
            c.ButtonContent = Texts.SetToDefaultButtonContent;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var c = (CommandButton)control;
            c.CommandSets = null;
            c.ButtonContent = null;
        }
    }
}

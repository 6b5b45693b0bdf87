/*
 * Property editor for the parts directory: the host's DirectorySelector sits in a star-width
 * column, and a pencil button in a 26-pixel column opens the animation tachie manager tool window.
 * The current directory is then handed to that window. The inner selector's edit events are
 * re-raised with this control as sender. The attribute below creates this control and binds
 * through Children[0], so the selector must stay the first child added.
 */
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    class DirectorySelectorForAnimationTachieFace : Grid, IPropertyEditorControl
    {
        readonly DirectorySelector editor;

        public DirectorySelectorForAnimationTachieFace()
        {
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(26, GridUnitType.Pixel) });

            editor = new DirectorySelector();
            var button = new Button()
            {
                ToolTip = YukkuriMovieMaker.Resources.Localization.Texts.AnimationTachieOpenManagerButtonToolTip,
                Padding = new Thickness(3),
            };
            // Content comes from the resource named "pencil", looked up dynamically.
            button.SetResourceReference(ContentControl.ContentProperty, "pencil");
            button.Click += Button_Click;

            Grid.SetColumn(editor, 0);
            Grid.SetColumn(button, 1);

            Children.Add(editor);
            Children.Add(button);

            editor.BeginEdit += Editor_BeginEdit;
            editor.EndEdit += Editor_EndEdit;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var args = new OpenToolWindowCommandArgs(typeof(AnimationTachieManagerViewModel));
            // The command fills args.ViewModel; Open is skipped unless it is the manager view
            // model.
            SettingsBase<CommandSettings>.Default[CommandType.OpenToolWindow].Execute(args, this);
            (args.ViewModel as AnimationTachieManagerViewModel)?.Open(editor.Value);
        }

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        private void Editor_BeginEdit(object? sender, EventArgs e)
        {
            BeginEdit?.Invoke(this, new EventArgs());
        }

        private void Editor_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, new EventArgs());
        }
    }
    class DirectorySelectorForAnimationTachieFaceAttribute : DirectorySelectorAttribute
    {
        public override FrameworkElement Create() => new DirectorySelectorForAnimationTachieFace();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Relies on the selector being the first child; the bindings target it, not the grid.
            var editor = (DirectorySelector)((DirectorySelectorForAnimationTachieFace)control).Children[0];
            base.SetBindings(editor, itemProperties);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var editor = (DirectorySelector)((DirectorySelectorForAnimationTachieFace)control).Children[0];
            base.ClearBindings(editor);
        }
    }
}

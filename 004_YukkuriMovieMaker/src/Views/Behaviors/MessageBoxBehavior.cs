using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Shows the message box that the MessageBoxViewModel asks for and hands back the button pressed.
    /// </summary>
    public class MessageBoxBehavior : MessageBehavior<MessageBoxViewModel, MessageBoxViewModel.MessageBoxEventArgs>
    {
        protected override void OnRequested(object? sender, MessageBoxViewModel.MessageBoxEventArgs e)
        {
            e.Result = Window.GetWindow(AssociatedObject) is { } owner
                ? MessageBox.Show(owner, e.Message, e.Caption, e.Button, e.Image, e.DefaultResult, e.Options)
                : MessageBox.Show(e.Message, e.Caption, e.Button, e.Image, e.DefaultResult, e.Options);
        }
    }
}

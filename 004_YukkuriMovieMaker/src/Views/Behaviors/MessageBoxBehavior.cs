using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.Views.Behaviors
{
    /// <summary>
    /// Shows the message box a MessageBoxViewModel asks for and hands back the button pressed.
    /// </summary>
    public class MessageBoxBehavior : MessageBehavior<MessageBoxViewModel, MessageBoxViewModel.MessageBoxEventArgs>
    {
        protected override void OnRequested(object? sender, MessageBoxViewModel.MessageBoxEventArgs e)
        {
            // A request from a worker thread (the motion-tracking analyzer's download failure) is
            // shown on the behavior's own thread, where its window lives.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => OnRequested(sender, e));
                return;
            }
            // Owned by the window that holds the associated element, like the file dialogs.
            var owner = System.Windows.Window.GetWindow(AssociatedObject);
            e.Result = owner is null
                ? System.Windows.MessageBox.Show(e.Message, e.Caption, e.Button, e.Image, e.DefaultResult, e.Options)
                : System.Windows.MessageBox.Show(owner, e.Message, e.Caption, e.Button, e.Image, e.DefaultResult, e.Options);
        }
    }
}

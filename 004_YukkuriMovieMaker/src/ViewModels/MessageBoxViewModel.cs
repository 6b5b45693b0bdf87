/*
 * Show builds the request args with Result preset to the default result, raises the request, and
 * returns whatever Result holds once the handlers return. A handler answers by overwriting Result,
 * so with several handlers the last one to write wins.
 */
using System;
using System.Windows;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// Asks the view to show a message box. Without a listening view the answer is the default result.
    /// </summary>
    public class MessageBoxViewModel : MessageViewModel<MessageBoxViewModel.MessageBoxEventArgs>
    {
        public MessageBoxResult Show(string message, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxOptions options = MessageBoxOptions.None)
        {
            var e = new MessageBoxEventArgs(message, caption, button, image, defaultResult, options);
            Invoke(e);
            return e.Result;
        }

        public class MessageBoxEventArgs(string message, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult, MessageBoxOptions options) : EventArgs
        {
            public string Message { get; } = message;
            public string Caption { get; } = caption;
            public MessageBoxButton Button { get; } = button;
            public MessageBoxImage Image { get; } = image;
            public MessageBoxResult DefaultResult { get; } = defaultResult;
            public MessageBoxOptions Options { get; } = options;
            /// <summary>
            /// Stays at the default result when nobody is subscribed or no handler writes to it.
            /// </summary>
            public MessageBoxResult Result { get; set; } = defaultResult;
        }
    }
}

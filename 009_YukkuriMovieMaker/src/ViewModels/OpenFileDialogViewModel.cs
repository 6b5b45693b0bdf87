/*
 * Asks for a file path by raising a message that carries a filter. The answer is read from the
 * same arguments object once Invoke returns.
 */
using System;

namespace YukkuriMovieMaker.ViewModels
{
    class OpenFileDialogViewModel : MessageViewModel<OpenFileDialogViewModel.OpenFileDialogEventArgs>
    {
        public string Show(string Filter)
        {
            var args = new OpenFileDialogEventArgs(Filter);
            Invoke(args);
            // Whatever Invoke reaches must assign FilePath on args; otherwise the unset property
            // is returned.
            return args.FilePath;
        }

        public class OpenFileDialogEventArgs : EventArgs
        {
            public OpenFileDialogEventArgs(string filter)
            {
                Filter = filter;
            }

            public string Filter { get; }
            public string FilePath { get; set; }
        }
    }
}

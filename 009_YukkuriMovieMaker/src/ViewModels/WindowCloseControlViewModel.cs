using System.ComponentModel;
using System.Windows;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// Lets a dialog's view model veto or request the closing of the window that shows it.
    /// CloseRequested is raised only when the window itself is asked to close; Closing on every close.
    /// </summary>
    public class WindowCloseControlViewModel
    {
        bool closingByViewModel;

        public event CancelEventHandler? CloseRequested;
        public event CancelEventHandler? Closing;
        public event EventHandler? CloseAccepted;

        public void TryClose()
        {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            if (e.Cancel)
                return;
            closingByViewModel = true;
            CloseAccepted?.Invoke(this, EventArgs.Empty);
            closingByViewModel = false;
        }

        public void Attach(Window window)
        {
            CloseAccepted += (s, e) => window.Close();
            window.Closing += (s, e) =>
            {
                if (closingByViewModel)
                    return;
                CloseRequested?.Invoke(this, e);
                if (!e.Cancel)
                    Closing?.Invoke(this, e);
            };
        }
    }
}

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// Lets a view model close its window and veto closes. CloseRequested is raised when the window
    /// itself asks to close (title bar, Alt+F4); Closing is raised for every close, TryClose
    /// included; Closed after the window has closed. WindowCloseControlBehavior joins it to the window;
    /// TryClose may be called from any thread and before the window is attached.
    /// </summary>
    public class WindowCloseControlViewModel
    {
        public event EventHandler<CancelEventArgs>? CloseRequested;
        public event EventHandler<CancelEventArgs>? Closing;
        public event EventHandler? Closed;
        internal event EventHandler? CloseWindowRequested;

        bool isClosingByViewModel;

        /// <summary>
        /// Set once TryClose has passed the Closing handlers, until the window has closed: a window
        /// attached in between closes at once.
        /// </summary>
        internal bool IsCloseRequested { get; private set; }

        public void TryClose()
        {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            if (e.Cancel)
                return;
            IsCloseRequested = true;
            CloseWindow();
        }

        internal void CloseWindow()
        {
            isClosingByViewModel = true;
            CloseWindowRequested?.Invoke(this, EventArgs.Empty);
            isClosingByViewModel = false;
        }

        internal void OnWindowClosing(CancelEventArgs e)
        {
            if (isClosingByViewModel)
                return;
            CloseRequested?.Invoke(this, e);
            if (!e.Cancel)
                Closing?.Invoke(this, e);
        }

        internal void OnWindowClosed()
        {
            IsCloseRequested = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}

using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// A request a view model sends to its view (a dialog to show, say): Invoke raises Requested and
    /// returns once the view's handlers have run, so the handlers can write results into the args.
    /// </summary>
    public class MessageViewModel<T> : Bindable where T : EventArgs
    {
        public event EventHandler<T>? Requested;

        protected void Invoke(T e)
        {
            Requested?.Invoke(this, e);
        }
    }
}

using System;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// A request a view model sends to its view. Invoke raises Requested and returns after the
    /// handlers (a MessageBehavior in the view) have filled in the args.
    /// </summary>
    public class MessageViewModel<T> where T : EventArgs
    {
        public event EventHandler<T>? Requested;

        protected void Invoke(T e)
        {
            Requested?.Invoke(this, e);
        }
    }
}

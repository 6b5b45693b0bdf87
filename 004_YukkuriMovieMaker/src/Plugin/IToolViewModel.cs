/*
 * Contract for a tool's view model: a title, its state saved and restored as a ToolState, and an
 * event asking for another tool view.
 */
using System.ComponentModel;

namespace YukkuriMovieMaker.Plugin
{
    public interface IToolViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Suspension is allowed unless an implementation overrides this.
        /// </summary>
        bool CanSuspend => true;

        event EventHandler<CreateNewToolViewRequestedEventArgs>? CreateNewToolViewRequested;

        string Title { get; }

        ToolState SaveState();
        void LoadState(ToolState stateData);
    }
}

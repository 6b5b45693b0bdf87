/*
 * Exposes a read-only EditorInfo with property change notification.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.Behaviors
{
    internal interface IEditorInfoProvider : INotifyPropertyChanged
    {
        IEditorInfo EditorInfo { get; }
    }
}

/*
 * A canvas item's bounds as left, top, width and height, with change notification.
 */
using System.ComponentModel;

namespace YukkuriMovieMaker.Controls;

public interface IFastCanvasItemsControlViewModel : INotifyPropertyChanged
{
    double Left { get; }
    double Top { get; }
    double Width { get; }
    double Height { get; }
}

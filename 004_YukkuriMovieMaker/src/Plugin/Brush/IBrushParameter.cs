/*
 * Animatable, change-notifying brush settings that build an IBrushSource from the given graphics
 * devices and context.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Brush;

public interface IBrushParameter : INotifyPropertyChanged, INotifyPropertyChanging, IAnimatable
{
    IBrushSource CreateBrush(IGraphicsDevicesAndContext devices);
}

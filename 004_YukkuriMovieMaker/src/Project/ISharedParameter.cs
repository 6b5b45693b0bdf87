/*
 * Undoable, editable, animatable parameter with change notifications that returns a
 * SharedDataStore through GetSharedData.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    public interface ISharedParameter : IUndoRedoable, IEditable, INotifyPropertyChanged, INotifyPropertyChanging, IAnimatable
    {
        SharedDataStore GetSharedData();
    }
}

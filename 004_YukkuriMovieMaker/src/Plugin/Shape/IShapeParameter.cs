/*
 * Settings for a shape item, with undo/redo, edit sessions, change notification, animation and
 * sharing inherited. For one key-frame index it writes AviUtl exo strings either as a shape item
 * or as a mask filter, the mask form taking its own mask parameters. It creates the IShapeSource
 * that draws the shape on given devices.
 */
using System.Collections.Generic;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Shape;

public interface IShapeParameter : IUndoRedoable, IEditable, INotifyPropertyChanged, INotifyPropertyChanging, IAnimatable, ISharedParameter
{
    /// <summary>
    /// Exoの図形用のAviUtlの図形アイテムオブジェクト文字列のIEnumerableを作成する
    /// </summary>
    IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc);
    /// <summary>
    /// Exoの図形用のAviUtlフィルタオブジェクト文字列のIEnumerableを作成する
    /// </summary>
    IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters);

    /// <summary>
    /// The returned source is refreshed each time through its Update with a
    /// TimelineItemSourceDescription.
    /// </summary>
    IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices);
}

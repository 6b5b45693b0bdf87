/*
 * Settings for an audio-spectrum shape, with undo/redo, edit sessions, change notification,
 * animation and sharing inherited. For one key-frame index it writes AviUtl exo strings either as
 * a shape item or as a mask filter, and each form also takes spectrum output parameters. It also
 * creates the drawable source that renders the spectrum.
 */
using System.Collections.Generic;
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Shape;

public interface IAudioSpectrumParameter : IUndoRedoable, IEditable, INotifyPropertyChanged, INotifyPropertyChanging, IAnimatable, ISharedParameter
{
    /// <summary>
    /// Exoの図形用のAviUtlの図形アイテムオブジェクト文字列のIEnumerableを作成する
    /// </summary>
    IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc, AudioSpectrumExoOutputDescription spectrumParameters);
    /// <summary>
    /// Exoの図形用のAviUtlフィルタオブジェクト文字列のIEnumerableを作成する
    /// </summary>
    IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters, AudioSpectrumExoOutputDescription spectrumParameters);

    /// <summary>
    /// The returned source's Update takes the item description together with the spectrum as a
    /// float array.
    /// </summary>
    IAudioSpectrumSource CreateShapeSource(IGraphicsDevicesAndContext devices);
}

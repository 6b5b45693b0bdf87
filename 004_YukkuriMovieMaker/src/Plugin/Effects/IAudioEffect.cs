/*
 * An audio effect's user-facing state is a label, an on/off switch and a remark. Undo/redo, edit
 * sessions, animation, file and resource handling, and error reporting come from its base
 * interfaces. It creates an audio processor for a given duration, and it can express itself as
 * AviUtl filter object strings for one key-frame index.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;
using System.ComponentModel;

namespace YukkuriMovieMaker.Plugin.Effects;

public interface IAudioEffect : INotifyPropertyChanged, INotifyDataErrorInfo, IUndoRedoable, IEditable, IAnimatable, IFileItem, IResourceItem
{
    string Label { get; }
    bool IsEnabled { get; set; }
    string Remark { get; set; }

    /// <summary>
    /// <see cref="IAudioEffectProcessor"/>を作成する
    /// </summary>
    IAudioEffectProcessor CreateAudioEffect(TimeSpan duration);
    /// <summary>
    /// エフェクトを指定してAviUtl拡張編集のフィルタアイテムのobjectを作成する
    /// </summary>
    IEnumerable<string> CreateExoAudioFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription);
}

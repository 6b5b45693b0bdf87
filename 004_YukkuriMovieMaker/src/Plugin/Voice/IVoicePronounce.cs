/*
 * Editable, undoable pronunciation data whose default Clone is a JSON copy that throws
 * NullReferenceException instead of returning null.
 */
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;
using Json = YukkuriMovieMaker.Json.Json;

namespace YukkuriMovieMaker.Plugin.Voice;

public interface IVoicePronounce : IUndoRedoable, IEditable
{
    IVoicePronounce Clone()
    {
        return Json.Json.GetClone(this) ?? throw new NullReferenceException();
    }
}

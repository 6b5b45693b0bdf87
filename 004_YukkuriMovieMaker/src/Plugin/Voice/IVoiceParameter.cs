/*
 * Undoable voice parameters whose default Clone is a JSON round trip.
 */
using YukkuriMovieMaker.UndoRedo;
using Json = YukkuriMovieMaker.Json.Json;

namespace YukkuriMovieMaker.Plugin.Voice;

public interface IVoiceParameter : IUndoRedoable
{
    IVoiceParameter Clone() => Json.Json.GetClone(this);
}

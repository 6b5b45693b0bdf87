/*
 * Base for voice parameters, adding undo/redo state and the interface's default JSON Clone.
 */
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin.Voice;

public abstract class VoiceParameterBase : UndoRedoable, IVoiceParameter
{
}

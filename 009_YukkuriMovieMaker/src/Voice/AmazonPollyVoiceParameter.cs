/*
 * Declares no members of its own; only its base types supply behavior.
 */
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;


namespace YukkuriMovieMaker.Voice
{
    class AmazonPollyVoiceParameter : UndoRedoable, IVoiceParameter
    {
    }
}

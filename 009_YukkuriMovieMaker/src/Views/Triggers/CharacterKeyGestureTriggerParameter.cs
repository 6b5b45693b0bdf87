/*
 * Pairs a Character with an arbitrary data object in one immutable holder whose values are set
 * only by the constructor.
 */
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Views.Triggers
{
    class CharacterKeyGestureTriggerParameter
    {
        public CharacterKeyGestureTriggerParameter(Character character, object data)
        {
            Character = character;
            Data = data;
        }

        public Character Character { get; }
        public object Data { get; }
    }
}

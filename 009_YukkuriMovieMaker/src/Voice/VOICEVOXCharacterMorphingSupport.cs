/*
 * How far a VOICEVOX character supports morphing: all, itself only, none.
 */
using System.Text.Json.Serialization;

namespace YukkuriMovieMaker.Voice
{
    public enum VOICEVOXCharacterMorphingSupport
    {
        All,
        SelfOnly,
        Nothing,
    }
}

/*
 * Voice parameters for VOICEVOX: one holds a style ID and writes its settings into an audio query,
 * and a morphing variant adds a second style ID and a read-only morphing rate.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    public interface IVOICEVOXVoiceParameter : IVoiceParameter, IUndoRedoable, INotifyPropertyChanged
    {
        int StyleID { get; set; }
        void ApplyTo(IVOICEVOXAudioQuery audioQuery);
    }
    public interface IVOICEVOXVoiceParameterMorphingSupported : IVOICEVOXVoiceParameter, IVoiceParameter, IUndoRedoable, INotifyPropertyChanged
    {
        int MorphingStyleID { get; set; }
        double MorphingRate { get; }
    }
}

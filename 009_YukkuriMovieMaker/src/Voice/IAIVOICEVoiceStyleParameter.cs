/*
 * Undoable, observable voice style setting that reports whether it is default and writes itself
 * into a preset JSON object.
 */
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    interface IAIVOICEVoiceStyleParameter : IVoiceParameter, IUndoRedoable, INotifyPropertyChanged
    {
        bool IsDefault { get; }
        
        void ApplyTo(JObject presetJobj);
    }
}

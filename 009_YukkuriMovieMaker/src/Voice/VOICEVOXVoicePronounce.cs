/*
 * Wraps a VOICEVOX audio query as an undoable pronunciation object that the item editor shows full
 * width through a dedicated query editor. Assignments pass through Set. The parameterless
 * constructor starts from a new, empty query. BeginEdit and EndEditAsync do nothing, so changes
 * arrive only through the AudioQuery setter.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    class VOICEVOXVoicePronounce : UndoRedoable, IVoicePronounce
    {
        [Display(Name = " ")]
        [VOICEVOXAudioQueryEditor(PropertyEditorSize = PropertyEditorSize.FullWidth)]
        public IVOICEVOXAudioQuery AudioQuery { get => audioQuery; set => Set(ref audioQuery, value); }
        private IVOICEVOXAudioQuery audioQuery;

        public VOICEVOXVoicePronounce(IVOICEVOXAudioQuery audioQuery)
        {
            // The value goes through the property rather than the field, so even the first
            // assignment is made by Set.
            this.AudioQuery = audioQuery;
        }

        public VOICEVOXVoicePronounce()
        {
            AudioQuery = new VOICEVOXAudioQuery();
        }

        public void BeginEdit()
        {

        }

        public ValueTask EndEditAsync()
        {
            return ValueTask.CompletedTask;
        }
    }
}

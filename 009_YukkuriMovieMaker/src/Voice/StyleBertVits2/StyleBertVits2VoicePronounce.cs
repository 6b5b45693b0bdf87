/*
 * Carries the per-mora tone list edited for a Style-Bert-VITS2 line as one property on an
 * UndoRedoable base. BeginEdit and EndEditAsync do nothing, so each change is a single assignment
 * of a new list through Set.
 */
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    class StyleBertVits2VoicePronounce : UndoRedoable, IVoicePronounce
    {
        ImmutableList<StyleBertVits2MoraTone> tones = ImmutableList.Create<StyleBertVits2MoraTone>();

        [Display(Name = " ")]
        [StyleBertVits2ToneEditor]
        public ImmutableList<StyleBertVits2MoraTone> Tones
        {
            get => tones;
            set => Set(ref tones, value);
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

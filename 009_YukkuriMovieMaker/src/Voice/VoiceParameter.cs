/*
 * Carries only a speaking speed, starting at 100. It is shown as a percent slider from 50 to 200
 * and validated against 50–300. AquesTalk1VoiceParameter's converting constructor copies this
 * speed.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    internal sealed class VoiceParameter : UndoRedoable, IVoiceParameter
    {
        private int speed = 100;

        [Display(Name = nameof(Texts.VoiceParameterSpeedName), Description = nameof(Texts.VoiceParameterSpeedDesc), ResourceType = typeof(Texts), Order = 1)]
        [TextBoxSlider("F0", "％", 50, 200, Delay = -1)]
        [Range(50, 300)]
        [System.ComponentModel.DefaultValue(100d)]
        public int Speed
        {
            get => speed;
            set => Set(ref speed, value);
        }

    }
}

/*
 * The speed setting for SAPI5 voices, in percent, with changes recorded for undo.
 * SAPIVoiceSpeaker.GetRate turns it into a SAPI rate.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// Speed-only parameter of the SAPI voices; the old-format loader sets its Speed.
    /// </summary>
    internal sealed class SAPIVoiceParameter : UndoRedoable, IVoiceParameter
    {
        /// <summary>
        /// 100 percent maps to SAPI rate 0. With 10 rate steps, 300 maps to 10 and 50 maps to about
        /// -6.
        /// </summary>
        private int speed = 100;

        /// <summary>
        /// The slider spans 50 to 200, while the Range attribute accepts values up to 300.
        /// </summary>
        [Display(Name = nameof(Texts.SAPIVoiceParameterSpeedName), Description = nameof(Texts.SAPIVoiceParameterSpeedDesc), ResourceType = typeof(Texts), Order = 1)]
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

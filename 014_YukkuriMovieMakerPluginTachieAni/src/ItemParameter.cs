/*
 * Adds one per-item setting to the shared face-part parameters: a boolean that starts false and is
 * shown as a toggle slider.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using static YukkuriMovieMaker.Resources.Localization.Texts;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    internal class ItemParameter : ParameterBase, ITachieItemParameter
    {
        #region パラメータ

        bool isHiddenWhenNoSpeech = false;
        /// <summary>
        /// The name and description are looked up by key in the localization Texts resources. Order
        /// 1 sets this property's place in the property panel.
        /// </summary>
        [Display(Name = $"{nameof(ItemParameterIsHiddenWhenNoSpeechName)}", Description = $"{nameof(ItemParameterIsHiddenWhenNoSpeechDesc)}", Order = 1, ResourceType = typeof(Resources.Localization.Texts))]
        [ToggleSlider]
        public bool IsHiddenWhenNoSpeech { get => isHiddenWhenNoSpeech; set => Set(ref isHiddenWhenNoSpeech, value); }

        #endregion
    }
}

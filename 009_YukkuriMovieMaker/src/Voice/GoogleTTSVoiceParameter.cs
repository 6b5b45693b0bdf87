/*
 * Holds the undoable speed and pitch settings for a Google Cloud Text-to-Speech voice; each setter
 * goes through UndoRedoable's Set, and the attributes give the editor its labels, allowed range,
 * default and slider.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;
class GoogleTTSVoiceParameter : UndoRedoable, IVoiceParameter
{
    /// <summary>
    /// Speed is a percentage starting at 100, the normal rate; pitch starts at 0.
    /// </summary>
    private int speed = 100;
    private int pitch;

    [Display(Name = nameof(Texts.GoogleTTSVoiceParameterSpeedName), ResourceType = typeof(Texts), Order = 1, Description = nameof(Texts.GoogleTTSVoiceParameterSpeedDesc))]
    [Range(25, 400)]
    [DefaultValue(100d)]
    [TextBoxSlider("F0", "％", 25, 200, Delay = -1)]
    public virtual int Speed { get => speed; set => Set(ref speed, value); }

    [Display(Name = nameof(Texts.GoogleTTSVoiceParameterPitchName), ResourceType = typeof(Texts), Order = 1, Description = nameof(Texts.GoogleTTSVoiceParameterPitchDesc))]
    [Range(-20, 20)]
    [DefaultValue(0d)]
    [TextBoxSlider("F2", "", -20, 20, Delay = -1)]
    public virtual int Pitch { get => pitch; set => Set(ref pitch, value); }
}

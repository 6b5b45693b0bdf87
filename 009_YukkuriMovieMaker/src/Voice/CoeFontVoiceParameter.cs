/*
 * Holds the per-item synthesis settings for this voice as undo-tracked properties. Each property
 * has localized display text, a Range for validation and TextBoxSlider settings for the property
 * editor.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.ItemEditor.PropertyEditors;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;
public class CoeFontVoiceParameter : UndoRedoable, Plugin.Voice.IVoiceParameter
{
    private string? style;
    [Display(Name = nameof(Texts.CoeFontVoiceParameterStyleName), Description = nameof(Texts.CoeFontVoiceParameterStyleDesc), Order = 1, ResourceType = typeof(Texts))]
    [CoeFontStyleComboBox]
    public string? Style
    {
        get => style;
        set => Set(ref style, value);
    }

    /// <summary>
    /// Keep each field initializer equal to its DefaultValue attribute (100, 0, 0.7, 0.4, 100) so a
    /// new object already holds the defaults it declares.
    /// </summary>
    private double speed = 100;
    /// <summary>
    /// Range allows 10 to 1000, while the TextBoxSlider arguments give 10 and 200 with a "%" unit.
    /// </summary>
    [Display(Name = nameof(Texts.CoeFontVoiceParameterSpeedName), Description = nameof(Texts.CoeFontVoiceParameterSpeedDesc), Order = 1, ResourceType = typeof(Texts))]
    [Range(10, 1000)]
    [DefaultValue(100d)]
    [TextBoxSlider("F1", "%", 10, 200, Delay = -1)]
    public double Speed
    {
        get => speed;
        set => Set(ref speed, value);
    }

    private double pitch;
    /// <summary>
    /// Range allows -3000 to 3000, while the TextBoxSlider arguments give -1200 and 1200 with no
    /// unit text.
    /// </summary>
    [Display(Name = nameof(Texts.CoeFontVoiceParameterPitchName), Description = nameof(Texts.CoeFontVoiceParameterPitchDesc), Order = 1, ResourceType = typeof(Texts))]
    [Range(-3000, 3000)]
    [DefaultValue(0d)]
    [TextBoxSlider("F1", "", -1200, 1200, Delay = -1)]
    public double Pitch
    {
        get => pitch;
        set => Set(ref pitch, value);
    }

    private double kuten = 0.7;
    /// <summary>
    /// Range allows 0 to 5, while the TextBoxSlider arguments give 0 and 2 with the Texts.SecUnit
    /// label.
    /// </summary>
    [Display(Name = nameof(Texts.CoeFontVoiceParameterKutenName), Description = nameof(Texts.CoeFontVoiceParameterKutenDesc), Order = 1, ResourceType = typeof(Texts))]
    [Range(0, 5)]
    [DefaultValue(0.7)]
    [TextBoxSlider("F2", nameof(Texts.SecUnit), 0, 2, Delay = -1, ResourceType = typeof(Texts))]
    public double Kuten
    {
        get => kuten;
        set => Set(ref kuten, value);
    }

    private double toten = 0.4;
    /// <summary>
    /// Range and the TextBoxSlider arguments match at 0.2 to 2, so unlike Kuten it cannot go to
    /// zero.
    /// </summary>
    [Display(Name = nameof(Texts.CoeFontVoiceParameterTotenName), Description = nameof(Texts.CoeFontVoiceParameterTotenDesc), Order = 1, ResourceType = typeof(Texts))]
    [Range(0.2, 2)]
    [DefaultValue(0.4)]
    [TextBoxSlider("F2", nameof(Texts.SecUnit), 0.2, 2, Delay = -1, ResourceType = typeof(Texts))]
    public double Toten
    {
        get => toten;
        set => Set(ref toten, value);
    }

    private double intonation = 100;
    /// <summary>
    /// Range and the TextBoxSlider arguments match at 0 to 200.
    /// </summary>
    [Display(Name = nameof(Texts.CoeFontVoiceParameterIntonationName), Description = nameof(Texts.CoeFontVoiceParameterIntonationDesc), Order = 1, ResourceType = typeof(Texts))]
    [Range(0, 200)]
    [DefaultValue(100d)]
    [TextBoxSlider("F1", "%", 0, 200, Delay = -1)]
    public double Intonation
    {
        get => intonation;
        set => Set(ref intonation, value);
    }
}

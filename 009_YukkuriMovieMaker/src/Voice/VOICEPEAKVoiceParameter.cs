/*
 * Holds VOICEPEAK speed, pitch and a list of per-emotion parameters as undoable, change-notifying
 * settings. Speed defaults to 100 within 50 to 200, and pitch defaults to 0 within -300 to 300.
 * When the Emotions list is replaced, its change subscriptions are rewired. As a result, edits
 * inside any current emotion item surface as changes of this object, named "Emotions." plus the
 * inner property.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;

internal class VOICEPEAKVoiceParameter : UndoRedoable, IVoiceParameter
{
    private double speed = 100;
    [Display(Name = "VOICEPEAKVoiceParameterSpeedName", Description = "VOICEPEAKVoiceParameterSpeedDesc", Order = 1, ResourceType = typeof(Texts))]
    [Range(50, 200)]
    [DefaultValue(100d)]
    [TextBoxSlider("F0", "%", 50, 200, Delay = -1)]
    public double Speed { get => speed; set => Set(ref speed, value); }

    private double pitch;
    [Display(Name = "VOICEPEAKVoiceParameterPitchName", Description = "VOICEPEAKVoiceParameterPitchDesc", Order = 1, ResourceType = typeof(Texts))]
    [Range(-300, 300)]
    [DefaultValue(0d)]
    [TextBoxSlider("F0", "%", -300, 300, Delay = -1)]
    public double Pitch { get => pitch; set => Set(ref pitch, value); }

    private ImmutableList<VOICEPEAKEmotionParameter> emotions = [];
    [Display(AutoGenerateField = true)]
    public ImmutableList<VOICEPEAKEmotionParameter> Emotions
    {
        get => emotions;
        set
        {
            var before = emotions;
            // Subscriptions change only when Set reports a new list. Dropped items are
            // unsubscribed and newly added ones subscribed, so items in both lists keep exactly
            // one handler.
            if (Set(ref emotions, value))
            {
                foreach (var item in before.Except(emotions))
                {
                    item.PropertyChanged -= AddedEmotion_PropertyChanged;
                }
                foreach (var item in emotions.Except(before))
                {
                    item.PropertyChanged += AddedEmotion_PropertyChanged;
                }
            }
        }
    }

    private void AddedEmotion_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // The prefix lets listeners tell an item edit such as "Emotions.Value" apart from a
        // replacement of the whole list.
        OnPropertyChanged("Emotions." + e.PropertyName);
    }
}

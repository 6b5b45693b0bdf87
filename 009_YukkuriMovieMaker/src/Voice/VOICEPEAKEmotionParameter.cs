/*
 * Holds one emotion's key and its intensity as an undoable, change-notifying item. The intensity
 * is 0 to 100 percent, and its label is derived from Key by the emotion display attribute.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice;

internal class VOICEPEAKEmotionParameter : UndoRedoable
{
    private string key;
    public string Key { get => key; set => Set(ref key, value); }

    private double value;
    [VOICEPEAKEmotionDisplay]
    [Range(0, 100)]
    [DefaultValue(0d)]
    [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
    public double Value { get => value; set => Set(ref this.value, value); }
}

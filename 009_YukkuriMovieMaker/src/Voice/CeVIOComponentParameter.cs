/*
 * Holds one named CeVIO component value as a percentage from 0 to 100, defaulting to 0, with
 * changes routed through Set.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    internal class CeVIOComponentParameter : UndoRedoable
    {
        public string Key
        {
            get => key;
            set => Set(ref key, value);
        }
        private string key;
        [CeVIOComponentDisplay]
        [TextBoxSlider("F0", "%", 0, 100, Delay = -1)]
        [Range(0, 100)]
        [System.ComponentModel.DefaultValue(0d)]
        public double Value
        {
            // In the getter, value names the field. The setter needs this.value because there
            // value is the incoming argument.
            get => value;
            set => Set(ref this.value, value);
        }
        private double value;
    }
}

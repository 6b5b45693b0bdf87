/*
 * Holds one double on an UndoRedoable base: writes go through the base's Set rather than straight
 * to the field, and GetClone builds a new instance from the same number.
 */
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Commons
{
    public class AnimationValue : UndoRedoable
    {
        double _value;

        public double Value { get => _value; set => Set(ref _value, value); }

        public AnimationValue()
        {
        }

        public AnimationValue(double value)
        {
            _value = value;
        }

        public AnimationValue GetClone()
        {
            return new AnimationValue(_value);
        }
    }
}

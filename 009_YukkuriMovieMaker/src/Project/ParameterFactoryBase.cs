/*
 * Reuses the current shared parameter object when its runtime type already matches the type mapped
 * to the enum key. Otherwise it builds a new instance of the mapped type and hands over the old
 * object's shared data.
 */
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Project
{
    public abstract class ParameterFactoryBase<T, U> where T : Enum where U : SharedParameterBase
    {
        protected abstract Dictionary<T, Type> GetParameterTypes();
        private bool NeedCreate(T type, U? current)
        {
            return current is null || GetParameterTypes()[type] != current.GetType();
        }
        public U CreateParameterIfNeed(T type, U? current)
        {
            if (!NeedCreate(type, current))
            {
                return current!;
            }
            var dataStore = current?.GetSharedData();
            // The mapped type needs a constructor that takes the shared data, which is null when
            // there is no current object. A key missing from the dictionary throws
            // KeyNotFoundException here.
            return (U)Activator.CreateInstance(GetParameterTypes()[type], dataStore)!;
        }
    }
}

/*
 * Lets parameter objects pass state to one another through a SharedDataStore that keeps at most
 * one object per runtime type. A derived parameter fills itself from a supplied store when it is
 * constructed, and writes its state back whenever GetSharedData is called.
 */
using YukkuriMovieMaker.Commons;
using System.Collections.Generic;
using System.Linq;

namespace YukkuriMovieMaker.Project
{
    public class SharedDataStore
    {
        private readonly List<object> data = new List<object>();

        /// <summary>
        /// Returns the first stored object assignable to T, so a base or interface type can match a
        /// derived entry. Returns default when nothing matches.
        /// </summary>
        public T? Load<T>()
        {
            return data.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Replacement is by exact runtime type: an earlier object of the same type is dropped
        /// before the new one is appended, while objects of subtypes stay in the list.
        /// </summary>
        public void Save(object value)
        {
            data.RemoveAll(x => x.GetType() == value.GetType());
            data.Add(value);
        }
    }

    public abstract class SharedParameterBase : Animatable, ISharedParameter
    {
        public SharedParameterBase()
        {
            store = new SharedDataStore();
        }

        /// <summary>
        /// this() runs first, and its store is then replaced. LoadSharedData runs inside the base
        /// constructor, before any derived constructor body. A call with no arguments binds to the
        /// parameterless constructor, which never loads.
        /// </summary>
        public SharedParameterBase(SharedDataStore? store = null) : this()
        {
            this.store = store ?? new SharedDataStore();
            LoadSharedData(this.store);
        }

        readonly SharedDataStore store;
        protected abstract void SaveSharedData(SharedDataStore store);

        protected abstract void LoadSharedData(SharedDataStore store);

        /// <summary>
        /// Saves the current state first, so the returned store is up to date; it is the same
        /// instance this object keeps using.
        /// </summary>
        public SharedDataStore GetSharedData()
        {
            SaveSharedData(store);
            return store;
        }
    }
}

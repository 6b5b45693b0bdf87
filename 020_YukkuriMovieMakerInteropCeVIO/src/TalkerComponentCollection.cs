/*
 * Copies a COM component collection into a list of TalkerComponent wrappers when built, so Length
 * and the number indexer use the list and make no COM call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    internal class TalkerComponentCollection
    {
        readonly List<TalkerComponent> talkerComponentCollection;

        public int Length => talkerComponentCollection.Count;

        public TalkerComponent this[int index] => talkerComponentCollection[index];

        /// <summary>
        /// Single throws when no component, or more than one, has this name; each comparison reads
        /// Name from COM.
        /// </summary>
        public TalkerComponent this[string name] => talkerComponentCollection.Where(x => x.Name == name).Single();

        public TalkerComponentCollection(object target)
        {
            this.talkerComponentCollection = new List<TalkerComponent>();
            foreach (var t in (IEnumerable)target)
            {
                this.talkerComponentCollection.Add(new TalkerComponent(t));
            }
        }
    }
}

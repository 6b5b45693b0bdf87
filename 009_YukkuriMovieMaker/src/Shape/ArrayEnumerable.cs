using System.Collections;

namespace YukkuriMovieMaker.Shape
{
    /// <summary>
    /// Read-only enumerable view over an array. LinePointsEditor hands one to its TargetPoints
    /// property, so each update is a new instance the binding sees as changed.
    /// </summary>
    internal sealed class ArrayEnumerable<T>(T[] items) : IEnumerable<T>
    {
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)items).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}

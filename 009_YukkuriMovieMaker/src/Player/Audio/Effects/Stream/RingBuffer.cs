/*
 * Keeps values in a circular array: start is the slot of the oldest unread value and length the
 * number unread, so writes go after them and reads take from start, both wrapping with modulo.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects.Stream
{
    /// <summary>
    /// A first-in first-out buffer that grows when a write does not fit; AccessValue(i) peeks
    /// the i-th value still to be read.
    /// </summary>
    public class RingBuffer<T>(int capacity)
    {
        T[] items = new T[capacity];
        int start;
        int length;

        public int GetReadableLength() => length;

        public void Clear()
        {
            start = 0;
            length = 0;
        }

        public T AccessValue(int index) => items[(start + index) % items.Length];

        public void Write(T[] source, int offset, int count)
        {
            if (length + count > items.Length)
            {
                // The unread values are copied in order into the new array, which is why start
                // goes back to 0. Example: capacity 4 holding 3, writing 2 grows to Math.Max(5, 8)
                // = 8.
                var grown = new T[Math.Max(length + count, items.Length * 2)];
                for (var i = 0; i < length; i++) grown[i] = AccessValue(i);
                items = grown;
                start = 0;
            }
            for (var i = 0; i < count; i++)
            {
                items[(start + length + i) % items.Length] = source[offset + i];
            }
            length += count;
        }

        public int Read(T[] dest, int offset, int count)
        {
            count = Math.Min(count, length);
            for (var i = 0; i < count; i++) dest[offset + i] = AccessValue(i);
            // The guard also skips the modulo when nothing is read, so an array of length 0 never
            // divides by zero.
            if (count > 0) start = (start + count) % items.Length;
            length -= count;
            return count;
        }
    }
}

/*
 * A one-slot mailbox: Set overwrites any value still pending, and TryTake hands it out once and
 * clears it. Both run under one lock, so older unread values are dropped.
 */
namespace YukkuriMovieMaker.Player.Video
{
    internal sealed class LatestValueGate<T>
    {
        private readonly object gate = new();
        private bool hasValue;
        private T? latest;

        public void Set(T value)
        {
            lock (gate)
            {
                latest = value;
                hasValue = true;
            }
        }

        public bool TryTake(out T? value)
        {
            lock (gate)
            {
                // Even when false is returned, value receives the last stored value, which may
                // already have been taken.
                value = latest;
                if (!hasValue)
                {
                    return false;
                }

                hasValue = false;
                return true;
            }
        }
    }
}

/*
 * Keeps at most one GraphicsDevices instance for reuse across item editors, behind a single lock.
 * Rent takes the cached instance if its Direct3D device has not been removed, and otherwise
 * creates a new one. Return clears the instance's cache provider and stores it only if the slot is
 * empty and Shutdown has not run; otherwise it disposes it. Disposal always happens outside the
 * lock.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor;

static class ItemEditorGraphicsDevicesCache
{
    private static readonly object locker = new();
    private static GraphicsDevices? cached;
    private static bool isShutdown;

    public static GraphicsDevices Rent()
    {
        // Holds a cached instance whose device was removed. The finally block disposes it after
        // the lock is released, even if building the replacement GraphicsDevices throws.
        GraphicsDevices? release = null;
        try
        {
            lock (locker)
            {
                var gd = cached;
                cached = null;
                if (gd is not null)
                {
                    if (gd.D3D.Device.DeviceRemovedReason.Success)
                    {
                        return gd;
                    }
                    release = gd;
                }
            }
            return new GraphicsDevices();
        }
        finally
        {
            release?.Dispose();
        }
    }

    public static void Return(GraphicsDevices devices)
    {
        devices.CacheProvider.Clear();
        lock (locker)
        {
            if (!isShutdown && cached is null)
            {
                cached = devices;
                return;
            }
        }
        devices.Dispose();
    }

    public static void Shutdown()
    {
        GraphicsDevices? release;
        lock (locker)
        {
            isShutdown = true;
            release = cached;
            cached = null;
        }
        release?.Dispose();
    }

    /// <summary>
    /// Clears the shutdown flag so that Return can cache an instance again after Shutdown.
    /// </summary>
    internal static void ResetForTest()
    {
        GraphicsDevices? release;
        lock (locker)
        {
            isShutdown = false;
            release = cached;
            cached = null;
        }
        release?.Dispose();
    }
}

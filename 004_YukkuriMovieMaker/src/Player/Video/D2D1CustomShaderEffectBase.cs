/*
 * Wraps a native Direct2D effect pointer for a custom shader effect. Create registers the
 * implementation type with the factory on first use, then creates an instance on the device
 * context. A zero pointer marks an effect that could not be created, and IsEnabled reports it.
 */
using System.Runtime.Versioning;
using System.Threading;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video
{
    public class D2D1CustomShaderEffectBase : ID2D1Effect
    {
        public D2D1CustomShaderEffectBase(nint ptr) : base(ptr)
        {
        }

        public bool IsEnabled => NativePointer != IntPtr.Zero;

        private static readonly Lock locker = new();

        protected static IntPtr Create<T>(Commons.IGraphicsDevicesAndContext devices) where T : ID2D1EffectImpl, new()
        {
            try
            {
                // The lock stops two threads from both finding the type's GUID unregistered and
                // then both registering it.
                lock (locker)
                {
                    if (!devices.D2D.Factory.GetRegisteredEffects().Contains(typeof(T).GUID))
                    {
#pragma warning disable CA1416 // プラットフォームの互換性を検証
                        devices.D2D.Factory.RegisterEffect<T>();
#pragma warning restore CA1416 // プラットフォームの互換性を検証
                    }
                }

#pragma warning disable CA1416 // プラットフォームの互換性を検証
                return devices.DeviceContext.CreateEffect(typeof(T).GUID);
#pragma warning restore CA1416 // プラットフォームの互換性を検証
            }
            catch (Exception e) when (e.HResult == -2147024809) // E_INVALIDARG
            {
                // Only an invalid-argument failure becomes a zero pointer; any other exception
                // still propagates.
                return IntPtr.Zero;
            }
        }
    }
}

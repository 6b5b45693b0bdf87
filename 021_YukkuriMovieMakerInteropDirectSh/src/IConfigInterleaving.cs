using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IConfigInterleaving Interface
    /// </summary>
    [Guid("BEE3D220-157B-11d0-BD23-00A0C911CE86")]
    public partial class IConfigInterleaving : ComObject
    {
        /// <summary>
        /// Wraps the pointer directly; zero is not rejected.
        /// </summary>
        public IConfigInterleaving(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IConfigInterleaving(System.IntPtr nativePtr)
        {
            // A zero pointer maps to null.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IConfigInterleaving(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets Mode
        /// </summary>
        public InterleavingMode Mode { get => GetMode();}
    }
}

using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IConfigAviMux Interface
    /// </summary>
    [Guid("5ACD6AA0-F482-11ce-8B67-00AA00A3F1A6")]
    public partial class IConfigAviMux : ComObject
    {
        /// <summary>
        /// Stores the pointer without validation.
        /// </summary>
        public IConfigAviMux(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IConfigAviMux(System.IntPtr nativePtr)
        {
            // Zero yields null rather than a wrapper.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IConfigAviMux(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets/Sets MasterStream
        /// </summary>
        public int MasterStream { get => GetMasterStream(); set => SetMasterStream(value); }
        
        /// <summary>
        /// Gets/Sets OutputCompatibilityIndex
        /// </summary>
        public SharpGen.Runtime.RawBool OutputCompatibilityIndex { get => GetOutputCompatibilityIndex(); set => SetOutputCompatibilityIndex(value); }
    }
}

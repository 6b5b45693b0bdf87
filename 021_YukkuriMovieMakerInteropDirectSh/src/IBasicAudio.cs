using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// IBasicAudio Interface
    /// </summary>
    [Guid("56a868b3-0ad4-11ce-b03a-0020af0ba770")]
    public partial class IBasicAudio : IDispatch
    {
        /// <summary>
        /// Derives from the dispatch wrapper and passes the pointer up unchanged.
        /// </summary>
        public IBasicAudio(System.IntPtr nativePtr) : base(nativePtr) { }
        
        /// <summary>
        /// Constructor that performs a cast of the <paramref name="nativePtr"/>.
        /// </summary>
        public static explicit operator IBasicAudio(System.IntPtr nativePtr)
        {
            // Zero becomes null; other pointers are wrapped as given.
            if ( nativePtr != System.IntPtr.Zero )
            {
                return new IBasicAudio(nativePtr);
            }
            return null;
        }
        
        /// <summary>
        /// Gets Volume
        /// </summary>
        public int Volume { get => GetVolume();}
        
        /// <summary>
        /// Gets Balance
        /// </summary>
        public int Balance { get => GetBalance();}
    }
}

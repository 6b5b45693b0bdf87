using System;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    public partial struct AMCOPPStatusOutput
    {
        /// <summary>
        /// The fields are laid out in order: 16 bytes of Guid, 4 bytes of int, then the 4076-byte
        /// inline block, 4096 bytes in all. Keep this order and the array length matching the
        /// managed copies.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct __Native
        {
            /// <summary>
            /// A GUID that indicates the specific KDI that was supplied with the request.
            /// </summary>
            public System.Guid MacKDI;
            /// <summary>
            /// Specifies the bytes of the certificate to return or that were successfuly processed.
            /// </summary>
            public int SizeData;
            /// <summary>
            /// <p>Bitmap that indicates the specific request that this structure is being operated against. Every implemented request bit should be set to indicate the corresponding status value.</p>
            /// </summary>
            public unsafe fixed byte COPPStatus[4076];
        }
    }
}

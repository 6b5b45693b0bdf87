using System;
using System.Linq;
using System.Runtime.InteropServices;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// Output structure for a get COPPStatus request.
    /// </summary>
    public partial struct AMCOPPStatusOutput
    {
        /// <summary>
        /// <p>Indicates the key data information for retreiving one status request from one data exchange key. This parameter is ignored when setting a status request.</p>
        /// </summary>
        public System.Guid MacKDI;

        /// <summary>
        /// Specifies the bytes of the certificate to return or that were successfuly processed.
        /// </summary>
        public int SizeData;

        internal byte[] _COPPStatus;
        /// <summary>
        /// <p>Bitmap that indicates the specific request that this structure is being operated against. Every implemented request bit should be set to indicate the corresponding status value.</p>
        /// </summary>
        public byte[] COPPStatus
        {
            get
            {
                // A null field is replaced on first read by a zeroed 4076-byte array, so the
                // marshal methods always have a buffer to pin.
                return _COPPStatus ?? (_COPPStatus = new byte[4076]);
            }
            set
            {
                // Any array is stored as given. Both copies move exactly 4076 bytes, so an
                // assigned array must hold at least that many, and an empty one throws when
                // element 0 is taken.
                _COPPStatus = value;
            }
        }

        #region Internal Methods
        /// <summary>
        /// There is nothing to release here because every native field is stored inline, with no
        /// pointers or handles.
        /// </summary>
        internal void __MarshalFree(ref __Native @ref)
        {
        }

        internal unsafe void __MarshalFrom(ref __Native @ref)
        {
            this.MacKDI = @ref.MacKDI;
            this.SizeData = @ref.SizeData;
            {
                // The whole status block is copied without regard to SizeData.
                fixed (byte* pCOPPStatus = &COPPStatus[0], pNativeCOPPStatus = @ref.COPPStatus)
                MemoryHelpers.CopyMemory(pCOPPStatus, pNativeCOPPStatus, 4076u);
            }
        }

        internal unsafe void __MarshalTo(ref __Native @ref)
        {
            @ref.MacKDI = this.MacKDI;
            @ref.SizeData = this.SizeData;
            {
                fixed (byte* pCOPPStatus = &COPPStatus[0], pNativeCOPPStatus = @ref.COPPStatus)
                MemoryHelpers.CopyMemory(pNativeCOPPStatus, pCOPPStatus, 4076u);
            }
        }
        #endregion
    }
}

/*
 * Wraps the native wipe transform interface and exposes ten read-only settings: mask number,
 * scale, offset and replication on both axes, and border color, width and softness.
 */
using System;
using SharpGen.Runtime;

namespace YukkuriMovieMaker.Interop.DirectShow
{
    /// <summary>
    /// <p>Sets and retrieves the properties of the SMPTE wipe transform.</p>
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("DE75D011-7A65-11D2-8CEA-00A0C9441E20")]
    public partial class IDxtJpeg : SharpGen.Runtime.CppObject
    {
        public IDxtJpeg(System.IntPtr nativePtr) : base(nativePtr)
        {
        }

        public static explicit operator YukkuriMovieMaker.Interop.DirectShow.IDxtJpeg(System.IntPtr nativePtr)
        {
            // A zero pointer gives null, and otherwise each cast allocates a new wrapper over the
            // same pointer.
            return nativePtr == System.IntPtr.Zero ? null : new YukkuriMovieMaker.Interop.DirectShow.IDxtJpeg(nativePtr);
        }

        /// <summary>
        /// Like every property here, this has no backing field and calls its getter on each read,
        /// so values are never cached.
        /// </summary>
        public int MaskNum => GetMaskNum();

        public double ScaleX => GetScaleX();

        public double ScaleY => GetScaleY();

        public int OffsetX => GetOffsetX();

        public int OffsetY => GetOffsetY();

        public int ReplicateX => GetReplicateX();

        public int ReplicateY => GetReplicateY();

        public int BorderColor => GetBorderColor();

        public int BorderWidth => GetBorderWidth();

        public int BorderSoftness => GetBorderSoftness();
    }
}

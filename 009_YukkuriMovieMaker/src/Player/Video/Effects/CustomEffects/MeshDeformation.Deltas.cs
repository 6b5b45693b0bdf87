using System.Numerics;
using System.Runtime.CompilerServices;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    partial class MeshDeformation
    {
        partial class EffectImpl
        {
            partial struct ConstantBuffer
            {
                /// <summary>
                /// Point slots Vertex0..P1023, one every 16 bytes (P1024 sits after Top, outside
                /// the run).
                /// </summary>
                public const int DeltaCount = 1024;

                /// <summary>
                /// The control-point offsets in index order, read from their 16-byte slots.
                /// </summary>
                public readonly Vector2[] GetDeltas()
                {
                    var deltas = new Vector2[DeltaCount];
                    ref var start = ref Unsafe.As<ConstantBuffer, byte>(ref Unsafe.AsRef(in this));
                    for (int i = 0; i < deltas.Length; i++)
                        deltas[i] = Unsafe.ReadUnaligned<Vector2>(ref Unsafe.Add(ref start, i * 16));
                    return deltas;
                }
            }
        }
    }
}

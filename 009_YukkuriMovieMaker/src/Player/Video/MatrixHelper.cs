using System.Numerics;

namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// Point transforms through a 4x4 matrix that may carry a perspective term.
    /// </summary>
    static class MatrixHelper
    {
        /// <summary>
        /// Transforms a point as a homogeneous coordinate (w = 1) and divides by the resulting w.
        /// </summary>
        public static Vector3 Transform(Vector3 point, Matrix4x4 matrix)
        {
            var v = Vector4.Transform(new Vector4(point, 1), matrix);
            return v.W == 0 ? new Vector3(v.X, v.Y, v.Z) : new Vector3(v.X, v.Y, v.Z) / v.W;
        }
    }
}

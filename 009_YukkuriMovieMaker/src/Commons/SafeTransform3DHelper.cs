/*
 * Keeps a Direct2D crop from passing broken transform output downstream. Apply first opens the
 * crop to the whole float range, then reads the local bounds of the transformed image. If any edge
 * sits exactly at the float-to-int conversion limit (±2147483648), the output counts as broken and
 * the crop shrinks to a 4096-unit square centred on the origin.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using System.Numerics;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Transform3dEffect の範囲外がNaNになる問題の対策
    /// D2D1_FTOI_INSTRUCTION_InPerpSpaceをいったん2048に収めて回避
    /// </summary>
    internal class SafeTransform3DHelper
    {
        // 浮動小数点数から整数への変換命令での最大/最小入力値
        private const float D3D11_FTOI_INSTRUCTION_MAX_INPUT = 2147483648.0f;
        private const float D3D11_FTOI_INSTRUCTION_MIN_INPUT = -2147483648.0f;
        /// <summary>
        /// 表示が壊れたら枠を返してCropping
        /// </summary>
        /// <param name="deviceContext">出力に使うコンテキスト</param>
        /// <param name="cropEffect">クロップ</param>
        /// <param name="renderOutput">変形後</param>
        public static void Apply(ID2D1DeviceContext deviceContext, Crop cropEffect, ID2D1Image renderOutput)
        {
            {
                // Reset on every call so a clamp set by an earlier call does not persist.
                cropEffect.Rectangle = new Vector4(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue);
                var r = deviceContext.GetImageLocalBounds(renderOutput);
                // Example: Left = -2147483648 matches, so the rectangle becomes (-2048, -2048,
                // 2048, 2048); any bound inside the limits leaves the open rectangle in place.
                if (r.Left == D3D11_FTOI_INSTRUCTION_MIN_INPUT
                    || r.Top == D3D11_FTOI_INSTRUCTION_MIN_INPUT
                    || r.Right == D3D11_FTOI_INSTRUCTION_MAX_INPUT
                    || r.Bottom == D3D11_FTOI_INSTRUCTION_MAX_INPUT)
                {
                    cropEffect.Rectangle = new Vector4(-2048, -2048, 2048, 2048);
                }
            }
        }
    }
}

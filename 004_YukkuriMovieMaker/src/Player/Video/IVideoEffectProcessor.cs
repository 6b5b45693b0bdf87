/*
 * A video effect drawing from an input image set by SetInput and removed by ClearInput; Update
 * returns a DrawDescription.
 */
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video;

/// <summary>
/// 映像エフェクトのソース
/// </summary>
public interface IVideoEffectProcessor : IDrawable
{
    DrawDescription Update(EffectDescription effectDescription);
    void SetInput(ID2D1Image input);
    void ClearInput();
}

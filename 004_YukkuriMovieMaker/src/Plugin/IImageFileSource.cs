/*
 * An image loaded from a file, exposed as a disposable Direct2D bitmap.
 */
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Plugin;

/// <summary>
/// 画像ファイルから作成された画像ソースのインターフェイス
/// </summary>
public interface IImageFileSource : IDisposable
{
    ID2D1Bitmap Output { get; }
}

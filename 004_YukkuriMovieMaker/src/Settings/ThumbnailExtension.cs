/*
 * Thumbnail image formats, numbered from 1, so 0 names no member.
 */
namespace YukkuriMovieMaker.Settings
{
    public enum ThumbnailExtension
    {
        Png = 1,
        PngAlpha = 2,
        Jpeg = 3,
    }
}

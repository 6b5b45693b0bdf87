/*
 * A subtitle file exposes its items and saves to a path; each implementing type declares its
 * extensions statically.
 */
namespace YukkuriMovieMaker.Commons;

public interface ISubtitleFile<out T>
    where T : ISubtitleItem
{
    static abstract string[] Extensions { get; }

    void Save(string path);

    IEnumerable<T> Items { get; }
}

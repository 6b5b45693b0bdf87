/*
 * Descriptive data for an effect: its id, name, categories and keywords, plus flags such as
 * obsolete.
 */
namespace YukkuriMovieMaker.Plugin;

public interface IEffectInfo
{
    string Id { get; }
    string Name { get; }
    bool IsAviUtlSupported { get; }
    bool IsObsolete { get; }
    string[] Categories { get; }
    string[] Keywords { get; }
    bool IsUserEffect { get; }
}

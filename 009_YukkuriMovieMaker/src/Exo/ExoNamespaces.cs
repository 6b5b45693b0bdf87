// Project/Effects (Rotate, Sepia, RoundCorner, Repeat*) and Player/Video/Items (TachieSource,
// ShapeSource) carry usings of these namespaces but name no type of them; each namespace needs
// one type to exist.
namespace YukkuriMovieMaker.Exo.Layer.Layers
{
    static class LayersNamespace { }
}

namespace YukkuriMovieMaker.Exo.Layer.Layers.Repeaters
{
    static class RepeatersNamespace { }
}

namespace YukkuriMovieMaker.Exo.EffectExport
{
    static class EffectExportNamespace { }
}

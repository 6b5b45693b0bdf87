/*
 * A character item that also carries a Tachie face parameter and its own list of video effects.
 */
namespace YukkuriMovieMaker.Project.Items
{
    interface IFaceItem : ICharacterItem
    {
        Plugin.Tachie.ITachieFaceParameter TachieFaceParameter { get; }
        System.Collections.Immutable.ImmutableList<Plugin.Effects.IVideoEffect> TachieFaceEffects { get; }
    }
}

/*
 * Marks an item tied to a Character, which it exposes read-only.
 */
namespace YukkuriMovieMaker.Project.Items
{
    interface ICharacterItem : IItem, IFileItem, IResourceItem
    {
        Character Character { get; }
    }
}

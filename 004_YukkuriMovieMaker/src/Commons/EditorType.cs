/*
 * Kinds of editor; Character is an alias sharing CharacterEditor's value, 2.
 */
namespace YukkuriMovieMaker.Commons;

public enum EditorType
{
    None,
    ItemEditor,
    CharacterEditor,
    Tachie,
    Character = CharacterEditor,
}

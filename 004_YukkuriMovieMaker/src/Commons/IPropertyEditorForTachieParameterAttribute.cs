/*
 * Lets an attribute hold a character parameter as an untyped, nullable object.
 */
namespace YukkuriMovieMaker.Commons;

public interface IPropertyEditorForTachieParameterAttribute
{
    object? CharacterParameter { get; set; }
}

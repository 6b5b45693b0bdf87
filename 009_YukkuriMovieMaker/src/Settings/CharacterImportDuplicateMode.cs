/*
 * Three choices; Overwrite is 0, thus the default.
 */
namespace YukkuriMovieMaker.Settings
{
    public enum CharacterImportDuplicateMode
    {
        Overwrite,
        AddWithNewName,
        Skip,
    }
}

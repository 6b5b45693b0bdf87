/*
 * Flag set of places where a voice license can be shown; Both is ItemEditor | CharacterEditor = 3.
 */
namespace YukkuriMovieMaker.Plugin.Voice
{
    [Flags]
    public enum VoiceLicenseDisplayLocation
    {
        None = 0,
        ItemEditor = 1,
        CharacterEditor = 2,
        Both = ItemEditor | CharacterEditor,
        StatusBar = 4,
        FromUrl = 8,
        Details = 16
    }
}

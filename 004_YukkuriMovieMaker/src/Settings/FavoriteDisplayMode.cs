namespace YukkuriMovieMaker.Controls
{
    /// <summary>Where favourite plug-in types are shown in a type list: under a group header, as a separate list, or floated to the top.</summary>
    public enum FavoriteDisplayMode
    {
        GroupHeader,
        Separate,
        Float,
    }
}

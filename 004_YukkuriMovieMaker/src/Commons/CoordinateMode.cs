namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// How a brush's or gradient's positions and sizes are read: as absolute values or relative to
    /// the drawn bounds. The callers name these four members; whether Normalized and Relative (or
    /// Original and Direct) were once one value is not known, so each stands alone.
    /// </summary>
    public enum CoordinateMode
    {
        Direct,
        Relative,
        Normalized,
        Original,
    }
}

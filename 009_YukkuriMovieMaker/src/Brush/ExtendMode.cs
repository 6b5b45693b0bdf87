namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// How a brush fills outside its drawn area.
    /// </summary>
    public enum ExtendMode
    {
        Clamp,
        Wrap,
        Mirror,
    }

    public static class ExtendModeEx
    {
        public static Vortice.Direct2D1.ExtendMode ToD2DExtendMode(this ExtendMode mode) => mode switch
        {
            ExtendMode.Wrap => Vortice.Direct2D1.ExtendMode.Wrap,
            ExtendMode.Mirror => Vortice.Direct2D1.ExtendMode.Mirror,
            _ => Vortice.Direct2D1.ExtendMode.Clamp,
        };
    }
}

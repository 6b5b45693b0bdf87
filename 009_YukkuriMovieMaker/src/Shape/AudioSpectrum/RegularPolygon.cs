namespace YukkuriMovieMaker.Shape.AudioSpectrum
{
    /// <summary>
    /// A regular polygon of N sides, given by its radius (centre to corner) or its side length.
    /// </summary>
    public readonly record struct RegularPolygon(int SideCount, double Radius)
    {
        public static RegularPolygon FromRadius(int sideCount, double radius) => new(sideCount, radius);

        public static RegularPolygon FromSideLength(int sideCount, double sideLength) => new(sideCount, sideLength / (2 * Math.Sin(Math.PI / sideCount)));

        /// <summary>
        /// The distance from the centre to the middle of a side (the apothem).
        /// </summary>
        public double GetSideToCenter() => Radius * Math.Cos(Math.PI / SideCount);

        /// <summary>
        /// The angle at the centre between two neighbouring sides, in radians.
        /// </summary>
        public double GetSideAngle() => 2 * Math.PI / SideCount;
    }
}

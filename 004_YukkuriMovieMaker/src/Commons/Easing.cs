namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Easing curves over a rate in [0, 1], one nested class per <see cref="EasingType"/>.
    /// </summary>
    public static class Easing
    {
        public static double GetValue(EasingType type, EasingMode mode, double rate)
        {
            Func<double, double> @in = type switch
            {
                EasingType.Sine => Sine.In,
                EasingType.Quad => Quad.In,
                EasingType.Cubic => Cubic.In,
                EasingType.Quart => Quart.In,
                EasingType.Quint => Quint.In,
                EasingType.Expo => Expo.In,
                EasingType.Circ => Circ.In,
                EasingType.Back => Back.In,
                EasingType.Elastic => Elastic.In,
                EasingType.Bounce => Bounce.In,
                EasingType.Jump => x => x < 1 ? 0 : 1,
                _ => x => x,
            };
            return mode switch
            {
                EasingMode.Out => Out(@in, rate),
                EasingMode.InOut => InOut(@in, rate),
                EasingMode.OutIn => OutIn(@in, rate),
                _ => @in(rate),
            };
        }

        static double Out(Func<double, double> f, double t) => 1 - f(1 - t);
        static double InOut(Func<double, double> f, double t) => t < 0.5 ? f(t * 2) / 2 : 1 - f((1 - t) * 2) / 2;
        static double OutIn(Func<double, double> f, double t) => t < 0.5 ? Out(f, t * 2) / 2 : 0.5 + f(t * 2 - 1) / 2;


        public static class Sine
        {
            public static double In(double t) => 1 - Math.Cos(t * Math.PI / 2);
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Quad
        {
            public static double In(double t) => t * t;
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Cubic
        {
            public static double In(double t) => t * t * t;
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Quart
        {
            public static double In(double t) => t * t * t * t;
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Quint
        {
            public static double In(double t) => t * t * t * t * t;
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Expo
        {
            public static double In(double t) => t <= 0 ? 0 : Math.Pow(2, 10 * (t - 1));
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Circ
        {
            public static double In(double t) => 1 - Math.Sqrt(1 - Math.Clamp(t, 0, 1) * Math.Clamp(t, 0, 1));
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Back
        {
            const double s = 1.70158;
            public static double In(double t) => t * t * ((s + 1) * t - s);
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Elastic
        {
            public static double In(double t) => t <= 0 ? 0 : t >= 1 ? 1 : -Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3);
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
        }
        public static class Bounce
        {
            public static double In(double t) => 1 - BounceOut(1 - t);
            public static double Out(double t) => Easing.Out(In, t);
            public static double InOut(double t) => Easing.InOut(In, t);
            public static double OutIn(double t) => Easing.OutIn(In, t);
            static double BounceOut(double t)
            {
                const double n = 7.5625, d = 2.75;
                if (t < 1 / d) return n * t * t;
                if (t < 2 / d) { t -= 1.5 / d; return n * t * t + 0.75; }
                if (t < 2.5 / d) { t -= 2.25 / d; return n * t * t + 0.9375; }
                t -= 2.625 / d; return n * t * t + 0.984375;
            }
        }
    }
}

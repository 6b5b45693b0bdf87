/*
 * Holds a named, bindable BezierAnimation used as a preset. The two-argument constructor and
 * Create both pass the curve through GetClone, so the preset stores, and hands out, that call's
 * result rather than the caller's instance.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    public class BezierAnimationPreset : Bindable
    {
        private string name = string.Empty;
        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }
        private BezierAnimation bezier;
        public BezierAnimation Bezier
        {
            get => bezier;
            set => Set(ref bezier, value);
        }

        /// <summary>
        /// Starts with an empty name and a new BezierAnimation.
        /// </summary>
        public BezierAnimationPreset()
        {
            Name = string.Empty;
            Bezier = new BezierAnimation();
        }
        public BezierAnimationPreset(string name, BezierAnimation bezier)
        {
            this.Name = name;
            this.Bezier = bezier.GetClone();
        }

        /// <summary>
        /// クローンを作成する
        /// </summary>
        public BezierAnimation Create()
        {
            return Bezier.GetClone();
        }

    }
}

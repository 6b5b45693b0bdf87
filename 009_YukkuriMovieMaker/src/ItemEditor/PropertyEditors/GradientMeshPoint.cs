/*
 * Holds one animatable point of a gradient mesh: a colour, a selection flag, an animated offset
 * and four handles, each with its own X and Y animation and a flag saying whether it is custom.
 * Handles are addressed by direction: GetHandleAnimations returns a direction's pair, and
 * IsHandleCustom and IsHandleInitializationRequested read its flags. A handle becomes custom
 * either through one of the four IsXxxHandleCustom properties, which also raises an initialization
 * request, or through SetHandleCustom, which never does. GetAnimatables exposes the offset and all
 * eight handle animations.
 */
using System.Windows.Media;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// One grid point of the gradient mesh brush: its colour, its offset from the grid position (in
    /// percent of the mesh size) and four optional custom handles, each stored relative to the point.
    /// A handle that is not custom is placed automatically by the patch builder.
    /// </summary>
    internal class GradientMeshPoint : Animatable
    {
        public Color Color { get => color; set => Set(ref color, value); }
        Color color;

        public Animation X { get; } = new Animation(0, -100000, 100000);
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
        bool isSelected;

        /// <summary>
        /// The attribute ties the visibility of this handle's editors to the matching custom flag
        /// by property name, so the nameof must follow any rename of that flag.
        /// </summary>
        [GradientMeshHandleCustomVisible(nameof(IsLeftHandleCustom))]
        public Animation LeftHandleX { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsLeftHandleCustom))]
        public Animation LeftHandleY { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsRightHandleCustom))]
        public Animation RightHandleX { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsRightHandleCustom))]
        public Animation RightHandleY { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsUpHandleCustom))]
        public Animation UpHandleX { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsUpHandleCustom))]
        public Animation UpHandleY { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsDownHandleCustom))]
        public Animation DownHandleX { get; } = new Animation(0, -100000, 100000);
        [GradientMeshHandleCustomVisible(nameof(IsDownHandleCustom))]
        public Animation DownHandleY { get; } = new Animation(0, -100000, 100000);

        // Switching a handle to custom through these properties (the property editor) asks the
        // mesh editor to copy the automatic handle position into the handle's animation;
        // SetHandleCustom (used by code that sets the values itself) does not.
        public bool IsLeftHandleCustom { get => custom[0]; set => SetCustom(GradientMeshHandleDirection.Left, value, true); }
        /// <summary>
        /// The four getters read custom[0] to custom[3] in Left, Right, Up, Down order, while
        /// SetCustom writes custom[(int)direction], so the enum values must follow that same order.
        /// </summary>
        public bool IsRightHandleCustom { get => custom[1]; set => SetCustom(GradientMeshHandleDirection.Right, value, true); }
        public bool IsUpHandleCustom { get => custom[2]; set => SetCustom(GradientMeshHandleDirection.Up, value, true); }
        public bool IsDownHandleCustom { get => custom[3]; set => SetCustom(GradientMeshHandleDirection.Down, value, true); }
        readonly bool[] custom = new bool[4];
        /// <summary>
        /// Written only by SetCustom. For example, IsLeftHandleCustom = true sets index 0 to true,
        /// and a later SetHandleCustom(Left, true) or IsLeftHandleCustom = false sets it back to
        /// false.
        /// </summary>
        readonly bool[] initializationRequested = new bool[4];

        /// <summary>
        /// Defaults to white.
        /// </summary>
        public GradientMeshPoint() : this(Colors.White) { }

        public GradientMeshPoint(Color color)
        {
            // The field is assigned directly, so no change notification is raised during
            // construction.
            this.color = color;
        }

        public bool IsHandleCustom(GradientMeshHandleDirection direction) => custom[(int)direction];

        public void SetHandleCustom(GradientMeshHandleDirection direction, bool value) => SetCustom(direction, value, false);

        /// <summary>
        /// Only reports the flag. Nothing in this class clears it once the handle has been
        /// initialized, so it stays true until the next SetCustom for that direction.
        /// </summary>
        public bool IsHandleInitializationRequested(GradientMeshHandleDirection direction) => initializationRequested[(int)direction];

        /// <summary>
        /// Throws for any value outside the four directions, whereas SetCustom maps such a value to
        /// the Down property name.
        /// </summary>
        public (Animation X, Animation Y) GetHandleAnimations(GradientMeshHandleDirection direction) => direction switch
        {
            GradientMeshHandleDirection.Left => (LeftHandleX, LeftHandleY),
            GradientMeshHandleDirection.Right => (RightHandleX, RightHandleY),
            GradientMeshHandleDirection.Up => (UpHandleX, UpHandleY),
            GradientMeshHandleDirection.Down => (DownHandleX, DownHandleY),
            _ => throw new ArgumentOutOfRangeException(nameof(direction)),
        };

        void SetCustom(GradientMeshHandleDirection direction, bool value, bool requestInitialization)
        {
            var i = (int)direction;
            // This is set before the Set call, so it changes even when the custom value itself
            // does not.
            initializationRequested[i] = value && requestInitialization;
            // The name is chosen so that change notification names the public property; the
            // default arm covers Down.
            var name = direction switch
            {
                GradientMeshHandleDirection.Left => nameof(IsLeftHandleCustom),
                GradientMeshHandleDirection.Right => nameof(IsRightHandleCustom),
                GradientMeshHandleDirection.Up => nameof(IsUpHandleCustom),
                _ => nameof(IsDownHandleCustom),
            };
            Set(ref custom[i], value, name);
        }

        /// <summary>
        /// Color and IsSelected are plain properties and are not listed here.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() =>
            [X, Y, LeftHandleX, LeftHandleY, RightHandleX, RightHandleY, UpHandleX, UpHandleY, DownHandleX, DownHandleY];
    }
}

/*
 * Builds a fixed Direct2D chain once, in the constructor: the mask image passes through a 3D
 * transform, a Gaussian blur and an opacity effect, and the result becomes the second input of a
 * composite whose first input is the picture being masked. Setting the properties changes nothing
 * on the device by itself. Update copies them into the effects, so call it after any change and
 * before Output is drawn. ClearEffectChain detaches both outside images, and Dispose also unlinks
 * the inner chain before releasing Output and the effects.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects.Primitive
{
    /// <summary>
    /// Keeps the input only where the mask image is: the mask is placed (rotation in degrees about Z,
    /// then position, then camera), blurred, scaled by the opacity and composited onto the input
    /// (destination-in, or destination-out when inverted). Values are applied by Update.
    /// </summary>
    internal class Mask : IDisposable
    {
        readonly Transform3D transformEffect;
        readonly GaussianBlur blurEffect;
        readonly Opacity opacityEffect;
        readonly Composite compositeEffect;

        public ID2D1Image Output { get; }
        /// <summary>
        /// Write-only: the value goes straight into the transform's input, so assigning null
        /// detaches the mask.
        /// </summary>
        public ID2D1Image? MaskImage { set => transformEffect.SetInput(0, value, true); }
        public Vector3 Position { get; set; }
        public Vector3 Rotation { get; set; }
        public Matrix4x4 Camera { get; set; } = Matrix4x4.Identity;
        public double Blur { get; set; }
        public double Opacity { get; set; } = 1;
        public bool IsInverted { get; set; }

        public Mask(ID2D1DeviceContext context)
        {
            transformEffect = new Transform3D(context);
            blurEffect = new GaussianBlur(context) { BorderMode = BorderMode.Soft };
            opacityEffect = new Opacity(context);
            compositeEffect = new Composite(context);
            // Each intermediate Output is disposed by its using once it has been set as the next
            // effect's input. Only the composite's Output is kept.
            using (var output = transformEffect.Output)
                blurEffect.SetInput(0, output, true);
            using (var output = blurEffect.Output)
                opacityEffect.SetInput(0, output, true);
            using (var output = opacityEffect.Output)
                compositeEffect.SetInput(1, output, true);
            Output = compositeEffect.Output;
        }

        public void Update()
        {
            const float toRadians = MathF.PI / 180;
            // Row-vector order applies left to right. A point is turned about X, then Y, then Z,
            // then moved by Position, then taken through Camera. For example, Rotation.Z = 90
            // becomes π/2 radians.
            transformEffect.TransformMatrix =
                Matrix4x4.CreateRotationX(Rotation.X * toRadians)
                * Matrix4x4.CreateRotationY(Rotation.Y * toRadians)
                * Matrix4x4.CreateRotationZ(Rotation.Z * toRadians)
                * Matrix4x4.CreateTranslation(Position)
                * Camera;
            blurEffect.StandardDeviation = (float)Blur;
            opacityEffect.Value = (float)Opacity;
            // Destination-in keeps the input only where the mask has alpha, and destination-out
            // only where it has none. With Opacity 0, the normal mode removes the whole input and
            // the inverted mode keeps all of it.
            compositeEffect.Mode = IsInverted ? CompositeMode.DestinationOut : CompositeMode.DestinationIn;
        }

        public void SetInput(ID2D1Image? input) => compositeEffect.SetInput(0, input, true);

        public void ClearEffectChain()
        {
            SetInput(null);
            MaskImage = null;
        }

        public void Dispose()
        {
            ClearEffectChain();
            // The inner links are cleared before the effects are released, so no effect still
            // holds another as input at disposal.
            blurEffect.SetInput(0, null, true);
            opacityEffect.SetInput(0, null, true);
            compositeEffect.SetInput(1, null, true);
            Output.Dispose();
            compositeEffect.Dispose();
            opacityEffect.Dispose();
            blurEffect.Dispose();
            transformEffect.Dispose();
        }
    }
}

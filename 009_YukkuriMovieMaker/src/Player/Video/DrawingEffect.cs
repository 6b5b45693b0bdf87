using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// The last stage of an item's chain: places the picture on the screen by its draw description
    /// (center point, zoom and flip, rotation, position, camera, perspective) and applies its
    /// opacity.
    /// </summary>
    public class DrawingEffect(IGraphicsDevicesAndContext devices) : VideoEffectProcessorBase(devices)
    {
        /// <summary>
        /// Distance of the eye from the screen plane with no field of view set. The eye sits at
        /// z = -PerspectiveDepth (as the camera effects place it), so a larger z is farther away
        /// and drawn smaller.
        /// </summary>
        public const float PerspectiveDepth = 1000f;

        Opacity? opacityEffect;
        Transform3D? transformEffect;

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            opacityEffect!.Value = (float)Math.Clamp(desc.Opacity, 0d, 1d);
            transformEffect!.InterpolationMode = desc.ZoomInterpolationMode.ToTransform3D();
            transformEffect.TransformMatrix = CreateTransform(desc);
            return desc;
        }

        /// <summary>
        /// The matrix (row vectors, as Direct2D takes them) that takes a point of the item's picture
        /// to the screen, whose origin is the screen center.
        /// </summary>
        public static Matrix4x4 CreateTransform(DrawDescription desc)
        {
            var flip = desc.Invert ? -1f : 1f;
            var world =
                Matrix4x4.CreateTranslation(-desc.CenterPoint.X, -desc.CenterPoint.Y, 0)
                * Matrix4x4.CreateScale(desc.Zoom.X * flip, desc.Zoom.Y, 1)
                * Matrix4x4.CreateRotationX(desc.Rotation.X * MathF.PI / 180)
                * Matrix4x4.CreateRotationY(desc.Rotation.Y * MathF.PI / 180)
                * Matrix4x4.CreateRotationZ(desc.Rotation.Z * MathF.PI / 180)
                * CreateBillboard(desc)
                * Matrix4x4.CreateTranslation(desc.Draw);
            // The eye sits where the field of view puts it (CameraFinalizer); with a fixed camera
            // it stays at the base distance and the field of view zooms the screen plane by
            // PerspectiveDistance / eye. An infinite distance is orthographic (M34 = 0).
            var eye = CameraFinalizer.GetEyeDistance(desc);
            var zoom = desc.FovMode is CameraFovMode.FixedCamera ? desc.PerspectiveDistance / eye : 1f;
            var perspective = Matrix4x4.CreateScale(zoom, zoom, 1);
            perspective.M34 = 1f / eye;
            return world * desc.Camera * perspective;
        }

        /// <summary>
        /// Turns a billboarded picture against the camera's rotation so it keeps facing the eye:
        /// all of it (spherical), or only about the vertical axis (cylindrical).
        /// </summary>
        static Matrix4x4 CreateBillboard(DrawDescription desc)
        {
            if (desc.Billboard is null)
                return Matrix4x4.Identity;
            var rotation = desc.Camera with { M41 = 0, M42 = 0, M43 = 0 };
            if (desc.Billboard is BillboardMode.Cylindrical)
            {
                var forward = Vector3.TransformNormal(Vector3.UnitZ, rotation);
                return Matrix4x4.CreateRotationY(-MathF.Atan2(forward.X, forward.Z));
            }
            return Matrix4x4.Invert(rotation, out var inverse) ? inverse : Matrix4x4.Identity;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            opacityEffect = new Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);
            transformEffect = new Transform3D(devices.DeviceContext);
            disposer.Collect(transformEffect);
            using (var image = opacityEffect.Output)
                transformEffect.SetInput(0, image, true);
            return transformEffect.Output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            opacityEffect?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            opacityEffect?.SetInput(0, null, true);
            transformEffect?.SetInput(0, null, true);
        }
    }
}

/*
 * Bakes selected parts of the pending draw description into the pixels through a Transform3D
 * followed by an Opacity effect, and returns the description with those parts reset to neutral
 * values. CreateEffect builds the two-stage chain once, setInput feeds the incoming image into the
 * transform, and Update recomputes the matrix and the opacity each frame. The last matrix and
 * opacity are cached, so the Direct2D properties are written only when they change.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Bakes the chosen parts of the drawing so far (inversion, zoom, rotation, position, camera,
    /// opacity) into the image now, and hands on a description with those parts reset, so the
    /// effects after it work on the transformed image.
    /// </summary>
    class DrawLazyEffectEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.DrawLazyEffectEffect item;
        /// <summary>
        /// Both effects stay null until CreateEffect runs; Update dereferences them with !, so it
        /// must not be called before the chain is built.
        /// </summary>
        Transform3D? transform;
        Opacity? opacityEffect;
        /// <summary>
        /// Forces the first Update to write both properties, because the cached matrix starts as
        /// all zeros and the cached opacity as 0, and a computed opacity of 0 would otherwise count
        /// as unchanged.
        /// </summary>
        bool isFirst = true;
        Matrix4x4 matrix;
        float opacity;

        public DrawLazyEffectEffect(IGraphicsDevicesAndContext devices, Project.Effects.DrawLazyEffectEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            transform = new Transform3D(devices.DeviceContext);
            disposer.Collect(transform);
            opacityEffect = new Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);
            using (var transformOutput = transform.Output)
                opacityEffect.SetInput(0, transformOutput, true);
            var output = opacityEffect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            transform?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            SetInput(null);
            opacityEffect?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            // This local shadows the field; with no option set it stays identity and the
            // description passes through unchanged.
            var matrix = Matrix4x4.Identity;
            // Inversion is baked only when the option is on and the description is actually
            // inverted; otherwise Invert is left for later effects.
            if (item.IsInvert && desc.Invert)
            {
                matrix *= Matrix4x4.CreateScale(-1, 1, 1);
                desc = desc with { Invert = false };
            }
            // With System.Numerics row vectors, factors multiplied in first act first: a point is
            // inverted, zoomed, rotated, moved, then put through the camera. Zoom 2 with Draw
            // (10,0,0) takes (1,0,0) to (2,0,0) and then to (12,0,0).
            if (item.IsZoom)
            {
                matrix *= Matrix4x4.CreateScale(desc.Zoom.X, desc.Zoom.Y, 1);
                desc = desc with { Zoom = Vector2.One };
            }
            if (item.IsRotation)
            {
                // Rotation is stored in degrees, so 90 becomes about 1.5708 radians; the X
                // rotation is applied first, then Y, then Z.
                const float toRadian = MathF.PI / 180;
                matrix *= Matrix4x4.CreateRotationX(desc.Rotation.X * toRadian)
                    * Matrix4x4.CreateRotationY(desc.Rotation.Y * toRadian)
                    * Matrix4x4.CreateRotationZ(desc.Rotation.Z * toRadian);
                desc = desc with { Rotation = Vector3.Zero };
            }
            if (item.IsXYZ)
            {
                matrix *= Matrix4x4.CreateTranslation(desc.Draw);
                desc = desc with { Draw = Vector3.Zero };
            }
            if (item.IsCamera)
            {
                matrix *= desc.Camera;
                desc = desc with { Camera = Matrix4x4.Identity };
            }
            // Stays 1 when opacity is not baked, so the Opacity effect leaves the image's alpha
            // unchanged.
            var opacity = 1f;
            if (item.IsOpacity)
            {
                // The double is narrowed for the effect and the description is reset to 1, so
                // later stages do not apply it a second time.
                opacity = (float)desc.Opacity;
                desc = desc with { Opacity = 1 };
            }

            if (isFirst || this.matrix != matrix)
                transform!.TransformMatrix = matrix;
            if (isFirst || this.opacity != opacity)
                opacityEffect!.Value = opacity;
            isFirst = false;
            this.matrix = matrix;
            this.opacity = opacity;
            return desc;
        }
    }
}

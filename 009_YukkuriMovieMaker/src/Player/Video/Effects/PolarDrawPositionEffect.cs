/*
 * Moves an item's draw position by a point given in polar form, as a radius and two angles, and
 * can turn the item to face along that direction. It builds no Direct2D graph: the input image is
 * passed straight through as Output.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;
using static System.MathF;
using PolarDrawPositionEffect_ = YukkuriMovieMaker.Project.Effects.PolarDrawPositionEffect;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class PolarDrawPositionEffect : IVideoEffectProcessor
    {
        private readonly PolarDrawPositionEffect_ polarDrawPositionEffect;

        public PolarDrawPositionEffect(PolarDrawPositionEffect_ polarDrawPositionEffect)
        {
            this.polarDrawPositionEffect = polarDrawPositionEffect;
        }

        public ID2D1Image? Output { get; private set; }

        public DrawDescription Update(EffectDescription effectDescription)
        {
            var fps = effectDescription.FPS;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;

            float r = (float)polarDrawPositionEffect.Radius.GetValue(frame, length, fps);
            // The angles arrive in degrees and are converted to radians.
            float t1 = (float)polarDrawPositionEffect.Angle.GetValue(frame, length, fps) / 180 * PI;
            float t2 = (float)polarDrawPositionEffect.Angle2.GetValue(frame, length, fps) / 180 * PI;

            bool isSyncRotation = polarDrawPositionEffect.IsSyncRotation;

            // The vector (r, 0, 0) is turned about Z by the first angle and then about Y by the
            // second; with r 100, angle 90 and angle2 0, the offset is (0, 100, 0).
            var draw = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(r, 0, 0), System.Numerics.Matrix4x4.CreateRotationZ(t1) * System.Numerics.Matrix4x4.CreateRotationY(t2));

            // With sync on, the radians are turned back into degrees and 90 is added to the Z
            // rotation, so an angle of 90 gives 180; the Y rotation is applied negated below.
            double rz = isSyncRotation ? t1 / Math.PI * 180 + 90 : 0;
            double ry = isSyncRotation ? t2 / Math.PI * 180 : 0;

            var value = effectDescription.DrawDescription;

            value = value with
            {
                Draw = value.Draw + draw,
                Rotation = value.Rotation + new System.Numerics.Vector3(0, (float)-ry, (float)rz),
            };

            return value;
        }

        public void SetInput(ID2D1Image input)
        {
            Output = input;
        }

        public void ClearInput()
        {
            Output = null;
        }

        public void Dispose()
        {
        }
    }
}

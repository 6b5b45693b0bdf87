/*
 * Three processors that leave the image untouched, passing their input through as Output, and only
 * extend the camera matrix in the draw description. Each Update reads animated values for the
 * current frame, builds a transform and multiplies it after the incoming Camera. System.Numerics
 * matrices apply left to right, so this adds onto cameras set earlier in the chain. Every angle is
 * given in degrees and turned about a point on the Z axis rather than the origin. None of them
 * holds resources, so Dispose has nothing to release.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class CameraLookAtEffect : IVideoEffectProcessor
    {
        private readonly YukkuriMovieMaker.Project.Effects.CameraLookAtEffect cameraLookAtEffect;

        public CameraLookAtEffect(YukkuriMovieMaker.Project.Effects.CameraLookAtEffect cameraLookAtEffect)
        {
            this.cameraLookAtEffect = cameraLookAtEffect;
        }

        public ID2D1Image? Output { get; private set; }

        public DrawDescription Update(EffectDescription effectDescription)
        {

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var pX = (float)cameraLookAtEffect.X.GetValue(frame, length, fps);
            var pY = (float)cameraLookAtEffect.Y.GetValue(frame, length, fps);
            // Z values are negated before use, for the eye position here and for the look-at
            // target below.
            var pZ = -(float)cameraLookAtEffect.Z.GetValue(frame, length, fps);
            var lX = (float)cameraLookAtEffect.LookAtX.GetValue(frame, length, fps);
            var lY = (float)cameraLookAtEffect.LookAtY.GetValue(frame, length, fps);
            var lZ = -(float)cameraLookAtEffect.LookAtZ.GetValue(frame, length, fps);
            var rZ = (float)cameraLookAtEffect.RotationZ.GetValue(frame, length, fps);
            var position = new Vector3(pX, pY, pZ);
            var target = new Vector3(lX, lY, lZ);
            var drawParameters = effectDescription.DrawDescription;
            // With the eye at the origin, shifting by -1000 on Z and back leaves the point
            // (0,0,1000) fixed, so the look-at turns the scene about that point. The Z roll turns
            // about the same point. Example: rZ of 90 becomes π/2 radians.
            var camera = drawParameters.Camera
                //カメラ位置を(0, 0)でないとカメラ回転が使えない
                * Matrix4x4.CreateTranslation(new(0, 0, -1000))
                * Matrix4x4.CreateLookAt(position, target, new(0, 1, 0))
                * Matrix4x4.CreateTranslation(new(0, 0, 1000))
                * Matrix4x4.CreateRotationZ((float)(Math.PI * rZ / 180), new Vector3(0, 0, 1000));
            return drawParameters with { Camera = camera };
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

    internal class CameraPositionEffect : IVideoEffectProcessor
    {
        private readonly YukkuriMovieMaker.Project.Effects.CameraPositionEffect cameraPositionEffect;

        public CameraPositionEffect(YukkuriMovieMaker.Project.Effects.CameraPositionEffect cameraPositionEffect)
        {
            this.cameraPositionEffect = cameraPositionEffect;
        }

        public ID2D1Image? Output { get; private set; }
        public DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var X = (float)cameraPositionEffect.X.GetValue(frame, length, fps);
            var Y = (float)cameraPositionEffect.Y.GetValue(frame, length, fps);
            // Z is negated here, and translating by the negated position moves the scene against
            // the camera. Example: X of 100 shifts everything by -100 on X.
            var Z = -(float)cameraPositionEffect.Z.GetValue(frame, length, fps);
            var rx = (float)cameraPositionEffect.RotationX.GetValue(frame, length, fps);
            var ry = (float)cameraPositionEffect.RotationY.GetValue(frame, length, fps);
            var rz = (float)cameraPositionEffect.RotationZ.GetValue(frame, length, fps);
            var position = new Vector3(X, Y, Z);
            var rotation = new Vector3(rx, ry, rz);
            var drawParameters = effectDescription.DrawDescription;
            // The rotations follow the translation in Y, X, Z order, each about the point
            // (0,0,1000).
            var camera = drawParameters.Camera
                * Matrix4x4.CreateTranslation(-position)
                * Matrix4x4.CreateRotationY((float)(Math.PI * rotation.Y / 180), new Vector3(0, 0, 1000))
                * Matrix4x4.CreateRotationX((float)(Math.PI * rotation.X / 180), new Vector3(0, 0, 1000))
                * Matrix4x4.CreateRotationZ((float)(Math.PI * rotation.Z / 180), new Vector3(0, 0, 1000));
            return drawParameters with { Camera = camera };
        }

        public void ClearInput()
        {
        }

        public void Dispose()
        {
        }

        public void SetInput(ID2D1Image input)
        {
            Output = input;
        }
    }

    internal class CameraWraparoundEffect : IVideoEffectProcessor
    {
        private readonly YukkuriMovieMaker.Project.Effects.CameraWraparoundEffect cameraPolarPositionEffect;

        public CameraWraparoundEffect(YukkuriMovieMaker.Project.Effects.CameraWraparoundEffect cameraPolarPositionEffect)
        {
            this.cameraPolarPositionEffect = cameraPolarPositionEffect;
        }

        public ID2D1Image? Output { get; private set; }
        public DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var x = (float)cameraPolarPositionEffect.X.GetValue(frame, length, fps);
            var y = (float)cameraPolarPositionEffect.Y.GetValue(frame, length, fps);
            var z = (float)cameraPolarPositionEffect.Z.GetValue(frame, length, fps);
            var radius = (float)cameraPolarPositionEffect.Radius.GetValue(frame, length, fps);
            var rx = (float)cameraPolarPositionEffect.RotationX.GetValue(frame, length, fps);
            var ry = (float)cameraPolarPositionEffect.RotationY.GetValue(frame, length, fps);
            var rz = (float)cameraPolarPositionEffect.RotationZ.GetValue(frame, length, fps);
            var drawParameters = effectDescription.DrawDescription;
            // Translating by -(x,y,z) and then by 1000 - radius carries the chosen point to
            // (0,0,1000 - radius). All three rotations use that point as their pivot, so the scene
            // turns about it. The X and Y angles are negated, the Z angle is not. Example: radius
            // 1000 puts the pivot at Z 0, and radius 300 at Z 700.
            var camera = drawParameters.Camera
                * Matrix4x4.CreateTranslation(new(-x, -y, -z))
                * Matrix4x4.CreateTranslation(new(0, 0, -radius + 1000))
                * Matrix4x4.CreateRotationY((float)(Math.PI * -ry / 180), new(0, 0, -radius + 1000))
                * Matrix4x4.CreateRotationX((float)(Math.PI * -rx / 180), new(0, 0, -radius + 1000))
                * Matrix4x4.CreateRotationZ((float)(Math.PI * rz / 180), new(0, 0, -radius + 1000));
            return drawParameters with { Camera = camera };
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

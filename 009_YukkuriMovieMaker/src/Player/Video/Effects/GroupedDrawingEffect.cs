/*
 * Applies a group item's transform to the drawing description of the items inside the group,
 * without producing any image effect. Update evaluates the group's position, rotation and zoom at
 * the current frame and combines them with the incoming description; CreateEffect returns null and
 * the chain methods do nothing.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class GroupedDrawingEffect(Commons.IGraphicsDevicesAndContext devices, GroupItem item) : VideoEffectProcessorBase(devices)
    {
        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;


            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var z = item.Z.GetValue(frame, length, fps);
            var rotation = item.Rotation.GetValue(frame, length, fps);
            var zoom = (float)item.Zoom.GetValue(frame, length, fps) / 100f;

            var draw = effectDescription.DrawDescription;
            // The child's position is scaled and rotated about the origin, then offset by the
            // group position, e.g. child (100,0,0), zoom 200%, rotation 90° gives (0,200,0) plus
            // (X,Y,Z); rotation adds on Z and zoom multiplies.
            return draw with
            {
                Draw = new Vector3((float)x, (float)y, (float)z) + System.Numerics.Vector3.Transform(draw.Draw, System.Numerics.Matrix4x4.CreateScale(zoom) * System.Numerics.Matrix4x4.CreateRotationZ((float)(rotation / 180d * Math.PI))),
                Rotation = draw.Rotation + new Vector3(0, 0, (float)rotation),
                Zoom = draw.Zoom * zoom,
            };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            return null;
        }

        protected override void setInput(ID2D1Image input)
        {
        }
    }
}

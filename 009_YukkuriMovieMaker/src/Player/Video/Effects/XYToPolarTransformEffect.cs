using System.Numerics;
using Vortice.Direct2D1;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Maps the drawing position from XY to polar coordinates on the screen plane: X becomes the
    /// angle (XRange pixels make one turn, clockwise or not) and Y the distance from a circle of
    /// radius ZRange (the item at 0,0 sits at the top of the circle). With IsSyncRotation the item
    /// turns with its angle. Only the draw description changes, so the image passes through.
    /// </summary>
    class XYToPolarTransformEffect(Project.Effects.XYToPolarTransformEffect item) : IVideoEffectProcessor
    {
        ID2D1Image? input;

        public ID2D1Image Output => input ?? throw new InvalidOperationException("SetInput has not been called.");

        public DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;

            var xRange = item.XRange.GetValue(frame, length, fps);
            if (xRange <= 0)
                return desc;
            var radius = item.ZRange.GetValue(frame, length, fps) - desc.Draw.Y;
            var angle = desc.Draw.X / xRange * 2 * Math.PI * (item.IsClockwise ? 1 : -1);
            var draw = new Vector3((float)(radius * Math.Sin(angle)), (float)(-radius * Math.Cos(angle)), desc.Draw.Z);
            var rotation = item.IsSyncRotation ? desc.Rotation + new Vector3(0, 0, (float)(angle * 180 / Math.PI)) : desc.Rotation;
            return desc with { Draw = draw, Rotation = rotation };
        }

        public void SetInput(ID2D1Image? input)
        {
            this.input = input;
        }

        public void ClearInput()
        {
            input = null;
        }

        public void Dispose()
        {
            input = null;
        }
    }
}

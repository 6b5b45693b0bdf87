using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using BaseLine = YukkuriMovieMaker.Project.Effects.InOutGetUpEffect.BaseLine;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Gets up from, and lies down to, the chosen base line: the image turns 90 degrees about that
    /// line (in 3D), or is squashed towards it (flat), eased over the in/out time.
    /// Top/Bottom/Left/Right and CenterX/CenterY are lines on the image's bounds; TrueCenterX/Y go
    /// through the item's origin.
    /// </summary>
    class InOutGetUpEffect : InOutEffectBase<Project.Effects.InOutGetUpEffect>
    {
        Transform3D? transform;
        bool isFirst = true;
        Matrix4x4 matrix;

        public InOutGetUpEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutGetUpEffect item) : base(devices, item)
        {
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            transform = new Transform3D(devices.DeviceContext);
            disposer.Collect(transform);
            var output = transform.Output;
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
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var angle = (float)(GetEasingValue(effectDescription, 90, 0) * Math.PI / 180);
            var b = input is null ? default : devices.DeviceContext.GetImageLocalBounds(input);
            var midX = (b.Left + b.Right) / 2;
            var midY = (b.Top + b.Bottom) / 2;
            // A horizontal base line turns the image about the X axis, a vertical one about Y.
            var (pivot, isHorizontal) = item.Base switch
            {
                BaseLine.Top => (new Vector3(midX, b.Top, 0), true),
                BaseLine.Bottom => (new Vector3(midX, b.Bottom, 0), true),
                BaseLine.Left => (new Vector3(b.Left, midY, 0), false),
                BaseLine.Right => (new Vector3(b.Right, midY, 0), false),
                BaseLine.CenterX => (new Vector3(midX, midY, 0), false),
                BaseLine.CenterY => (new Vector3(midX, midY, 0), true),
                BaseLine.TrueCenterX => (Vector3.Zero, false),
                _ => (Vector3.Zero, true),
            };
            Matrix4x4 turn;
            if (item.Is3D)
                turn = isHorizontal ? Matrix4x4.CreateRotationX(angle) : Matrix4x4.CreateRotationY(angle);
            else
                turn = isHorizontal ? Matrix4x4.CreateScale(1, MathF.Cos(angle), 1) : Matrix4x4.CreateScale(MathF.Cos(angle), 1, 1);
            var matrix = Matrix4x4.CreateTranslation(-pivot) * turn * Matrix4x4.CreateTranslation(pivot);

            if (isFirst || this.matrix != matrix)
                transform!.TransformMatrix = matrix;
            isFirst = false;
            this.matrix = matrix;
            return effectDescription.DrawDescription;
        }
    }
}

/*
 * Adds transparent margins around a video item's image, with the top, bottom, left and right sizes
 * animated per frame. Update works out the margins and records a command list that draws the input
 * image over an invisible rectangle enlarged by those margins. The command list feeds the affine
 * transform made in CreateEffect, and that transform's output is the effect's result. CreateEffect
 * must run before Update, because Update uses the transform without a null check.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class MarginEffect : VideoEffectProcessorBase
    {
        private readonly YukkuriMovieMaker.Project.Effects.MarginEffect item;
        private ID2D1CommandList? commandlist;
        private AffineTransform2D? centeringEffect;

        private readonly ID2D1SolidColorBrush transparent;

        private Vortice.RawRectF bounds;
        private double top;
        private double bottom;
        private double left;
        private double right;
        private ID2D1Image? currentInput;
        private AffineTransform2DInterpolationMode interpolationMode;
        private bool isFirst = true;
        private readonly IGraphicsDevicesAndContext devices;

        public MarginEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.MarginEffect item) : base(devices)
        {
            this.item = item;
            this.devices = devices;
            // The default colour has every channel at zero, so the brush is fully transparent.
            transparent = devices.DeviceContext.CreateSolidColorBrush(new(), null);
            disposer.Collect(transparent);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var top = item.Top.GetValue(frame, length, fps);
            var bottom = item.Bottom.GetValue(frame, length, fps);
            var left = item.Left.GetValue(frame, length, fps);
            var right = item.Right.GetValue(frame, length, fps);
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();
            var dc = devices.DeviceContext;
            var bounds = dc.GetImageLocalBounds(input);
            // Re-recording is skipped only when the input, its bounds, all four margins and the
            // interpolation mode match the previous call.
            if (!isFirst
                && currentInput == input
                && this.top == top
                && this.bottom == bottom
                && this.left == left
                && this.right == right
                && this.bounds.Left == bounds.Left
                && this.bounds.Top == bounds.Top
                && this.bounds.Right == bounds.Right
                && this.bounds.Bottom == bounds.Bottom
                && this.interpolationMode == interpolationMode
                )
            {
                return effectDescription.DrawDescription;
            }
            isFirst = false;
            
            this.bounds = bounds;
            this.top = top;
            this.bottom = bottom;
            this.left = left;
            this.right = right;
            this.interpolationMode = interpolationMode;

            currentInput = input;

            centeringEffect!.InterPolationMode = interpolationMode;
            // Detaches the old command list before it is disposed, so the transform never holds a
            // disposed image.
            centeringEffect!.SetInput(0, null, true);
            if (commandlist is not null)
            {
                disposer.RemoveAndDispose(ref commandlist);
            }
            commandlist = dc.CreateCommandList();
            disposer.Collect(commandlist);
            dc.Target = commandlist;
            dc.BeginDraw();
            // With bounds (0,0,100,50), left and right 10, and top and bottom 5, the rectangle is
            // (-10,-5,110,55). It draws nothing visible but widens the recorded bounds to 120 by
            // 60.
            dc.DrawRectangle(new(bounds.Left - (float)left, bounds.Top - (float)top, bounds.Right + (float)right, bounds.Bottom + (float)bottom), transparent);
            dc.DrawImage(input);
            dc.EndDraw();
            // A command list must stop being the target and be closed before it can be used as an
            // effect input.
            dc.Target = null;
            commandlist.Close();
            centeringEffect!.SetInput(0, commandlist, true);

            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// This only detaches the command list; it is disposed later, when replaced or collected.
        /// </summary>
        protected override void ClearEffectChain()
        {
            centeringEffect?.SetInput(0, null, true);
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            centeringEffect = new(devices.DeviceContext);
            disposer.Collect(centeringEffect);
            var output = centeringEffect!.Output;
            disposer.Collect(output);
            return output;
        }
        /// <summary>
        /// This only stores the image; Update compares it with currentInput to decide whether to
        /// record again.
        /// </summary>
        protected override void setInput(ID2D1Image input)
        {
            this.input = input;
        }
    }
}

/*
 * Draws a brush-filled frame line around a clip's image bounds and composites it in front of or
 * behind the clip. CreateEffect builds a fixed chain in which a recorded command list feeds an
 * Opacity effect, whose output becomes one input of a two-input SourceOver Composite, and the
 * Composite output is what this processor returns. Each Update evaluates the animated parameters
 * for the current frame and compares them with the values cached from the last rebuild. It returns
 * early when nothing differs, and otherwise re-records the line rectangles into a new command list
 * and rewires both Composite inputs.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal class FrameLineEffect : VideoEffectProcessorBase
    {
        readonly IGraphicsDevicesAndContext devices;
        readonly Project.Effects.FrameLineEffect item;
        Opacity opacityEffect;
        /// <summary>
        /// Output of the Opacity effect, taken once in CreateEffect; Update places it on one
        /// Composite input next to the clip image.
        /// </summary>
        ID2D1Image opacityOutput;
        Composite compositeEffect;
        /// <summary>
        /// Recorded drawing of the line; it is replaced on every rebuild, and the old list is
        /// disposed only after the Opacity effect has been detached from it.
        /// </summary>
        ID2D1CommandList commandlist;
        readonly IBrushSource brush;

        /// <summary>
        /// Values from the last rebuild, compared in Update to decide whether the command list must
        /// be re-recorded.
        /// </summary>
        float opacity;
        float thickness;
        float left;
        float top;
        float right;
        float bottom;
        RenderPlacement renderPlacement;
        FrameLineType type;
        RawRectF bounds;
        ID2D1Image currentInput;
        AffineTransform2DInterpolationMode interpolationMode;

        /// <summary>
        /// Forces the first Update to rebuild, because the default cached values could otherwise
        /// match the new ones and skip drawing.
        /// </summary>
        bool isFirst = true;

        public FrameLineEffect(IGraphicsDevicesAndContext devices, Project.Effects.FrameLineEffect item)
            : base(devices)
        {
            this.devices = devices;
            this.item = item;
            // The brush is created once from the item's brush settings, and the disposer takes
            // ownership so it is released with this processor.
            brush = item.Brush.CreateBrush(devices);
            disposer.Collect(brush);
        }
        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var dc = this.devices.DeviceContext;

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            // Opacity is entered as a percentage, so 50 becomes 0.5 for the Opacity effect.
            var opacity = (float)(item.Opacity.GetValue(frame, length, fps) / 100);
            var thickness = (float)item.Thickness.GetValue(frame, length, fps);
            var renderPlacement = item.RenderPlacement;
            var type = item.Type;
            var bounds = dc.GetImageLocalBounds(input);
            // The margins are truncated to whole numbers by the int cast, so a margin of 2.7
            // becomes 2 before it is cached or drawn.
            var left = (int)item.Left.GetValue(frame, length, fps);
            var top = (int)item.Top.GetValue(frame, length, fps);
            var right = (int)item.Right.GetValue(frame, length, fps);
            var bottom = (int)item.Bottom.GetValue(frame, length, fps);
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();
            // The brush is updated before the change check on every frame, so a brush change alone
            // is enough to force a rebuild.
            var isBrushUpdated = brush.Update(effectDescription);
            if (isFirst is false
                && isBrushUpdated is false
                && input == currentInput
                && this.opacity == opacity
                && this.thickness == thickness
                && renderPlacement == this.renderPlacement
                && type == this.type
                && this.bounds.Left == bounds.Left
                && this.bounds.Top == bounds.Top
                && this.bounds.Right == bounds.Right
                && this.bounds.Bottom == bounds.Bottom
                && this.left == left
                && this.top == top
                && this.right == right
                && this.bottom == bottom
                && interpolationMode == this.interpolationMode)
            {
                // Nothing changed, so the previously recorded command list and the existing
                // Composite wiring are reused as they are.
                return effectDescription.DrawDescription;
            }

            // Only on the first call or after a change.
            if (isFirst || this.opacity != opacity)
            {
                opacityEffect.Value = opacity;
            }

            isFirst = false;

            this.opacity = opacity;
            this.thickness = thickness;
            this.renderPlacement = renderPlacement;
            this.type = type;
            this.bounds = bounds;
            this.currentInput = input;
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            this.interpolationMode = interpolationMode;

            if (commandlist != null)
            {
                // Detaching the Opacity input first keeps the effect from holding the command list
                // that is about to be disposed.
                opacityEffect.SetInput(0, null, true);
                disposer.RemoveAndDispose(ref commandlist);
            }

            commandlist = dc.CreateCommandList();
            disposer.Collect(commandlist);

            // While the target is the command list, the fills below are recorded rather than
            // rendered; the target is reset and the list closed before the list is used as an
            // effect input.
            dc.Target = commandlist;
            dc.BeginDraw();

            // A clip no more than one unit wide records nothing, so the closed, empty list
            // produces no line.
            if (bounds.Right - bounds.Left > 1)
            {
                // Each side strip spans only the clip edge plus its margins; the corner squares
                // are added separately below, so single sides have open ends.
                // With left 10, right 10 and thickness 4 on a 0..100 wide clip, the top strip runs
                // from -10 to 110 and the corners cover -14..-10 and 110..114.
                if (type is FrameLineType.Top or FrameLineType.All)
                {
                    // The top strip lies above the raised top edge; with Top 0, top margin 5 and
                    // thickness 4, it covers y from -9 to -5.
                    dc.FillRectangle(
                        new RawRectF(bounds.Left - left, bounds.Top - top - thickness, bounds.Right + right, bounds.Top - top),
                        brush.Brush);
                }
                // Only All or Bottom selects this
                // strip.
                if (type is FrameLineType.All or FrameLineType.Bottom)
                {
                    dc.FillRectangle(
                        new RawRectF(bounds.Left - left, bounds.Bottom + bottom, bounds.Right + right, bounds.Bottom + bottom + thickness),
                        brush.Brush);
                }

                if (type is FrameLineType.All or FrameLineType.Left)
                {
                    // Vertical strips run only from the raised top edge to the lowered bottom
                    // edge, leaving the corners to the squares below.
                    dc.FillRectangle(
                        new RawRectF(bounds.Left - left - thickness, bounds.Top - top, bounds.Left - left, bounds.Bottom + bottom),
                        brush.Brush);
                }

                if (type is FrameLineType.All or FrameLineType.Right)
                {
                    dc.FillRectangle(
                        new RawRectF(bounds.Right + right, bounds.Top - top, bounds.Right + right + thickness, bounds.Bottom + bottom),
                        brush.Brush);
                }

                // Corner squares are filled only for All, closing the gaps left between the
                // side strips.
                if (type is FrameLineType.All)
                {
                    dc.FillRectangle(
                        new RawRectF(bounds.Left - left - thickness, bounds.Top - top - thickness, bounds.Left - left, bounds.Top - top),
                        brush.Brush);
                    dc.FillRectangle(
                        new RawRectF(bounds.Left - left - thickness, bounds.Bottom + bottom, bounds.Left - left, bounds.Bottom + bottom + thickness),
                        brush.Brush);
                    dc.FillRectangle(
                        new RawRectF(bounds.Right + right, bounds.Top - top - thickness, bounds.Right + right + thickness, bounds.Top - top),
                        brush.Brush);
                    dc.FillRectangle(
                        new RawRectF(bounds.Right + right, bounds.Bottom + bottom, bounds.Right + right + thickness, bounds.Bottom + bottom + thickness),
                        brush.Brush);
                }
            }

            dc.EndDraw();
            dc.Target = null;
            commandlist.Close();

            // Opacity is applied to the whole recorded line at once rather than to each rectangle.
            opacityEffect.SetInput(0, commandlist, true);

            // Composite draws input 1 over input 0, so Front puts the line over the clip and the
            // other placement puts it behind.
            if (renderPlacement is RenderPlacement.Front)
            {
                compositeEffect.SetInput(0, input, true);
                compositeEffect.SetInput(1, opacityOutput, true);
            }
            else
            {
                compositeEffect.SetInput(0, opacityOutput, true);
                compositeEffect.SetInput(1, input, true);
            }

            return effectDescription.DrawDescription;
        }

        /// <summary>
        /// Left empty because Update wires the clip image straight onto the Composite when it
        /// rebuilds.
        /// </summary>
        protected override void setInput(ID2D1Image input) { }

        protected override void ClearEffectChain()
        {
            // Null-conditional calls allow clearing before CreateEffect has created the effects.
            opacityEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            opacityEffect = new Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);

            // SourceOver with two inputs lets Update choose the stacking order just by swapping
            // which image goes on input 0 and which on input 1.
            compositeEffect = new Composite(devices.DeviceContext)
            {
                InputCount = 2,
                Mode = CompositeMode.SourceOver,
            };
            disposer.Collect(compositeEffect);

            opacityOutput = opacityEffect.Output;
            disposer.Collect(opacityOutput);

            var output = compositeEffect.Output;
            disposer.Collect(output);

            return output;
        }
    }
}

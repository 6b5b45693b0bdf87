/*
 * Composes a rule-image wipe between two Direct2D images into a command list that serves as
 * Output. The constructor wires a fixed effect chain once: the rule image, or a mid-grey flood
 * when there is none, passes through a scaling transform into a color matrix that turns luminance
 * into mask alpha, and that mask cuts the incoming image. Update reloads the rule only when the
 * file path changes. It rebuilds the command list only when the rule, the progress or the reverse
 * flag changed. Output is valid only after Update has run once.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Rule-image wipe: the rule image is stretched over the incoming picture, and a pixel of the
    /// incoming picture shows once the progress passes the rule's luminance there (with a soft
    /// edge of Softness). Without a readable rule image a flat mid grey is used, so the switch
    /// happens at the middle.
    /// </summary>
    class RuleImageTransitionSource : ITransitionSource
    {
        /// <summary>
        /// Width of the soft edge, as a share of the luminance range.
        /// </summary>
        const float Softness = 0.1f;

        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly RuleImageTransitionParameter item;
        readonly DisposeCollector disposer = new();
        readonly AffineTransform2D ruleTransform;
        readonly Flood flatRule;
        readonly ColorMatrix ruleToMask;
        readonly AlphaMask alphaMask;

        IImageFileSource? rule;
        string? ruleFilePath;
        ID2D1CommandList? commandList;
        /// <summary>
        /// NaN never equals any computed rate, so the first Update can never match the cached
        /// value.
        /// </summary>
        float rate = float.NaN;
        bool isReversed;

        public ID2D1Image Output => commandList!;

        public RuleImageTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, RuleImageTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;

            var dc = devices.DeviceContext;
            ruleTransform = new AffineTransform2D(dc);
            disposer.Collect(ruleTransform);
            flatRule = new Flood(dc) { Color = new Vector4(0.5f, 0.5f, 0.5f, 1) };
            disposer.Collect(flatRule);
            ruleToMask = new ColorMatrix(dc) { ClampOutput = true };
            disposer.Collect(ruleToMask);
            alphaMask = new AlphaMask(dc);
            disposer.Collect(alphaMask);

            // The mask input is bound once; switching rules later only rewires ruleToMask's input,
            // so alphaMask keeps the same mask source.
            using (var o = ruleToMask.Output)
                alphaMask.SetInput(1, o, true);
            alphaMask.SetInput(0, after, true);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var f = desc.ItemPosition.Frame;
            var l = desc.ItemDuration.Frame;
            // Progress is the item frame over its duration; for example, frame 15 of 30 gives 0.5.
            // A zero or negative duration counts as finished.
            var rate = l <= 0 ? 1 : Math.Clamp(f / (float)l, 0, 1);
            var dc = devices.DeviceContext;

            var isRuleChanged = ruleFilePath != item.FilePath;
            if (isRuleChanged)
            {
                if (rule is not null)
                    disposer.RemoveAndDispose(ref rule);
                ruleFilePath = item.FilePath;
                // An empty path or a file the factory cannot open leaves rule null, which selects
                // the grey flood below.
                rule = string.IsNullOrEmpty(ruleFilePath) ? null : ImageFileSourceFactory.Create(devices, ruleFilePath);
                if (rule is not null)
                {
                    disposer.Collect(rule);
                    ruleTransform.SetInput(0, rule.Output, true);
                    using var o = ruleTransform.Output;
                    ruleToMask.SetInput(0, o, true);
                }
                else
                {
                    ruleTransform.SetInput(0, null, true);
                    using var o = flatRule.Output;
                    ruleToMask.SetInput(0, o, true);
                }
            }

            // Skipping here keeps the previous command list as Output. The stretch matrix below is
            // also recomputed only when a rebuild happens.
            if (!isRuleChanged && commandList is not null && this.rate == rate && isReversed == item.IsReversed)
                return;
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            if (rule is not null)
            {
                // Stretch the rule image over the incoming picture's bounds.
                var size = rule.Output.Size;
                var bounds = dc.GetImageLocalBounds(after);
                var w = bounds.Right - bounds.Left;
                var h = bounds.Bottom - bounds.Top;
                // Example: a 1920×1080 rule over 1280×720 bounds scales by 2/3 on each axis, then
                // moves to the bounds' corner. A zero rule dimension keeps scale 1 on that axis.
                ruleTransform.TransformMatrix =
                    Matrix3x2.CreateScale(size.Width == 0 ? 1 : w / size.Width, size.Height == 0 ? 1 : h / size.Height)
                    * Matrix3x2.CreateTranslation(bounds.Left, bounds.Top);
            }

            // Mask alpha = clamp((rate × (1 + s) − L) / s, 0, 1) with L the rule's luminance
            // (1 − L when reversed), so nothing shows at rate 0 and everything at rate 1.
            var s = Softness;
            var sign = item.IsReversed ? 1f : -1f;
            // The alpha column holds the weighted luminance over s, and the last row adds the
            // offset while forcing RGB to 1. With the flat grey, L is 0.5, so alpha rises from 0
            // at a rate of about 0.455 to 1 at about 0.545.
            var offset = item.IsReversed ? (rate * (1 + s) - 1) / s : rate * (1 + s) / s;
            ruleToMask.Matrix = new Matrix5x4(
                0, 0, 0, sign * 0.2125f / s,
                0, 0, 0, sign * 0.7154f / s,
                0, 0, 0, sign * 0.0721f / s,
                0, 0, 0, 0,
                1, 1, 1, offset);

            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            // The target is cleared to transparent, the outgoing image is drawn, and then the
            // masked incoming image is drawn over it.
            dc.Clear(null);
            dc.DrawImage(before);
            dc.DrawImage(alphaMask);
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            // These values are cached only after a successful rebuild, so the early-return check
            // compares against the current command list.
            this.rate = rate;
            isReversed = item.IsReversed;
        }

        public void Dispose()
        {
            // All inputs are detached before the collector disposes the effects and the images it
            // owns.
            alphaMask.SetInput(0, null, true);
            alphaMask.SetInput(1, null, true);
            ruleToMask.SetInput(0, null, true);
            ruleTransform.SetInput(0, null, true);
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}

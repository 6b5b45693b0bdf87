/*
 * Builds a chain in which an affine transform places the rule image, the Transition shader turns
 * it into a mask at the current rate, and an alpha mask applies that mask to the item.
 * CreateEffect wires the chain once, and setInput feeds the item into the alpha mask. On each
 * frame, Update reloads the rule when File changes and computes rate, tolerance, direction and the
 * rule's placement. It writes to the effects only the values that changed since the last call.
 */
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Wipes the item in and out by a rule image (File): the image, turned by Angle and laid over
    /// the item (or the screen with IsFixedCoveringScale; stretched, or covering with KeepAspect),
    /// goes through the Transition shader, whose output masks the item. Over EffectTimeSeconds the
    /// shown part grows from nothing (in) or shrinks to nothing (out), eased by EasingType and
    /// EasingMode, with Tolerance percent of softness; the Reversed switches run the rule backwards.
    /// </summary>
    class InOutTransitionEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.InOutTransitionEffect item;

        AffineTransform2D? ruleTransform;
        CustomEffects.Transition? transition;
        AlphaMask? alphaMask;
        Flood? white;
        IImageFileSource? rule;

        /// <summary>
        /// These are the values last written to the effects, compared on each Update so unchanged
        /// ones are not set again; isFirst forces every write on the first call.
        /// </summary>
        bool isFirst = true;
        string? file;
        float rate, tolerance;
        bool reverse;
        Matrix3x2 ruleMatrix;

        public InOutTransitionEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutTransitionEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            // transition stays null when the shader is not enabled, so this return also covers
            // that case.
            if (IsPassThroughEffect || transition is null || ruleTransform is null || input is null)
                return desc;

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            // The rule is rebuilt on the first call or when File changes, and the transform's
            // input is detached before the old rule is disposed.
            if (isFirst || file != item.File)
            {
                ruleTransform.SetInput(0, null, true);
                if (rule is not null)
                    disposer.RemoveAndDispose(ref rule);
                // An empty File, or a null result from the factory, leaves rule null, and the
                // white flood is used instead.
                rule = string.IsNullOrEmpty(item.File) ? null : ImageFileSourceFactory.Create(devices, item.File);
                if (rule is not null)
                {
                    disposer.Collect(rule);
                    ruleTransform.SetInput(0, rule.Output, true);
                }
                else
                {
                    // With no rule image the whole item shows: a white rule at rate 1.
                    using var whiteOutput = white!.Output;
                    ruleTransform.SetInput(0, whiteOutput, true);
                }
            }

            // How much of the item shows: 1 outside the windows; the in side holds the first half.
            var time = effectDescription.ItemPosition.Time.TotalSeconds;
            var duration = effectDescription.ItemDuration.Time.TotalSeconds;
            var effectTime = item.EffectTimeSeconds;
            double progress = 1;
            var reverse = false;
            if (effectTime > 0)
            {
                // The frame test gives the in side the first half: with 60 frames, frame 29 can be
                // in (58 < 60), but frame 30 cannot.
                if (item.IsInEffect && time < effectTime && frame * 2 < length)
                {
                    progress = time / effectTime;
                    reverse = item.IsReversedInEffect;
                }
                else if (item.IsOutEffect && duration - time < effectTime)
                {
                    // For example, duration 5 s, effect time 1 s and time 4.5 s give a progress of
                    // 0.5.
                    progress = (duration - time) / effectTime;
                    reverse = item.IsReversedOutEffect;
                }
            }
            // Progress and the eased value are both clamped, keeping Rate within 0 to 1; with no
            // rule the rate stays 1.
            var rate = rule is null ? 1f : (float)Math.Clamp(Easing.GetValue(item.EasingType, item.EasingMode, Math.Clamp(progress, 0, 1)), 0, 1);
            // Tolerance is a percent, so 20 becomes 0.2.
            var tolerance = (float)(item.Tolerance.GetValue(frame, length, fps) / 100);

            // The rule image is centred on the item (or the screen), scaled onto it and turned.
            var bounds = devices.DeviceContext.GetImageLocalBounds(input);
            // The fixed screen rectangle is centred on the origin: 1920 × 1080 gives left −960 and
            // top −540.
            var (left, top, width, height) = item.IsFixedCoveringScale
                ? (-effectDescription.ScreenSize.Width / 2f, -effectDescription.ScreenSize.Height / 2f, (float)effectDescription.ScreenSize.Width, (float)effectDescription.ScreenSize.Height)
                : (bounds.Left, bounds.Top, bounds.Right - bounds.Left, bounds.Bottom - bounds.Top);
            var ruleMatrix = Matrix3x2.Identity;
            if (rule is not null)
            {
                var ruleSize = rule.Output.Size;
                // A rule of zero size keeps the identity matrix.
                if (ruleSize.Width > 0 && ruleSize.Height > 0)
                {
                    var scaleX = width / ruleSize.Width;
                    var scaleY = height / ruleSize.Height;
                    // Using the larger scale makes the rule cover the area and overflow on the
                    // other side: a 100 × 100 rule on 400 × 200 gets scale 4 both ways, which is
                    // 400 × 400.
                    if (item.KeepAspect)
                        scaleX = scaleY = Math.Max(scaleX, scaleY);
                    // The rule's centre is moved to the origin so scaling and rotation happen
                    // about it, and then it is moved to the target's centre.
                    ruleMatrix =
                        Matrix3x2.CreateTranslation(-ruleSize.Width / 2, -ruleSize.Height / 2)
                        * Matrix3x2.CreateScale(scaleX, scaleY)
                        * Matrix3x2.CreateRotation((float)(item.Angle.GetValue(frame, length, fps) * Math.PI / 180))
                        * Matrix3x2.CreateTranslation(left + width / 2, top + height / 2);
                }
            }

            if (isFirst || this.ruleMatrix != ruleMatrix)
                ruleTransform.TransformMatrix = ruleMatrix;
            if (isFirst || this.rate != rate)
                transition.Rate = rate;
            if (isFirst || this.tolerance != tolerance)
                transition.Tolerance = tolerance;
            if (isFirst || this.reverse != reverse)
                transition.Reverse = reverse;

            isFirst = false;
            file = item.File;
            this.rate = rate;
            this.tolerance = tolerance;
            this.reverse = reverse;
            this.ruleMatrix = ruleMatrix;
            return desc;
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var transition = new CustomEffects.Transition(devices);
            // Without the shader the item passes through unchanged.
            if (!transition.IsEnabled)
            {
                // The field stays null, so Update returns early and the ?. calls in setInput and
                // ClearEffectChain do nothing.
                transition.Dispose();
                return null;
            }
            this.transition = transition;
            disposer.Collect(transition);

            ruleTransform = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(ruleTransform);
            white = new Flood(devices.DeviceContext) { Color = new Vector4(1, 1, 1, 1) };
            disposer.Collect(white);
            alphaMask = new AlphaMask(devices.DeviceContext);
            disposer.Collect(alphaMask);

            // The item enters the alpha mask at input 0 through setInput; input 1 is the
            // Transition output, which is fed by the placed rule.
            using (var ruleOutput = ruleTransform.Output)
                transition.SetInput(0, ruleOutput, true);
            using (var mask = transition.Output)
                alphaMask.SetInput(1, mask, true);

            var output = alphaMask.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image? input)
        {
            alphaMask?.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Every input this class sets, including the rule input set in Update, is detached.
            alphaMask?.SetInput(0, null, true);
            alphaMask?.SetInput(1, null, true);
            transition?.SetInput(0, null, true);
            ruleTransform?.SetInput(0, null, true);
        }
    }
}

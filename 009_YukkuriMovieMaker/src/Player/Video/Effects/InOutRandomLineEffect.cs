/*
 * Runs a custom random-line transition shader for an in/out effect. Each Update takes an eased
 * progress from the base class and rounds and clamps the line count and randomness. It measures
 * the current input's local bounds to get the axis range and works out a threshold scale for out
 * effects. Only values that differ from the previous frame are written to the shader. The seed is
 * set once, on the first Update, from the item's hash code.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Transition;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class InOutRandomLineEffect : InOutEffectBase<Project.Effects.InOutRandomLineEffect>
{
    /// <summary>
    /// Kept so Update can measure the current input's bounds.
    /// </summary>
    readonly ID2D1DeviceContext deviceContext;

    RandomLineCustomEffect? effect;
    bool isFirst;
    float progress;
    float lines;
    float randomness;
    float thresholdScale;
    float axisOrigin;
    float axisSize;
    bool isVertical;

    public InOutRandomLineEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutRandomLineEffect item) : base(devices, item)
    {
        deviceContext = devices.DeviceContext;
        isFirst = true;
    }

    protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
    {
        var customEffect = new RandomLineCustomEffect(devices);
        if (!customEffect.IsEnabled)
        {
            customEffect.Dispose();
            return null;
        }
        disposer.Collect(customEffect);
        effect = customEffect;
        var output = customEffect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void setInput(ID2D1Image input)
    {
        effect?.SetInput(0, input, true);
    }

    protected override void ClearEffectChain()
    {
        effect?.SetInput(0, null!, true);
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        var drawDescription = effectDescription.DrawDescription;
        // Also returns early when CreateEffect found the shader unusable and left effect null.
        if (IsPassThroughEffect || effect is null)
            return drawDescription;

        var p = (float)GetEasingValue(effectDescription, 1, 0);
        // Lines is rounded half away from zero and kept at least 1, so 2.5 becomes 3 and 0.2
        // becomes 1.
        var l = MathF.Max(1.0f, MathF.Round((float)item.Lines, MidpointRounding.AwayFromZero));
        // Randomness is a percentage scaled and clamped to 0..1.
        var r = (float)Math.Clamp(item.Randomness / 100.0, 0.0, 1.0);
        var vertical = item.Direction == RandomLineDirection.Vertical;
        var threshold = CalculateThresholdScale(effectDescription);

        if (isFirst)
            effect.Seed = (item.GetHashCode() & 0xffff) / 65536.0f;
        if (isFirst || progress != p)
            effect.Progress = p;
        if (isFirst || lines != l)
            effect.Lines = l;
        if (isFirst || randomness != r)
            effect.Randomness = r;
        if (isFirst || isVertical != vertical)
            effect.IsVertical = vertical;
        if (isFirst || thresholdScale != threshold)
            effect.ThresholdScale = threshold;
        // The axis range is refreshed only while an input is attached. Otherwise the last values
        // stay on the shader.
        if (input is not null)
        {
            var bounds = deviceContext.GetImageLocalBounds(input);
            var (origin, size) = RandomLineCustomEffect.CalculateAxisRange(bounds, vertical, effectDescription.ScreenSize);
            if (isFirst || axisOrigin != origin)
                effect.AxisOrigin = origin;
            if (isFirst || axisSize != size)
                effect.AxisSize = size;
            axisOrigin = origin;
            axisSize = size;
        }

        isFirst = false;
        progress = p;
        lines = l;
        randomness = r;
        isVertical = vertical;
        thresholdScale = threshold;

        return drawDescription;
    }

    float CalculateThresholdScale(EffectDescription effectDescription)
    {
        var effectTimeSeconds = item.EffectTimeSeconds;
        // The scale differs from 1 only for out effects with a positive effect time.
        if (!item.IsOutEffect || effectTimeSeconds <= 0)
            return 1;

        var duration = effectDescription.ItemDuration.Frame;
        // An effect that is both in and out keeps a scale of 1 during the first half of the item.
        if (item.IsInEffect && effectDescription.ItemPosition.Frame * 2 < duration)
            return 1;

        var itemDurationSeconds = effectDescription.ItemDuration.Time.TotalSeconds;
        // This is the start time of the item's last frame. remainingProgress is the gap between
        // the item's length and that start, measured against the effect time.
        var itemTailSeconds = Math.Max(0, duration - 1) / (double)effectDescription.FPS;
        var elapsedProgress = item.IsInEffect
            ? Math.Clamp(itemTailSeconds / effectTimeSeconds, 0, 1)
            : 1;
        var remainingProgress = Math.Clamp((itemDurationSeconds - itemTailSeconds) / effectTimeSeconds, 0, 1);
        // The eased progress is inverted and clamped to 0..1.
        var thresholdScale = Math.Clamp(1 - Commons.Easing.GetValue(item.EasingType, item.EasingMode, Math.Min(elapsedProgress, remainingProgress)), 0, 1);
        // A scale of 0 is replaced by 1, so the shader never gets a zero scale.
        return thresholdScale > 0 ? (float)thresholdScale : 1;
    }
}

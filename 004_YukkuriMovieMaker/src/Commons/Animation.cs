/*
 * Holds one animatable numeric parameter as a list of values plus an animation type, and turns it
 * into a per-frame value or an exo-format text string. GetValue picks a strategy by AnimationType:
 * a fixed value, a per-frame delta, seeded random or back-and-forth motion, an eased start-to-end
 * move, or kernel interpolation across keyframe values. GetKeyFrame, GetKeyFrameValue and
 * GetEasingRate supply the segment positions, values and curves for these strategies. The keyframe
 * timeline comes from a KeyFrames object attached with SetKeyFrames, and SetAnimationParameters
 * supplies the length and video frame rate used by the keyframe lookup and by value conversion.
 * BeginEdit and EndEditAsync bracket an edit so that Values is resized and converted to fit a new
 * type, and keyframe events insert or drop values so there is one value per keyframe plus a start
 * and an end.
 */
using Newtonsoft.Json;
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;
using MathNet.Numerics.Random;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// Values are mutable AnimationValue objects held in an immutable list: replacing the list goes
    /// through Set, while the scaling helpers change entries in place.
    /// </summary>
    public class Animation : UndoRedoable, IEditable, IAnimatable
    {
        /// <summary>
        /// Period in seconds for random and repeat motion. A value of 0 switches those types to
        /// per-frame behaviour in GetValue, and ToExoString writes half of it in frames.
        /// </summary>
        private double span;
        public Animation() : this(0)
        {
        }
        public Animation(double defaultValue) : this(defaultValue, double.MinValue, double.MaxValue)
        {

        }
        /// <summary>
        /// Starts empty, but every constructor chains to the four-argument one, which adds the
        /// default value, so a new Animation holds at least one value.
        /// </summary>
        private ImmutableList<AnimationValue> values = ImmutableList.Create(Array.Empty<AnimationValue>());
        private AnimationType animationType;
        /// <summary>
        /// Animation length in frames, set by SetAnimationParameters. EndEditAsync uses it to
        /// convert between an end value and a per-frame delta, and keyframe edits use it as the
        /// total when sampling.
        /// </summary>
        private int length;
        /// <summary>
        /// Frame rate in which KeyFrames frame numbers are counted; while it is 0, GetKeyFrame
        /// ignores keyframe timing.
        /// </summary>
        private int videoFPS;
        private KeyFrames? keyFrames;
        /// <summary>
        /// Curve that GetEasingRate uses for Linear_Bezier and Interpolation_Bezier; it is handed
        /// to SubscribeChildUndoRedoable in the constructor.
        /// </summary>
        public BezierAnimation Bezier { get; } = new BezierAnimation();

        [JsonIgnore]
        public KeyFrames? KeyFrames
        {
            get => keyFrames;
            private set => Set(ref keyFrames, value);
        }

        [JsonIgnore]
        public int Length
        {
            get => length;
            private set => Set(ref length, value);
        }
        [JsonIgnore]
        public double DefaultValue { get; }
        [JsonIgnore]
        public double MinValue { get; }
        [JsonIgnore]
        public double MaxValue { get; }
        /// <summary>
        /// When nonzero, results that leave GetValue's switch are reduced modulo this before
        /// clamping.
        /// </summary>
        [JsonIgnore]
        public double Loop { get; }
        [JsonProperty]
        public ImmutableList<AnimationValue> Values
        {
            get => values;
            // Also raises a change for ActiveValues, which is derived from this list.
            private set => Set(ref values, value, etcChangedPropertyNames: ["ActiveValues"]);
        }
        [JsonIgnore]
        public IEnumerable<AnimationValue> ActiveValues => Values.Take(GetActiveValueCount());

        /// <summary>
        /// One value for なし, a start and an end for other non-keyframe types, and for keyframe
        /// types one per keyframe plus start and end, so 3 keyframes give 5. A missing KeyFrames
        /// counts as 0 keyframes.
        /// </summary>
        private int GetActiveValueCount()
        {
            if (AnimationType == AnimationType.なし)
            {
                return 1;
            }
            else if (AnimationTypeEx.IsKeyFrameSupported(AnimationType))
            {
                return (KeyFrames?.Count ?? 0) + 2;
            }
            else
            {
                return 2;
            }
        }
        [Range(0, double.MaxValue)]
        public double Span { get => span; set => Set(ref span, value); }
        /// <summary>
        /// Changing the type notifies ActiveValues because the active count depends on it; Values
        /// itself is reshaped only later, by EndEditAsync.
        /// </summary>
        public AnimationType AnimationType { get => animationType; set => Set(ref animationType, value, etcChangedPropertyNames: ["ActiveValues"]); }
        /// <summary>
        /// minValue and maxValue clamp the results that leave GetValue's switch; a loop of 0
        /// disables the modulo step.
        /// </summary>
        public Animation(double defaultValue, double minValue, double maxValue, double loop = 0)
        {
            DefaultValue = defaultValue;
            MinValue = minValue;
            MaxValue = maxValue;
            Loop = loop;
            Values = Values.Add(new AnimationValue(defaultValue));
            SubscribeChildUndoRedoable(Bezier);
        }

        /// <summary>
        /// For 移動量指定 the second value is a per-frame delta (see GetValue), so only the start is
        /// shifted: values 10 and 0.5 with delta 5 become 15 and 0.5. Otherwise every stored value,
        /// active or not, is shifted in place.
        /// </summary>
        public void AddToEachValues(double delta)
        {
            if (AnimationType == AnimationType.移動量指定)
            {
                Values.First().Value += delta;
            }
            else
            {
                foreach (var value in Values)
                {
                    value.Value += delta;
                }
            }
        }
        /// <summary>
        /// Scales values in place like AddToEachValues. For 移動量指定 only the start value is scaled,
        /// and the per-frame delta in the second slot is left as it is.
        /// </summary>
        public void MultiplyToEachValues(double delta)
        {
            if (AnimationType == AnimationType.移動量指定)
            {
                Values.First().Value *= delta;
            }
            else
            {
                foreach (var value in Values)
                {
                    value.Value *= delta;
                }
            }
        }
        /// <summary>
        /// Writes up to two consecutive active values, starting at keyFrameIndex for keyframe types
        /// and at the first value otherwise, and falls back to DefaultValue when there are none.
        /// Each value goes through converter and format. The type token follows unless the type is
        /// なし, and random or repeat types add half the span in frames: span 1.0 at 30 fps gives 15.
        /// </summary>
        public string ToExoString(int keyFrameIndex, string format, int fps, Func<double, double>? converter = null)
        {
            var isKeyFrameSupported = AnimationTypeEx.IsKeyFrameSupported(AnimationType);
            var text = string.Join(",", ActiveValues.Skip(isKeyFrameSupported ? keyFrameIndex : 0).Take(2).Select(x => x.Value).DefaultIfEmpty(DefaultValue).Select(x => converter is null ? x : converter(x)).Select(x => x.ToString(format)));
            if (AnimationType != AnimationType.なし)
            {
                text += $",{AnimationType.ToExoString()}";
            }
            if (AnimationType is AnimationType.ランダム移動 or AnimationType.反復移動)
            {
                text += $",{(int)(span / 2 * fps)}";
            }
            return text;
        }
        /// <summary>
        /// Produces the same shape of output as ToExoString, but each value becomes 100 minus
        /// itself, turning an opacity into a transparency. For 移動量指定 the start is flipped and the
        /// per-frame delta is negated, so start 80 and delta 2 give 20,-2. Random and repeat types
        /// flip both values and append the span term.
        /// </summary>
        public string ToExoStringForOpacityToTransparency(int keyFrameIndex, string format, int fps)
        {
            if (animationType == AnimationType.移動量指定)
            {
                double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                double delta = values.Skip(1).FirstOrDefault()?.Value ?? 0;
                return $"{(100 - start).ToString(format)},{(delta * -1).ToString(format)},{animationType.ToExoString()}";
            }
            else if (AnimationType is AnimationType.ランダム移動 or AnimationType.反復移動)
            {
                double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                double end = values.Skip(1).FirstOrDefault()?.Value ?? DefaultValue;
                return $"{(100 - start).ToString(format)},{(100 - end).ToString(format)},{animationType.ToExoString()},{(int)(span / 2 * fps)}";
            }
            else
            {
                var isKeyFrameSupported = AnimationTypeEx.IsKeyFrameSupported(AnimationType);
                var kfIndex = isKeyFrameSupported ? keyFrameIndex : 0;
                var text = string.Join(",", ActiveValues.Skip(kfIndex).Take(2).Select(x => x.Value).DefaultIfEmpty(DefaultValue).Select(x => 100 - x).Select(x => x.ToString(format)));
                if (AnimationType != AnimationType.なし)
                {
                    text += $",{animationType.ToExoString()}";
                }
                return text;
            }
        }

        /// <summary>
        /// Returns the value at frame out of totalFrame, using fps for time-based types. Cases that
        /// break out of the switch get Loop and then the MinValue..MaxValue clamp. The keyframe and
        /// Bezier interpolation paths return directly and skip both steps.
        /// </summary>
        public double GetValue(long frame, long totalFrame, int fps)
        {
            double rate = (double)frame / totalFrame;
            double value;
            switch (animationType)
            {
                case AnimationType.なし:
                    value = values.FirstOrDefault()?.Value ?? DefaultValue;
                    break;
                case AnimationType.移動量指定:
                    {
                        double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                        double end = values.Skip(1).FirstOrDefault()?.Value ?? 0;
                        // rate * totalFrame equals frame, so the second value acts as a change per
                        // frame: start 10 and delta 0.5 at frame 20 give 20.
                        value = start + end * rate * totalFrame;
                    }
                    break;
                case AnimationType.ランダム移動 when span == 0:
                    {
                        double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                        double end = values.Skip(1).FirstOrDefault()?.Value ?? DefaultValue;
#pragma warning disable SCS0005
                        // With no span, a fresh generator is seeded on each frame from rate times
                        // this instance's hash code. A given frame therefore repeats its draw as
                        // long as the hash stays the same, and the result lies between start and
                        // end.
                        value = start + (end - start) * new MersenneTwister((int)(rate * GetHashCode())).NextDouble();
                    }
                    break;
#pragma warning restore SCS0005
                case AnimationType.ランダム移動:
                    {
                        double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                        double end = values.Skip(1).FirstOrDefault()?.Value ?? DefaultValue;
#pragma warning disable SCS0005
                        // Rounds rate * totalFrame back to a frame number and uses the shared
                        // random helper, keyed by this instance with id 0.
                        value = start + (end - start) * GetRandomMoveRate(this, 0, (int)Math.Round(totalFrame * rate, 0, MidpointRounding.AwayFromZero), fps, span);
                    }
                    break;
#pragma warning restore SCS0005
                case AnimationType.反復移動 when span == 0:
                    {
                        double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                        double end = values.Skip(1).FirstOrDefault()?.Value ?? DefaultValue;
                        // Alternates on every frame: even frames give end and odd frames give
                        // start, so frame 0 gives end and frame 1 gives start.
                        value = (int)(rate * totalFrame) % 2 == 1 ? start : end;
                    }
                    break;
                case AnimationType.反復移動:
                    {
                        double start = values.FirstOrDefault()?.Value ?? DefaultValue;
                        double end = values.Skip(1).FirstOrDefault()?.Value ?? DefaultValue;
                        // Elapsed seconds (rounded frame divided by fps) feed a triangle wave over
                        // span, which is eased with Sine InOut.
                        value = start + (end - start) * GetRepeatMoveRate(Math.Round(totalFrame * rate, 0, MidpointRounding.AwayFromZero) / fps, span, EasingType.Sine, EasingMode.InOut);
                    }
                    break;
                default:
                    //キーフレーム間補間(direct)
                    if (AnimationTypeEx.IsKeyFrameSupported(animationType) && AnimationTypeEx.IsInterpolation(animationType))
                    {
                        // Finds the segment from the actual keyframe times and eases only the
                        // outer segments. The first segment uses the first half of the curve
                        // scaled to 0..1, the last uses the second half, and inner segments move
                        // linearly. With no keyframes the whole curve is used. For a curve that
                        // passes 0.5 at half time, the segments still join at 0 and 1.
                        var (index, rate2) = GetKeyFrame(frame, totalFrame, fps);
                        var easedRate = index == 0 && (KeyFrames is null || KeyFrames.Count == 0) ? GetEasingRate(rate2) :
                            index == 0 ? GetEasingRate(rate2 / 2) * 2 :
                            (KeyFrames is not null && index == KeyFrames.Count) ? GetEasingRate((1 + rate2) / 2) * 2 - 1 :
                            rate2;
                        // Taps up to length + 1 are admitted; GetKeyFrameValue returns the last
                        // stored value for indices past the end of Values.
                        var length = (KeyFrames?.Count ?? 0) + 1;

                        const int taps = 2;

                        var cubic = new Cubic();

                        double weight = 0;
                        double value2 = 0;
                        if (0 <= index)
                        {
                            for (int j = -taps; j <= taps; j++)
                            {
                                var j2 = index + j;
                                if (0 <= j2 && j2 <= length + 1)
                                {
                                    // Distance from the eased position to each tap, measured on
                                    // the side the tap lies; at j = 0 and j = 1 it is easedRate
                                    // and 1 - easedRate.
                                    var dist = j <= 0 ? easedRate - j : j - easedRate;//+1を0寄りに補正
                                    var w = cubic.GetWeight(dist);

                                    value2 += GetKeyFrameValue(j2) * w;
                                    weight += w;
                                }
                            }
                        }
                        // Dividing by the sum of the weights turns the weighted sum into a
                        // weighted average.
                        return value2 / weight;
                    }
                    //キーフレームあり
                    if (AnimationTypeEx.IsKeyFrameSupported(animationType))
                    {
                        if (AnimationTypeEx.IsInterpolationEasing(animationType) || animationType == AnimationType.Interpolation_Bezier)
                        {//まじめにキーフレーム間を補間
                            // Eases the rate over the whole animation and spreads the active
                            // values evenly across it, without using keyframe times. With 2
                            // keyframes, length is 3, so rate 0.5 maps to position 1.5, and the
                            // cubic kernel blends values 0 to 3 at distances 1.5, 0.5, 0.5 and
                            // 1.5.
                            var rate2 = GetEasingRate((double)frame / totalFrame);
                            var length = (KeyFrames?.Count ?? 0) + 1;
                            var rate3 = rate2 * length;

                            const int taps = 2;

                            var cubic = new Cubic();

                            double weight = 0;
                            double value2 = 0;
                            if (0 <= rate3)
                            {
                                for (int j = -taps; j <= taps; j++)
                                {
                                    var j2 = (int)rate3 + j;
                                    if (0 <= j2 && j2 <= length)
                                    {
                                        var dist = Math.Abs(rate3 - j2);
                                        //距離から重みを算出
                                        var w = cubic.GetWeight(dist);

                                        //重みを加味して値を足す
                                        value2 += GetKeyFrameValue(j2) * w;
                                        weight += w;
                                    }
                                }
                            }
                            //値を最終的な重みの合計値で割る
                            return value2 / weight;
                        }
                    }

                    if (animationType == AnimationType.Linear_Bezier)
                    {
                        // Uses the same even spread over the Bezier-eased rate, but blends only
                        // the two neighbouring values with Linear weights. Position 1.25 uses
                        // values 1 and 2 at distances 0.25 and 0.75, and at the very end only the
                        // last value remains. This branch does not check IsKeyFrameSupported.
                        var rate2 = GetEasingRate((double)frame / totalFrame);
                        var length = (KeyFrames?.Count ?? 0) + 1;
                        var rate3 = rate2 * length;

                        //リニアはサンプラ数２で固定
                        const int taps = 1 + 1;

                        var linear = new Linear();

                        double weight = 0;
                        double value2 = 0;
                        if (0 <= rate3)
                        {
                            for (int j = -0; j <= taps - 1; j++)
                            {
                                var j2 = (int)rate3 + j;
                                if (0 <= j2 && j2 <= length)
                                {
                                    var dist = Math.Abs(rate3 - j2);
                                    //距離から重みを算出
                                    var w = linear.GetWeight(dist);

                                    //重みを加味して値を足す
                                    value2 += GetKeyFrameValue(j2) * w;
                                    weight += w;
                                }
                            }
                        }
                        //値を最終的な重みの合計値で割る
                        return value2 / weight;
                    }

                    if (AnimationTypeEx.IsKeyFrameSupported(animationType))
                    {
                        // Remaining keyframe types ease within the current segment and interpolate
                        // between the values that bound it.
                        var (index, rate2) = GetKeyFrame(frame, totalFrame, fps);
                        var easedRate = GetEasingRate(rate2);
                        var start = GetKeyFrameValue(index);
                        var end = GetKeyFrameValue(index + 1);
                        return start + (end - start) * easedRate;
                    }

                    // Remaining types ease straight from the first to the last active value; a
                    // type that GetEasingRate does not list makes it throw.
                    double startValue = ActiveValues.FirstOrDefault()?.Value ?? DefaultValue;
                    double endValue = ActiveValues.LastOrDefault()?.Value ?? DefaultValue;
                    value = startValue + (endValue - startValue) * GetEasingRate(rate);
                    break;
            }
            if (Loop != 0)
            {
                // The C# remainder keeps the sign of the value: 370 with Loop 360 gives 10, and
                // -30 stays -30.
                value %= Loop;
            }

            if (value < MinValue)
            {
                value = MinValue;
            }
            else if (MaxValue < value)
            {
                value = MaxValue;
            }
            return value;
        }
        /// <summary>
        /// Returns the segment index and the position within it. Keyframe frames, counted at
        /// videoFPS, are rescaled to fps with integer division, and the first keyframe later than
        /// frame ends the current segment; past the last keyframe the segment runs to totalFrame.
        /// At equal rates, keyframes 30 and 90 with frame 60 give segment 1 at rate 0.5.
        /// </summary>
        private (int index, double rate) GetKeyFrame(long frame, long totalFrame, int fps)
        {
            // Without keyframes or a known video rate, the whole range is one segment.
            if (KeyFrames is null || videoFPS == 0)
            {
                return (0, (double)frame / totalFrame);
            }
            var index = 0;
            long start = 0;
            for (var i = 0; i < KeyFrames.Frames.Count; i++)
            {
                if (frame < (long)KeyFrames.Frames[i] * fps / videoFPS)
                {
                    var length = (long)KeyFrames.Frames[i] * fps / videoFPS - start;
                    var rate = (double)(frame - start) / length;
                    return (index, rate);
                }
                start = (long)KeyFrames.Frames[i] * fps / videoFPS;
                index++;
            }
            var keyFrameLength = (totalFrame - start);
            var keyFrameRate = (double)(frame - start) / keyFrameLength;
            return (index, keyFrameRate);
        }
        private double GetKeyFrameValue(int index)
        {
            // Value at index, else the last stored value, else DefaultValue, so taps beyond the
            // end repeat the end value.
            return Values.Skip(index).FirstOrDefault()?.Value ?? Values.LastOrDefault()?.Value ?? DefaultValue;
        }
        /// <summary>
        /// A triangle wave rises from 0 to 1 over the first half of span and falls back over the
        /// second half, then is eased: span 2 and sec 1.5 give 1 - 0.5 = 0.5 before easing. A zero
        /// span gives rate 0.
        /// </summary>
        public static double GetRepeatMoveRate(double sec, double span, EasingType type, EasingMode mode)
        {
            var halfSpan = span / 2;
            var time = sec % span;
            var rate = halfSpan == 0 ? 0 : time < halfSpan ? time / halfSpan : 1 - (time % halfSpan) / halfSpan;
            return Easing.GetValue(type, mode, rate);
        }
        /// <summary>
        /// Position sec is measured in span units. Each integer point n gets a number from a
        /// generator seeded with the key's hash divided by (id + 1) plus n, so neighbouring frames
        /// reuse the same draws. The points around sec are combined through
        /// Interpolation.GetWeightedValue with the cubic kernel. Zero fps or span pins the position
        /// at 0, and id + 1 keeps an id of 0 from dividing by zero.
        /// </summary>
        public static double GetRandomMoveRate(object key, int id, int frame, int fps, double span)
        {
            var cubic = new Cubic();
            var sec = fps == 0 || span == 0 ? 0 : (double)frame / fps / span;
            var index = (int)sec;
            double value = 0;
            for (int i = -cubic.Taps; i <= cubic.Taps; i++)
            {
#pragma warning disable SCS0005
                var rand = new MersenneTwister(key.GetHashCode() / (id + 1) + index + i).NextDouble();
#pragma warning restore SCS0005
                value += Interpolation.GetWeightedValue(cubic, sec, rand, index + i);
            }
            return value;
        }
        /// <summary>
        /// Maps a 0..1 rate through the curve of the current type. Each _Int variant shares the
        /// curve of its plain counterpart, 瞬間移動 stays at 0, and 加減速移動 is (1 - cos πr)/2, giving 0.5
        /// at r = 0.5. Bezier types use Bezier, and any other type throws.
        /// </summary>
        private double GetEasingRate(double rate)
        {
            var value = animationType switch
            {
                AnimationType.補間移動 => rate,
                AnimationType.直線移動 => rate,
                AnimationType.瞬間移動 => 0,
                AnimationType.加減速移動 => (Math.Cos(rate * Math.PI + Math.PI) + 1) / 2,

                AnimationType.Quad_In or AnimationType.Quad_In_Int => Easing.Quad.In(rate),
                AnimationType.Quad_Out or AnimationType.Quad_Out_Int => Easing.Quad.Out(rate),
                AnimationType.Quad_InOut or AnimationType.Quad_InOut_Int => Easing.Quad.InOut(rate),
                AnimationType.Quad_OutIn or AnimationType.Quad_OutIn_Int => Easing.Quad.OutIn(rate),

                AnimationType.Cubic_In or AnimationType.Cubic_In_Int => Easing.Cubic.In(rate),
                AnimationType.Cubic_Out or AnimationType.Cubic_Out_Int => Easing.Cubic.Out(rate),
                AnimationType.Cubic_InOut or AnimationType.Cubic_InOut_Int => Easing.Cubic.InOut(rate),
                AnimationType.Cubic_OutIn or AnimationType.Cubic_OutIn_Int => Easing.Cubic.OutIn(rate),

                AnimationType.Quart_In or AnimationType.Quart_In_Int => Easing.Quart.In(rate),
                AnimationType.Quart_Out or AnimationType.Quart_Out_Int => Easing.Quart.Out(rate),
                AnimationType.Quart_InOut or AnimationType.Quart_InOut_Int => Easing.Quart.InOut(rate),
                AnimationType.Quart_OutIn or AnimationType.Quart_OutIn_Int => Easing.Quart.OutIn(rate),

                AnimationType.Quint_In or AnimationType.Quint_In_Int => Easing.Quint.In(rate),
                AnimationType.Quint_Out or AnimationType.Quint_Out_Int => Easing.Quint.Out(rate),
                AnimationType.Quint_InOut or AnimationType.Quint_InOut_Int => Easing.Quint.InOut(rate),
                AnimationType.Quint_OutIn or AnimationType.Quint_OutIn_Int => Easing.Quint.OutIn(rate),

                AnimationType.Sine_In or AnimationType.Sine_In_Int => Easing.Sine.In(rate),
                AnimationType.Sine_Out or AnimationType.Sine_Out_Int => Easing.Sine.Out(rate),
                AnimationType.Sine_InOut or AnimationType.Sine_InOut_Int => Easing.Sine.InOut(rate),
                AnimationType.Sine_OutIn or AnimationType.Sine_OutIn_Int => Easing.Sine.OutIn(rate),

                AnimationType.Circ_In or AnimationType.Circ_In_Int => Easing.Circ.In(rate),
                AnimationType.Circ_Out or AnimationType.Circ_Out_Int => Easing.Circ.Out(rate),
                AnimationType.Circ_InOut or AnimationType.Circ_InOut_Int => Easing.Circ.InOut(rate),
                AnimationType.Circ_OutIn or AnimationType.Circ_OutIn_Int => Easing.Circ.OutIn(rate),

                AnimationType.Expo_In or AnimationType.Expo_In_Int => Easing.Expo.In(rate),
                AnimationType.Expo_Out or AnimationType.Expo_Out_Int => Easing.Expo.Out(rate),
                AnimationType.Expo_InOut or AnimationType.Expo_InOut_Int => Easing.Expo.InOut(rate),
                AnimationType.Expo_OutIn or AnimationType.Expo_OutIn_Int => Easing.Expo.OutIn(rate),

                AnimationType.Back_In or AnimationType.Back_In_Int => Easing.Back.In(rate),
                AnimationType.Back_Out or AnimationType.Back_Out_Int => Easing.Back.Out(rate),
                AnimationType.Back_InOut or AnimationType.Back_InOut_Int => Easing.Back.InOut(rate),
                AnimationType.Back_OutIn or AnimationType.Back_OutIn_Int => Easing.Back.OutIn(rate),

                AnimationType.Elastic_In or AnimationType.Elastic_In_Int => Easing.Elastic.In(rate),
                AnimationType.Elastic_Out or AnimationType.Elastic_Out_Int => Easing.Elastic.Out(rate),
                AnimationType.Elastic_InOut or AnimationType.Elastic_InOut_Int => Easing.Elastic.InOut(rate),
                AnimationType.Elastic_OutIn or AnimationType.Elastic_OutIn_Int => Easing.Elastic.OutIn(rate),

                AnimationType.Bounce_In or AnimationType.Bounce_In_Int => Easing.Bounce.In(rate),
                AnimationType.Bounce_Out or AnimationType.Bounce_Out_Int => Easing.Bounce.Out(rate),
                AnimationType.Bounce_InOut or AnimationType.Bounce_InOut_Int => Easing.Bounce.InOut(rate),
                AnimationType.Bounce_OutIn or AnimationType.Bounce_OutIn_Int => Easing.Bounce.OutIn(rate),

                AnimationType.Linear_Bezier or
                AnimationType.Interpolation_Bezier => Bezier.GetAnimation(rate),

                _ => throw new NotImplementedException($"未実装：{animationType}"),
            };
            return value;
        }
        /// <summary>
        /// Copies the type, cloned values, span and Bezier curve; KeyFrames, Length, the video rate
        /// and the constructor's limits are left unchanged. Cloning keeps later in-place edits,
        /// such as AddToEachValues, from reaching the source.
        /// </summary>
        public void CopyFrom(Animation animation)
        {
            AnimationType = animation.AnimationType;
            Values = ImmutableList.Create(animation.Values.Select(x => x.GetClone()).ToArray());
            Span = animation.Span;
            Bezier.CopyFrom(animation.Bezier);
        }

        /// <summary>
        /// Type captured by BeginEdit so EndEditAsync can tell whether the edit changed it.
        /// </summary>
        private AnimationType oldAnimationType;

        public void BeginEdit()
        {
            oldAnimationType = animationType;
        }

        /// <summary>
        /// Reshapes Values to fit the type after an edit, using Length to convert between end
        /// values and per-frame deltas. Nothing happens while no KeyFrames is attached. Switching
        /// between two keyframe types other than なし or 移動量指定 leaves Values unchanged.
        /// </summary>
        public ValueTask EndEditAsync()
        {
            if (KeyFrames is null) return ValueTask.CompletedTask;
            // Same type: only the keyframe count may have changed. Extra values are trimmed, and
            // missing ones are padded with clones of the last value; for 移動量指定 a single 0 delta is
            // added instead.
            if (oldAnimationType == animationType)
            {
                //キーフレーム数が変化したか
                var count = GetActiveValueCount();
                if (count < Values.Count)
                {
                    Values = Values.RemoveRange(count, Values.Count - count);
                }
                if (Values.Count < count)
                {
                    if (animationType == AnimationType.移動量指定)
                    {
                        Values = Values.Add(new AnimationValue(0));
                    }
                    else
                    {
                        var lastValue = Values.Last();
                        Values = Values.AddRange(Enumerable.Range(0, count - Values.Count).Select(_ => lastValue.GetClone()));
                    }
                }
            }
            else if (AnimationType == AnimationType.なし)
            {
                //なしになったとき
                Values = Values.RemoveRange(1, Values.Count - 1);
            }
            else if (oldAnimationType == AnimationType.なし)
            {
                //なしから他へ変わったとき
                if (AnimationType == AnimationType.移動量指定)
                {
                    // The start is kept and the per-frame delta is 0, so the value stays still.
                    Values = Values.RemoveRange(1, Values.Count - 1).Add(new AnimationValue(0));
                }
                else
                {
                    // Fills the remaining active slots with copies of the start, so the animation
                    // begins motionless.
                    Values = Values.RemoveRange(1, Values.Count - 1).AddRange(Enumerable.Range(0, GetActiveValueCount() - 1).Select(x => Values.First().GetClone()));
                }
            }
            else if (oldAnimationType == AnimationType.移動量指定)
            {
                //移動量指定から変わったとき
                var from = Values.First().Value;
                var delta = Values.Skip(1).FirstOrDefault()?.Value ?? 0;

                // Converts start plus per-frame delta into the value reached after Length frames:
                // start 0, delta 2 and Length 30 give 60. Keyframe types get count values evenly
                // spaced up to it, 20, 40 and 60 for count 3.
                if (!AnimationTypeEx.IsKeyFrameSupported(AnimationType))
                {
                    Values = Values.RemoveRange(1, Values.Count - 1).Add(new AnimationValue(from + delta * Length));
                }
                else
                {
                    var count = GetActiveValueCount() - 1;
                    Values = Values.RemoveRange(1, Values.Count - 1).AddRange(Enumerable.Range(1, count).Select(x => new AnimationValue(from + delta * Length * x / count)));
                }
            }
            else if (!AnimationTypeEx.IsKeyFrameSupported(oldAnimationType))
            {
                //キーフレーム非対応から変わった時
                var from = Values.First().Value;
                // A missing end value means no motion.
                var to = Values.Skip(1).FirstOrDefault()?.Value ?? from;

                if (AnimationType == AnimationType.移動量指定)
                {
                    //趣味
                    var delta = (to - from) / Length;
                    // Per-frame delta that reaches the old end after Length frames: 0 to 60 over
                    // 30 frames gives 2.
                    Values = Values.RemoveRange(1, Values.Count - 1).Add(new AnimationValue(delta));
                }
                else if (AnimationTypeEx.IsKeyFrameSupported(AnimationType))
                {
                    var count = GetActiveValueCount() - 1;
                    // Spreads count values evenly from the start to the old end, ending exactly at
                    // it.
                    Values = Values.RemoveRange(1, Values.Count - 1).AddRange(Enumerable.Range(1, count).Select(x => new AnimationValue(from + (to - from) * x / count)));
                }
            }
            else if (AnimationType == AnimationType.移動量指定)
            {
                //非移動量から移動量に変わったとき
                var first = Values.First().Value;
                // Takes the last value after the start as the end: a start of 0 and a last value
                // of 90 over Length 30 give 3 per frame.
                var delta = ((Values.Skip(1).LastOrDefault()?.Value ?? first) - first) / Length;
                Values = Values.RemoveRange(1, Values.Count - 1).Add(new AnimationValue(delta));
            }
            else if (!AnimationTypeEx.IsKeyFrameSupported(AnimationType))
            {
                //キーフレーム非対応になった時
                var value = Values.Skip(1).LastOrDefault()?.Value ?? Values.FirstOrDefault()?.Value ?? DefaultValue;
                // Keeps the start and uses the last keyframe value as the new end.
                Values = Values.RemoveRange(1, Values.Count - 1).Add(new AnimationValue(value));
            }
            return ValueTask.CompletedTask;
        }

        /// <summary>
        /// Moves both event handlers from the old KeyFrames to the new one, so only the attached
        /// timeline drives changes to Values.
        /// </summary>
        public void SetKeyFrames(KeyFrames? keyFrames)
        {
            if (KeyFrames is not null)
            {
                KeyFrames.KeyFramesChanging -= KeyFrames_KeyFramesChanging;
                KeyFrames.KeyFramesChanged -= KeyFrames_KeyFramesChanged;
            }
            KeyFrames = keyFrames;
            if (KeyFrames is not null)
            {
                KeyFrames.KeyFramesChanging += KeyFrames_KeyFramesChanging;
                KeyFrames.KeyFramesChanged += KeyFrames_KeyFramesChanged;
            }
        }

        private void KeyFrames_KeyFramesChanged(object? sender, KeyFramesChangedEventArgs e)
        {
            // The active count depends on KeyFrames.Count, so ActiveValues is announced again.
            OnPropertyChanged("ActiveValues");
        }

        private void KeyFrames_KeyFramesChanging(object? sender, KeyFramesChangedEventArgs e)
        {
            // Keeps Values in step with keyframes. Index 0 of Values is the start, so keyframe i
            // maps to index i + 1. New values are sampled with GetValue at the event's frame over
            // Length at videoFPS, so the curve keeps its current value at that point.
            if (!AnimationTypeEx.IsKeyFrameSupported(AnimationType) || KeyFrames is null)
            {
                return;
            }
            switch (e.Action)
            {
                case KeyFramesChangedAction.Add:
                    {
                        var index = e.Index + 1;
                        var value = GetValue(e.Frame, Length, videoFPS);
                        // Pads up to the current active count first so that the insert index
                        // exists.
                        while (Values.Count < GetActiveValueCount())
                        {
                            Values = Values.Add(new AnimationValue(value));
                        }
                        Values = Values.Insert(index, new AnimationValue(value));
                    }
                    break;
                case KeyFramesChangedAction.Remove:
                    {
                        var index = e.Index + 1;
                        // An index with no stored value is ignored.
                        if (index < values.Count)
                        {
                            Values = Values.RemoveAt(index);
                        }
                    }
                    break;
                case KeyFramesChangedAction.RemovesLeft:
                    {
                        {
                            // The values up to index e.Index are replaced by one start value
                            // sampled at e.Frame, and the values from e.Index + 1 onward are kept.
                            var value = GetValue(e.Frame, Length, videoFPS);
                            var list = new List<AnimationValue>()
                            {
                                new AnimationValue(value),
                            };
                            list.AddRange(Values.Skip(e.Index + 1));
                            Values = ImmutableList.Create(list.ToArray());
                        }
                    }
                    break;
                case KeyFramesChangedAction.RemovesRight:
                    {
                        {
                            // Keeps all but the last e.Index + 1 values and appends the value
                            // sampled at e.Frame as the new end.
                            var value = GetValue(e.Frame, Length, videoFPS);
                            var list = new List<AnimationValue>();
                            list.AddRange(Values.Take(Values.Count - (e.Index + 1)));
                            list.Add(new AnimationValue(value));
                            Values = ImmutableList.Create(list.ToArray());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Keyframe-timed GetValue and the conversions in EndEditAsync depend on these; a video
        /// rate of 0 makes GetKeyFrame treat the animation as one segment.
        /// </summary>
        public void SetAnimationParameters(int animationLength, int videoFPS)
        {
            Length = animationLength;
            this.videoFPS = videoFPS;
        }

        public bool DeepEquals(Animation animation)
        {
            // Compares only the type, the span and the active values; Bezier, unused stored values
            // and the limits are not compared.
            return AnimationType == animation.AnimationType &&
                Span == animation.Span &&
                ActiveValues.SequenceEqual(animation.ActiveValues);
        }

        #region 旧プロジェクトファイル読み込み用
#pragma warning disable IDE1006, CS1591 // 命名スタイル
        [Obsolete("古いプロジェクトファイル用")]
        public double From { set => Values = Values.Count == 0 ? Values.Add(new AnimationValue(value)) : Values.SetItem(0, new AnimationValue(value)); }
        [Obsolete("古いプロジェクトファイル用")]
        public double To
        {
            // Makes sure a start slot exists, then sets the second value, or adds it if there is
            // only one.
            set
            {
                if (Values.Count == 0)
                {
                    Values = Values.Add(new AnimationValue());
                }
                Values = Values.Count == 1 ? Values.Add(new AnimationValue(value)) : Values.SetItem(1, new AnimationValue(value));
            }
        }
#pragma warning restore IDE1006, CS1591 // 命名スタイル
        #endregion
    }
}

/*
 * Holds the animated noise settings shared by noise effects and turns them into per-frame values
 * on a Direct2D noise effect, a per-frame hash, shared-store data and exo filter text.
 * SetParameterTo and GetParameterHash both evaluate the animations at the same (frame, length,
 * fps), so a change to how one value is derived belongs in both if the hash is to follow the
 * rendered output. LoadSharedData copies all fourteen animations back from a
 * BasicNoiseParameterData read from the SharedDataStore, and SaveSharedData writes one built from
 * this instance. CreateExoVideoFilters is protected and takes the noise type and seed, which
 * derived classes supply.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    /// <summary>
    /// Derived classes pass their SharedDataStore through the protected constructor to
    /// NoiseParameterBase.
    /// </summary>
    public abstract class BasicNoiseParameterBase : NoiseParameterBase
    {
        /// <summary>
        /// Percent from 0 to 200, default 100; SetParameterTo divides by 100, so 150% reaches the
        /// effect as 1.5.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseStrengthName), Description = nameof(Texts.BasicNoiseParameterBaseStrengthDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 200)]
        public Animation Strength { get; } = new Animation(100, 0, 200);

        /// <summary>
        /// Percent from 0 to 100, divided by 100 when applied, so 25% becomes 0.25.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseThresholdName), Description = nameof(Texts.BasicNoiseParameterBaseThresholdDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 100)]
        public Animation Threshold { get; } = new Animation(0, 0, 100);

        /// <summary>
        /// Default 256, limited to 2..256; it is cast to int when applied and hashed, so a
        /// fractional value such as 3.7 becomes 3.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseLevelsName), Description = nameof(Texts.BasicNoiseParameterBaseLevelsDesc), Order = 100, ResourceType = typeof(Texts))]
        [YMM4Only]
        [AnimationSlider("F0", "", 0, 8)]
        public Animation Levels { get; } = new Animation(256, 2, 256);

        /// <summary>
        /// Default 5, limited to 0..32, and truncated to int the same way as Levels.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseOctavesName), Description = nameof(Texts.BasicNoiseParameterBaseOctavesDesc), Order = 100, ResourceType = typeof(Texts))]
        [YMM4Only]
        [AnimationSlider("F0", "", 0, 8)]
        public Animation Octaves { get; } = new Animation(5, 0, 32);

        /// <summary>
        /// Starting offset in pixels; SetParameterTo adds SpeedX times the frame number to it
        /// before wrapping.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseXName), Description = nameof(Texts.BasicNoiseParameterBaseXDesc), Order = 100, ResourceType = typeof(Texts))]
        [YMM4Only]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation X { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.BasicNoiseParameterBaseYName), Description = nameof(Texts.BasicNoiseParameterBaseYDesc), Order = 100, ResourceType = typeof(Texts))]
        [YMM4Only]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Y { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.BasicNoiseParameterBaseZName), Description = nameof(Texts.BasicNoiseParameterBaseZDesc), Order = 100, ResourceType = typeof(Texts))]
        [YMM4Only]
        [AnimationSlider("F1", "px", -500, 500)]
        public Animation Z { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Pixels per frame, multiplied by the raw frame index, so the offset grows linearly with
        /// frames whatever the fps: 2 px/f at frame 30 adds 60 px.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseSpeedXName), Description = nameof(Texts.BasicNoiseParameterBaseSpeedXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "px/f", -10, 10)]
        public Animation SpeedX { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.BasicNoiseParameterBaseSpeedYName), Description = nameof(Texts.BasicNoiseParameterBaseSpeedYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "px/f", -10, 10)]
        public Animation SpeedY { get; } = new Animation(0, -100000, 100000);

        [Display(Name = nameof(Texts.BasicNoiseParameterBaseSpeedZName), Description = nameof(Texts.BasicNoiseParameterBaseSpeedZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F2", "px/f", -10, 10)]
        public Animation SpeedZ { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Percent, applied as 100 divided by the value, so a larger scale sends a smaller number:
        /// 200% sends 0.5.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseScaleXName), Description = nameof(Texts.BasicNoiseParameterBaseScaleXDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 200)]
        public Animation ScaleX { get; } = new Animation(100, 0, 100000);

        [Display(Name = nameof(Texts.BasicNoiseParameterBaseScaleYName), Description = nameof(Texts.BasicNoiseParameterBaseScaleYDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 200)]
        public Animation ScaleY { get; } = new Animation(100, 0, 100000);

        [Display(Name = nameof(Texts.BasicNoiseParameterBaseScaleZName), Description = nameof(Texts.BasicNoiseParameterBaseScaleZDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "%", 0, 200)]
        [YMM4Only]
        public Animation ScaleZ { get; } = new Animation(100, 0, 100000);

        /// <summary>
        /// Degrees, converted to radians and negated before reaching the effect.
        /// </summary>
        [Display(Name = nameof(Texts.BasicNoiseParameterBaseAngleName), Description = nameof(Texts.BasicNoiseParameterBaseAngleDesc), Order = 100, ResourceType = typeof(Texts))]
        [AnimationSlider("F1", "°", -360, 360)]
        public Animation Angle { get; } = new Animation(0, -100000, 100000);

        protected BasicNoiseParameterBase(SharedDataStore store) : base(store)
        {
        }

        /// <summary>
        /// A null effect is ignored; any effect that is not a NoiseBase throws
        /// NotSupportedException.
        /// </summary>
        public override void SetParameterTo(Vortice.Direct2D1.ID2D1Effect effect, int frame, int length, int fps, int seed)
        {
            if (effect == null)
                return;
            if (effect is not NoiseBase noiseEffect)
                throw new NotSupportedException();

            var x = X.GetValue(frame, length, fps);
            var y = Y.GetValue(frame, length, fps);
            var z = Z.GetValue(frame, length, fps);

            var speedX = SpeedX.GetValue(frame, length, fps);
            var speedY = SpeedY.GetValue(frame, length, fps);
            var speedZ = SpeedZ.GetValue(frame, length, fps);

            // Clamping to 0.001 keeps the later 100/scale division finite: a scale of 0 becomes
            // 0.001 and sends 100000.
            var scaleX = Math.Max(0.001, ScaleX.GetValue(frame, length, fps));
            var scaleY = Math.Max(0.001, ScaleY.GetValue(frame, length, fps));
            var scaleZ = Math.Max(0.001, ScaleZ.GetValue(frame, length, fps));

            var threshold = Threshold.GetValue(frame, length, fps);
            // The cast truncates toward zero, matching the int cast used in GetParameterHash.
            var levels = (int)Levels.GetValue(frame, length, fps);
            var strength = Strength.GetValue(frame, length, fps);

            // Position plus speed times frame, reduced by a per-axis remainder so the value stays
            // below that divisor and keeps float precision after the cast as frames grow; C# %
            // keeps the dividend's sign. Example: x 0, speedX 10, frame 20000 gives 200000 %
            // 123456.789 = 76543.211.
            var px = (x + speedX * frame) % 123456.789;
            var py = (y + speedY * frame) % 154321.0987;
            var pz = (z + speedZ * frame) % 160213.8549;

            var targetAngle = Angle.GetValue(frame, length, fps) / 180 * Math.PI;
            noiseEffect.X = (float)px;
            noiseEffect.Y = (float)py;
            noiseEffect.Z = (float)pz;
            noiseEffect.Threshold = (float)(threshold / 100);
            noiseEffect.Levels = levels;
            // 50% gives 100 / 50 = 2, and the 100% default gives 1.
            noiseEffect.ScaleX = (float)(100 / scaleX);
            noiseEffect.ScaleY = (float)(100 / scaleY);
            noiseEffect.ScaleZ = (float)(100 / scaleZ);
            noiseEffect.Strength = (float)(strength / 100);
            noiseEffect.Octaves = (int)Octaves.GetValue(frame, length, fps);
            // Reduces the seed below 1234 in magnitude, e.g. 2500 becomes 32; a negative seed
            // keeps its sign.
            noiseEffect.Seed = seed % 1234;
            noiseEffect.Angle = (float)(-targetAngle);
        }

        /// <summary>
        /// Lists all fourteen animations.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [
            Strength, Threshold, Levels, Octaves,
            X, Y, Z, SpeedX, SpeedY, SpeedZ,
            ScaleX, ScaleY, ScaleZ,
            Angle,
        ];

        /// <summary>
        /// Offsets enter as position plus speed*frame, and the scales are hashed separately.
        /// </summary>
        public override HashCode GetParameterHash(int frame, int length, int fps)
        {
            // Starts from the base hash and adds each value at this frame; Levels and Octaves go
            // in as ints like in SetParameterTo, so fractional changes that truncate to the same
            // number leave the hash unchanged.
            var hash = base.GetParameterHash(frame, length, fps);
            hash.Add(Strength.GetValue(frame, length, fps));
            hash.Add(Threshold.GetValue(frame, length, fps));
            hash.Add((int)Levels.GetValue(frame, length, fps));
            hash.Add((int)Octaves.GetValue(frame, length, fps));
            hash.Add(X.GetValue(frame, length, fps) + SpeedX.GetValue(frame, length, fps) * frame);
            hash.Add(Y.GetValue(frame, length, fps) + SpeedY.GetValue(frame, length, fps) * frame);
            hash.Add(Z.GetValue(frame, length, fps) + SpeedZ.GetValue(frame, length, fps) * frame);
            hash.Add(ScaleX.GetValue(frame, length, fps));
            hash.Add(ScaleY.GetValue(frame, length, fps));
            hash.Add(ScaleZ.GetValue(frame, length, fps));
            hash.Add(Angle.GetValue(frame, length, fps));
            return hash;
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            // Stores a BasicNoiseParameterData built from this instance under its type in the
            // shared store.
            store.Save(new BasicNoiseParameterData(this));
        }

        protected override void LoadSharedData(SharedDataStore store)
        {
            // When nothing of this type is stored, the method returns and the current values stay
            // as they are.
            var data = store.Load<BasicNoiseParameterData>();
            if (data == null)
                return;
            // The animations are get-only properties, so stored values are copied into the
            // existing instances instead of replacing them.
            Strength.CopyFrom(data.Strength);
            Threshold.CopyFrom(data.Threshold);
            Levels.CopyFrom(data.Levels);
            Octaves.CopyFrom(data.Octaves);
            X.CopyFrom(data.X);
            Y.CopyFrom(data.Y);
            Z.CopyFrom(data.Z);
            SpeedX.CopyFrom(data.SpeedX);
            SpeedY.CopyFrom(data.SpeedY);
            SpeedZ.CopyFrom(data.SpeedZ);
            ScaleX.CopyFrom(data.ScaleX);
            ScaleY.CopyFrom(data.ScaleY);
            ScaleZ.CopyFrom(data.ScaleZ);
            Angle.CopyFrom(data.Angle);
        }

        /// <summary>
        /// Yields two animation-effect blocks: the first carries Strength, Threshold, SpeedX and
        /// SpeedY as tracks, the second SpeedZ, ScaleX, ScaleY, the noise type as an int and the
        /// seed in param. Levels, Octaves, X, Y, Z, ScaleZ and Angle are not written.
        /// </summary>
        protected IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, NoiseType type, int seed)
        {
            int fps = exoOutputDescription.VideoInfo.FPS;
            // The $$ raw string makes single braces literal text and only double braces
            // interpolate; _disable is 1 when the effect is turned off.
            yield return $$"""
                _name=アニメーション効果
                _disable={{(isEnabled ? 0 : 1)}}
                track0={{Strength.ToExoString(keyFrameIndex, "F2", fps)}}
                track1={{Threshold.ToExoString(keyFrameIndex, "F2", fps)}}
                track2={{SpeedX.ToExoString(keyFrameIndex, "F2", fps)}}
                track3={{SpeedY.ToExoString(keyFrameIndex, "F2", fps)}}
                name=ノイズ（設定）@YMM4-2
                param=
                """;
            // The noise type enum goes in as its integer value on track3.
            yield return $$"""
                _name=アニメーション効果
                _disable={{(isEnabled ? 0 : 1)}}
                track0={{SpeedZ.ToExoString(keyFrameIndex, "F2", fps)}}
                track1={{ScaleX.ToExoString(keyFrameIndex, "F2", fps)}}
                track2={{ScaleY.ToExoString(keyFrameIndex, "F2", fps)}}
                track3={{(int)type}}
                name=ノイズ（描画）@YMM4-2
                param=local seed={{seed}};
                """;
        }
    }
}

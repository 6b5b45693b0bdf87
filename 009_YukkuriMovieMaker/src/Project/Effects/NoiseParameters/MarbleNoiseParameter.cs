/*
 * Adds two animated stripe settings to the basic noise parameters: the stripe interval in pixels
 * and the stripe warp amount in percent. CreateEffect makes a custom Direct2D marble-noise effect,
 * returning null when it is unusable, and SetParameterTo writes the base values and then both
 * stripe values for one frame. SaveSharedData and LoadSharedData handle the base data first, then
 * a MarbleNoiseParameterData snapshot that copies both animations. Exo export reuses the base
 * overload with the fractal noise type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

#nullable enable

namespace YukkuriMovieMaker.Project.Effects.NoiseParameters
{
    class MarbleNoiseParameter : BasicNoiseParameterBase
    {
        public MarbleNoiseParameter(SharedDataStore store) : base(store)
        {
        }

        /// <summary>
        /// Used only by JSON deserialization; it passes a null store, and the Obsolete attribute
        /// warns other callers.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public MarbleNoiseParameter() : this(null!)
        {
        }

        [Display(Name = nameof(Texts.MarbleNoiseParameterStripeIntervalName),
                 Description = nameof(Texts.MarbleNoiseParameterStripeIntervalDesc),
                 ResourceType = typeof(Texts),
                 Order = 0)]
        [YMM4Only()]
        [AnimationSlider("F1", "px", 1, 2000)]
        public Animation StripeInterval { get; } = new Animation(64, 1, 2000, 0);


        [Display(Name = nameof(Texts.MarbleNoiseParameterStripeWarpAmountName),
                 Description = nameof(Texts.MarbleNoiseParameterStripeWarpAmountDesc),
                 ResourceType = typeof(Texts),
                 Order = 1)]
        [YMM4Only()]
        [AnimationSlider("F1", "%", 0, 1000)]
        public Animation StripeWarpAmount { get; } = new Animation(100, 0, 1000, 0);

        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new Player.Video.Effects.CustomEffects.MarbleNoise(devices);
            // An unusable effect is disposed at once and null is returned. Only a usable one is
            // initialized and handed back.
            if (!effect.IsEnabled)
            {
                effect.Dispose();
                return null;
            }
            effect.Initialize();
            return effect;
        }
        public override void SetParameterTo(ID2D1Effect effect, int frame, int length, int fps, int seed)
        {
            // The base values are written first, so the stripe settings are applied on top of
            // them.
            base.SetParameterTo(effect, frame, length, fps, seed);
            if (effect is Player.Video.Effects.CustomEffects.NoiseBase noise)
            {
                // Both values go to the effect without scaling: 64 px stays 64f and 100% stays
                // 100f. Effects that are not NoiseBase get neither value.
                noise.StripeInterval = (float)StripeInterval.GetValue(frame, length, fps);
                noise.StripeWarpAmount = (float)StripeWarpAmount.GetValue(frame, length, fps);
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Appends the two stripe animations to the base list.
            return base.GetAnimatables().Concat([StripeInterval, StripeWarpAmount]);
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            base.SaveSharedData(store);
            // The base data is saved before this type's snapshot, and loading follows the same
            // order.
            store.Save(new MarbleNoiseParameterData(this));
        }
        protected override void LoadSharedData(SharedDataStore store)
        {
            base.LoadSharedData(store);
            var data = store.Load<MarbleNoiseParameterData>();

            // When no snapshot is stored, both animations keep their current values.
            if (data is null)
                return;
            // Each animation is copied from the snapshot into the existing instance, because the
            // properties are get-only.
            StripeInterval.CopyFrom(data.StripeInterval);
            StripeWarpAmount.CopyFrom(data.StripeWarpAmount);
        }
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            // Exports using NoiseType.Fractal along with the given enabled flag and seed.
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Fractal, seed);
        }
    }

    /// <summary>
    /// A snapshot with its own copies of both stripe animations, filled at construction.
    /// </summary>
    class MarbleNoiseParameterData
    {
        public MarbleNoiseParameterData(MarbleNoiseParameter parameter)
        {
            StripeInterval.CopyFrom(parameter.StripeInterval);
            StripeWarpAmount.CopyFrom(parameter.StripeWarpAmount);
        }
        /// <summary>
        /// These defaults mirror the parameter's own, so an unfilled snapshot matches a new
        /// parameter.
        /// </summary>
        public Animation StripeInterval { get; } = new Animation(64, 1, 2000, 0);
        public Animation StripeWarpAmount { get; } = new Animation(100, 0, 1000, 0);
    }
}

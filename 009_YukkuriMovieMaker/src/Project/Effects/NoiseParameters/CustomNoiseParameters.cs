/*
 * Adds an animated flow amount to the basic noise parameters. CreateEffect makes a custom Direct2D
 * effect, and SetParameterTo pushes the base values and then the flow amount for a given frame.
 * Save and load go through SharedDataStore: the base data is stored first, followed by a
 * FlowNoiseParameterData snapshot. Exo export reuses the base overload with the fractal noise
 * type.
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
    class FlowNoiseParameter : BasicNoiseParameterBase
    {
        public FlowNoiseParameter(SharedDataStore store):base(store)
        {
        }

        /// <summary>
        /// Exists only for JSON deserialization and passes a null store to the main constructor.
        /// The Obsolete attribute makes other callers get a warning.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public FlowNoiseParameter() : this(null!)
        {
        }

        [Display(Name = nameof(Texts.FlowNoiseParameterFlowAmountName),
                 Description = nameof(Texts.FlowNoiseParameterFlowAmountDesc),
                 ResourceType = typeof(Texts),
                 Order = 0)]
        [YMM4Only()]
        [AnimationSlider("F1", "%", 0, 1000)]
        public Animation FlowAmount { get; } = new Animation(100, 0, 1000, 0);

        public override ID2D1Effect? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            var effect = new Player.Video.Effects.CustomEffects.FlowNoise(devices);
            // When the custom effect reports itself unusable, it is disposed and null is returned,
            // so callers must handle null. Initialize runs only on an effect that will be
            // returned.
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
            // The base parameters are set first, then the flow value is added on top.
            base.SetParameterTo(effect, frame, length, fps, seed);
            // Only effects deriving from NoiseBase receive the flow amount; any other effect type
            // is left as the base set it.
            if (effect is Player.Video.Effects.CustomEffects.NoiseBase noise)
            {
                // The percentage becomes a factor: 100% gives 1.0f and 250% gives 2.5f.
                noise.FlowAmount = (float)(FlowAmount.GetValue(frame, length, fps) / 100);
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            // Appends FlowAmount to the base animations instead of replacing them.
            return base.GetAnimatables().Concat([FlowAmount]);
        }
        protected override void SaveSharedData(SharedDataStore store)
        {
            base.SaveSharedData(store);
            // The store is keyed by type here, and LoadSharedData reads the data back in the same
            // base-then-own order.
            store.Save(new FlowNoiseParameterData(this));
        }
        protected override void LoadSharedData(SharedDataStore store)
        {
            base.LoadSharedData(store);
            var data = store.Load<FlowNoiseParameterData>();

            // With no stored snapshot, FlowAmount keeps its current value.
            if (data is null)
                return;
            FlowAmount.CopyFrom(data.FlowAmount);
        }

        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription, bool isEnabled, int seed)
        {
            // Exports using NoiseType.Fractal together with the given enabled flag and seed.
            return CreateExoVideoFilters(keyFrameIndex, exoOutputDescription, isEnabled, NoiseType.Fractal, seed);
        }
    }

    /// <summary>
    /// A snapshot holding a copy of FlowAmount, taken at construction. Its defaults mirror the
    /// parameter's, so a fresh instance matches a fresh parameter.
    /// </summary>
    class FlowNoiseParameterData
    {
        public FlowNoiseParameterData(FlowNoiseParameter parameter)
        {
            FlowAmount.CopyFrom(parameter.FlowAmount);
        }
        public Animation FlowAmount { get; } = new Animation(100, 0, 1000, 0);
    }
}

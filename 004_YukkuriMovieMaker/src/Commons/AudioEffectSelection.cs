/*
 * Wraps a filter over an ordered sequence of audio effects: All passes every effect, None passes
 * none, and UpTo keeps the effects before a given one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Commons
{
    public class AudioEffectSelection
    {
        private readonly Func<IEnumerable<IAudioEffect>, IEnumerable<IAudioEffect>> func;

        /// <summary>
        /// The given effect itself is excluded, and the match is by reference; if the effect is
        /// absent, every effect passes. Nothing is filtered until the result is enumerated.
        /// </summary>
        public static AudioEffectSelection UpTo(IAudioEffect effect) => new(effects => effects.TakeWhile(x => x != effect));


        public static AudioEffectSelection All { get; } = new AudioEffectSelection(effects => effects);

        public static AudioEffectSelection None { get; } = new AudioEffectSelection(_ => []);

        private AudioEffectSelection(Func<IEnumerable<IAudioEffect>, IEnumerable<IAudioEffect>> func)
        {
            this.func = func;
        }

        public IEnumerable<IAudioEffect> ApplyTo(IEnumerable<IAudioEffect> effects)
        {
            return func(effects);
        }
    }
}

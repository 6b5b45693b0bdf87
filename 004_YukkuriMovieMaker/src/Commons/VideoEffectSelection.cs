/*
 * Wraps a filter over a sequence of video effects, chosen through three entry points: keep all,
 * keep none, or keep those before a given effect.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;

namespace YukkuriMovieMaker.Commons
{
    public class VideoEffectSelection
    {
        private readonly Func<IEnumerable<IVideoEffect>, IEnumerable<IVideoEffect>> func;

        /// <summary>
        /// TakeWhile compares by reference and stops at the first match, leaving that effect out;
        /// if the effect is absent, every effect is kept. The filter runs lazily when the result is
        /// enumerated.
        /// </summary>
        public static VideoEffectSelection UpTo(IVideoEffect effect) => new(effects => effects.TakeWhile(x => x != effect));
        private VideoEffectSelection(Func<IEnumerable<IVideoEffect>, IEnumerable<IVideoEffect>> func)
        {
            this.func = func;
        }
        public IEnumerable<IVideoEffect> ApplyTo(IEnumerable<IVideoEffect> effects)
        {
            return func(effects);
        }

        public static VideoEffectSelection All { get; } = new(effects => effects);
        public static VideoEffectSelection None { get; } = new(_ => []);
    }
}

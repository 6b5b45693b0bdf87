/*
 * Extends an effect pair with its live processor and the images it last received and produced,
 * letting Update skip rewiring unchanged links.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video;

internal record class TimeSourceAndEffectAndEffectResource(IItem TimeSource, IVideoEffect EffectItem, int GroupIndex, int GroupCount, IVideoEffectProcessor Effect, ID2D1Image EffectInput, ID2D1Image EffectOutput) : TimeSourceAndEffectPair(TimeSource, EffectItem, GroupIndex, GroupCount);

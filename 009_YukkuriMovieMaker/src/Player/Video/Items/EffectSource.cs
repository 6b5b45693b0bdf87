/*
 * Presents an effect item as a frame-buffer source whose drawing effect the base builds through a
 * factory; Update only forwards to the base.
 */
#nullable enable
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items;

internal class EffectSource(IGraphicsDevices devices, EffectItem item) : FrameBufferSource(devices, null, a => new EffectItemDrawingEffect(a, item))
{
    public override void Update(TimelineItemSourceDescription desc)
    {
        base.Update(desc);
    }
}

/*
 * Wraps a group item as a video effect that only exists for rendering. The group item goes in
 * through the constructor and is passed to the player's processor of the same name. This effect
 * has no settings, an empty label and no animatables, and exo export throws NotSupportedException.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Project.Effects
{
    class GroupedDrawingEffect : VideoEffectBase
    {
        /// <summary>
        /// Set once in the constructor, and read only when creating the processor.
        /// </summary>
        GroupItem groupItem;
        public GroupedDrawingEffect(GroupItem item)
        {
            groupItem = item;
        }

        public override string Label => "";

        /// <summary>
        /// Throws NotSupportedException, so this effect cannot be written to an exo filter list.
        /// </summary>
        public override IEnumerable<string> CreateExoVideoFilters(int keyFrameIndex, ExoOutputDescription exoOutputDescription)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes the stored group item, not this effect, to the processor.
        /// </summary>
        public override IVideoEffectProcessor CreateVideoEffect(IGraphicsDevicesAndContext devices)
        {
            return new YukkuriMovieMaker.Player.Video.Effects.GroupedDrawingEffect(devices, groupItem);
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => [];
    }
}

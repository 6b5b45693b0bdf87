/*
 * Contract for items that draw. Position, opacity, zoom and rotation are animations, alongside
 * fades, inversion, blend mode and layering flags. It also has a writable flag for clipping with
 * the object above and a writable video effect list. CreateVideoSource builds an ISource from
 * graphics devices and a scene.
 */
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;

namespace YukkuriMovieMaker.Project.Items
{
    public interface IVideoItem : IItem, IFileItem, IResourceItem
    {
        Commons.Animation X { get; }
        Commons.Animation Y { get; }
        Commons.Animation Z { get; }
        Commons.Animation Opacity { get; }
        Commons.Animation Zoom { get; }
        Commons.Animation Rotation { get; }
        double FadeIn { get; }
        double FadeOut { get; }
        bool IsInverted { get; }

        Blend Blend { get; }
        bool IsAlwaysOnTop { get; }
        bool IsZOrderEnabled { get; }
        bool IsClippingWithObjectAbove { get; set; }

        System.Collections.Immutable.ImmutableList<Plugin.Effects.IVideoEffect> VideoEffects { get; set; }

        ISource CreateVideoSource(Commons.IGraphicsDevices devices, Scene scene);
    }
}

/*
 * Builds a cross-fade frame as a Direct2D command list. Two Opacity effects wrap the outgoing and
 * incoming pictures once, in the constructor. Each Update turns the frame position into an eased
 * rate and, when it differs from the last one, sets the opacities to 1 − rate and rate and records
 * both into a new command list that Output returns. Dispose detaches the inputs before releasing
 * the effects and the list.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// Cross-fade: the outgoing picture fades out while the incoming one fades in, along the eased progress.
    /// </summary>
    class FadeTransitionSource : ITransitionSource
    {
        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly FadeTransitionParameter item;
        readonly DisposeCollector disposer = new();
        readonly Opacity beforeOpacity;
        readonly Opacity afterOpacity;

        /// <summary>
        /// Null until the first Update; Output returns whatever the last build left here.
        /// </summary>
        ID2D1CommandList? commandList;
        float rate;

        public ID2D1Image Output => commandList!;

        public FadeTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, FadeTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;

            beforeOpacity = new Opacity(devices.DeviceContext);
            disposer.Collect(beforeOpacity);
            afterOpacity = new Opacity(devices.DeviceContext);
            disposer.Collect(afterOpacity);
            beforeOpacity.SetInput(0, before, true);
            afterOpacity.SetInput(0, after, true);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var f = desc.ItemPosition.Frame;
            var l = desc.ItemDuration.Frame;
            // Halfway through, e.g. f = 15 and l = 30, 0.5 goes into the easing; the result is
            // clamped to 0–1 so the opacities stay in range even if the easing overshoots.
            var rate = Math.Clamp((float)Easing.GetValue(item.EasingType, item.EasingMode, f / (float)l), 0, 1);
            // Same rate as the last build: the cached list is reused unchanged.
            if (commandList is not null && this.rate == rate)
                return;
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            beforeOpacity.Value = 1 - rate;
            afterOpacity.Value = rate;

            var dc = devices.DeviceContext;
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            // The list is cleared to transparent, then the outgoing picture goes down first and
            // the incoming one is drawn over it.
            dc.Clear(null);
            dc.DrawImage(beforeOpacity);
            dc.DrawImage(afterOpacity);
            dc.EndDraw();
            // The target is detached before Close, so the context no longer draws into the list
            // that Output hands out.
            dc.Target = null;
            commandList.Close();

            this.rate = rate;
        }

        public void Dispose()
        {
            // Inputs are cleared first, so the effects no longer hold the pictures passed in when
            // they are disposed.
            beforeOpacity.SetInput(0, null, true);
            afterOpacity.SetInput(0, null, true);
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Draws both pictures unchanged into one command list, with the picture named by OverlayTarget on
 * top. The result does not depend on the frame, so Update rebuilds the list only on the first call
 * and whenever OverlayTarget changes.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Transition
{
    /// <summary>
    /// The "none" transition: both pictures are drawn unchanged, the one OverlayTarget names on top.
    /// </summary>
    class NoneTransitionSource : ITransitionSource
    {
        readonly IGraphicsDevicesAndContext devices;
        readonly ID2D1Image before;
        readonly ID2D1Image after;
        readonly NoneTransitionParameter item;
        readonly DisposeCollector disposer = new();

        /// <summary>
        /// Null until the first Update; Output returns it.
        /// </summary>
        ID2D1CommandList? commandList;
        TransitionTarget target;

        public ID2D1Image Output => commandList!;

        public NoneTransitionSource(IGraphicsDevicesAndContext devices, ID2D1Image before, ID2D1Image after, NoneTransitionParameter item)
        {
            this.devices = devices;
            this.before = before;
            this.after = after;
            this.item = item;
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            var target = item.OverlayTarget;
            // Frame and duration are not read, so playback alone never causes a rebuild.
            if (commandList is not null && this.target == target)
                return;
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            var dc = devices.DeviceContext;
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);
            // The other picture goes down first, e.g. OverlayTarget Before draws after and then
            // before over it; any value other than Before puts after on top.
            dc.DrawImage(target == TransitionTarget.Before ? after : before);
            dc.DrawImage(target == TransitionTarget.Before ? before : after);
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            this.target = target;
        }

        public void Dispose()
        {
            disposer.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}

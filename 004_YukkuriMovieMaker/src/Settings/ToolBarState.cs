using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Where a toolbar sits in the tray: its band and its place in the band.
    /// </summary>
    public class ToolBarState : Bindable
    {
        int band;
        public int Band { get => band; set => Set(ref band, value); }

        int bandIndex;
        public int BandIndex { get => bandIndex; set => Set(ref bandIndex, value); }
    }
}

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// How the timeline's guide lines are spaced: by beats, by frame count or by time.
    /// </summary>
    public enum VerticalLineType
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.VerticalLineTypeBPMName), Description = nameof(Texts.VerticalLineTypeBPMDesc))]
        BPM,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.VerticalLineTypeFrameName), Description = nameof(Texts.VerticalLineTypeFrameDesc))]
        Frame,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.VerticalLineTypeTimeName), Description = nameof(Texts.VerticalLineTypeTimeDesc))]
        Time
    }

    /// <summary>
    /// A guide-line source that produces frame ranges from video settings.
    /// </summary>
    public interface IVerticalLine : INotifyPropertyChanged
    {
        /// <summary>
        /// Yields (index, lineFrame) pairs: the line's number and its frame. startFrame and enumerateFrom are separate arguments, so
        /// where the lines are anchored and where enumeration begins can differ.
        /// </summary>
        IEnumerable<(int index, int lineFrame)> GetLineFrames(VideoInfo videoInfo, int startFrame, int enumerateFrom);
    }
}

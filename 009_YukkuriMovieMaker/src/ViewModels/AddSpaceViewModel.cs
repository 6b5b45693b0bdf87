using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels;

/// <summary>
/// Frame is the only stored value, and Seconds and Time convert from it through VideoInfo.
/// </summary>
class AddSpaceViewModel : Bindable
{
    private readonly VideoInfo videoInfo;
    int frame;

    public AddSpaceViewModel(string title, VideoInfo videoInfo)
    {
        this.videoInfo = videoInfo;
        Title = title;
    }

    public string Title { get; }
    public int Frame
    {
        get => frame;
        // Raising Seconds and Time together with Frame keeps all three bindings in step.
        set => Set(ref frame, value, nameof(Frame), nameof(Seconds), nameof(Time));
    }

    public double Seconds
    {
        get => this.videoInfo.GetTimeFrom(frame).TotalSeconds;
        // Setting Seconds or Time stores a frame, so reading it back gives that frame's time
        // rather than the exact value set.
        set => Frame = this.videoInfo.GetFrameFrom(TimeSpan.FromSeconds(value));
    }
    public TimeSpan Time
    {
        get => this.videoInfo.GetTimeFrom(frame);
        set => Frame = this.videoInfo.GetFrameFrom(value);
    }
}

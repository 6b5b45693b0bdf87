/*
 * Backs a dialog that asks for a length of time. Frame is the only stored value; Seconds and Time
 * are converted to and from it through VideoInfo, so any entry snaps to a whole frame and all
 * three fields stay in step.
 */
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels;

class AddSpaceViewModel : Bindable
{
    private readonly VideoInfo videoInfo;
    int frame;
    bool? dialogResult;

    public AddSpaceViewModel(string title, VideoInfo videoInfo)
    {
        this.videoInfo = videoInfo;
        Title = title;
        // The OK command can always execute.
        SuccessDialogResultCommand = new ActionCommand(_ => true, _ => DialogResult = true);
    }

    public string Title { get; }

    /// <summary>
    /// True once OK is pressed; its change closes the dialog (the modal host listens for it).
    /// </summary>
    public bool? DialogResult { get => dialogResult; set => Set(ref dialogResult, value); }
    public ICommand SuccessDialogResultCommand { get; }

    public int Frame
    {
        get => frame;
        // Changing the frame also raises change notifications for Seconds and Time, because both
        // are computed from it.
        set => Set(ref frame, value, nameof(Frame), nameof(Seconds), nameof(Time));
    }

    public double Seconds
    {
        get => this.videoInfo.GetTimeFrom(frame).TotalSeconds;
        // The seconds are rounded to a frame by GetFrameFrom, so reading the property back can
        // give a slightly different value.
        set => Frame = this.videoInfo.GetFrameFrom(TimeSpan.FromSeconds(value));
    }
    public TimeSpan Time
    {
        get => this.videoInfo.GetTimeFrom(frame);
        set => Frame = this.videoInfo.GetFrameFrom(value);
    }
}

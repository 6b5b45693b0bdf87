/*
 * Holds the chosen frame number editor mode and raises change notification through Set.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls;

public class FrameNumberEditorSettings : Bindable
{
    FrameNumberEditorMode mode;
    public FrameNumberEditorMode Mode
    {
        get => mode;
        set => Set(ref mode, value);
    }
}

/*
 * Common contract for every timeline item. It covers hidden, locked and group state, and placement
 * as integer frame, length and layer. It also carries playback rate and content timing kept as
 * TimeSpan values. Items raise change and validation notifications and take part in undo and redo
 * through the inherited interfaces. GetClone returns another IItem, Split returns two items for a
 * given frame, SetFPS takes a frame rate, and GetExoItemsAsync streams ExoItem entries for an
 * output description.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project.Items
{
    public interface IItem : INotifyPropertyChanged, INotifyPropertyChanging, INotifyDataErrorInfo, IUndoRedoable, IEditable, IFileItem, IResourceItem
    {
        bool IsHidden { get; set; }

        bool IsLocked { get; set; }

        int Group { get; set; }

        Commons.KeyFrames KeyFrames { get; }
        int Frame { get; set; }
        int Length { get; set; }
        int Layer { get; set; }
        double PlaybackRate { get; set; }
        TimeSpan ContentOffset { get; set; }
        TimeSpan OriginalContentLength { get; }
        TimeSpan ContentLength { get; }
        IEnumerable<TimeSpan> ContentSeparations { get; }


        string Label { get; }
        string Description { get; }

        string Remark { get; set; }

        System.Windows.Media.Color ItemColor { get; set; }
        IItem GetClone();
        (IItem item1, IItem item2) Split(int frame);
        void SetFPS(int fps);
        IAsyncEnumerable<ExoItem> GetExoItemsAsync(ExoOutputDescription outputDescription);
    }
}

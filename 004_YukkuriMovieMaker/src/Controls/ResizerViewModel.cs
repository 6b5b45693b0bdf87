/*
 * View model behind a resizable editor. Eight drag commands change the Width and Height of a
 * shared EditorSize by a drag's Delta, and drags on the left or top edges also shift OffsetX and
 * OffsetY, which are held only in this view model. Every drag command ignores any parameter that
 * is not a DragBehavior.DragCommandParameter. ResetOffsetCommand puts both offsets back to -10.
 */
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.Controls
{
    public class ResizerViewModel : Bindable
    {
        /// <summary>
        /// Width and Height read and write this object directly, so size changes land in it; the
        /// offsets are not kept here.
        /// </summary>
        private readonly EditorSize editorSize;
        public ICommand ResizeLeftCommand { get; }
        public ICommand ResizeRightCommand { get; }
        public ICommand ResizeTopCommand { get; }
        public ICommand ResizeBottomCommand { get; }
        public ICommand ResizeTopLeftCommand { get; }
        public ICommand ResizeTopRightCommand { get; }
        public ICommand ResizeBottomLeftCommand { get; }
        public ICommand ResizeBottomRightCommand { get; }
        public ICommand ResetOffsetCommand { get; }

        /// <summary>
        /// Starts at -10, the same value ResetOffsetCommand restores; drags on the left or top edge
        /// add their delta to it.
        /// </summary>
        private double offsetX = -10;
        public double OffsetX
        {
            get => offsetX;
            set => Set(ref offsetX, value);
        }
        private double offsetY = -10;
        public double OffsetY
        {
            get => offsetY;
            set => Set(ref offsetY, value);
        }
        public double Width
        {
            get => editorSize.Width;
            // The value lives on editorSize, so Set receives an expression for it instead of a ref
            // to a backing field.
            set => Set(() => editorSize.Width, value);
        }
        public double Height
        {
            get => editorSize.Height;
            set => Set(() => editorSize.Height, value);
        }
        public ResizerViewModel(EditorSize editorSize)
        {
            this.editorSize = editorSize;
            // Left edge: Width shrinks by Delta.X while OffsetX grows by it, so OffsetX + Width is
            // unchanged. Example: Width 300 and OffsetX -10 with Delta.X = 5 become Width 295 and
            // OffsetX -5, and the sum stays 290. A negative delta widens the editor instead.
            ResizeLeftCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Width -= p.Delta.X;
                OffsetX += p.Delta.X;
            });
            // Right edge: only Width changes, and the offset stays as it is.
            ResizeRightCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Width += p.Delta.X;
            });
            ResizeTopCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Height -= p.Delta.Y;
                OffsetY += p.Delta.Y;
            });
            ResizeBottomCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Height += p.Delta.Y;
            });
            // Each corner combines two edge rules: a left or top side also moves its offset, while
            // a right or bottom side only resizes.
            ResizeTopLeftCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Width -= p.Delta.X;
                Height -= p.Delta.Y;
                OffsetX += p.Delta.X;
                OffsetY += p.Delta.Y;
            });
            ResizeTopRightCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Width += p.Delta.X;
                Height -= p.Delta.Y;
                OffsetY += p.Delta.Y;
            });
            ResizeBottomLeftCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Width -= p.Delta.X;
                Height += p.Delta.Y;
                OffsetX += p.Delta.X;
            });
            ResizeBottomRightCommand = new ActionCommand(_ => true, x =>
            {
                if (x is not DragBehavior.DragCommandParameter p)
                {
                    return;
                }
                Width += p.Delta.X;
                Height += p.Delta.Y;
            });
            // Puts both offsets back to their starting -10 and leaves the stored Width and Height
            // alone.
            ResetOffsetCommand = new ActionCommand(_ => true, _ =>
            {
                OffsetX = -10;
                OffsetY = -10;
            });
        }
    }
}

/*
 * Turns drag gestures on the edges and corners of an editor into size changes. Each command
 * receives a DragCommandParameter and applies its X/Y delta. Width and Height read and write
 * straight through to the passed-in EditorSize. OffsetX and OffsetY track how far the top-left
 * origin has moved, so that dragging a left or top handle keeps the opposite edge in place.
 */
using System.Linq.Expressions;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.Controls;

/// <summary>
/// ResizerViewModel
/// </summary>
public class ResizerViewModel : Bindable
{
    /// <summary>
    /// Holds the real size values; this view model keeps no copy of Width or Height.
    /// </summary>
    private readonly EditorSize editorSize;
    /// <summary>
    /// Offsets start at -10, and ResetOffsetCommand restores this same value.
    /// </summary>
    private double offsetX = -10d;
    private double offsetY = -10d;

    /// <summary>
    /// ResizeLeftCommand
    /// </summary>
    public ICommand ResizeLeftCommand { get; }

    /// <summary>
    /// ResizeRightCommand
    /// </summary>
    public ICommand ResizeRightCommand { get; }

    /// <summary>
    /// ResizeTopCommand
    /// </summary>
    public ICommand ResizeTopCommand { get; }

    /// <summary>
    /// ResizeBottomCommand
    /// </summary>
    public ICommand ResizeBottomCommand { get; }

    /// <summary>
    /// ResizeTopLeftCommand
    /// </summary>
    public ICommand ResizeTopLeftCommand { get; }

    /// <summary>
    /// ResizeTopRightCommand
    /// </summary>
    public ICommand ResizeTopRightCommand { get; }

    /// <summary>
    /// ResizeBottomLeftCommand
    /// </summary>
    public ICommand ResizeBottomLeftCommand { get; }

    /// <summary>
    /// ResizeBottomRightCommand
    /// </summary>
    public ICommand ResizeBottomRightCommand { get; }

    /// <summary>
    /// ResetOffsetCommand
    /// </summary>
    public ICommand ResetOffsetCommand { get; }

    /// <summary>
    /// OffsetX
    /// </summary>
    public double OffsetX { get => offsetX; set => Set(ref offsetX, value); }

    /// <summary>
    /// OffsetY
    /// </summary>
    public double OffsetY { get => offsetY; set => Set(ref offsetY, value); }

    /// <summary>
    /// Width
    /// </summary>
    public double Width { get => editorSize.Width; set => Set(() => editorSize.Width, value); }

    /// <summary>
    /// Height
    /// </summary>
    public double Height { get => editorSize.Height; set => Set(() => editorSize.Height, value); }

    /// <summary>
    /// ResizerViewModel
    /// </summary>
    /// <param name="editorSize"></param>
    public ResizerViewModel(EditorSize editorSize)
    {
        this.editorSize = editorSize;

        // Left edge example: a delta X of +5 makes Width 5 smaller and OffsetX 5 larger, so the
        // right edge does not move.
        ResizeLeftCommand = new ActionCommand(_ => true, (x) =>
        {
            // Parameters of any other type, including null, are ignored, so the command does
            // nothing.
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Width -= param.Delta.X;
            OffsetX += param.Delta.X;
        });

        // The left edge is anchored here, so only Width changes and OffsetX is left alone.
        ResizeRightCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Width += param.Delta.X;
        });

        // Top edge example: a delta Y of -8 makes Height 8 larger and moves OffsetY up by 8,
        // keeping the bottom edge fixed.
        ResizeTopCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Height -= param.Delta.Y;
            OffsetY += param.Delta.Y;
        });

        ResizeBottomCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Height += param.Delta.Y;
        });

        // Combines the left and top rules, so both offsets move and the bottom-right corner stays
        // put.
        ResizeTopLeftCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Width -= param.Delta.X;
            Height -= param.Delta.Y;
            OffsetX += param.Delta.X;
            OffsetY += param.Delta.Y;
        });

        // Width follows the right-edge rule and Height the top-edge rule; only OffsetY moves
        // because the left edge is anchored.
        ResizeTopRightCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Width += param.Delta.X;
            Height -= param.Delta.Y;
            OffsetY += param.Delta.Y;
        });

        // Width follows the left-edge rule and Height the bottom-edge rule; only OffsetX moves.
        ResizeBottomLeftCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Width -= param.Delta.X;
            Height += param.Delta.Y;
            OffsetX += param.Delta.X;
        });

        ResizeBottomRightCommand = new ActionCommand(_ => true, (x) =>
        {
            if (x is not DragBehavior.DragCommandParameter param)
                return;

            Width += param.Delta.X;
            Height += param.Delta.Y;
        });

        // Resets only the offsets. Width and Height keep their dragged values.
        ResetOffsetCommand = new ActionCommand(_ => true, (_) =>
        {
            OffsetX = -10d;
            OffsetY = -10d;
        });
    }
}

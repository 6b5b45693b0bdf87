/*
 * Renders an audio spectrum as stacked rectangular blocks into a Direct2D command list, which
 * callers read through Output. Update samples the item's size, colour, block count and block size
 * at the current frame, and redraws only when these or the spectrum differ from the cached copy.
 * In the linear layout, each band gets a column of blocks along a baseline. In the circular
 * layout, the context is rotated for each band and blocks are stacked outward from the circle's
 * edge or inward toward its centre. Caching, command-list replacement and disposal follow the same
 * steps as the Bezier source.
 */
using System.Collections.Immutable;
using System.Numerics;
using System.Windows.Media;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Rect = Vortice.Mathematics.Rect;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Shape.AudioSpectrum;
using Math = System.Math;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry.AudioSpectrum
{
    internal class BlocksAudioSpectrumSource : IAudioSpectrumSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly BlocksAudioSpectrumParameter item;
        private ID2D1CommandList? commandList;
        private readonly DisposeCollector disposer = new();
        private readonly ID2D1SolidColorBrush brush;
        private readonly ID2D1SolidColorBrush transparentBrush;
        private AudioSpectrumLayout layout;
        private AudioSpectrumBarDirection direction;
        private double width;
        private double height;
        private double blockWidth;
        private double blockHeight;
        private int blocks;
        private float[] spectrum = [];
        private bool isOneBlockOnly;
        private Color color;

        public ID2D1Image Output => commandList!;

        public BlocksAudioSpectrumSource(IGraphicsDevicesAndContext devices, BlocksAudioSpectrumParameter item)
        {
            this.devices = devices;
            this.item = item;

            brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(1, 1, 1, 1));
            disposer.Collect(brush);
            transparentBrush = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
            disposer.Collect(transparentBrush);
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription, float[] spectrum)
        {
            int fps = timelineItemSourceDescription.FPS;
            int frame = timelineItemSourceDescription.ItemPosition.Frame;
            int length = timelineItemSourceDescription.ItemDuration.Frame;


            var layout = item.Layout;
            var direction = item.Direction;
            var itemWidth = item.Width.GetValue(frame, length, fps);
            var itemHeight = item.Height.GetValue(frame, length, fps);
            var itemcolor = item.Color;
            // The block count is truncated to an integer; it splits both the height and the level
            // range into equal steps.
            var blocks = (int)item.Blocks.GetValue(frame, length, fps);
            var itemBlockWidth = item.BlockWidth.GetValue(frame, length, fps);
            var itemBlockHeight = item.BlockHeight.GetValue(frame, length, fps);
            bool edgeBlockOnly = item.IsEdgeBlockOnly;

            if (commandList is not null
                && this.layout == layout
                && this.direction == direction
                && this.width == itemWidth
                && this.height == itemHeight
                && this.color == itemcolor
                && this.blocks == blocks
                && this.blockWidth == itemBlockWidth
                && this.blockHeight == itemBlockHeight
                && this.spectrum.SequenceEqual(spectrum)
                && this.isOneBlockOnly == edgeBlockOnly)
            {
                return;
            }

            if (commandList is null || this.color != itemcolor)
            {
                brush.Color = new Color4(itemcolor.R / 255f, itemcolor.G / 255f, itemcolor.B / 255f, itemcolor.A / 255f);
            }

            var dc = devices.DeviceContext;
            if (this.commandList is not null)
            {
                disposer.RemoveAndDispose(ref this.commandList);
            }

            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();

            dc.Clear(null);
            dc.FillRectangle(new RawRectF(0, 0, 1, 1), transparentBrush);

            if (layout == AudioSpectrumLayout.Linear)
            {
                // Each band owns a slot of width/Length by height/blocks. The drawn block is the
                // configured size capped at the slot and centred within it. Example: width 200, 10
                // bands and block width 15 give a slot of 20, a block of 15 and an x offset of
                // 2.5.
                var blockWidth = Math.Min(itemWidth / spectrum.Length, itemBlockWidth);
                var blockHeight = Math.Min(itemHeight / blocks, itemBlockHeight);
                var scalingWidth = itemWidth / spectrum.Length;
                var scalingHeight = itemHeight / blocks;
                var blockOffsetY = (scalingHeight - blockHeight) / 2;
                var blockOffsetX = (scalingWidth - blockWidth) / 2;

                for (int spectrumIndex = 0; spectrumIndex < spectrum.Length; spectrumIndex++)
                {
                    // One block is drawn per full step of 1/blocks in the absolute level, with a
                    // minimum of one. Example: 10 blocks and level 0.37 give 3.7, so 3 blocks. At
                    // level 0 the sign is 0, so the single block has zero height and nothing
                    // shows; negative levels stack the other way.
                    var blocksInBar = Math.Max(1, (int)(Math.Abs(spectrum[spectrumIndex]) / (1.0 / blocks)));
                    var sign = Math.Sign(spectrum[spectrumIndex]);
                    var x = (-itemWidth / 2) + blockOffsetX + (scalingWidth * spectrumIndex);
                    for (int y = 0; y < blocksInBar; y++)
                    {
                        // Edge-only mode keeps only the last block of each bar.
                        if (!edgeBlockOnly || y >= blocksInBar - 1)
                        {
                            // Upward blocks extend from -blockTop toward negative y, above the
                            // baseline, and Downward blocks mirror them below. Example: height
                            // 100, 10 blocks and block height 8 give a slot of 10 and an offset of
                            // 1, so block 2 spans y -21 to -29 upward.
                            var blockTop = blockOffsetY + scalingHeight * y * sign;
                            if (direction.HasFlag(AudioSpectrumBarDirection.Upward))
                            {
                                dc.FillRectangle(new Rect((float)x, (float)-blockTop, (float)blockWidth, (float)-blockHeight * sign), brush);
                            }
                            if (direction.HasFlag(AudioSpectrumBarDirection.Downward))
                            {
                                dc.FillRectangle(new Rect((float)x, (float)blockTop, (float)blockWidth, (float)blockHeight * sign), brush);
                            }
                        }
                    }
                }
            }
            else if (layout == AudioSpectrumLayout.Circular)
            {
                // The circular slot is the band's share of the circumference by height/blocks
                // radially, with each side capped by the configured block size. blockOffsetY
                // centres the block radially within its slot.
                var radius = itemWidth / 2;
                var circumference = radius * 2 * Math.PI;
                var distance = itemHeight / blocks;
                var scalingWidth = Math.Min(circumference / spectrum.Length, itemBlockWidth);
                var scalingHeight = Math.Min(distance, itemBlockHeight);
                var blockOffsetY = (distance - scalingHeight) / 2;
                var distanceToSide = RegularPolygon.FromSideLength(spectrum.Length, scalingWidth).GetSideToCenter();
                // Counts the whole radial slots between distanceToSide and the radius; inward
                // blocks beyond that count are skipped. Example: radius 100, distanceToSide 20 and
                // slot 10 allow at most 8 inward blocks.
                var maxBlockCountInPolygon = (int)((radius - distanceToSide) / distance);

                for (int spectrumIndex = 0; spectrumIndex < spectrum.Length; spectrumIndex++)
                {
                    // Each band is rotated by its index times the side angle. The extra π turns
                    // rectangles placed at positive y to the opposite side of the centre, so band
                    // 0 points up.
                    dc.Transform = Matrix3x2.CreateRotation((float)(RegularPolygon.FromRadius(spectrum.Length, 1).GetSideAngle() * spectrumIndex) + (float)Math.PI);
                    // Unlike the linear layout, there is no minimum of one block and no absolute
                    // value. A level below one step, or a negative level, draws nothing for that
                    // band.
                    var blocksInBar = (int)(spectrum[spectrumIndex] / (1.0 / blocks));
                    for (int y = 0; y < blocksInBar; y++)
                    {
                        if (!edgeBlockOnly || y >= blocksInBar - 1)
                        {
                            var blockTopOffset = distance * y;
                            if (direction.HasFlag(AudioSpectrumBarDirection.Upward)) // 外側に出る
                            {
                                dc.FillRectangle(new Rect((float)-scalingWidth / 2, (float)(radius + blockOffsetY + blockTopOffset), (float)scalingWidth, (float)scalingHeight), brush);
                            }
                            if (direction.HasFlag(AudioSpectrumBarDirection.Downward) && y < maxBlockCountInPolygon) // 内側に出る
                            {
                                dc.FillRectangle(new Rect((float)-scalingWidth / 2, (float)(radius - blockOffsetY - blockTopOffset), (float)scalingWidth, (float)-scalingHeight), brush);
                            }
                        }
                    }
                }
                // Resets the rotation so the device context is not left rotated for later drawing.
                dc.Transform = Matrix3x2.Identity;
            }

            dc.EndDraw();
            dc.Target = null;
            // Closed so the list can serve as the Output image.
            commandList.Close();

            this.layout = layout;
            this.direction = direction;
            this.width = itemWidth;
            this.height = itemHeight;
            this.color = itemcolor;
            this.blocks = blocks;
            this.blockWidth = itemBlockWidth;
            this.blockHeight = itemBlockHeight;
            this.spectrum = spectrum.ToArray();
            this.isOneBlockOnly = edgeBlockOnly;
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing; the collector releases both brushes
            // and the current command list.
            if (!disposedValue)
            {
                disposer.Dispose();
                disposedValue = true;
            }
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

/*
 * Draws an SVG file into a Direct2D command list exposed as Output. The list is rebuilt only when
 * none exists yet, or when the file path or the zoom evaluated at the current frame differs from
 * the values cached after the last rebuild.
 */
using System;
using System.IO;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource.Svg;
using YukkuriMovieMaker.Shape;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;

class SVGShapeSource(IGraphicsDevicesAndContext devices, SVGShapeParameter sVGShapeParameter) : IShapeSource, IDrawable
{
    /// <summary>
    /// Null until the first Update, then the most recently built command list.
    /// </summary>
    public ID2D1Image Output => commandList;

    private readonly DisposeCollector disposer = [];
    private string? file;
    private double zoom;
    private ID2D1CommandList? commandList;

    public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
    {
        int fps = timelineItemSourceDescription.FPS;
        int itemFrame = timelineItemSourceDescription.ItemPosition.Frame;
        int itemLength = timelineItemSourceDescription.ItemDuration.Frame;

        // The zoom is clamped to at least 0.1 and divided by 100 below, so 100 passes a scale of 1
        // and the floor passes 0.001.
        var zoom = Math.Max(0.1, sVGShapeParameter.Zoom.GetValue(itemFrame, itemLength, fps));

        var file = sVGShapeParameter.FilePath;
        if (commandList is null || this.zoom != zoom || this.file != file)
        {
            file = sVGShapeParameter.FilePath;
            if (commandList is not null)
                disposer.RemoveAndDispose(ref commandList);

            var dc = devices.DeviceContext;

            // The previous list was disposed above, and the new one is registered so Dispose
            // releases it.
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            dc.Target = commandList;

            dc.BeginDraw();

            dc.Clear(null);

            // If the file is missing, the result is still a valid list, holding only the cleared
            // background.
            if (File.Exists(file))
            {
                ID2D1SvgDocument? document = null;
                try
                {
                    document = SvgImageSourcePlugin.CreateSvgDocument(devices, file, (float)(zoom / 100), out _);
                    if (document is not null)
                    {
                        dc.DrawSvgDocument(document);
                    }
                }
                finally
                {
                    document?.Dispose();
                }
            }

            dc.EndDraw();

            // Detaches and resets the shared context so later drawing on it is neither redirected
            // into this list nor offset.
            dc.Target = null;
            dc.Transform = Matrix3x2.Identity;

            // Closing the list after EndDraw makes it usable as an image.
            commandList.Close();
            // These values are cached only after a complete rebuild, for the comparison at the
            // top.
            this.zoom = zoom;
            this.file = file;
        }
    }

    #region IDisposable Support
    private bool disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            disposer.Dispose();

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion
}

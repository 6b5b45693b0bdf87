/*
 * Renders gradient mesh patches off screen with Direct2D and publishes the result as a WPF bitmap.
 * Render maps every patch through the given matrix and draws them onto a GPU target bitmap. It
 * then copies that into a CPU-readable staging bitmap, copies its rows into a byte buffer, and
 * writes the buffer into a WriteableBitmap exposed through ImageSource. The three bitmaps and the
 * buffer share one size and are recreated together by EnsureSurface whenever the requested size
 * changes, while the device and context live until Dispose.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors;

internal sealed class GradientMeshEditorRenderer : IDisposable
{
    private readonly GraphicsDevices devices;
    private readonly IGraphicsDevicesAndContext context;
    private ID2D1Bitmap1? targetBitmap;
    private ID2D1Bitmap1? stagingBitmap;
    private WriteableBitmap? writeableBitmap;
    private byte[] pixels = [];
    private int width;
    private int height;
    private bool disposedValue;

    public ImageSource? ImageSource => writeableBitmap;

    /// <summary>
    /// If creating the context throws, anything already created is disposed before the exception is
    /// rethrown.
    /// </summary>
    private GradientMeshEditorRenderer()
    {
        GraphicsDevices? devices = null;
        IGraphicsDevicesAndContext? context = null;
        try
        {
            devices = new GraphicsDevices();
            context = devices.CreateContext();
            this.devices = devices;
            this.context = context;
        }
        catch
        {
            context?.Dispose();
            devices?.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the graphics devices cannot be created, so callers
    /// must handle a missing renderer.
    /// </summary>
    public static GradientMeshEditorRenderer? TryCreate()
    {
        try
        {
            return new GradientMeshEditorRenderer();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Sizes below 1 are clamped to 1, so a 0 by 0 request still renders one transparent pixel and
    /// returns true.
    /// </summary>
    public bool Render(GradientMeshPatch[] patches, int width, int height, System.Numerics.Matrix3x2 transform)
    {
        ObjectDisposedException.ThrowIf(disposedValue, this);

        width = Math.Max(1, width);
        height = Math.Max(1, height);
        EnsureSurface(width, height);
        if (targetBitmap is null || stagingBitmap is null || writeableBitmap is null)
            return false;

        var deviceContext = context.DeviceContext;
        try
        {
            deviceContext.Target = targetBitmap;
            deviceContext.BeginDraw();
            // Clearing to transparent black leaves every area no patch covers fully transparent,
            // and an empty patch array yields a blank image.
            deviceContext.Clear(new Color4(0, 0, 0, 0));
            if (patches.Length > 0)
            {
                var transformed = new GradientMeshPatch[patches.Length];
                for (var i = 0; i < patches.Length; i++)
                    transformed[i] = Transform(patches[i], transform);

                using var mesh = deviceContext.CreateGradientMesh(transformed, transformed.Length);
                deviceContext.DrawGradientMesh(mesh);
            }
            deviceContext.EndDraw();
        }
        finally
        {
            // Runs even when drawing throws, so the target bitmap is never left bound to the
            // device context.
            deviceContext.Target = null;
        }

        // The target was created with CannotDraw and without CpuRead, so it cannot be mapped; the
        // staging bitmap has CpuRead and receives the copy instead.
        stagingBitmap.CopyFromBitmap(targetBitmap);
        CopyPixels(stagingBitmap, pixels, width, height);
        writeableBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), pixels, width * 4, 0);
        return true;
    }

    private void EnsureSurface(int width, int height)
    {
        // Existing surfaces are reused while the size is unchanged, so repeated renders at one
        // size allocate nothing.
        if (targetBitmap is not null && this.width == width && this.height == height)
            return;

        ReleaseSurfaces();
        this.width = width;
        this.height = height;

        var deviceContext = context.DeviceContext;
        targetBitmap = deviceContext.CreateNotInitializedBitmap(width, height,
            BitmapOptions.Target | BitmapOptions.CannotDraw, Format.B8G8R8A8_UNorm);
        stagingBitmap = deviceContext.CreateNotInitializedBitmap(width, height,
            BitmapOptions.CannotDraw | BitmapOptions.CpuRead, Format.B8G8R8A8_UNorm);
        // Both formats use four bytes per pixel in B, G, R, A order, which lets the staging rows
        // be written directly.
        writeableBitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
        // checked makes an oversized request throw OverflowException instead of wrapping; 1920 by
        // 1080 gives 8,294,400 bytes.
        pixels = new byte[checked(width * height * 4)];
    }

    private static void CopyPixels(ID2D1Bitmap1 bitmap, byte[] destination, int width, int height)
    {
        // Rows are copied one at a time because the mapped Pitch may be larger than width * 4,
        // while the destination buffer is tightly packed.
        var stride = width * 4;
        var mapped = bitmap.Map(MapOptions.Read);
        try
        {
            for (var y = 0; y < height; y++)
            {
                System.Runtime.InteropServices.Marshal.Copy(
                    System.IntPtr.Add(mapped.Bits, y * mapped.Pitch),
                    destination,
                    y * stride,
                    stride);
            }
        }
        finally
        {
            // Unmapping in finally keeps the staging bitmap usable for the next render even if a
            // copy fails.
            bitmap.Unmap();
        }
    }

    /// <summary>
    /// Applies the affine matrix to all 16 control points of the 4 by 4 patch; every other field is
    /// returned as it was given.
    /// </summary>
    private static GradientMeshPatch Transform(GradientMeshPatch patch, System.Numerics.Matrix3x2 transform)
    {
        patch.Point00 = System.Numerics.Vector2.Transform(patch.Point00, transform);
        patch.Point01 = System.Numerics.Vector2.Transform(patch.Point01, transform);
        patch.Point02 = System.Numerics.Vector2.Transform(patch.Point02, transform);
        patch.Point03 = System.Numerics.Vector2.Transform(patch.Point03, transform);
        patch.Point10 = System.Numerics.Vector2.Transform(patch.Point10, transform);
        patch.Point11 = System.Numerics.Vector2.Transform(patch.Point11, transform);
        patch.Point12 = System.Numerics.Vector2.Transform(patch.Point12, transform);
        patch.Point13 = System.Numerics.Vector2.Transform(patch.Point13, transform);
        patch.Point20 = System.Numerics.Vector2.Transform(patch.Point20, transform);
        patch.Point21 = System.Numerics.Vector2.Transform(patch.Point21, transform);
        patch.Point22 = System.Numerics.Vector2.Transform(patch.Point22, transform);
        patch.Point23 = System.Numerics.Vector2.Transform(patch.Point23, transform);
        patch.Point30 = System.Numerics.Vector2.Transform(patch.Point30, transform);
        patch.Point31 = System.Numerics.Vector2.Transform(patch.Point31, transform);
        patch.Point32 = System.Numerics.Vector2.Transform(patch.Point32, transform);
        patch.Point33 = System.Numerics.Vector2.Transform(patch.Point33, transform);
        return patch;
    }

    private void ReleaseSurfaces()
    {
        stagingBitmap?.Dispose();
        stagingBitmap = null;
        targetBitmap?.Dispose();
        targetBitmap = null;
        // After this, ImageSource returns null until EnsureSurface creates a new WriteableBitmap.
        writeableBitmap = null;
        pixels = [];
        width = 0;
        height = 0;
    }

    public void Dispose()
    {
        // A second call does nothing; after the first, Render throws ObjectDisposedException.
        if (disposedValue) return;
        ReleaseSurfaces();
        context.Dispose();
        devices.Dispose();
        disposedValue = true;
    }
}

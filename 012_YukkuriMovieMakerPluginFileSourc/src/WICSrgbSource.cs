/*
 * Wraps a decoded WIC frame so that pixels read through Source come out converted to sRGB as 32bpp
 * BGRA, provided the frame carries an embedded ICC profile and is not premultiplied. Create
 * attempts the conversion and falls back to exposing the frame unchanged if an exception occurs.
 * An instance owns the two color contexts and the transform it was given, and releases them in
 * Dispose.
 */
using System.Runtime.InteropServices;
using Vortice.Mathematics;
using Vortice.WIC;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC;

internal sealed unsafe class WICSrgbSource : IDisposable
{
    private const int ExifColorSpaceSrgb = 1;

    /// <summary>
    /// CreateCore returns frames in these pixel formats as they are, without color conversion.
    /// </summary>
    private static readonly Guid[] PremultipliedPixelFormats =
    [
        PixelFormat.Format32bppPBGRA,
        PixelFormat.Format64bppPBGRA,
        PixelFormat.Format32bppPRGBA,
        PixelFormat.Format64bppPRGBA,
        PixelFormat.Format64bppPRGBAHalf,
        PixelFormat.Format128bppPRGBAFloat,
    ];

    /// <summary>
    /// These are null when Source is the raw frame. They are held only so that Dispose can release
    /// them.
    /// </summary>
    private readonly IWICColorContext? sourceContext;
    private readonly IWICColorContext? destinationContext;
    private readonly IWICColorTransform? transform;

    public IWICBitmapSource Source { get; }

    private WICSrgbSource(
        IWICBitmapSource source,
        IWICColorContext? sourceContext = null,
        IWICColorContext? destinationContext = null,
        IWICColorTransform? transform = null)
    {
        Source = source;
        this.sourceContext = sourceContext;
        this.destinationContext = destinationContext;
        this.transform = transform;
    }

    public static WICSrgbSource Create(IWICImagingFactory factory, IWICBitmapFrameDecode frame)
    {
        try
        {
            return CreateCore(factory, frame);
        }
        catch (Exception)
        {
            return new WICSrgbSource(frame);
        }
    }

    private static WICSrgbSource CreateCore(IWICImagingFactory factory, IWICBitmapFrameDecode frame)
    {
        if (Array.IndexOf(PremultipliedPixelFormats, frame.PixelFormat) >= 0)
        {
            return new WICSrgbSource(frame);
        }

        var sourceContext = TryGetProfileColorContext(factory, frame);
        if (sourceContext is null)
        {
            return new WICSrgbSource(frame);
        }

        IWICColorContext? destinationContext = null;
        IWICColorTransform? transform = null;
        try
        {
            destinationContext = factory.CreateColorContext();
            destinationContext.InitializeFromExifColorSpace(ExifColorSpaceSrgb).CheckError();

            transform = factory.CreateColorTransformer();
            // The one-pixel CopyPixels with stride 4 into a 4-byte buffer makes the transform do
            // work now. If the transform fails, it throws into the catch below rather than on a
            // later read.
            transform.Initialize(frame, sourceContext, destinationContext, PixelFormat.Format32bppBGRA);
            ((IWICBitmapSource)transform).CopyPixels(new RectI(0, 0, 1, 1), 4, new byte[4]);

            // The transform serves as both Source and an owned object, so Dispose releases it.
            return new WICSrgbSource(transform, sourceContext, destinationContext, transform);
        }
        catch (Exception)
        {
            // This releases everything created so far, including the profile context that
            // TryGetProfileColorContext handed over.
            transform?.Dispose();
            destinationContext?.Dispose();
            sourceContext.Dispose();
            return new WICSrgbSource(frame);
        }
    }

    private static IWICColorContext? TryGetProfileColorContext(
        IWICImagingFactory factory,
        IWICBitmapFrameDecode frame)
    {
        // Passing an empty array queries only how many color contexts the frame has.
        var result = frame.GetColorContexts([], out var actualCount);
        if (result.Failure || actualCount <= 0)
        {
            return null;
        }

        // GetColorContexts fills contexts created by the caller, so one is allocated for each slot
        // first.
        var contexts = new IWICColorContext[actualCount];
        try
        {
            for (var i = 0; i < actualCount; i++)
            {
                contexts[i] = factory.CreateColorContext();
            }

            result = frame.GetColorContexts(contexts, out _);
            if (result.Failure)
            {
                return null;
            }

            // Only an embedded profile is used. Frames with EXIF color-space contexts alone get
            // null and pass through unconverted.
            var index = Array.FindIndex(contexts, x => x.Type == ColorContextType.Profile);
            if (index < 0)
            {
                return null;
            }

            var selected = contexts[index];
            // Clearing this slot keeps the finally block from disposing the returned context,
            // whose ownership moves to the caller.
            contexts[index] = null!;
            return selected;
        }
        finally
        {
            // The null check covers slots left empty when CreateColorContext throws partway
            // through the loop.
            foreach (var context in contexts)
            {
                context?.Dispose();
            }
        }
    }

    public void Dispose()
    {
        transform?.Dispose();
        destinationContext?.Dispose();
        sourceContext?.Dispose();
    }
}

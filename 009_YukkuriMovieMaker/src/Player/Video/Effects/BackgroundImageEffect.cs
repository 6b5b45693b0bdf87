/*
 * Draws a picture or looping video behind the item's image. CreateEffect builds a fixed Direct2D
 * chain. The file source is tiled, faded, moved and scaled, then composited beneath the item image
 * that setInput places on the second composite input. The result is cropped to the item bounds
 * widened by four animated margins. Update runs each frame: it reopens the source when the path
 * changes, advances a video to a looped time, and pushes values into the effects only when they
 * differ from those saved on the previous call. Update relies on the effects CreateEffect has
 * created.
 */
using System.Drawing;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class BackgroundImageEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.BackgroundImageEffect item;
    private IVideoFileSource? videoSource;
    private IImageFileSource? imageSource;
    /// <summary>
    /// Shift that moves the source's top-left corner to the origin. It is non-zero only for video
    /// frames whose bounds do not start at zero.
    /// </summary>
    private PointF textureOffset;
    private RawRectF inputBounds, backgroundImageBounds;
    /// <summary>
    /// Forces every property to be written on the first Update, even when values match the fields'
    /// default contents.
    /// </summary>
    private bool isFirstUpdate;

    private string? filePath;
    /// <summary>
    /// Values from the previous Update, compared with new ones so unchanged effect properties are
    /// not rewritten every frame.
    /// </summary>
    private double x, y, zoom, opacity, left, top, right, bottom;
    private AffineTransform2DInterpolationMode interpolationMode;
    private Tile? tileEffect;
    private Opacity? opacityEffect;
    private AffineTransform2D? transformEffect;
    private Composite? compositeEffect;
    private Crop? cropEffect;

    private readonly IGraphicsDevicesAndContext devices;

    public BackgroundImageEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.BackgroundImageEffect item) : base(devices)
    {
        this.item = item;
        this.isFirstUpdate = true;

        this.devices = devices;
    }

    public override DrawDescription Update(EffectDescription effectDescription)
    {
        var time = effectDescription.ItemPosition.Time;
        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;
        var filePath = item.FilePath;
        var x = item.X.GetValue(frame, length, fps);
        var y = item.Y.GetValue(frame, length, fps);
        var opacity = item.Opacity.GetValue(frame, length, fps);
        // Zoom is a percentage held at 0.1 or above, so the scale below never reaches zero or
        // changes sign.
        var zoom = Math.Max(item.Zoom.GetValue(frame, length, fps), 0.1);
        var playbackRate = item.PlaybackRate;
        var left = item.Left.GetValue(frame, length, fps);
        var top = item.Top.GetValue(frame, length, fps);
        var right = item.Right.GetValue(frame, length, fps);
        var bottom = item.Bottom.GetValue(frame, length, fps);
        var inputBounds = devices.DeviceContext.GetImageLocalBounds(input);
        var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

        // Check for update
        if (isFirstUpdate || filePath != this.filePath)
        {
            // The tile is detached before the old source is disposed, so the chain does not refer
            // to it in between.
            tileEffect!.SetInput(0, null, true);

            if (videoSource != null)
            {
                disposer.RemoveAndDispose(ref videoSource);
            }
            if (imageSource != null)
            {
                disposer.RemoveAndDispose(ref imageSource);
            }

            var type = SettingsBase<FileSettings>.Default.FileExtensions.GetFileType(filePath);

            // Only a path whose extension maps to video is tried as video. If that yields no
            // source, the path is loaded as an image instead.
            if (type.HasFlag(FileType.Video))
            {
                videoSource = VideoFileSourceFactory.Create(devices, filePath);
            }
            if (videoSource == null)
            {
                // If the image cannot be loaded either, a 1×1 empty bitmap takes its place so the
                // tile always has an input.
                imageSource = ImageFileSourceFactory.Create(devices, filePath)
                    ?? new ImageFileSource(devices.DeviceContext.CreateEmptyBitmap(1, 1, BitmapOptions.None, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4));
            }

            if (videoSource != null)
            {
                disposer.Collect(videoSource);
                tileEffect!.SetInput(0, videoSource.Output, true);
            }

            if (imageSource != null)
            {
                disposer.Collect(imageSource);
                tileEffect!.SetInput(0, imageSource.Output, true);
                var size = imageSource.Output.Size;
                // An image is tiled over its full size starting at zero, so the texture offset is
                // reset.
                tileEffect!.Rectangle = new Vector4(0, 0, size.Width, size.Height);
                textureOffset = new();
            }
        }

        // Update
        if (videoSource != null)
        {
            //再生時間調整
            var videoTime = videoSource.Duration == TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromTicks((time * playbackRate / 100).Ticks % videoSource.Duration.Ticks);
            // The time above is scaled by the playback rate percentage and wrapped by the
            // duration, so the video loops. A zero duration is handled apart to avoid a modulo by
            // zero. Example: rate 200, item time 3 s and duration 5 s give 6 s mod 5 s = 1 s.
            videoSource.Update(videoTime);
            var backgroundImageBounds = devices.DeviceContext.GetImageLocalBounds(videoSource.Output);
            // Video frame bounds can change from frame to frame, so the tile rectangle and the
            // offset are refreshed whenever they differ.
            if (isFirstUpdate ||
                this.backgroundImageBounds.Left != backgroundImageBounds.Left ||
                this.backgroundImageBounds.Top != backgroundImageBounds.Top ||
                this.backgroundImageBounds.Right != backgroundImageBounds.Right ||
                this.backgroundImageBounds.Bottom != backgroundImageBounds.Bottom)
            {
                tileEffect!.Rectangle = new Vector4(backgroundImageBounds.Left, backgroundImageBounds.Top, backgroundImageBounds.Right, backgroundImageBounds.Bottom);
                textureOffset = new(-backgroundImageBounds.Left, -backgroundImageBounds.Top);
                this.backgroundImageBounds = backgroundImageBounds;
            }
        }

        // Check for input update
        if (isFirstUpdate ||
            x != this.x || y != this.y || zoom != this.zoom || filePath != this.filePath ||
            this.inputBounds.Left != inputBounds.Left || this.inputBounds.Top != inputBounds.Top ||
            this.left != left || this.top != top)
        {
            // First the tile origin is moved to the crop's top-left corner (input top-left minus
            // the left and top margins) plus the texture offset. Then the zoom percentage scales
            // about the input's top-left, and x and y shift the background. Example: input left
            // -100 with a left margin of 20 puts the tile origin at X -120.
            transformEffect!.TransformMatrix =
                Matrix3x2.CreateTranslation(inputBounds.Left - (float)left + textureOffset.X, inputBounds.Top - (float)top + textureOffset.Y) *
                Matrix3x2.CreateScale((float)(zoom / 100), new Vector2(inputBounds.Left, inputBounds.Top))
                * Matrix3x2.CreateTranslation((float)x, (float)y);
        }

        // Check for update
        if (isFirstUpdate ||
            this.inputBounds.Left != inputBounds.Left || this.inputBounds.Top != inputBounds.Top ||
            this.inputBounds.Right != inputBounds.Right || this.inputBounds.Bottom != inputBounds.Bottom ||
            this.left != left || this.top != top ||
            this.right != right || this.bottom != bottom)
        {
            // Apply crop effect parameters
            cropEffect!.Rectangle = new(inputBounds.Left - (float)left, inputBounds.Top - (float)top, inputBounds.Right + (float)right, inputBounds.Bottom + (float)bottom);
        }

        // Check for update
        if (isFirstUpdate || opacity != this.opacity)
        {
            // Opacity is a percentage, so 50 becomes 0.5.
            opacityEffect!.Value = (float)(opacity / 100);
        }

        // Check for update
        if (isFirstUpdate || interpolationMode != this.interpolationMode)
        {
            transformEffect!.InterPolationMode = interpolationMode;
        }

        // Cleared only after all the checks above, so each of them still sees the first call.
        isFirstUpdate = false;

        // Save parameters
        this.filePath = filePath;
        this.x = x;
        this.y = y;
        this.opacity = opacity;
        this.zoom = zoom;
        this.inputBounds = inputBounds;
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
        this.interpolationMode = interpolationMode;

        return effectDescription.DrawDescription;
    }

    protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
    {
        tileEffect = new Tile(devices.DeviceContext);
        disposer.Collect(tileEffect);

        opacityEffect = new Opacity(devices.DeviceContext);
        disposer.Collect(opacityEffect);

        transformEffect = new AffineTransform2D(devices.DeviceContext);
        disposer.Collect(transformEffect);

        // The background goes on input 0 and the item image on input 1. The default composite mode
        // draws input 1 over input 0, so the background ends up behind.
        compositeEffect = new Composite(devices.DeviceContext)
        {
            InputCount = 2
        };
        disposer.Collect(compositeEffect);

        cropEffect = new Crop(devices.DeviceContext);
        disposer.Collect(cropEffect);

        // Each local Output reference is released once the next effect has taken the image as its
        // input.
        using (var output1 = tileEffect.Output)
        {
            opacityEffect.SetInput(0, output1, true);
        }

        using (var output2 = opacityEffect.Output)
        {
            transformEffect.SetInput(0, output2, true);
        }

        using (var output3 = transformEffect.Output)
        {
            compositeEffect.SetInput(0, output3, true);
        }

        using (var output4 = compositeEffect.Output)
        {
            cropEffect.SetInput(0, output4, true);
        }

        // The crop output is returned as the chain's result and handed to the disposer.
        var output = cropEffect.Output;
        disposer.Collect(output);
        return output;
    }

    protected override void ClearEffectChain()
    {
        // Both composite inputs are cleared, including the item image placed by setInput.
        tileEffect?.SetInput(0, null, true);
        opacityEffect?.SetInput(0, null, true);
        transformEffect?.SetInput(0, null, true);
        compositeEffect?.SetInput(0, null, true);
        compositeEffect?.SetInput(1, null, true);
        cropEffect?.SetInput(0, null, true);
    }

    protected override void setInput(ID2D1Image input)
    {
        compositeEffect?.SetInput(1, input, true);
    }
}

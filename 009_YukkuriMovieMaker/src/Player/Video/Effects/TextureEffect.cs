/*
 * Fills a clip's opaque area with a repeating image or video texture. CreateEffect chains Tile,
 * AffineTransform2D and AlphaMask, and setInput makes the clip the mask, so the texture only shows
 * where the clip is drawn. Update reloads the source when the file path changes and rebuilds the
 * transform when position, zoom, rotation, mirroring or the clip's top-left corner move. For a
 * video it also seeks to a looping time. Update needs CreateEffect to have run first.
 */
using System;
using System.Drawing;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class TextureEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.TextureEffect item;

        public TextureEffect(IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.TextureEffect item) : base(devices)
        {
            this.item = item;
            isFirstUpdate = true;
            this.devices = devices;
        }

        /// <summary>
        /// At most one of these two sources is set at a time; the choice is made whenever the file
        /// path changes.
        /// </summary>
        IVideoFileSource? videoSource;
        IImageFileSource? imageSource;
        /// <summary>
        /// Shift that brings a video's bounds to the origin; it is zero for images, whose tile
        /// already starts at (0, 0).
        /// </summary>
        PointF textureOffset;

        Tile? tileEffect;
        AffineTransform2D? transformEffect;
        AlphaMask? maskEffect;

        bool isFirstUpdate;
        RawRectF inputBounds;
        string? filePath;
        double x;
        double y;
        double zoom;
        double rotation;
        bool isInverted;
        AffineTransform2DInterpolationMode interpolationMode;
        readonly IGraphicsDevicesAndContext devices;

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var time = effectDescription.ItemPosition.Time;
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var filePath = item.FilePath;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            // Zoom is in percent and floored at 0.1, so the scale never drops below 0.001 and
            // never reaches zero.
            var zoom = Math.Max(item.Zoom.GetValue(frame, length, fps), 0.1);
            var rotation = item.Rotation.GetValue(frame, length, fps);
            var playbackRate = item.PlaybackRate;
            var contentOffset = item.ContentOffset;
            var isInverted = item.IsInverted;
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            // Only the left and top of these bounds are used, as the pivot that the texture is
            // anchored to.
            var imageSize = devices.DeviceContext.GetImageLocalBounds(input);

            if (isFirstUpdate || filePath != this.filePath)
            {
                //一旦nullを入れないとimageSoruceやvideoSourceの解放時にエラーになる
                tileEffect!.SetInput(0, null, true);

                if (videoSource != null)
                    disposer.RemoveAndDispose(ref videoSource);
                if (imageSource != null)
                    disposer.RemoveAndDispose(ref imageSource);

                // A video source is tried only when the extension marks a video file. If that
                // yields nothing, the image factory is tried, and if it also returns null a 1×1
                // empty bitmap is used, so the tile always has an input.
                var fileExtension = Settings.FileSettings.Default.FileExtensions.GetFileType(filePath);

                if (fileExtension.HasFlag(Settings.FileType.Video))
                {
                    videoSource = VideoFileSourceFactory.Create(devices, filePath);
                }
                if (videoSource == null)
                {
                    imageSource = ImageFileSourceFactory.Create(devices, filePath) ??
                        new ImageFileSource(devices.DeviceContext.CreateEmptyBitmap(1, 1, BitmapOptions.None, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4));
                }

                if (videoSource != null)
                {
                    disposer.Collect(videoSource);
                    tileEffect!.SetInput(0, videoSource.Output, true);

                    var bounds = devices.DeviceContext.GetImageLocalBounds(videoSource.Output);

                    // The tile repeats the source's own bounds rectangle.
                    tileEffect.Rectangle = new System.Numerics.Vector4(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
                    textureOffset = new PointF(-bounds.Left, -bounds.Top);
                }
                if (imageSource != null)
                {
                    disposer.Collect(imageSource);
                    tileEffect!.SetInput(0, imageSource.Output, true);

                    var bounds = imageSource.Output.Size;

                    tileEffect.Rectangle = new System.Numerics.Vector4(0, 0, bounds.Width, bounds.Height);
                    textureOffset = default;
                }


            }

            // The file path is part of the test so that a newly loaded source's textureOffset is
            // applied straight away.
            if (isFirstUpdate ||
                x != this.x ||
                y != this.y ||
                zoom != this.zoom ||
                rotation != this.rotation ||
                isInverted != this.isInverted ||
                this.filePath != filePath ||
                inputBounds.Left != imageSize.Left || inputBounds.Top != imageSize.Top)
            {
                // Applied in order: move the tile to the clip's top-left corner plus the video
                // offset, scale and rotate about that corner, shift by X/Y, then mirror across x =
                // 0 when inverted. For example, zoom 50 halves each tile around the clip's corner.
                transformEffect.TransformMatrix =
                    System.Numerics.Matrix3x2.CreateTranslation(imageSize.Left + textureOffset.X, imageSize.Top + textureOffset.Y) *
                    System.Numerics.Matrix3x2.CreateScale((float)(zoom / 100), new System.Numerics.Vector2(imageSize.Left, imageSize.Top)) *
                    System.Numerics.Matrix3x2.CreateRotation((float)rotation / 180 * (float)Math.PI, new System.Numerics.Vector2(imageSize.Left, imageSize.Top)) *
                    System.Numerics.Matrix3x2.CreateTranslation((float)x, (float)y) *
                    System.Numerics.Matrix3x2.CreateScale(isInverted ? -1 : 1, 1);

            }

            if (isFirstUpdate || interpolationMode != this.interpolationMode)
                transformEffect.InterPolationMode = interpolationMode;

            // Playback loops over the video's length. With offset 1 s, time 8 s, rate 200 and a 10
            // s video, 1 + 16 = 17 s wraps to 7 s. A zero-length video always stays at 0.
            videoSource?.Update(videoSource.Duration == TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromTicks(((contentOffset + time * playbackRate / 100).Ticks) % videoSource.Duration.Ticks));
            isFirstUpdate = false;

            this.filePath = filePath;
            this.x = x;
            this.y = y;
            this.zoom = zoom;
            this.rotation = rotation;
            this.isInverted = isInverted;
            this.inputBounds = imageSize;
            this.interpolationMode = interpolationMode;

            return effectDescription.DrawDescription;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            // Each stage is collected by the disposer, and the final mask output is collected as
            // well.
            tileEffect = new Tile(devices.DeviceContext);
            disposer.Collect(tileEffect);

            transformEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            maskEffect = new AlphaMask(devices.DeviceContext);
            disposer.Collect(maskEffect);

            using (var tileOutput = tileEffect.Output)
                transformEffect.SetInput(0, tileOutput, true);

            using (var transformOutput = transformEffect.Output)
                maskEffect.SetInput(0, transformOutput, true);

            var output = maskEffect.Output;

            disposer.Collect(output);

            return output;
        }
        protected override void ClearEffectChain()
        {
            tileEffect?.SetInput(0, null, true);
            transformEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(1, null, true);
        }

        protected override void setInput(ID2D1Image input)
        {
            // The clip goes to input 1, the mask, so its alpha decides where the transformed
            // texture remains visible.
            maskEffect?.SetInput(1, input, true);
        }
    }
}

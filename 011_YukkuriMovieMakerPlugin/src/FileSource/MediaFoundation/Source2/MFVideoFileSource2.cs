/*
 * Decodes a video file on a private graphics device, passes each frame to the shared device
 * through a bridge, and exposes it as one Direct2D image chain. Update picks the frame for a time,
 * draws it into a new command list, and feeds that list to a crop effect cut to the decoder's
 * aperture. The crop result goes to an affine transform that corrects pixel aspect, moves the
 * frame centre to the origin and rotates it. Output is the transform's output, created once, so
 * callers keep one image while its inputs change. Every created object is registered with the
 * collector and released by Dispose.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2
{
    public class MFVideoFileSource2 : IVideoFileSource
    {
        /// <summary>
        /// Owns every resource created here. The constructor's failure path and Dispose both rely
        /// on it, and per-frame objects are swapped with RemoveAndDispose so each old one is
        /// released as its replacement is collected.
        /// </summary>
        DisposeCollector disposer = new DisposeCollector();
        private readonly IGraphicsDevicesAndContext devices;
        // デコード処理には共有デバイスとは別のプライベートデバイスを使い、ブリッジ経由で共有デバイスへ転送する。
        private readonly GraphicsDevices decodeDevices;
        private readonly CrossDeviceFrameBridge bridge;
        private readonly MFFrameDecoder decoder;
        private readonly Crop cropEffect;
        private readonly AffineTransform2D centeringEffect;
        private readonly ID2D1Image output;
        private readonly ID2D1SolidColorBrush transparent;

        // フレーム画像はコマンドリストに描画し、エフェクトにはそのコマンドリストを入力として渡す。
        private DecodedFrame? decodedFrame;
        private ID2D1CommandList? commandList;

        // 最後にデコードしたフレームのサイズ。
        private SizeI lastDecodedFrameSize = new(1, 1);

        // Updateメソッドで使われる、前回のCropの値。
        private float cropLeft = 0, cropTop = 0, cropRight = 0, cropBottom = 0;
        private int rotation = 0;
        private SizeI frameSize = new SizeI();
        public TimeSpan Duration => decoder.Duration;

        public ID2D1Image Output => output;

        public MFVideoFileSource2(IGraphicsDevicesAndContext devices, string path, bool useGpu, bool isAdvancedVideoProcessing)
        {
            this.devices = devices;

            // If any step throws, Dispose releases whatever was already collected and the
            // exception is rethrown.
            try
            {
                decodeDevices = new GraphicsDevices();
                disposer.Collect(decodeDevices);
                var decodeCtx = decodeDevices.CreateContext();
                disposer.Collect(decodeCtx);
                bridge = new CrossDeviceFrameBridge(decodeDevices, devices);
                disposer.Collect(bridge);
                decoder = new MFFrameDecoder(path, decodeCtx, useGpu, isAdvancedVideoProcessing, bridge);
                disposer.Collect(decoder);

                transparent = devices.DeviceContext.CreateSolidColorBrush(new(0f, 0f, 0f, 0f));
                disposer.Collect(transparent);

                cropEffect = new Crop(devices.DeviceContext);
                disposer.Collect(cropEffect);

                centeringEffect = new AffineTransform2D(devices.DeviceContext);
                disposer.Collect(centeringEffect);

                using (var cropOutput = cropEffect.Output)
                {
                    centeringEffect.SetInput(0, cropOutput, true);
                }

                output = centeringEffect.Output;
                disposer.Collect(output);

                // 透明なコマンドリストを初期入力にしておく。
                commandList = devices.DeviceContext.CreateCommandList();
                disposer.Collect(commandList);
                var dc = devices.DeviceContext;
                dc.Target = commandList;
                dc.BeginDraw();
                // Sizing the placeholder to the aperture area gives Output that extent before the
                // first Update draws a real frame.
                dc.FillRectangle(new(0, 0, decoder.Aperture.Area.Width, decoder.Aperture.Area.Height), transparent);
                dc.EndDraw();
                dc.Target = null;
                commandList.Close();
                cropEffect.SetInput(0, commandList, true);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public int GetFrameIndex(TimeSpan time)
        {
            return FrameTime.TimeToFrame(time, decoder.FpsNum, decoder.FpsDen);
        }

        /// <summary>
        /// Example: with a frame at 1.000 s lasting 0.033 s, a call at 1.020 s returns early, so
        /// nothing is decoded or redrawn and the crop and transform settings stay as they were.
        /// </summary>
        public void Update(TimeSpan time)
        {
            // 直近にデコードしたフレームが指定した時間に含まれている場合は何もしない。
            if (decodedFrame is not null
                && decodedFrame.SampleTime <= time
                && time < decodedFrame.SampleTime + decodedFrame.SampleDuration)
            {
                return;
            }

            // The old frame is released before decoding. If TryDecodeAt fails, decodedFrame stays
            // null, so the check above fails on the next call and decoding is tried again.
            disposer.RemoveAndDispose(ref decodedFrame);
            if (decoder.TryDecodeAt(time, out decodedFrame))
            {
                disposer.Collect(decodedFrame);
                // Recorded only on success, so after a failed decode the transparent fill and the
                // centring keep the previous frame's size.
                lastDecodedFrameSize = new(decoder.Aperture.Area.Width, decoder.Aperture.Area.Height);
            }

            var dc = devices.DeviceContext;

            // フレームごとに新しいコマンドリストへ描画し、エフェクトの入力を差し替える。
            disposer.RemoveAndDispose(ref commandList);
            commandList = devices.DeviceContext.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            if (decodedFrame is not null)
            {
                dc.DrawBitmap(decodedFrame.Frame, 1.0f, BitmapInterpolationMode.Linear);
            }
            else
            {
                // デコードできなかった場合は最後のフレームサイズで透明に塗りつぶす。
                dc.FillRectangle(new(0, 0, lastDecodedFrameSize.Width, lastDecodedFrameSize.Height), transparent);
            }
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();
            cropEffect.SetInput(0, commandList, true);

            // Crop bounds in frame coordinates, from the aperture offset plus its area: OffsetX 8
            // and width 1920 give left 8 and right 1928.
            var left = decoder.Aperture.OffsetX.ToFloat();
            var top = decoder.Aperture.OffsetY.ToFloat();
            var right = decoder.Aperture.OffsetX.ToFloat() + decoder.Aperture.Area.Width;
            var bottom = decoder.Aperture.OffsetY.ToFloat() + decoder.Aperture.Area.Height;
            if (cropLeft != left || cropTop != top || cropRight != right || cropBottom != bottom)
            {
                cropLeft = left;
                cropTop = top;
                cropRight = right;
                cropBottom = bottom;
                cropEffect.Rectangle = new Vector4(left, top, right, bottom);
            }

            var rotation = decoder.Rotation;

            // The matrix is rebuilt only when the frame size or rotation changes; a change in
            // aperture offset alone does not rebuild it.
            if (frameSize != lastDecodedFrameSize || this.rotation != rotation)
            {
                frameSize = lastDecodedFrameSize;
                this.rotation = rotation;

                // 非正方画素は横方向に拡大して補正し、中心を原点に移動してから回転する。
                float pixelAspect = (float)decoder.PixelAspectRatioX;
                float visibleWidth = lastDecodedFrameSize.Width * pixelAspect;

                Matrix3x2 scale = Matrix3x2.CreateScale(pixelAspect, 1f);
                Matrix3x2 translate = Matrix3x2.CreateTranslation(-left * pixelAspect - visibleWidth / 2f, -top - lastDecodedFrameSize.Height / 2f);
                // Rotation is in degrees; 90 becomes π/2 radians.
                Matrix3x2 rotate = Matrix3x2.CreateRotation(rotation / 180f * MathF.PI);

                centeringEffect.TransformMatrix = scale * translate * rotate;
            }
            centeringEffect.BorderMode = BorderMode.Soft;
            centeringEffect.BorderMode = BorderMode.Hard;

        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// Both effects have their inputs detached before the collector releases the effects and
        /// the command list, and disposedValue turns later calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                cropEffect?.SetInput(0, null, true);
                centeringEffect?.SetInput(0, null, true);

                disposer.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

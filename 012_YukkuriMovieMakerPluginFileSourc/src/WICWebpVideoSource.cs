/*
 * Plays an animated WebP file as video by decoding one frame at a time through WIC into a single
 * Direct2D bitmap. The constructor validates the file, reads per-frame durations by walking the
 * RIFF chunks itself, and builds that bitmap plus an affine effect that shifts it so its centre
 * sits at the origin; Output is that effect's output. Update maps a time to a frame through the
 * cumulative durations and redraws the bitmap only when the index changes. Every created resource
 * is registered with disposer, which frees them together.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using Vortice.WIC;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using PixelFormat = Vortice.WIC.PixelFormat;

namespace YukkuriMovieMaker.Plugin.FileSource.WIC
{
    internal class WICWebpVideoSource : IVideoFileSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly IWICImagingFactory? factory;
        private readonly IWICBitmapDecoder? decoder;
        private readonly IWICStream? stream;
        /// <summary>
        /// Per-frame durations in milliseconds, in file order, one per ANMF chunk.
        /// </summary>
        private readonly List<int>? frameDurations;
        /// <summary>
        /// Canvas-sized bitmap that each decoded frame is copied into; it stays the effect input,
        /// so Output never changes object.
        /// </summary>
        private readonly ID2D1Bitmap? currentFrame;
        private readonly AffineTransform2D? centeringEffect;

        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// -1 means nothing has been drawn yet; ClearFrame then skips drawing, and Update compares
        /// against it to avoid decoding the same frame twice.
        /// </summary>
        private int currentFrameIndex = -1;

        public bool IsReadable { get; }
        public TimeSpan Duration { get; }

        public ID2D1Image? Output { get; }

        #region IDisposable Support
        private bool disposedValue = false;

        private static readonly Guid WebpContainerFormatGuid = new Guid("e094b0e2-67f2-45b3-b0ea-115337ca7cf3");

        public WICWebpVideoSource(Commons.IGraphicsDevices devices, string filePath)
        {
            // Each early return leaves IsReadable false, so the plugin disposes this source.
            if (string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath))
                return;
            if (!System.IO.Path.GetExtension(filePath).Equals(".webp", StringComparison.OrdinalIgnoreCase))
                return;//Textureでも使われているのでここで判定

            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            try
            {
                // IWICImagingFactoryの作成
                factory = new IWICImagingFactory();
                disposer.Collect(factory);

                // IWICBitmapDecoderの作成
                stream = factory.CreateStream(filePath, System.IO.FileAccess.Read);
                decoder = factory.CreateDecoderFromStream(stream, DecodeOptions.CacheOnDemand);
                disposer.Collect(stream);
                disposer.Collect(decoder);

                // A decoder whose container GUID differs from the constant is rejected even though
                // it opened the file.
                if (decoder.ContainerFormat != WebpContainerFormatGuid)
                    return;
                //フレームごとの時間(ms)
                var durations = GetFrameDurations(filePath);
                if (durations == null)
                    return;

                frameDurations = durations;
                // A file with no ANMF chunks gets 1000 ms; durations 100, 100 and 50 give 250 ms.
                Duration = TimeSpan.FromMilliseconds(durations.DefaultIfEmpty(1000).Sum());
                //キャンバスサイズ
                var (width, height) = GetSize(decoder!);

                //使うフレーム
                var prop = new BitmapProperties1(new Vortice.DCommon.PixelFormat(Format.B8G8R8A8_UNorm, Vortice.DCommon.AlphaMode.Premultiplied), 96, 96, BitmapOptions.Target);
                // Sized from frame 0 and created as a render target so ClearFrame can draw into
                // it.
                currentFrame = this.devices.DeviceContext.CreateBitmap(new Vortice.Mathematics.SizeI(width, height), IntPtr.Zero, 0, prop);
                disposer.Collect(currentFrame);

                //中心をずらすエフェクト
                centeringEffect = new AffineTransform2D(this.devices.DeviceContext);
                disposer.Collect(centeringEffect);
                // Floor keeps the offset whole: a 101×50 canvas shifts by (-51, -25).
                centeringEffect.TransformMatrix = Matrix3x2.CreateTranslation(MathF.Floor(-width / 2f), MathF.Floor(-height / 2f));
                centeringEffect.SetInput(0, currentFrame, true);
                Output = centeringEffect.Output;
                disposer.Collect(Output);

                IsReadable = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and leaves IsReadable false.
                Log.Default.Write(Texts.ImageLoadingFailureMessage + ": " + filePath, ex);
            }
        }
        public static (int Width, int Height) GetSize(IWICBitmapDecoder decoder)
        {
            using var decodeFrame = decoder.GetFrame(0);
            var s = decodeFrame.Size;
            return (s.Width, s.Height);
        }

        /// <summary>
        /// Walks the running sum of durations and returns the first frame whose end is at or after
        /// the time; with 100, 100 and 50 ms, 100 ms gives 0, 150 ms gives 1 and 250 ms gives 2. An
        /// empty list returns 0.
        /// </summary>
        public int GetFrameIndex(TimeSpan time)
        {
            double ms = time.TotalMilliseconds;
            int sum = 0;
            for (int i = 0; i < frameDurations!.Count; i++)
            {
                sum += frameDurations[i];
                if (ms <= sum)
                    return i;
            }
            return 0; //ここにはこない
        }
        private void ClearFrame()
        {
            if (currentFrameIndex == -1)
                return;
            // Target is reset afterwards so the bitmap is not left bound as the render target
            // while it serves as effect input.
            devices.DeviceContext.Target = currentFrame;
            devices.DeviceContext.BeginDraw();
            devices.DeviceContext.Clear(null);
            devices.DeviceContext.EndDraw();
            devices.DeviceContext.Target = null;
        }

        public void Update(TimeSpan time)
        {
            // Outside 0..Duration the canvas is blanked and the index reset, so the next in-range
            // call decodes again.
            if (time < TimeSpan.Zero || Duration < time)
            {
                ClearFrame();
                currentFrameIndex = -1;
                return;
            }
            int frameIndex = GetFrameIndex(time);
            if (currentFrameIndex == frameIndex)
                return;
            currentFrameIndex = frameIndex;

            using var frame = decoder!.GetFrame(frameIndex);
            using var converter = factory!.CreateFormatConverter();
            // Converting to premultiplied 32bpp BGRA matches the bitmap's B8G8R8A8 premultiplied
            // format, which CopyFromBitmap needs.
            converter.Initialize(frame, PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0, BitmapPaletteType.Custom);

            using var converted = devices.DeviceContext.CreateBitmapFromWicBitmap(converter);
            currentFrame!.CopyFromBitmap(converted);

            //中心をずらすエフェクトを更新させる
            centeringEffect!.BorderMode = BorderMode.Hard;
            // Toggling the property marks the effect as changed; it always ends on Soft.
            centeringEffect!.BorderMode = BorderMode.Soft;
        }
        /// <summary>
        /// Returns null when the RIFF/WEBP header does not match, otherwise the durations of every
        /// complete ANMF chunk found before fewer than 8 bytes remain.
        /// </summary>
        private static List<int>? GetFrameDurations(string filePath)
        {
            var list = new List<int>();
            using var stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            using var reader = new System.IO.BinaryReader(stream);
            // The RIFF tag, size field and WEBP tag need 12 bytes.
            if (stream.Length < 12) return null;
            //RIFFチェック
            if (new string(reader.ReadChars(4)) != "RIFF") return null;
            // The RIFF size counts everything after its first 8 bytes, so a 1000-byte file must
            // store 992.
            if (stream.Length != reader.ReadInt32() + 8) return null;
            //WEBPチェック
            if (new string(reader.ReadChars(4)) != "WEBP") return null;
            //チャンク
            do
            {
                string fourcc = new string(reader.ReadChars(4));
                int size = reader.ReadInt32();
                // A chunk claiming more bytes than remain ends the walk, keeping the durations
                // already read.
                if (stream.Length < stream.Position + size) break;
                if (fourcc == "ANMF")
                {
                    stream.Seek(4 * 3, System.IO.SeekOrigin.Current);
                    var b = reader.ReadBytes(3);
                    // The duration is a 24-bit little-endian value: bytes 0x64, 0x00, 0x00 give
                    // 100 ms.
                    int duration = (b[2] << 16) | (b[1] << 8) | (b[0]);
                    if (duration <= 0) duration = 1;//現在の再生時間表示が減らなくて終われないことがあるので、0のときは1に置き換え

                    list.Add(duration);
                    // Skips the rest of the chunk, less the 12 skipped bytes and the 3 duration
                    // bytes already consumed.
                    stream.Seek(size - (3 * 4 + 3), System.IO.SeekOrigin.Current);
                }
                else
                {
                    stream.Seek(size, System.IO.SeekOrigin.Current);
                }
                if (stream.Position == stream.Length) break;
            }
            while (stream.Length >= stream.Position + 8);
            return list;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The effect input is detached before the collector disposes the bitmap it
                    // references.
                    centeringEffect?.SetInput(0, null, true);
                    disposer?.Dispose();
                }

                disposedValue = true;
            }
        }

        // '正しい' Disposeパターンの実装をこのコードに追加します。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }
        #endregion
    }
}

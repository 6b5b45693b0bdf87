/*
 * Opens a video file through Media Foundation and presents the frame for a requested time as a
 * Direct2D image. The constructor builds a source reader in one of two ways. The decoder path
 * picks a decoder output format, runs it through a ColorConverter, and uses an SDR or HDR sample
 * source. The RGB path asks the reader for Argb32 and always uses an SDR sample source. If the
 * first attempt throws, the RGB path is tried. Output is an affine transform that centers, rotates
 * and scales whatever the sample source produces. Update drives RefreshCurrentFrame, which uses
 * the shared currentTime/currentDuration pair as a cache of the loaded frame's span, seeks only
 * when needed and reads forward until a sample covers the time. Certain errors make Update reopen
 * the file and retry once.
 */
using System.IO;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using static YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.MFHelper;
using static YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.MFTHelper;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation
{
    public class MFVideoFileSource : IVideoFileSource
    {
        /// <summary>
        /// Every COM and Direct2D object created here is collected, so Dispose releases all of them
        /// at once. CloseSourceReader takes reader-related objects back out individually, so a
        /// reopen does not leave stale entries behind.
        /// </summary>
        readonly DisposeCollector disposer = new();
        readonly IGraphicsDevicesAndContext devices;
        IMFMediaSource source;
        IMFSourceReader reader;
        ColorConverter converter;
        ISampleSource sampleSource;
        IMFSeekInfo seekInfo;
        /// <summary>
        /// Added to the forward-jump threshold in RefreshCurrentFrame: a target up to this far
        /// beyond the loaded frame is reached by reading forward instead of seeking.
        /// </summary>
        TimeSpan keyFrameSpan;
        /// <summary>
        /// Set for .mts and .ts extensions; read only by the SeekTo branch without seek info, which
        /// starts two seconds early.
        /// </summary>
        bool isMtsFile = false;
        /// <summary>
        /// Its input is sampleSource.Output. It must be rewired whenever the sample source is
        /// recreated, as Update does after a reopen.
        /// </summary>
        readonly AffineTransform2D centeringEffect;

        /// <summary>
        /// Starts at minus one second so no valid time can match it. The zero duration below then
        /// forces the first RefreshCurrentFrame to seek.
        /// </summary>
        TimeSpan currentTime = TimeSpan.FromSeconds(-1);
        /// <summary>
        /// Zero means no frame span is cached, which makes the next RefreshCurrentFrame seek
        /// instead of trusting currentTime.
        /// </summary>
        TimeSpan currentDuration = TimeSpan.Zero;

        public TimeSpan Duration { get; private set; }

        public bool IsReadable { get; }

        public ID2D1Image Output { get; }

        double Rotation { set; get; }

        int Width { set; get; }

        int Height { set; get; }

        int Fps_numerator { set; get; }

        int Fps_denominator { set; get; }

        string FilePath { set; get; }

        bool IsBottomToTop { get; set; }

        double AspectRatio { get; set; }

        /// <summary>
        /// IsReadable becomes true only after a reader exists. Any exception after that point is
        /// swallowed, and the finally block zeroes the metadata whenever the source ended up
        /// unreadable.
        /// </summary>
        public MFVideoFileSource(IGraphicsDevices devices, string FilePath)
        {
            IsReadable = false;
            try
            {
                this.devices = devices.CreateContext();
                disposer.Collect(this.devices);

                this.FilePath = FilePath;

                // This leaves reader null, without throwing, when the file is missing, its
                // extension has no registered handler, or both creation attempts failed.
                CreateSourceReaderHardwareOrSoftware(FilePath);

                if (reader == null)
                {
                    return;
                }

                IsReadable = true;

                centeringEffect = new AffineTransform2D(this.devices.DeviceContext);
                disposer.Collect(centeringEffect);

                centeringEffect.SetInput(0, sampleSource.Output, true);
                // In this row-vector order the translation applies first, then rotation (degrees
                // converted to radians), then scaling. Example: for a 1921x1080 frame,
                // floor(-960.5) = -961 and -540, so the center lands on whole pixels. X is scaled
                // by the pixel aspect ratio, and Y is mirrored when IsBottomToTop is set.
                centeringEffect.TransformMatrix =
                    Matrix3x2.CreateTranslation(MathF.Floor(-Width / 2f), MathF.Floor(-Height / 2f)) *
                    Matrix3x2.CreateRotation((float)(Math.PI * Rotation / 180)) *
                    Matrix3x2.CreateScale((float)AspectRatio, IsBottomToTop ? -1 : 1);

                Output = centeringEffect.Output;

                disposer.Collect(Output);
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // This runs after the return in the catch as well, so a failed construction always
                // reports zero size, zero fps and zero duration.
                if (!IsReadable)
                {
                    Rotation = 0;
                    Width = 0;
                    Height = 0;
                    Fps_numerator = 0;
                    Fps_denominator = 0;
                    Duration = TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// The first attempt uses the decoder path only when the setting is DXVA2. Any exception
        /// disposes the partly built objects and retries with the RGB path. A second failure
        /// disposes again and leaves reader unset.
        /// </summary>
        void CreateSourceReaderHardwareOrSoftware(string filePath)
        {
            try
            {
                CreateSourceReader(filePath, YMMSettings.Default.GetMFSourceReaderMode2() == MFSourceReaderMode.DXVA2);
            }
            catch
            {
                try
                {
                    CloseSourceReader();
                    CreateSourceReader(filePath, false);
                }
                catch
                {
                    CloseSourceReader();
                }
            }
        }

        void CreateSourceReader(string filePath, bool isDXVA)
        {
            // Returning without throwing avoids the fallback retry; the caller sees no reader and
            // the source stays unreadable.
            if (!File.Exists(filePath))
            {
                return;
            }

            //既定で自身使われているコーデックがなければ失敗
            var registry = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows Media Foundation\ByteStreamHandlers\" + Path.GetExtension(filePath), null, string.Empty);
            // Registry.GetValue yields null only when the key itself is missing. That happens when
            // no byte stream handler is registered for this file extension.
            if (registry == null)
            {
                return;
            }

            if (string.Compare(Path.GetExtension(filePath), ".mts", true) == 0 || string.Compare(Path.GetExtension(filePath), ".ts", true) == 0)
            {
                isMtsFile = true;
            }

            // Decoder path: keeps the native media type, chooses a decoder output subtype, and
            // converts decoded samples with ColorConverter. HDR content selects HDRSampleSource
            // with the converter's peak luminance.
            if (isDXVA)
            {
                source = CreateSource(filePath);
                if (source is null)
                {
                    throw new NotSupportedException();
                }
                disposer.Collect(source);

                seekInfo = CreateSeekInfo(source);
                if (seekInfo != null)
                {
                    disposer.Collect(seekInfo);
                }
                keyFrameSpan = GetKeyFrameSpan(seekInfo);

                CreateSourceReaderNative();

                if (reader is null)
                {
                    throw new NotSupportedException();
                }
                disposer.Collect(reader);

                InitSourceReader(reader);

                var subtype = GetSupportedOutputFormat(reader);

                SetMediaTypeFromSubType(reader, subtype);

                // This sample is read and released only so the reader is running before the
                // current type is queried. It advances the reader, but the first
                // RefreshCurrentFrame goes to SeekTo because currentDuration is still zero.
                using var s = ReadSampleFromSourceReader();

                using var type = reader.GetCurrentMediaType(SourceReader.FirstVideoStream);
                converter = new ColorConverter(devices, Width, Height, Fps_denominator, Fps_numerator, type);
                disposer.Collect(converter);

                sampleSource = !converter.IsHDR ? new SDRSampleSource(devices, Width, Height) : new HDRSampleSource(devices, Width, Height, converter.MaxLuminance);
                disposer.Collect(sampleSource);
            }
            else
            {
                source = CreateSource(filePath);
                if (source is null)
                {
                    throw new NotSupportedException();
                }
                disposer.Collect(source);

                seekInfo = CreateSeekInfo(source);
                if (seekInfo != null)
                {
                    disposer.Collect(seekInfo);
                }
                keyFrameSpan = GetKeyFrameSpan(seekInfo);

                // The GPU device manager is used only when the mode setting is not Disabled and
                // the file is not HEVC. IsHEVC opens its own temporary reader to decide.
                CreateSourceReaderRGB(YMMSettings.Default.GetMFSourceReaderMode2() != MFSourceReaderMode.Disabled && !IsHEVC(filePath));

                if (reader is null)
                {
                    throw new NotSupportedException();
                }
                disposer.Collect(reader);

                InitSourceReader(reader);

                // The converter stays null on this path, so ReadSample returns reader samples
                // unchanged.
                sampleSource = new SDRSampleSource(devices, Width, Height);
                disposer.Collect(sampleSource);
            }
        }

        /// <summary>
        /// The media type carries only the subtype, so the reader keeps the other stream properties
        /// and inserts a decoder producing that subtype.
        /// </summary>
        static void SetMediaTypeFromSubType(IMFSourceReader reader, Guid subtype)
        {
            using var type = MediaFactory.MFCreateVideoMediaTypeFromSubtype(subtype);
            reader.SetCurrentMediaType(SourceReader.FirstVideoStream, type);
        }

        /// <summary>
        /// Uses a separate reader opened from the path and disposed on return. It matches three
        /// HEVC subtype GUIDs, and any exception propagates to the caller.
        /// </summary>
        private static bool IsHEVC(string file)
        {
            using var reader = MediaFactory.MFCreateSourceReaderFromURL(file, null);
            using var type = reader.GetCurrentMediaType(SourceReader.FirstVideoStream);
            var subtype = type.Get<Guid>(MediaTypeAttributeKeys.Subtype);
            return subtype == VideoFormatGuids.Hevc || subtype == VideoFormatGuids.HevcEs || subtype == VideoFormatGuids.HevcHdcp;
        }

        /// <summary>
        /// Attaches the DXGI device manager when one is available and selects native type 0.
        /// ReadMediaType and ResetMediaTypeRotation take size, frame rate, aspect ratio and
        /// rotation from that native type, and Rotation is then applied by centeringEffect.
        /// </summary>
        private void CreateSourceReaderNative()
        {
            using var attributes = MediaFactory.MFCreateAttributes(0);

            using var manager = devices.MF.CreateDXGIDeviceManager();
            if (manager != null)
            {
                attributes.Set(SourceReaderAttributeKeys.D3DManager, manager);
                attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms, 1);
            }
            attributes.Set(SourceReaderAttributeKeys.EnableAdvancedVideoProcessing, 1);
            reader = MediaFactory.MFCreateSourceReaderFromMediaSource(source, attributes);

            using var srcType = reader.GetNativeMediaType(SourceReader.FirstVideoStream, 0);
            using var destType = MediaFactory.MFCreateMediaType();
            srcType.CopyAllItems(destType);
            ReadMediaType(srcType);
            ResetMediaTypeRotation(srcType);
            reader.SetCurrentMediaType(SourceReader.FirstVideoStream, destType);
            try
            {
                // The duration attribute is in 100-nanosecond units, the same unit as TimeSpan
                // ticks. If it cannot be read, 24 hours is used so RefreshCurrentFrame's upper
                // bound still accepts times.
                Duration = TimeSpan.FromTicks((long)(ulong)reader.GetPresentationAttribute(SourceReader.MediasourceStream, PresentationDescriptionAttributeKeys.Duration).Value);
            }
            catch
            {
                Duration = TimeSpan.FromHours(24);
            }
        }

        /// <summary>
        /// Requests Argb32 on the reader's current type so the reader converts frames itself.
        /// Unlike the native path, a failure to read the duration throws here and triggers the
        /// fallback in the caller.
        /// </summary>
        private void CreateSourceReaderRGB(bool useGPU)
        {
            using var attributes = MediaFactory.MFCreateAttributes(0);

            if (useGPU)
            {
                using var manager = devices.MF.CreateDXGIDeviceManager();
                if (manager != null)
                {
                    attributes.Set(SourceReaderAttributeKeys.D3DManager, manager);
                    attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms, 1);
                }
            }
            attributes.Set(SourceReaderAttributeKeys.EnableAdvancedVideoProcessing, 1);
            reader = MediaFactory.MFCreateSourceReaderFromMediaSource(source, attributes);

            using var tempType = reader.GetCurrentMediaType(SourceReader.FirstVideoStream);
            using var srcType = MediaFactory.MFCreateMediaType();
            tempType.CopyAllItems(srcType);
            srcType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
            srcType.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.Argb32);
            ReadMediaType(srcType);
            ReadAndInitMediaTypeRotation(srcType);
            reader.SetCurrentMediaType(SourceReader.FirstVideoStream, srcType);
            Duration = TimeSpan.FromTicks((long)(ulong)reader.GetPresentationAttribute(SourceReader.MediasourceStream, PresentationDescriptionAttributeKeys.Duration).Value);
        }

        /// <summary>
        /// Resets everything first, so attributes missing from the type leave defaults of 60/1 fps,
        /// aspect 1 and zero size. Each attribute packs two 32-bit numbers into 64 bits. Example:
        /// FrameSize (1920 &lt;&lt; 32) | 1080 gives Width 1920 and Height 1080, and
        /// PixelAspectRatio (4 &lt;&lt; 32) | 3 gives 1.333.
        /// </summary>
        void ReadMediaType(IMFMediaType type)
        {
            IsBottomToTop = false;
            Rotation = 0;
            Width = 0;
            Height = 0;
            Fps_numerator = 60;
            Fps_denominator = 1;
            AspectRatio = 1d;

            for (int i = 0, count = type.Count; i < count; i++)
            {
                type.GetByIndex(i, out Guid guidKey);
                if (guidKey == MediaTypeAttributeKeys.FrameSize)
                {
                    var size = type.Get<long>(MediaTypeAttributeKeys.FrameSize);
                    Width = (int)(size >> 32);
                    Height = (int)(size & 0x00000000FFFFFFFF);
                }
                else if (guidKey == MediaTypeAttributeKeys.FrameRate)
                {
                    var frameRate = type.Get<long>(MediaTypeAttributeKeys.FrameRate);
                    Fps_numerator = (int)(frameRate >> 32);
                    Fps_denominator = (int)(frameRate & 0x00000000FFFFFFFF);
                }
                else if (guidKey == MediaTypeAttributeKeys.PixelAspectRatio)
                {
                    var ratio = type.Get<long>(MediaTypeAttributeKeys.PixelAspectRatio);
                    var x = (int)(ratio >> 32);
                    var y = (int)(ratio & 0x00000000FFFFFFFF);
                    AspectRatio = (double)x / y;
                }
            }
        }

        /// <summary>
        /// Records the first nonzero rotation in Rotation for centeringEffect and zeroes it in the
        /// type, stopping at that match. Non-int values and a zero rotation leave Rotation at 0.
        /// </summary>
        void ResetMediaTypeRotation(IMFMediaType type)
        {
            Rotation = 0;
            for (int i = 0, count = type.Count; i < count; i++)
            {
                var value = type.GetByIndex(i, out Guid guidKey);
                if (guidKey == MediaTypeAttributeKeys.VideoRotation)
                {
                    if (value is int rotation)
                    {
                        if (rotation != 0)
                        {
                            Rotation = rotation;
                            type.Set(MediaTypeAttributeKeys.VideoRotation, 0);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes a nonzero rotation in the type but leaves Rotation at 0, so centeringEffect does
        /// no rotation on this path. For 90 or 270 it swaps the dimensions and writes them back.
        /// Example: 1920x1080 becomes Width 1080, Height 1920 and FrameSize (1080 &lt;&lt; 32) |
        /// 1920.
        /// </summary>
        void ReadAndInitMediaTypeRotation(IMFMediaType type)
        {
            Rotation = 0;
            for (int i = 0, count = type.Count; i < count; i++)
            {
                var value = type.GetByIndex(i, out Guid guidKey);
                if (guidKey == MediaTypeAttributeKeys.VideoRotation)
                {
                    if (value is int rotation)
                    {
                        if (rotation != 0)
                        {
                            type.Set(MediaTypeAttributeKeys.VideoRotation, 0);
                            bool isSwap = rotation is 90 or 270;
                            if (isSwap)
                            {
                                var swap = Height;
                                Height = Width;
                                Width = swap;
                                type.Set(MediaTypeAttributeKeys.FrameSize, (ulong)Width << 32 | (uint)Height);
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deselecting all streams first and then selecting the video stream means ReadSample on
        /// the first video stream only ever sees video; the reverse order would leave nothing
        /// selected.
        /// </summary>
        static void InitSourceReader(IMFSourceReader reader)
        {
            reader.SetStreamSelection(SourceReader.AllStreams, false);
            reader.SetStreamSelection(SourceReader.FirstVideoStream, true);
        }

        /// <summary>
        /// Returns an RGB32 or ARGB32 current subtype unchanged. Otherwise it walks the hardware
        /// decoder's output types by index until GetOutputAvailableType throws past the last one,
        /// and returns the first type that is P016, P010, NV12, ARGB32 or RGB32. If none matches,
        /// Rgb32 is returned.
        /// </summary>
        static Guid GetSupportedOutputFormat(IMFSourceReader reader)
        {
            using (var type = reader.GetCurrentMediaType(SourceReader.FirstVideoStream))
            {
                var subtype = type.Get<Guid>(MediaTypeAttributeKeys.Subtype);
                if (subtype == VideoFormatGuids.Argb32 || subtype == VideoFormatGuids.Rgb32)
                {
                    return subtype;
                }
            }
            using (var decoder = CreateDecoder(reader))
            {
                using (var type = reader.GetCurrentMediaType(SourceReader.FirstVideoStream))
                {
                    decoder.SetInputType(0, type, 0);
                }

                for (int i = 0; ; i++)
                {
                    try
                    {
                        using var type = decoder.GetOutputAvailableType(0, i);
                        var subtype = type.Get<Guid>(MediaTypeAttributeKeys.Subtype);
                        if (subtype == VideoFormatGuids.P016)
                        {
                            return VideoFormatGuids.P016;
                        }
                        else if (subtype == VideoFormatGuids.P010)
                        {
                            return VideoFormatGuids.P010;
                        }
                        else if (subtype == VideoFormatGuids.NV12)
                        {
                            return VideoFormatGuids.NV12;
                        }
                        else if (subtype == VideoFormatGuids.Argb32)
                        {
                            return VideoFormatGuids.Argb32;
                        }
                        else if (subtype == VideoFormatGuids.Rgb32)
                        {
                            return VideoFormatGuids.Rgb32;
                        }
                    }
                    catch
                    {
                        break;
                    }
                }

                return VideoFormatGuids.Rgb32;
            }
        }

        /// <summary>
        /// Looks up video decoders for the stream's major type and subtype and keeps the returned
        /// transform only if it reports D3D11 awareness. Otherwise it disposes the transform and
        /// returns null.
        /// </summary>
        static IMFTransform? CreateDecoder(IMFSourceReader reader)
        {
            using (var type = reader.GetCurrentMediaType(SourceReader.FirstVideoStream))
            {
                var majorType = type.Get<Guid>(MediaTypeAttributeKeys.MajorType);
                var subtype = type.Get<Guid>(MediaTypeAttributeKeys.Subtype);

                var info = new TRegisterTypeInfo
                {
                    GuidMajorType = majorType,
                    GuidSubtype = subtype
                };
                var decoder = CreateTransform(
                    TransformCategoryGuids.VideoDecoder,
                    info,
                    null,
                    EnumFlag.Syncmft | EnumFlag.Hardware | EnumFlag.Localmft | EnumFlag.Sortandfilter);
                if (decoder is not null && IsHardwareTransformSupported(decoder))
                {
                    return decoder;
                }
                decoder?.Dispose();
                return null;
            }
        }

        /// <summary>
        /// A transform without the D3D11Aware attribute throws on the read; the empty catch turns
        /// that into false.
        /// </summary>
        static bool IsHardwareTransformSupported(IMFTransform mft)
        {
            int isD3D11Aware = 0;
            try
            {
                using (var attributes = mft.Attributes)
                {
                    isD3D11Aware = attributes.Get<int>(TransformAttributeKeys.D3D11Aware);
                }
            }
            catch { }
            return isD3D11Aware != 0;
        }

        /// <summary>
        /// Each object is removed from disposer as it is disposed, so the final Dispose will not
        /// release it a second time. sampleSource and centeringEffect are left in place.
        /// </summary>
        private void CloseSourceReader()
        {
            if (source != null)
            {
                disposer.RemoveAndDispose(ref source);
            }
            if (reader != null)
            {
                disposer.RemoveAndDispose(ref reader);
            }
            if (seekInfo != null)
            {
                disposer.RemoveAndDispose(ref seekInfo);
            }
            if (converter != null)
            {
                disposer.RemoveAndDispose(ref converter);
            }
        }

        /// <summary>
        /// On the decoder path the decoded sample is disposed after conversion, and the caller owns
        /// only the converted sample.
        /// </summary>
        private IMFSample? ReadSample()
        {
            if (converter == null) return ReadSampleFromSourceReader();

            using var sample = ReadSampleFromSourceReader();
            return converter.ProcessSample(sample);
        }

        /// <summary>
        /// A synchronous read whose stream index, flags and timestamp outputs are discarded. Media
        /// Foundation can return a null sample, for example at end of stream, and
        /// RefreshCurrentFrame treats that as running out of frames.
        /// </summary>
        private IMFSample ReadSampleFromSourceReader()
        {
            reader.ReadSample(SourceReader.FirstVideoStream, 0, out _, out _, out _, out var sample);
            return sample;
        }

        /// <summary>
        /// For the three listed HRESULTs, it logs the error and closes the reader. It then polls
        /// for the file up to 50 times at 100 ms, about five seconds, and rethrows if the file is
        /// still absent or cannot be reopened. After a reopen it rewires centeringEffect to the new
        /// sample source, clears the frame cache to force a seek, and retries once; a second
        /// failure propagates.
        /// </summary>
        public void Update(TimeSpan time)
        {
            try
            {
                RefreshCurrentFrame(time);
            }
            catch (Exception ex) when (ex.HResult is unchecked((int)0x80070015) or unchecked((int)0x800703EE) or unchecked((int)0x887A0005))
            {
                Log.Default.Write(Texts.FileReloadMessage, ex);

                CloseSourceReader();
                var exists = false;
                for (int i = 0; i < 50; i++)
                {
                    if (File.Exists(FilePath)) { exists = true; break; }
                    Thread.Sleep(100);
                }

                if (!exists) throw;

                CreateSourceReaderHardwareOrSoftware(FilePath);
                if (reader == null) throw;

                centeringEffect.SetInput(0, sampleSource.Output, true);
                currentTime = TimeSpan.FromSeconds(-1);
                currentDuration = TimeSpan.Zero;

                RefreshCurrentFrame(time);
            }
        }

        /// <summary>
        /// With seek info it finds the key frame at or before time. It jumps there when moving
        /// backwards, or when the current position lies before that key frame, as long as the key
        /// frame is inside Duration and not after time. Example: key frames every 2 s, currentTime
        /// 1 s, time 5 s gives prevKey 4 s, so it seeks to 4 s. Otherwise a backward move seeks
        /// straight to time, and a forward move keeps reading from the current position.
        /// </summary>
        void SeekTo(TimeSpan time)
        {
            TimeSpan prevKeyTime = TimeSpan.Zero;
            try
            {
                if (seekInfo != null)
                {
                    seekInfo.GetNearestKeyFrames(Guid.Empty, new() { Value = time.Ticks, ElementType = SharpGen.Runtime.Win32.VariantElementType.Long }, out var tprev, out _);
                    prevKeyTime = TimeSpan.FromTicks((long)tprev.Value);
                    if ((time < currentTime || currentTime < prevKeyTime) && prevKeyTime < Duration && prevKeyTime <= time)
                    {
                        reader.SetCurrentPosition(Guid.Empty, new() { Value = prevKeyTime.Ticks, ElementType = SharpGen.Runtime.Win32.VariantElementType.Long });
                    }
                    else if (time < currentTime)
                    {
                        reader.SetCurrentPosition(Guid.Empty, new() { Value = time.Ticks, ElementType = SharpGen.Runtime.Win32.VariantElementType.Long });
                    }
                }
                else
                {
                    var ticks = time.Ticks;
                    if (isMtsFile)
                    {
                        // Starts 20,000,000 ticks, two seconds, before the target, clamped at
                        // zero. RefreshCurrentFrame then reads forward to the wanted frame.
                        ticks = Math.Max(0, ticks - 20000000);
                    }
                    reader.SetCurrentPosition(Guid.Empty, new() { Value = ticks, ElementType = SharpGen.Runtime.Win32.VariantElementType.Long });
                }
            }
            catch (SharpGen.Runtime.SharpGenException ex) when (ex.HResult == unchecked((int)0xC00D36E5))
            {
                Log.Default.Write($"{Texts.SeekToInvalidPositionMessage}\r\n" +
                                  $"file:{FilePath}\r\n" +
                                  $"time:{time}\r\n" +
                                  $"Duration:{Duration}\r\n" +
                                  $"currentTime:{currentTime}\r\n" +
                                  $"currentDuration:{currentDuration}\r\n" +
                                  $"seekInfo: {seekInfo != null}\r\n" +
                                  $"prevKeyTime:{prevKeyTime}", ex);
                // The image is cleared and the zero duration makes the next call seek again.
                // RefreshCurrentFrame still goes on to read from wherever the reader now is.
                sampleSource.Clear();
                currentTime = time;
                currentDuration = TimeSpan.Zero;
            }
            catch (Exception ex) when (ex.HResult == unchecked((int)0xC00D36C0))
            {
                Log.Default.Write($"{Texts.SeekToInvalidPositionMessage}\r\n" +
                                  $"time:{time}\r\n" +
                                  $"Duration:{Duration}\r\n" +
                                  $"currentTime:{currentTime}\r\n" +
                                  $"currentDuration:{currentDuration}\r\n" +
                                  $"seekInfo: {seekInfo != null}\r\n" +
                                  $"prevKeyTime:{prevKeyTime}", ex);
                sampleSource.Clear();
                currentTime = time;
                currentDuration = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Times outside [0, Duration) clear the image. A time inside the loaded sample's span
        /// returns at once. Otherwise it seeks when needed and reads forward, holding samples that
        /// end at or before time in prev until a sample ends after time; that sample is loaded. If
        /// the stream ends first, the last held sample is shown and the cache is marked invalid.
        /// </summary>
        void RefreshCurrentFrame(TimeSpan time)
        {
            if (time < TimeSpan.Zero || Duration <= time)
            {
                sampleSource.Clear();
                currentTime = time;
                currentDuration = TimeSpan.Zero;
                return;
            }

            //現在の時刻と同じ場合は何もしない。
            if (time == currentTime && currentDuration == TimeSpan.Zero) return;

            // Example: a frame loaded at 1.000 s with duration 0.033 s serves any time from 1.000
            // s up to, but not including, 1.033 s.
            if (currentTime <= time && time < currentTime + currentDuration) return;

            //プレビュー時に現在のフレームの持続時間が0か、指定時間よりより未来の場合はシーク
            if (currentDuration == TimeSpan.Zero ||
                time < currentTime ||
                currentTime + currentDuration + TimeSpan.FromTicks(keyFrameSpan.Ticks) < time)
            {
                SeekTo(time);
            }

            IMFSample? prev = null;
            try
            {
                while (true)
                {
                    var sample = ReadSample();
                    try
                    {
                        if (sample is null)
                        {
                            if (prev != null)
                            {
                                LoadSample(prev);
                            }
                            currentTime = time;
                            currentDuration = TimeSpan.Zero;
                            return;
                        }

                        long sampleTime = sample.SampleTime;
                        long sampleDuration = sample.SampleDuration;

                        if (sampleTime + sampleDuration <= time.Ticks)
                        {
                            prev?.Dispose();
                            prev = sample;
                            // Ownership moves to prev, so the finally below must not dispose this
                            // sample.
                            sample = null;
                            continue;
                        }

                        LoadSample(sample);

                        currentTime = TimeSpan.FromTicks(sampleTime);
                        currentDuration = TimeSpan.FromTicks(sampleDuration);
                        // A sample that starts after time means there is a gap. The cached span is
                        // stretched back to cover it. Example: time 1.00 s and a sample at 1.02 s
                        // lasting 0.033 s give currentTime 1.00 s and duration 0.053 s, so a later
                        // call at 1.01 s is a cache hit.
                        if (time < currentTime)
                        {
                            var diff = currentTime - time;
                            currentTime = time;
                            currentDuration += diff;
                        }

                        break;
                    }
                    finally
                    {
                        sample?.Dispose();
                    }
                }
            }
            catch (SharpGen.Runtime.SharpGenException ex) when (ex.HResult is unchecked((int)0x80070017) or unchecked((int)0xC00D36BE))
            {
                Log.Default.Write(Texts.FrameLoadingFailureMessage + "\r\n" + (FilePath), ex);

                //再生可能な最後のフレームにシークした状態かどうかわからないから、再生時に使われたフレームは破棄
                sampleSource.Clear();

                // The zero duration forces a seek on the next call instead of reusing a possibly
                // wrong position.
                currentTime = time;
                currentDuration = TimeSpan.Zero;
            }
            catch (Exception ex) when (ex.HResult == unchecked((int)0xC00D36E5))
            {
                Log.Default.Write($"{Texts.FrameLoadingFailureMessage}" +
                                  $"\r\n{FilePath}" +
                                  $"time: {time}, \r\n" +
                                  $"duration: {Duration}, \r\n" +
                                  $"current time: {currentTime}, \r\n" +
                                  $"current duration: {currentDuration}", ex);

                //再生可能な最後のフレームにシークした状態かどうかわからないから、再生時に使われたフレームは破棄
                sampleSource.Clear();

                currentTime = time;
                currentDuration = TimeSpan.Zero;
            }
            finally
            {
                // prev is disposed whether or not it was loaded, so the loop never leaves a held
                // sample behind.
                prev?.Dispose();
            }
        }

        void LoadSample(IMFSample sample)
        {
            sampleSource.Process(sample);
            centeringEffect.BorderMode = BorderMode.Hard;
            centeringEffect.BorderMode = BorderMode.Soft;
        }

        /// <summary>
        /// Uses the stream's frame rate, which is 60/1 when the media type gave none.
        /// </summary>
        public int GetFrameIndex(TimeSpan time)
        {
            return GetFrameIndexLight(time, Fps_numerator, Fps_denominator);
        }

        private static int GetFrameIndexLight(TimeSpan time, int fps_numerator, int fps_denominator)
        {
            return FrameTime.TimeToFrame(time, fps_numerator, fps_denominator);
        }

        #region IDisposable

        bool disposedValue;
        /// <summary>
        /// Managed cleanup closes the reader objects and detaches centeringEffect's input before
        /// disposer releases the rest. disposedValue makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CloseSourceReader();
                    centeringEffect?.SetInput(0, null, true);

                    disposer.Dispose();
                }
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

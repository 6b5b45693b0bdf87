/*
 * Decodes single video frames at requested times from a media file through a Media Foundation
 * source reader session, then converts each frame through a VideoProcessorMft into a bitmap via
 * the bridge. The constructor opens the session and picks an output subtype. It then works out the
 * duration, frame rate, key-frame span and the first video sample time; that start time shifts
 * every request from stream time to sample time and back. TryDecodeAt calls
 * TryDecodeAtCurrentGeneration, which seeks through SeekWithReseek and TrySeek only when reading
 * forward cannot reach the target, then reads with ReadOneSample until a sample covers the target.
 * A timeout reported by the session drops the current session in HandleReaderTimeout, and the next
 * request rebuilds it with TryRecreateReader; two consecutive requests ending that way make the
 * decoder fail permanently.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Vortice.MediaFoundation;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation.Source2
{
  /// <summary>
  /// Owns the session, the current VideoProcessorMft and everything collected in disposer; apart
  /// from the Interlocked swaps of readerSession, no member takes a lock.
  /// </summary>
  internal sealed class MFFrameDecoder : IDisposable
  {
    /// <summary>
    /// Upper limit for the doubling back-off in SeekWithReseek: the steps 2, 4, 8, 16, 32 and 64
    /// seconds stop once the next step would be 128 seconds.
    /// </summary>
    private static readonly TimeSpan maxSeekBackoff = TimeSpan.FromSeconds(64);

    /// <summary>
    /// Output frame size and pixel aspect ratio requested for RGB32 when a display aperture crops
    /// the coded frame.
    /// </summary>
    private readonly record struct OutputFrameSize(int Width, int Height, int ParNumerator, int ParDenominator);

    private readonly IGraphicsDevicesAndContext devices;
    private readonly CrossDeviceFrameBridge bridge;
    private readonly int videoStreamIndex;
    private SourceReaderSession? readerSession;
    /// <summary>
    /// Throws ObjectDisposedException whenever readerSession is null, which is also the case after
    /// a timeout dropped the session and before TryRecreateReader installs a new one.
    /// </summary>
    private SourceReaderSession ReaderSession => readerSession ?? throw new ObjectDisposedException(nameof(MFFrameDecoder));
    private IMFSourceReader reader => ReaderSession.Reader;
    /// <summary>
    /// Forward distance TryDecodeAtCurrentGeneration will read through without seeking; the
    /// constructor raises it to at least one second.
    /// </summary>
    private readonly TimeSpan keyFrameSpan;
    private readonly bool useGpu;

    private readonly DisposeCollector disposer = new();

    private TimeSpan lastDecodedTime = TimeSpan.Zero; // 最後にデコードしたサンプル範囲の終端（サンプル絶対時刻）

    // ストリーム開始絶対時刻（動画トラックの最初のサンプル時刻）
    // ファイル絶対時刻 = ストリーム開始絶対時刻 + ストリーム内時刻
    private TimeSpan streamStartTime = TimeSpan.Zero;
    private readonly string path;
    private readonly bool isAdvancedVideoProcessing;

    public TimeSpan Duration { get; private set; }
    public int FpsNum { get; }
    public int FpsDen { get; }
    /// <summary>
    /// End of the video in sample time, where out-of-range requests are clamped; for example, a
    /// start of 1.5 s plus a duration of 8.5 s gives 10 s.
    /// </summary>
    private TimeSpan EndTimeAbs => streamStartTime + Duration;
    public MFVideoArea Aperture => vp.Aperture;
    public int Rotation => vp.Rotation;
    public double PixelAspectRatioX => vp.PixelAspectRatioX;
    /// <summary>
    /// Set by HandleReaderTimeout and by MarkReaderPermanentlyFailed, cleared by a successful read
    /// or a rebuild; callers check it right after ReadOneSample to abort the current decode.
    /// </summary>
    private bool readerTimedOut;
    /// <summary>
    /// Asks the next TryDecodeAt to rebuild the session before decoding.
    /// </summary>
    private bool readerNeedsRecreation;
    /// <summary>
    /// Once set, every later TryDecodeAt and TryRecreateReader returns false at once.
    /// </summary>
    private bool readerPermanentlyFailed;
    /// <summary>
    /// Remembers that the previous TryDecodeAt ended with a rebuild still pending, so a second such
    /// failure in a row becomes permanent.
    /// </summary>
    private bool previousOperationTimedOut;
    private bool timeoutLogged;
    /// <summary>
    /// Set on any timeout and never cleared; Dispose then skips MFShutdown.
    /// </summary>
    private bool hasPoisonedGeneration;
    private bool streamStartTimeNeedsDetection;
    private bool durationAdjustedForStreamStart;
    private bool durationFromAbsoluteFallback;
    private int readerRecreationCount;
    private readonly bool isTsFile;
    private VideoProcessorMft vp;
    /// <summary>
    /// Key-frame positions for transport streams, or null when TsRandomAccessIndex cannot build
    /// one.
    /// </summary>
    private TsRandomAccessIndex? tsKeyFrameIndex;
    /// <summary>
    /// Frame duration from Matroska parsing, filled only on the CPU path; zero means no override.
    /// </summary>
    private long declaredFrameDurationOverrideTicks;
    /// <summary>
    /// Decoder aperture recorded once ApplyDecoderDisplayAperture has applied it; TryRecreateReader
    /// passes it on so a rebuilt reader keeps the cropped size.
    /// </summary>
    private MFVideoArea? decoderDisplayAperture;

    public MFFrameDecoder(string path, IGraphicsDevicesAndContext devices, bool useGPU, bool isAdvancedVideoProcessing, CrossDeviceFrameBridge bridge)
    {
      try
      {
        this.devices = devices;
        this.bridge = bridge;
        useGpu = useGPU;
        this.path = path;
        this.isAdvancedVideoProcessing = isAdvancedVideoProcessing;

        // Media Foundation is started before any factory call; Dispose pairs this with MFShutdown
        // only if no timeout occurred.
        MediaFactory.MFStartup(false);

        videoStreamIndex = (int)SourceReaderIndex.FirstVideoStream;
        readerSession = CreateSession();

        var mediaSource = ReaderSession.Source;
        // The candidate list is a lazy sequence, read only while ConfigureReader tries each
        // subtype.
        var candidateSubtypes = GetOrderedAvailableOutputSubtypes(reader, useGPU);
        // The override is looked up only when decoding on the CPU; on the GPU path it stays zero,
        // and ConfigureReader never changes the frame rate.
        declaredFrameDurationOverrideTicks = !useGPU && MatroskaFrameDurationParser.TryGetFrameDuration(path, out var ticks)
          ? ticks
          : 0;
        ConfigureReader(reader, videoStreamIndex, candidateSubtypes, declaredFrameDurationOverrideTicks);

        // The processor is created from the reader only after its output type has been set.
        vp = new VideoProcessorMft(devices, reader, useGpu);
        disposer.Collect(vp);

        // Duration sources in order: the fragmented MP4 parser, then the presentation descriptor,
        // then a scan of the samples themselves.
        if (FragmentedMp4DurationParser.TryGetDuration(path, out var fmp4Duration))
        {
          Duration = fmp4Duration;
        }
        else
        {
          try
          {
            // The attribute is a count of 100-nanosecond units, the same unit as TimeSpan ticks.
            Duration = TimeSpan.FromTicks((long)(ulong)reader.GetPresentationAttribute((int)SourceReaderIndex.MediaSource, PresentationDescriptionAttributeKeys.Duration).Value);
          }
          catch
          {
            // （音声が動画より短い等）動画トラックのデュレーションがこのSourceReaderから取れない場合、動画サンプルの絶対時刻+尺から算出する。
            var t = ComputeDurationFromLastSample();
            // This value is an absolute sample end time; ApplyStreamStartTimeToDuration later
            // subtracts the first sample time from it.
            Duration = TimeSpan.FromTicks(t);
            // 実際にデコードできる最終サンプルの絶対時刻を最終デコードコンテキストとして事前設定し、幽霊サンプルの継続を防ぐ。
            lastDecodedTime = Duration;
            // Tells ApplyStreamStartTimeToDuration that Duration came from the scan, so it also
            // moves lastDecodedTime to the adjusted end.
            durationFromAbsoluteFallback = true;
            if (Duration == TimeSpan.Zero)
            {
              // 動画がないならとりあえず長めの時間を設定しておく
              Duration = TimeSpan.FromHours(24);
            }
          }
        }

        var mediaType = reader.GetCurrentMediaType(videoStreamIndex);
        try
        {
          // Falls back to 30/1 when the current output type has no usable frame rate.
          if (!MFHelper.TryGetRatio(mediaType, MediaTypeAttributeKeys.FrameRate, out int num, out int den))
          {
            num = 30;
            den = 1;
          }
          FpsNum = num;
          FpsDen = den;

          // Any span under one second, including zero, is raised to one second, so small forward
          // steps still decode without a seek.
          keyFrameSpan = GetKeyFrameSpan(mediaSource);
          if (keyFrameSpan < TimeSpan.FromSeconds(1))
          {
            keyFrameSpan = TimeSpan.FromSeconds(1);
          }

          tsKeyFrameIndex = TsRandomAccessIndex.TryCreate(path, Duration);
          // A file counts as a transport stream when an index can be built or its extension is
          // .ts, .mts, .m2ts or .m2t, compared without regard to case; this turns on the
          // two-second first back-off in SeekWithReseek.
          isTsFile = tsKeyFrameIndex is not null ||
                                      string.Compare(Path.GetExtension(path), ".ts", StringComparison.OrdinalIgnoreCase) == 0 ||
                                      string.Compare(Path.GetExtension(path), ".mts", StringComparison.OrdinalIgnoreCase) == 0 ||
                                      string.Compare(Path.GetExtension(path), ".m2ts", StringComparison.OrdinalIgnoreCase) == 0 ||
                                      string.Compare(Path.GetExtension(path), ".m2t", StringComparison.OrdinalIgnoreCase) == 0;
          // The flag is set before detection, so if detection times out here, TryRecreateReader
          // retries it on the rebuilt session.
          streamStartTimeNeedsDetection = true;
          TryDetectAndApplyStreamStartTime();
        }
        finally
        {
          mediaType?.Dispose();
        }
      }
      catch
      {
        // Releases the processor and the session already created before the exception propagates.
        Dispose();
        throw;
      }
    }

    /// <summary>
    /// Seeks to zero, reads until the first non-null video sample and stores its time as
    /// streamStartTime, with negative times becoming zero, then seeks back to zero. Returns false
    /// only on a session timeout, leaving streamStartTimeNeedsDetection set. Any other exception
    /// leaves the start at zero and still counts as done.
    /// </summary>
    private bool TryDetectAndApplyStreamStartTime()
    {
      try
      {
        // readerSession may already be null; a null status is not Success and is handled like a
        // timeout.
        var seekStatus = readerSession?.SetCurrentPosition(0);
        if (seekStatus is not SourceReaderSessionStatus.Success)
        {
          HandleReaderTimeout("映像先頭Seek");
          return false;
        }
        while (true)
        {
          var firstSample = ReadSessionSample(out var firstFlagsInt, out _, out var asyncTimedOut);
          if (asyncTimedOut)
          {
            HandleReaderTimeout("映像先頭ReadSample");
            return false;
          }
          var firstFlags = (SourceReaderFlag)firstFlagsInt;

          if (!firstFlags.HasFlag(SourceReaderFlag.EndOfStream))
          {
            if (firstSample is null)
            {
              // Null samples without end of stream are skipped; the loop ends only on a sample or
              // on end of stream.
              continue;
            }
            using (firstSample)
            {
              streamStartTime = TimeSpan.FromTicks(Math.Max(0, firstSample.SampleTime));
            }

            // Runs only once a first sample exists; if end of stream comes with no sample, neither
            // the start time nor the output size changes.
            ApplyDecoderDisplayAperture();
          }
          break;
        }
      }
      catch
      {
        streamStartTime = TimeSpan.Zero;
      }
      finally
      {
        // Rewinds again so decoding starts from the beginning; after a timeout the session is null
        // and this does nothing.
        try { readerSession?.SetCurrentPosition(0); } catch { }
      }
      streamStartTimeNeedsDetection = false;
      // Runs at most once per instance, because the method guards itself.
      ApplyStreamStartTimeToDuration();
      return true;
    }

    /// <summary>
    /// Rewrites the frame rate in the requested output type from a per-frame duration in ticks. It
    /// acts only for 1 ms to 1 s per frame, and only when the duration differs from the native rate
    /// by more than a tenth. Example: native 30000/1001 is 333667 ticks; an override of 333333
    /// differs by 334, and 3340 is not over 333333, so nothing changes.
    /// </summary>
    private static void ApplyFrameDurationOverride(
      IMFSourceReader reader,
      int streamIndex,
      IMFMediaType mediaType,
      long frameDurationTicks)
    {
      if (frameDurationTicks is < 10_000 or > 10_000_000)
      {
        return;
      }

      var nativeDuration = 0L;
      try
      {
        using var nativeMediaType = reader.GetNativeMediaType(streamIndex, 0);
        if (MFHelper.TryGetRatio(nativeMediaType, MediaTypeAttributeKeys.FrameRate, out var nativeNum, out var nativeDen) &&
            nativeNum > 0 &&
            nativeDen > 0)
        {
          nativeDuration = (long)MediaFactory.MFFrameRateToAverageTimePerFrame(nativeNum, nativeDen);
        }
      }
      catch
      {
      }

      if (nativeDuration > 0 &&
          Math.Abs(nativeDuration - frameDurationTicks) * 10 <= frameDurationTicks)
      {
        return;
      }

      var num = 0;
      var den = 0;
      try
      {
        // Converts ticks back to a rational rate; for example, 400000 ticks gives 25/1.
        MediaFactory.MFAverageTimePerFrameToFrameRate((ulong)frameDurationTicks, ref num, ref den);
        if (num > 0 && den > 0)
        {
          MFHelper.MFSetAttributeRatio(mediaType, MediaTypeAttributeKeys.FrameRate, num, den);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Turns Duration from an absolute end into an in-stream length, once. Example: a container
    /// duration of 10 s with the first sample at 1.5 s gives 8.5 s. If the result is not positive,
    /// a scanned duration falls back to 24 hours, and a declared duration is left as it is.
    /// </summary>
    private void ApplyStreamStartTimeToDuration()
    {
      if (durationAdjustedForStreamStart)
      {
        return;
      }
      durationAdjustedForStreamStart = true;

      if (streamStartTime <= TimeSpan.Zero)
      {
        return;
      }

      // 動画トラックの最初のサンプル時刻を差し引き、音声や他トラックとの開始時刻の差も吸収し、
      // 動画が最初からあったコンテナと一致するストリーム内の尺にする。
      var adjusted = Duration.Ticks - streamStartTime.Ticks;
      if (adjusted > 0)
      {
        Duration = TimeSpan.FromTicks(adjusted);
      }
      else if (durationFromAbsoluteFallback)
      {
        Duration = TimeSpan.FromHours(24);
      }
      if (durationFromAbsoluteFallback)
      {
        // Moves the preset decode position from the raw scanned end to streamStartTime + Duration,
        // matching the adjusted duration.
        lastDecodedTime = EndTimeAbs;
      }
    }

    /// <summary>
    /// Hands the session a factory that takes the session's callback, opens a media source for path
    /// and builds an asynchronous reader on it; the source is disposed if the reader cannot be
    /// created. TryRecreateReader calls this again to get a fresh session.
    /// </summary>
    private SourceReaderSession CreateSession()
    {
      return new SourceReaderSession(callback =>
      {
        var mediaSource = CreateMediaSource(path);
        try
        {
          var reader = CreateSourceReader(mediaSource, devices, useGpu, isAdvancedVideoProcessing, callback);
          return new SourceReaderResources(mediaSource, reader);
        }
        catch
        {
          mediaSource.Dispose();
          throw;
        }
      });
    }

    private long ComputeDurationFromLastSample()
    {
      // 1秒、2秒、4秒、…と1日まで指数的に前進してサンプルの有無を確かめ、
      // 最後にサンプルが見つかった位置から終端まで読み進めて動画のデュレーションを求める
      long foundTimestamp = 0;
      for (var i = 0; ; i++)
      {
        // Probes fall at 1, 2, 4, … up to 65536 seconds; 131072 seconds exceeds one day and ends
        // the loop. If probes at 1 to 8 s return samples and 16 s hits end of stream, the scan
        // below restarts at 8 s.
        var timeSpan = TimeSpan.FromSeconds(Math.Pow(2, i));
        long timeTicks = timeSpan.Ticks;
        timeSpan = TimeSpan.FromDays(1);
        // 1日を超えたら打ち切る
        if (timeSpan.Ticks < timeTicks)
        {
          break;
        }

        ReaderSession.SetCurrentPosition(timeTicks);
        try
        {
          var sample = ReadSessionSample(out var flagsInt, out _, out var timedOut);
          if (timedOut)
          {
            break;
          }
          var flags = (SourceReaderFlag)flagsInt;

          if (flags.HasFlag(SourceReaderFlag.EndOfStream))
          {
            break;
          }
          else if (sample is not null)
          {
            foundTimestamp = timeTicks;
            ((IDisposable)sample).Dispose();
          }
        }
        catch
        {
          break;
        }
      }

      // Reads forward from the last probe that returned a sample, or from zero if none did, and
      // keeps the largest sample time plus duration. A timeout or an exception stops the scan with
      // what was found so far.
      ReaderSession.SetCurrentPosition(foundTimestamp);
      long timestamp = 0;
      while (true)
      {
        try
        {
          using var sample = ReadSessionSample(out int flags, out _, out bool timedOut);
          if (timedOut)
          {
            break;
          }
          var f = (SourceReaderFlag)flags;

          if (f.HasFlag(SourceReaderFlag.EndOfStream))
          {
            break;
          }
          if (sample is null)
          {
            continue;
          }
          timestamp = Math.Max(timestamp, sample.SampleTime + sample.SampleDuration);
        }
        catch
        {
          break;
        }
      }

      return timestamp;
    }

    /// <summary>
    /// Reads one video sample through the session and unpacks its flags and timestamp. Only
    /// OperationAbandoned and StateGeneration count as timeouts; other non-success statuses return
    /// null without the timeout flag, and a failing native status throws from CheckError.
    /// </summary>
    private IMFSample? ReadSessionSample(out int flags, out long timestamp, out bool timedOut)
    {
      flags = 0;
      timestamp = 0;
      timedOut = false;
      using var result = ReaderSession.ReadSample(videoStreamIndex);
      if (result.Status != SourceReaderSessionStatus.Success)
      {
        timedOut = result.Status is SourceReaderSessionStatus.OperationAbandoned or SourceReaderSessionStatus.StateGeneration;
        return null;
      }

      result.NativeStatus.CheckError();
      flags = (int)result.Flags;
      timestamp = result.Timestamp;
      var sample = result.TakeSample();
      var sourceReaderFlag = (SourceReaderFlag)flags;
      // When the reader reports a media type change, the video processor is rebuilt for the new
      // type.
      if (vp is not null && (sourceReaderFlag.HasFlag(SourceReaderFlag.CurrentMediaTypeChanged) || sourceReaderFlag.HasFlag(SourceReaderFlag.NativeMediaTypeChanged)))
      {
        VideoProcessorMft nextVp;
        try
        {
          // The new processor is built before the old one is disposed, so a failure keeps the
          // previous processor and releases the taken sample before rethrowing.
          nextVp = new VideoProcessorMft(devices, reader, useGpu);
        }
        catch (Exception ex)
        {
          Log.Default.Write("MediaTypeの変更に伴うVideo Processor MFTの再作成に失敗しました。file=" + path, ex);
          sample?.Dispose();
          throw;
        }
        disposer.RemoveAndDispose(ref vp);
        vp = nextVp;
        disposer.Collect(vp);
      }
      return sample;
    }

    /// <summary>
    /// Resolves path to a media source and lets the resolver ignore a mismatch between the content
    /// and the file extension.
    /// </summary>
    private static IMFMediaSource CreateMediaSource(string path)
    {
      using var resolver = MediaFactory.MFCreateSourceResolver();
      return resolver.CreateObjectFromURL(
        path,
        SourceResolverFlags.MediaSource | SourceResolverFlags.ContentDoesNotHaveToMatchExtensionOrMimeType);
    }

    private static IMFSourceReader CreateSourceReader(
      IMFMediaSource mediaSource,
      IGraphicsDevicesAndContext devices,
      bool useGpu,
      bool isAdvancedVideoProcessing,
      IMFSourceReaderCallback callback)
    {
      // The attributes make the reader asynchronous through the session's callback; on the GPU
      // path they also attach a DXGI device manager and enable hardware transforms.
      using var attributes = MediaFactory.MFCreateAttributes(0);
      attributes.Set(SourceReaderAttributeKeys.AsyncCallback, callback);
      if (useGpu)
      {
        using var deviceManager = devices.MF.CreateDXGIDeviceManager();
        attributes.Set(SourceReaderAttributeKeys.D3DManager, deviceManager);
        attributes.Set(SinkWriterAttributeKeys.ReadwriteEnableHardwareTransforms, 1);
      }
      if (isAdvancedVideoProcessing)
      {
        attributes.Set(SourceReaderAttributeKeys.EnableAdvancedVideoProcessing, 1);
      }
      return MediaFactory.MFCreateSourceReaderFromMediaSource(mediaSource, attributes);
    }

    /// <summary>
    /// Yields output subtypes lazily, in order of preference: RGB32 first on the CPU path; then
    /// P010 for PQ or HLG transfer, otherwise NV12; then hardware subtypes on the GPU path; then
    /// software subtypes; then the processor's supported inputs. ConfigureReader filters the
    /// duplicates.
    /// </summary>
    private static IEnumerable<Guid> GetOrderedAvailableOutputSubtypes(IMFSourceReader reader, bool useGpu)
    {
      if (!useGpu)
      {
        yield return VideoFormatGuids.Rgb32;
      }

      if (MFHelper.TryGetValue<VideoTransferFunction>(reader.GetNativeMediaType((int)SourceReaderIndex.FirstVideoStream, 0), MediaTypeAttributeKeys.TransferFunction, out var transferFunction) &&
        transferFunction is VideoTransferFunction.Func2084 or VideoTransferFunction.FuncHLG)
      {
        yield return VideoFormatGuids.P010;
      }
      else
      {
        yield return VideoFormatGuids.NV12;
      }

      if (useGpu)
      {
        var hardwareSubtypes = MFHelper.GetAvarableOutputSubtypes(reader, true);
        foreach (var item in hardwareSubtypes)
        {
          yield return item;
        }
      }

      var subtypes = MFHelper.GetAvarableOutputSubtypes(reader, false);
      foreach (var item in subtypes)
      {
        yield return item;
      }

      foreach (var item in VideoProcessorMft.SupportedInputSubtypes)
      {
        yield return item;
      }
    }

    /// <summary>
    /// Selects only the given video stream and sets the first candidate subtype the reader accepts.
    /// For each subtype it tries RGB32 at the display aperture size, with and then without the
    /// frame duration override, and then the native size, with and then without it. Throws
    /// NotSupportedException when every candidate fails.
    /// </summary>
    private static void ConfigureReader(
      IMFSourceReader reader,
      int streamIndex,
      IEnumerable<Guid> candidateSubtypes,
      long frameDurationOverrideTicks,
      MFVideoArea? fallbackDisplayAperture = null)
    {
      // All streams are deselected first, so audio and other tracks are not delivered.
      reader.SetStreamSelection((int)SourceReaderIndex.AllStreams, false);
      reader.SetStreamSelection(streamIndex, true);

      var attempted = new HashSet<Guid>();
      foreach (var subtype in candidateSubtypes)
      {
        if (attempted.Contains(subtype))
        {
          continue;
        }
        attempted.Add(subtype);

        if (subtype == VideoFormatGuids.Rgb32 &&
            TryGetDisplayApertureFrameSize(reader, streamIndex, fallbackDisplayAperture, out var displaySize))
        {
          if (frameDurationOverrideTicks > 0 &&
              TrySetOutputType(reader, streamIndex, subtype, frameDurationOverrideTicks, displaySize))
          {
            return;
          }

          if (TrySetOutputType(reader, streamIndex, subtype, 0, displaySize))
          {
            return;
          }
        }

        if (frameDurationOverrideTicks > 0)
        {
          if (TrySetOutputType(reader, streamIndex, subtype, frameDurationOverrideTicks))
          {
            return;
          }
        }

        if (TrySetOutputType(reader, streamIndex, subtype, 0))
        {
          return;
        }
      }
      throw new NotSupportedException("デコーダーが見つかりませんでした");
    }

    /// <summary>
    /// Computes the cropped RGB32 output size from the native minimum display aperture, or else
    /// from fallbackAperture. Returns false when the aperture is empty, equals the coded frame, has
    /// a nonzero offset, or is turned by 90 or 270 degrees with non-square pixels. Example: a
    /// 1920x1088 frame with a 1920x1080 aperture gives 1920x1080, and 1080x1920 with rotation 90.
    /// </summary>
    private static bool TryGetDisplayApertureFrameSize(
      IMFSourceReader reader,
      int streamIndex,
      MFVideoArea? fallbackAperture,
      out OutputFrameSize size)
    {
      size = default;
      try
      {
        using var nativeMediaType = reader.GetNativeMediaType(streamIndex, 0);
        if (!MFHelper.TryGetAperture(
              nativeMediaType,
              MediaTypeAttributeKeys.MinimumDisplayAperture,
              out var aperture))
        {
          if (!fallbackAperture.HasValue)
          {
            return false;
          }
          aperture = fallbackAperture.Value;
        }

        MFHelper.MFGetAttributeSize(nativeMediaType, MediaTypeAttributeKeys.FrameSize, out var frameWidth, out var frameHeight);
        var displayWidth = aperture.Area.Width;
        var displayHeight = aperture.Area.Height;
        if (displayWidth <= 0 || displayHeight <= 0 || (displayWidth == frameWidth && displayHeight == frameHeight))
        {
          return false;
        }

        if (aperture.OffsetX.ToFloat() != 0 || aperture.OffsetY.ToFloat() != 0)
        {
          return false;
        }

        // A missing or non-positive pixel aspect ratio is treated as 1:1.
        if (!MFHelper.TryGetRatio(nativeMediaType, MediaTypeAttributeKeys.PixelAspectRatio, out var parNumerator, out var parDenominator) ||
            parNumerator <= 0 ||
            parDenominator <= 0)
        {
          parNumerator = 1;
          parDenominator = 1;
        }

        if (MFHelper.TryGetValue<int>(nativeMediaType, MediaTypeAttributeKeys.VideoRotation, out var rotation) &&
            rotation is 90 or 270)
        {
          // 90度・270度回転では表示領域の幅と高さを入れ替える。
          // 非正方ピクセルでは回転とPARの適用順が定まらないため対象外とする。
          if (parNumerator != parDenominator)
          {
            return false;
          }

          (displayWidth, displayHeight) = (displayHeight, displayWidth);
        }

        size = new OutputFrameSize(displayWidth, displayHeight, parNumerator, parDenominator);
        return true;
      }
      catch
      {
        // Any failed attribute read means no cropped size, and the caller falls back to the native
        // size.
        return false;
      }
    }

    private void ApplyDecoderDisplayAperture()
    {
      // CPUデコードでRGB32出力の場合のみ、デコーダーが示す表示範囲に出力サイズを合わせる（適用済みなら何もしない）。
      if (!useGpu && decoderDisplayAperture is not null)
      {
        return;
      }

      if (!useGpu)
      {
        try
        {
          using var currentMediaType = reader.GetCurrentMediaType(videoStreamIndex);
          // Cropping applies only when the reader really settled on RGB32 and the native type has
          // no aperture of its own, since ConfigureReader already used that one.
          if (currentMediaType.Get<Guid>(MediaTypeAttributeKeys.Subtype) != VideoFormatGuids.Rgb32)
          {
            return;
          }

          using var nativeMediaType = reader.GetNativeMediaType(videoStreamIndex, 0);
          if (MFHelper.TryGetAperture(nativeMediaType, MediaTypeAttributeKeys.MinimumDisplayAperture, out _))
          {
            return;
          }

          // The decoder's aperture must also yield a valid cropped size; otherwise the current
          // configuration is kept.
          if (!TryGetDecoderOutputAperture(reader, videoStreamIndex, out var aperture) ||
              !TryGetDisplayApertureFrameSize(reader, videoStreamIndex, aperture, out _))
          {
            return;
          }

          // Reconfigures with the decoder aperture as fallback, which then needs a processor
          // matching the new output size.
          ConfigureReader(reader, videoStreamIndex, GetOrderedAvailableOutputSubtypes(reader, useGpu), declaredFrameDurationOverrideTicks, aperture);
          VideoProcessorMft nextVp;
          try
          {
            nextVp = new VideoProcessorMft(devices, reader, useGpu);
          }
          catch
          {
            // If no processor can be built, the reader goes back to the uncropped configuration
            // that the current vp matches; the rethrow is caught below and only logged.
            ConfigureReader(reader, videoStreamIndex, GetOrderedAvailableOutputSubtypes(reader, useGpu), declaredFrameDurationOverrideTicks);
            throw;
          }
          disposer.RemoveAndDispose(ref vp);
          vp = nextVp;
          disposer.Collect(vp);
          // Recording the aperture makes later calls return early and lets TryRecreateReader reuse
          // it.
          decoderDisplayAperture = aperture;
          return;
        }
        catch (Exception ex)
        {
          Log.Default.Write("デコーダーの表示範囲に合わせた出力サイズの設定に失敗しました。file=" + path, ex);
          return;
        }
      }
    }

    /// <summary>
    /// Walks the reader's transforms by index until the video decoder category appears, then reads
    /// the minimum display aperture from that transform's current output type. Returns false when
    /// the reader lacks IMFSourceReaderEx or any call throws, including an index past the last
    /// transform.
    /// </summary>
    private static bool TryGetDecoderOutputAperture(
      IMFSourceReader reader,
      int streamIndex,
      out MFVideoArea aperture)
    {
      aperture = default;
      using var readerEx = reader.QueryInterfaceOrNull<IMFSourceReaderEx>();
      if (readerEx is null)
      {
        return false;
      }

      var category = Guid.Empty;
      IMFTransform? mft = null;
      var transformIndex = 0;
      while (true)
      {
        try
        {
          readerEx.GetTransformForStream(streamIndex, transformIndex, ref category, ref mft);
          using var transform = mft;
          if (category == TransformCategoryGuids.VideoDecoder)
          {
            using var outputMediaType = transform.GetOutputCurrentType(0);
            return MFHelper.TryGetAperture(outputMediaType, MediaTypeAttributeKeys.MinimumDisplayAperture, out aperture);
          }
        }
        catch
        {
          return false;
        }

        transformIndex++;
      }
    }

    /// <summary>
    /// Builds a partial output type with the major type and subtype, and optionally the frame size,
    /// pixel aspect ratio and overridden frame rate. Returns false instead of throwing when the
    /// reader rejects it.
    /// </summary>
    private static bool TrySetOutputType(
      IMFSourceReader reader,
      int streamIndex,
      Guid subtype,
      long frameDurationOverrideTicks,
      OutputFrameSize? frameSize = null)
    {
      using var outputType = MediaFactory.MFCreateMediaType();
      outputType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
      outputType.Set(MediaTypeAttributeKeys.Subtype, subtype);
      if (frameSize.HasValue)
      {
        var size = frameSize.Value;
        MFHelper.MFSetAttributeSize(outputType, MediaTypeAttributeKeys.FrameSize, size.Width, size.Height);
        MFHelper.MFSetAttributeRatio(outputType, MediaTypeAttributeKeys.PixelAspectRatio, size.ParNumerator, size.ParDenominator);
      }
      if (frameDurationOverrideTicks > 0)
      {
        ApplyFrameDurationOverride(reader, streamIndex, outputType, frameDurationOverrideTicks);
      }
      try
      {
        reader.SetCurrentMediaType(streamIndex, outputType);
        return true;
      }
      catch
      {
        return false;
      }
    }

    private static TimeSpan GetKeyFrameSpan(IMFMediaSource mediaSource)
    {
      using var seekInfo = MFHelper.CreateSeekInfo(mediaSource);
      return MFHelper.GetKeyFrameSpan(seekInfo);
    }

    /// <summary>
    /// Decodes the frame at a stream time, where zero is the first video sample. A pending rebuild
    /// runs first. If the decode still ends with a rebuild pending, one more rebuild and decode are
    /// tried, unless the session was already rebuilt for this request. A failure without a pending
    /// rebuild clears previousOperationTimedOut.
    /// </summary>
    public bool TryDecodeAt(TimeSpan time, out DecodedFrame decodedFrame)
    {
      var absTime = time;
      if (readerPermanentlyFailed)
      {
        decodedFrame = null!;
        return false;
      }

      var previousTimedOut = previousOperationTimedOut;
      var recreatedForCurrentRequest = false;
      if (readerNeedsRecreation)
      {
        if (!TryRecreateReader())
        {
          // A false result with readerNeedsRecreation still set means stream start detection timed
          // out on the new session; a recreation that threw clears the flag and is already
          // permanent.
          if (readerNeedsRecreation)
          {
            if (previousTimedOut)
            {
              MarkReaderPermanentlyFailed();
            }
            else
            {
              previousOperationTimedOut = true;
            }
          }
          decodedFrame = null!;
          return false;
        }
        recreatedForCurrentRequest = true;
      }

      // Requests are shifted into sample time; for example, 2 s with the first sample at 1.5 s
      // asks for 3.5 s.
      if (TryDecodeAtCurrentGeneration(absTime + streamStartTime, out decodedFrame))
      {
        previousOperationTimedOut = false;
        return true;
      }
      if (!readerNeedsRecreation)
      {
        previousOperationTimedOut = false;
        return false;
      }

      if (previousTimedOut)
      {
        MarkReaderPermanentlyFailed();
        return false;
      }

      // A session rebuilt for this request has already failed once, so any further rebuild waits
      // for the next request.
      if (recreatedForCurrentRequest)
      {
        previousOperationTimedOut = true;
        return false;
      }

      if (!TryRecreateReader())
      {
        if (readerNeedsRecreation)
        {
          previousOperationTimedOut = true;
        }
        return false;
      }

      if (TryDecodeAtCurrentGeneration(absTime + streamStartTime, out decodedFrame))
      {
        previousOperationTimedOut = false;
        return true;
      }
      if (readerNeedsRecreation)
      {
        previousOperationTimedOut = true;
      }
      else
      {
        previousOperationTimedOut = false;
      }
      return false;
    }

    private bool TryDecodeAtCurrentGeneration(TimeSpan time, out DecodedFrame decodedFrame)
    {
      // timeは表示用のファイル絶対時間ではなくReadSampleで取得できるサンプル絶対時間に補正したもの
      var seeked = false;
      // Out-of-range targets are clamped to the stream start or end, and a clamp always forces a
      // seek.
      if (time < streamStartTime)
      {
        seeked = true;
        time = streamStartTime;
      }
      else if (time > EndTimeAbs)
      {
        seeked = true;
        time = EndTimeAbs;
      }

      IMFSample? pendingSample = null;
      long pendingTick = 0;
      // Reading continues from the previous decode only when the target lies between
      // lastDecodedTime and lastDecodedTime + keyFrameSpan. Example: with a last end of 2.0 s and
      // a span of 1 s, a 2.5 s request reads on, while 3.5 s or 1.5 s seeks.
      if (seeked || time < lastDecodedTime || (lastDecodedTime + keyFrameSpan) < time)
      {
        if (!SeekWithReseek(time, out pendingSample, out pendingTick))
        {
          decodedFrame = null!;
          return false;
        }
      }

      IMFSample? sample = null;
      var sampleTime = time;
      var sampleDuration = TimeSpan.Zero;
      var sentDrainOnEos = false;
      // Keeps only the latest sample, disposing the one before it, until a sample ends after the
      // target. Example: for a target of 1.0 s, a sample at 0.9667 s lasting 0.0333 s ends at 1.0
      // s, so reading goes on; the next sample, starting at 1.0 s, is kept.
      do
      {
        long ticks;
        IMFSample? s;
        bool isEos;
        if (pendingSample is not null)
        {
          // シーク時に先読みしたサンプルを先に使う
          s = pendingSample;
          ticks = pendingTick;
          pendingSample = null;
          isEos = false;
        }
        else
        {
          s = ReadOneSample(out ticks, out isEos);
          if (readerTimedOut)
          {
            disposer.RemoveAndDispose(ref sample);
            decodedFrame = null!;
            return false;
          }
        }
        if (isEos)
        {
          // End of stream with a sample in hand ends the loop; with none, one seek to the end is
          // tried before giving up.
          if (sample is not null || s is not null || sentDrainOnEos)
          {
            break;
          }
          sentDrainOnEos = true;
          // ストリーム終端近くで seek した場合に最後のサンプルを確実に出力する。
          TrySeek(EndTimeAbs, TimeSpan.Zero);
          continue;
        }
        if (s is null)
        {
          continue;
        }
        var sampleTimestamp = TimeSpan.FromTicks(ticks);
        var dur = TimeSpan.FromTicks(s.SampleDuration);
        disposer.RemoveAndDispose(ref sample);
        sample = s;
        sampleTime = sampleTimestamp;
        sampleDuration = dur;
      }
      while (sampleTime + sampleDuration <= time);
      // No sample at all means the request fails and lastDecodedTime is left as the reads and
      // seeks set it.
      if (sample is null)
      {
        decodedFrame = null!;
        return false;
      }
      var outputSample = vp.Process(sample);
      try
      {
        var bitmap = MFHelper.CreateD2DBitmapFromSample(outputSample, vp.OutputSize, bridge);
        // The frame is stamped from the earlier of the target and the sample start, so a sample
        // starting after the target also covers the target. Example: target 1.0 s and a sample
        // from 1.02 s to 1.05 s give a start of 1.0 s and a duration of 0.05 s.
        var bitmapSampleTime = time < sampleTime ? time : sampleTime;
        var bitmapSampleDuration = sampleTime + sampleDuration - bitmapSampleTime;
        // フレーム自身のサンプル時間範囲の終端を最終デコードコンテキストにする（サンプル境界ずれで重複デコードしない）。
        lastDecodedTime = bitmapSampleTime + bitmapSampleDuration;
        // The timestamp returns to stream time by subtracting streamStartTime.
        decodedFrame = new DecodedFrame(bitmap, bitmapSampleTime - streamStartTime, bitmapSampleDuration);
        disposer.RemoveAndDispose(ref sample);
        return true;
      }
      finally
      {
        outputSample?.Dispose();
      }
    }

    /// <summary>
    /// ターゲット時刻以前のサンプルが得られるまで、戻り幅を広げながらシークし直す
    /// </summary>
    private bool SeekWithReseek(TimeSpan time, out IMFSample? pendingSample, out long pendingTick)
    {
      pendingSample = null;
      pendingTick = 0;
      var seekTime = time;
      var indexTargetTime = time;
      // For indexed transport streams, the seek starts at the nearest key frame at or before the
      // target, and that key frame becomes the threshold a first sample must not pass.
      if (tsKeyFrameIndex is not null &&
          tsKeyFrameIndex.TryFindKeyFrameAtOrBefore(time, out var indexedKeyFrame) &&
          indexedKeyFrame <= time)
      {
        seekTime = indexedKeyFrame;
        indexTargetTime = indexedKeyFrame;
      }

      // TSファイルは初回から2秒手前にシークする
      var backoff = isTsFile ? TimeSpan.FromSeconds(2) : TimeSpan.Zero;
      while (true)
      {
        // True once the back-off would put the seek at or before zero; from then on, whatever is
        // read is accepted.
        var reachedStreamStart = seekTime.Ticks - backoff.Ticks <= 0;
        // backoff を倍々に増やし、最大64秒まで戻る
        var nextBackoff = backoff > TimeSpan.Zero ? backoff + backoff : TimeSpan.FromSeconds(2);
        if (!TrySeek(seekTime, backoff))
        {
          // タイムアウト等でリーダーの再作成が必要になった場合は再シークせずに失敗を返す。
          if (readerTimedOut || readerNeedsRecreation || readerPermanentlyFailed)
          {
            return false;
          }
          // A failed seek without a timeout is retried with a larger back-off until the start is
          // reached or the back-off would pass 64 seconds.
          if (reachedStreamStart || nextBackoff > maxSeekBackoff)
          {
            return false;
          }
          backoff = nextBackoff;
          continue;
        }

        IMFSample? previousSample = null;
        long previousTick = 0;
        var endOfStream = false;
        // Up to 64 reads are made to get a non-null sample; a sample or end of stream ends the
        // loop early.
        for (var attempt = 0; attempt < 64 && previousSample is null && !endOfStream; attempt++)
        {
          previousSample = ReadOneSample(out previousTick, out endOfStream);
          if (readerTimedOut)
          {
            return false;
          }
        }

        if (previousSample is null)
        {
          // Nothing readable after the seek still counts as success once the back-off cannot grow,
          // and the caller then reads on its own.
          if (reachedStreamStart || nextBackoff > maxSeekBackoff)
          {
            return true;
          }
          backoff = nextBackoff;
          continue;
        }

        // A first sample no later than the threshold plus 1 ms (10000 ticks) shows the seek landed
        // early enough, and it is handed back so it is not lost. Otherwise it is disposed and the
        // seek moves further back; without a transport stream index the back-off runs 0, 2, 4 and
        // so on up to 64 seconds.
        if (previousTick <= indexTargetTime.Ticks + 10_000 || reachedStreamStart || nextBackoff > maxSeekBackoff)
        {
          pendingSample = previousSample;
          pendingTick = previousTick;
          return true;
        }

        previousSample.Dispose();
        backoff = nextBackoff;
      }
    }

    /// <summary>
    /// Wraps ReadSessionSample: a timeout drops the session and returns null, an exception is
    /// reported as end of stream, and a successful read clears readerTimedOut.
    /// </summary>
    private IMFSample? ReadOneSample(out long sampleTick, out bool endOfStream)
    {
      sampleTick = 0;
      endOfStream = false;

      var streamFlags = SourceReaderFlag.None;
      IMFSample? sample = null;
      try
      {
        sample = ReadSessionSample(out var flagsInt, out sampleTick, out var timedOut);
        if (timedOut)
        {
          HandleReaderTimeout("映像ReadSample");
          return null;
        }
        readerTimedOut = false;
        streamFlags = (SourceReaderFlag)flagsInt;
      }
      catch
      {
        endOfStream = true;
      }
      if (streamFlags.HasFlag(SourceReaderFlag.EndOfStream))
      {
        endOfStream = true;
      }
      return sample;
    }

    /// <summary>
    /// Takes the session out atomically, so ReaderSession throws until a rebuild, then logs only
    /// the first timeout of this instance and disposes the old session. hasPoisonedGeneration stays
    /// set for the rest of the instance's life.
    /// </summary>
    private void HandleReaderTimeout(string readKind)
    {
      hasPoisonedGeneration = true;
      readerTimedOut = true;
      var timedOutSession = Interlocked.Exchange(ref readerSession, null);
      if (!timeoutLogged)
      {
        timeoutLogged = true;
        Log.Default.Write(
          $"Media Foundationの{readKind}がタイムアウトしました。" +
          $"file={path}, stream={videoStreamIndex}, elapsed={timedOutSession?.LastOperationElapsed}");
      }
      timedOutSession?.Dispose();
      readerNeedsRecreation = true;
    }

    /// <summary>
    /// Builds a fresh session, reconfigures it with the stored frame duration override and decoder
    /// aperture, and replaces the video processor. Returns true without work when no rebuild is
    /// pending; any exception disposes the new session and marks the reader permanently failed.
    /// </summary>
    private bool TryRecreateReader()
    {
      if (readerPermanentlyFailed)
      {
        return false;
      }
      if (!readerNeedsRecreation)
      {
        return true;
      }
      readerRecreationCount++;
      SourceReaderSession? nextSession = null;

      try
      {
        nextSession = CreateSession();
        // The new session is installed before configuration, because the reader property reads
        // through readerSession.
        readerSession = nextSession;
        ConfigureReader(
          reader,
          videoStreamIndex,
          GetOrderedAvailableOutputSubtypes(reader, useGpu),
          declaredFrameDurationOverrideTicks,
          decoderDisplayAperture);
        disposer.RemoveAndDispose(ref vp);
        vp = new VideoProcessorMft(devices, reader, useGpu);
        disposer.Collect(vp);
        readerNeedsRecreation = false;
        readerTimedOut = false;
        // Stream start detection is retried here if it timed out earlier; a new timeout returns
        // false with a rebuild pending again.
        if (streamStartTimeNeedsDetection && !TryDetectAndApplyStreamStartTime())
        {
          return false;
        }
        // 再作成したリーダーは状態が壊れている可能性があるため、次回はseekを交えてデコードする。
        lastDecodedTime = TimeSpan.MinValue;
        return true;
      }
      catch
      {
        // Clears readerSession only if it still points at the failed new session.
        if (ReferenceEquals(readerSession, nextSession))
        {
          readerSession = null;
        }
        nextSession?.Dispose();
        readerNeedsRecreation = false;
        readerPermanentlyFailed = true;
        return false;
      }
    }

    /// <summary>
    /// Drops the session for good; readerTimedOut stays set, and no later request rebuilds it.
    /// </summary>
    private void MarkReaderPermanentlyFailed()
    {
      Interlocked.Exchange(ref readerSession, null)?.Dispose();
      readerNeedsRecreation = false;
      readerTimedOut = true;
      readerPermanentlyFailed = true;
    }

    /// <summary>
    /// Seeks to the target minus the back-off, clamped at zero, then flushes both the reader stream
    /// and the processor. lastDecodedTime becomes the target, not the earlier seek position.
    /// Non-success statuses go through HandleReaderTimeout.
    /// </summary>
    private bool TrySeek(TimeSpan time, TimeSpan backoff)
    {
      try
      {
        var ticks = Math.Max(0, time.Ticks - backoff.Ticks);
        var seekStatus = ReaderSession.SetCurrentPosition(ticks);
        if (seekStatus is not SourceReaderSessionStatus.Success)
        {
          HandleReaderTimeout("映像Seek");
          return false;
        }
        var flushStatus = ReaderSession.Flush(videoStreamIndex);
        if (flushStatus is not SourceReaderSessionStatus.Success)
        {
          HandleReaderTimeout("映像Flush");
          return false;
        }
        vp.Flush();
        lastDecodedTime = time;
        return true;
      }
      catch
      {
        // MinValue forces the next request to seek, because MinValue plus keyFrameSpan is below
        // any target.
        lastDecodedTime = TimeSpan.MinValue;
        return false;
      }
    }

    /// <summary>
    /// Disposes the collected objects, then the last session; MFShutdown pairs with the
    /// constructor's MFStartup only when no timeout ever occurred and the final session is not
    /// poisoned.
    /// </summary>
    public void Dispose()
    {
      disposer.Dispose();
      var final = Interlocked.Exchange(ref readerSession, null);
      var safeToShutdown = !hasPoisonedGeneration && final?.IsPoisoned != true;
      final?.Dispose();
      if (safeToShutdown)
      {
        MediaFactory.MFShutdown();
      }
    }
  }
}

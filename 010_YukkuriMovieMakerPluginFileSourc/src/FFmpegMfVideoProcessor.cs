/*
 * Converts one GPU-decoded YUV frame per call into a BT.709/sRGB ARGB Direct2D bitmap using the
 * Media Foundation video processor transform. The constructor starts Media Foundation, creates the
 * transform, binds it to a DXGI device manager, fixes the input and output media types, and begins
 * streaming, in that order. ProcessFrame copies the decoder texture into a width x height
 * intermediate texture, wraps it in a sample, and runs one ProcessInput and one ProcessOutput. It
 * then hands the resulting texture to CrossDeviceFrameBridge and keeps the bitmap as OutputBitmap.
 * All transform calls share one instance lock, and Dispose ends streaming before releasing the
 * collected COM objects.
 */
using Vortice.Mathematics;
using Vortice.Direct3D11;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.MediaFoundation;
using SharpGen.Runtime;
using YukkuriMovieMaker.Commons;
using System.Diagnostics.CodeAnalysis;
using FFmpeg.AutoGen;
using ID3D11Texture2D = Vortice.Direct3D11.ID3D11Texture2D;
using ID3D11DeviceContext = Vortice.Direct3D11.ID3D11DeviceContext;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// Media Foundation VideoProcessor MFT を使用してデコード済みテクスチャをGPU上で色空間変換し、ID2D1Bitmap1を返すプロセッサ。
/// </summary>
public sealed class FFmpegMfVideoProcessor : IDisposable
{
    /// <summary>
    /// Per-instance lock: the constructor's setup, every ProcessFrame call and the end-of-streaming
    /// message in Dispose run under it, so transform calls never overlap.
    /// </summary>
    private readonly System.Threading.Lock key = new();
    /// <summary>
    /// Holds the transform and the device manager so that Dispose releases them together, after the
    /// bitmaps and the intermediate texture.
    /// </summary>
    private readonly DisposeCollector disposer = new();

    // Vortice.MediaFoundation ではMFVideoProcessorMFTのGUIDが直接定義されていないため
    private static readonly Guid CLSID_VideoProcessorMFT = new Guid("88753B26-5B24-49BD-B2E7-0C445C78C982");

    // MFTransform::ProcessOutput が「入力が足りない」を表す HRESULT。
    private const int MF_E_TRANSFORM_NEED_MORE_INPUT = unchecked((int)0xC00D6D72);

    // MFStartup の呼び出しをプロセス内で直列化する。Dispose 側では MFShutdown を呼ばない
    // （他のプロセッサがまだ使っている可能性があるため）。
    private static readonly System.Threading.Lock mfStartupKey = new();

#pragma warning disable CA1859
    private IMFDXGIDeviceManager? mfDeviceManager;
    private IMFTransform? mft; // MFVideoProcessorMFT のインスタンス
#pragma warning restore CA1859

    private readonly IGraphicsDevicesAndContext devices;
    private readonly CrossDeviceFrameBridge bridge;
    private readonly int width;
    private readonly int height;

    // 入力フレームを width x height に切り出してコピーした入力テクスチャ
    private ID3D11Texture2D? croppedInputTexture;
    /// <summary>
    /// Set once texture creation has thrown; from then on every ProcessFrame call returns false
    /// without trying again.
    /// </summary>
    private bool croppedInputTextureFailed;

    // ProcessOutput の結果を D2D 側へ転送したビットマップ
    private ID2D1Bitmap1? currentBitmap;
    /// <summary>
    /// The bitmap from the last successful ProcessFrame; it stays unchanged when a call fails.
    /// </summary>
    public ID2D1Bitmap1? OutputBitmap => currentBitmap;
    /// <summary>
    /// Keeps the bitmap from one success earlier alive, so a bitmap read from OutputBitmap stays
    /// valid through one more successful call; it is disposed on the call after that.
    /// </summary>
    private ID2D1Bitmap1? previousBitmap;

    public int Width => width;
    public int Height => height;

    // MFT が出力サンプルを提供しない場合、呼び出し側で出力サンプルを用意して ProcessOutput に渡す必要がある。
    private bool needsCallerOutput;

    /// <summary>
    /// 診断ログを一度だけ出力するためのフラグ
    /// </summary>
    private bool diagnosticLogged;

    /// <summary>
    /// swPixFmt chooses the input subtype, falling back to NV12 for formats PixFmtToMfSubtype does
    /// not list. isHlg matters only when isHdr is true.
    /// </summary>
    public FFmpegMfVideoProcessor(IGraphicsDevicesAndContext devices, CrossDeviceFrameBridge bridge,
        int width, int height, AVPixelFormat swPixFmt,
        bool isHdr, bool isHlg,
        Vortice.MediaFoundation.NominalRange inputNominalRange,
        Vortice.MediaFoundation.VideoTransferMatrix inputYuvMatrix)
    {
        this.devices = devices;
        this.bridge = bridge;
        this.width = width;
        this.height = height;

        using (mfStartupKey.EnterScope())
        {
            // Runs on every construction; the static lock keeps concurrent constructors from
            // calling MFStartup at the same moment.
            MediaFactory.MFStartup(false);
        }

        using (key.EnterScope())
        {
            // --- VideoProcessor MFT を CLSID から直接生成 ---
            mft = new IMFTransform(System.IntPtr.Zero);
            ComUtilities.CreateComInstance(CLSID_VideoProcessorMFT, SharpGen.Runtime.ComContext.InProcServer, typeof(IMFTransform).GUID, mft);
            disposer.Collect(mft);

            // デバイスマネージャー作成と紐付け
            mfDeviceManager = devices.MF.CreateDXGIDeviceManager();
            disposer.Collect(mfDeviceManager);
            // Hands the transform the DXGI device manager, so it works on D3D11 surfaces of the
            // shared device; this has to happen before the media types are set.
            mft.ProcessMessage(TMessageType.SetD3DManager, (nuint)mfDeviceManager.NativePointer);

            // --- 入力メディアタイプの設定 ---
            ConfigureInputType(swPixFmt, isHdr, isHlg, inputNominalRange, inputYuvMatrix);

            // --- 出力メディアタイプの設定 ---
            ConfigureOutputType();

            // --- 出力ストリーム情報の取得 ---
            // MFT が出力サンプルを提供しない場合、
            // caller が output IMFSample を自前で作成し .Sample に割り当てて渡す必要がある。
            var outputStreamInfo = mft.GetOutputStreamInfo(0);
            // Example: if the transform reports ProvidesSamples, the flag is false and
            // ProcessFrame passes an empty Sample for the transform to fill; otherwise
            // ProcessFrame allocates an output texture and sample on every call.
            needsCallerOutput = !((OutputStreamInfoFlags)outputStreamInfo.Flags).HasFlag(OutputStreamInfoFlags.ProvidesSamples);

            // --- ストリーミング開始 ---
            mft.ProcessMessage(TMessageType.NotifyBeginStreaming, 0);
            // ProcessFrame sends StartOfStream again on each frame after a flush; this first one
            // opens the stream that those calls restart.
            mft.ProcessMessage(TMessageType.NotifyStartOfStream, 0);
        }
    }

    /// <summary>
    /// Describes the decoded frame as progressive, square-pixel, width x height, with the caller's
    /// nominal range and YUV matrix. The constructor calls it before ConfigureOutputType.
    /// </summary>
    private void ConfigureInputType(AVPixelFormat swPixFmt, bool isHdr, bool isHlg,
        Vortice.MediaFoundation.NominalRange inputNominalRange,
        Vortice.MediaFoundation.VideoTransferMatrix inputYuvMatrix)
    {
        using var inputType = MediaFactory.MFCreateMediaType();
        inputType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
        inputType.Set(MediaTypeAttributeKeys.Subtype, PixFmtToMfSubtype(swPixFmt));
        SetAttributeSize(inputType, MediaTypeAttributeKeys.FrameSize, width, height);
        SetAttributeRatio(inputType, MediaTypeAttributeKeys.PixelAspectRatio, 1, 1);
        inputType.Set(MediaTypeAttributeKeys.InterlaceMode, (int)VideoInterlaceMode.Progressive);
        inputType.Set(MediaTypeAttributeKeys.VideoNominalRange, inputNominalRange);
        inputType.Set(MediaTypeAttributeKeys.YuvMatrix, (int)inputYuvMatrix);

        // For SDR input the primaries and transfer function are left unset on the input type.
        if (isHdr)
        {
            // VideoProcessor に BT.2020 PQ/HLG として認識させる。
            inputType.Set(MediaTypeAttributeKeys.VideoPrimaries, VideoPrimaries.BT2020);
            inputType.Set(MediaTypeAttributeKeys.TransferFunction, isHlg ? VideoTransferFunction.Bt2100_HLG : VideoTransferFunction.Bt2100_PQ);
        }

        // Throws if the transform rejects the type, which makes the constructor fail.
        mft!.SetInputType(0, inputType, 0);
    }

    private void ConfigureOutputType()
    {
        using var outputType = MediaFactory.MFCreateMediaType();
        outputType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Video);
        outputType.Set(MediaTypeAttributeKeys.Subtype, VideoFormatGuids.Argb32);
        // 出力は BT.709 原色・sRGB 伝達関数の ARGB として固定
        outputType.Set(MediaTypeAttributeKeys.VideoPrimaries, VideoPrimaries.BT709);
        outputType.Set(MediaTypeAttributeKeys.TransferFunction, VideoTransferFunction.Srgb);
        // 出力は ARGB のためレンジは Full で確定
        outputType.Set(MediaTypeAttributeKeys.VideoNominalRange, Vortice.MediaFoundation.NominalRange.Normal);
        // Uses the same size as the input, so the transform converts color only and does not
        // scale.
        SetAttributeSize(outputType, MediaTypeAttributeKeys.FrameSize, width, height);

        mft!.SetOutputType(0, outputType, 0);
    }

    /// <summary>
    /// YUV フレームから色空間変換した Direct2D用 GPU テクスチャを変換生成する。
    /// </summary>
    /// <param name="textureHandle">デコーダが生成したテクスチャのネイティブポインタ</param>
    /// <param name="arraySlice">テクスチャ配列スライスのインデックス</param>
    /// <param name="sampleDurationTicks">MFTransform へ入力するフレームの時間長 (100ns 単位)</param>
    /// <returns>色空間変換と D2D 変換に成功した場合は true を返し、OutputBitmap を更新する</returns>
    [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "変換失敗時は例外を記録して false を返す")]
    public bool ProcessFrame(nint textureHandle, uint arraySlice, long sampleDurationTicks)
    {
        // A null handle returns false without taking the lock, and OutputBitmap keeps its previous
        // value.
        if (textureHandle == System.IntPtr.Zero) return false;

        using (key.EnterScope())
        {
            IMFSample? mfInputSample = null;
            IMFSample? mfOutputSample = null;
            ID3D11Texture2D? outputTexture = null;
            IMFSample? newOutputSample = null;

            try
            {
                // Disposing the wrapper on the next line releases one reference; the AddRef
                // balances that, so the decoder's own reference to the texture survives.
                System.Runtime.InteropServices.Marshal.AddRef(textureHandle);
                using var srcTexture = new ID3D11Texture2D(textureHandle);
                Texture2DDescription srcDesc = srcTexture.Description;

                // 入力画素フォーマットに合わせて中間テクスチャを初回に確保する
                EnsureCroppedInputTexture(srcDesc.Format);
                // Null here means texture creation failed once before, so every frame after that
                // is rejected.
                if (croppedInputTexture == null) return false;

                // クロップ: width x height にコピー
                ID3D11DeviceContext ctx = devices.D3D.DeviceContext;
                // Box arguments are left, top, front, right, bottom, back. A source larger than
                // width x height is cut to its top-left region.
                var cropBox = new Box(0, 0, 0, width, height, 1);
                // The source subresource is arraySlice, which picks that slice when the source
                // texture has one mip level.
                ctx.CopySubresourceRegion(croppedInputTexture, 0, 0, 0, 0, srcTexture, arraySlice, cropBox);

                // DirectX11テクスチャからIMFSampleへ変換
                using (IMFMediaBuffer mediaBuffer = MediaFactory.MFCreateDXGISurfaceBuffer(typeof(ID3D11Texture2D).GUID, croppedInputTexture, 0, false))
                {
                    // Marks the whole surface as holding valid data.
                    mediaBuffer.CurrentLength = mediaBuffer.MaxLength;
                    mfInputSample = MediaFactory.MFCreateSample();
                    mfInputSample.AddBuffer(mediaBuffer);
                    // 入力サンプルへフレーム時間長を設定
                    mfInputSample.SampleTime = 0;
                    // With no usable duration the default is 1,000,000,000 / 60 / 100 = 166,666
                    // ticks of 100 ns, about 16.67 ms, one frame at 60 fps.
                    mfInputSample.SampleDuration = sampleDurationTicks > 0 ? sampleDurationTicks : 1_000_000_000L / 60 / 100; // 60fps @ 100ns
                }

                // MFTransform::ProcessInput の前に Flush / StartOfStream を送る
                mft!.ProcessMessage(TMessageType.CommandFlush, 0);
                mft!.ProcessMessage(TMessageType.NotifyStartOfStream, 0);

                int inputHr;
                try
                {
                    mft!.ProcessInput(0, mfInputSample, 0);
                    inputHr = 0;
                }
                catch (SharpGenException exInput)
                {
                    // This failure is logged but does not set diagnosticLogged, so repeated input
                    // failures are logged on every frame.
                    inputHr = exInput.HResult;
                    if (!diagnosticLogged)
                    {
                        Log.Default.Write($"FFmpegMfVideoProcessor: ProcessInput failed: 0x{inputHr:X8}", exInput);
                    }
                }
                if (inputHr < 0)
                {
                    return false;
                }

                // MFT が出力サンプルを提供しない場合は毎回テクスチャ + IMFSample を新規作成して渡す
                TOutputDataBuffer outputBuffer = new()
                {
                    StreamID = 0,
                    Status = 0,
                    Events = null,
                };

                // The output texture and sample created here are released in finally after the
                // bitmap has been produced.
                if (needsCallerOutput)
                {
                    outputTexture = CreateOutputTexture();
                    using (IMFMediaBuffer outMediaBuffer = MediaFactory.MFCreateDXGISurfaceBuffer(typeof(ID3D11Texture2D).GUID, outputTexture, 0, false))
                    {
                        outMediaBuffer.CurrentLength = outMediaBuffer.MaxLength;
                        newOutputSample = MediaFactory.MFCreateSample();
                        newOutputSample.AddBuffer(outMediaBuffer);
                        outputBuffer.Sample = newOutputSample;
                    }
                }

                // ProcessOutput を1回だけ試行
                int outputHr;
                try
                {
                    // A single output buffer is passed. When the transform provides samples, it
                    // writes its own sample into outputBuffer.Sample.
                    outputHr = (int)mft!.ProcessOutput(ProcessOutputFlags.None, 1, ref outputBuffer, out ProcessOutputStatus status);
                }
                catch (SharpGenException exAdapter)
                {
                    outputHr = exAdapter.HResult;
                    if (!diagnosticLogged)
                    {
                        Log.Default.Write($"FFmpegMfVideoProcessor: ProcessOutput threw: 0x{outputHr:X8}", exAdapter);
                    }
                }
                // Event collections the transform attaches to the output are released right away
                // and never read.
                outputBuffer.Events?.Dispose();

                // No bitmap is produced, and OutputBitmap still holds the last good frame.
                if (outputHr == MF_E_TRANSFORM_NEED_MORE_INPUT)
                {
                    // 1 入力 : 1 出力 の想定で打ち切り、次フレームで再試行する。
                    if (!diagnosticLogged)
                    {
                        Log.Default.Write("FFmpegMfVideoProcessor: ProcessOutput returned NEED_MORE_INPUT on first frame");
                        diagnosticLogged = true;
                    }
                    return false;
                }

                if (outputHr < 0)
                {
                    if (!diagnosticLogged)
                    {
                        Log.Default.Write($"FFmpegMfVideoProcessor: ProcessOutput failed: 0x{outputHr:X8}");
                        diagnosticLogged = true;
                    }
                    return false;
                }

                // This is either the caller-created sample or one the transform allocated; finally
                // disposes it in both cases.
                mfOutputSample = outputBuffer.Sample;
                if (mfOutputSample is null)
                {
                    if (!diagnosticLogged)
                    {
                        Log.Default.Write("FFmpegMfVideoProcessor: ProcessOutput success but output.Sample is null");
                        diagnosticLogged = true;
                    }
                    return false;
                }

                // Returns null when the sample's first buffer is not DXGI-backed or has no
                // texture.
                ID2D1Bitmap1? outputBitmap = CreateD2DBitmapFromSample(mfOutputSample);
                if (outputBitmap is null)
                {
                    if (!diagnosticLogged)
                    {
                        Log.Default.Write("FFmpegMfVideoProcessor: CreateD2DBitmapFromSample returned null");
                        diagnosticLogged = true;
                    }
                    return false;
                }

                // 成功: 前回の currentBitmap を previous へスワップし、新しい結果を currentBitmap に保持
                previousBitmap?.Dispose();
                previousBitmap = currentBitmap;
                currentBitmap = outputBitmap;

                if (!diagnosticLogged)
                {
                    Log.Default.Write("FFmpegMfVideoProcessor: 初回フレームの変換・Bitmap生成に成功しました");
                    diagnosticLogged = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any other exception, including texture creation or bridge failures, ends the
                // call with false, and OutputBitmap keeps its earlier value.
                if (!diagnosticLogged)
                {
                    Log.Default.Write("FFmpegMfVideoProcessor: ProcessFrame 例外: " + ex.Message, ex);
                    diagnosticLogged = true;
                }
                return false;
            }
            finally
            {
                // 一時リソースの解放（currentBitmap は出力として保持するため dispose しない）
                mfInputSample?.Dispose();
                newOutputSample?.Dispose();
                outputTexture?.Dispose();
                mfOutputSample?.Dispose();
            }
        }
    }

    /// <summary>
    /// MFT からの出力を受けるための width x height サイズのテクスチャを生成する。
    /// この返却値に対してcaller側が責任を持って Dispose すること。
    /// </summary>
    private ID3D11Texture2D CreateOutputTexture()
    {
        // B8G8R8A8 matches the Argb32 output subtype. The RenderTarget binding lets the video
        // processor write into the texture.
        var texDesc = new Texture2DDescription
        {
            Width = (uint)width,
            Height = (uint)height,
            MipLevels = 1,
            ArraySize = 1,
            Format = Format.B8G8R8A8_UNorm,
            SampleDescription = new SampleDescription(1, 0),
            Usage = ResourceUsage.Default,
            BindFlags = BindFlags.ShaderResource | BindFlags.RenderTarget,
            CPUAccessFlags = CpuAccessFlags.None,
            MiscFlags = ResourceOptionFlags.None
        };

        return devices.D3D.Device.CreateTexture2D(texDesc);
    }

    /// <summary>
    /// 入力画素フォーマットに合わせてクロップ用中間テクスチャを確保する。
    /// 作成失敗時は以後作成を試みない（毎フレームの失敗ログ洪水を防ぐ）。
    /// </summary>
    private void EnsureCroppedInputTexture(Format srcFormat)
    {
        // The format is fixed by the first frame that reaches this point; later frames reuse that
        // texture whatever their format.
        if (croppedInputTexture != null || croppedInputTextureFailed) return;

        var texDesc = new Texture2DDescription
        {
            Width = (uint)width,
            Height = (uint)height,
            MipLevels = 1,
            ArraySize = 1,
            Format = srcFormat,
            SampleDescription = new SampleDescription(1, 0),
            Usage = ResourceUsage.Default,
            BindFlags = BindFlags.ShaderResource,
            CPUAccessFlags = CpuAccessFlags.None,
            MiscFlags = ResourceOptionFlags.None
        };

        try
        {
            croppedInputTexture = devices.D3D.Device.CreateTexture2D(texDesc);
        }
        catch (Exception ex)
        {
            croppedInputTextureFailed = true;
            Log.Default.Write($"FFmpegMfVideoProcessor: cropped 中間テクスチャ作成失敗 (format={srcFormat}): {ex.Message}", ex);
        }
    }

    /// <summary>
    /// MF サンプルバッファから ID3D11Texture2D を取り出し、CrossDeviceFrameBridge で ID2D1Bitmap1 に変換する。
    /// </summary>
    private ID2D1Bitmap1? CreateD2DBitmapFromSample(IMFSample sample)
    {
        // Only the sample's first buffer is read.
        using (IMFMediaBuffer mediaBuffer = sample.GetBufferByIndex(0))
        using (IMFDXGIBuffer? dxgiBuffer = mediaBuffer.QueryInterfaceOrNull<IMFDXGIBuffer>())
        {
            if (dxgiBuffer is null) return null;

            nint resourcePtr = dxgiBuffer.GetResource(typeof(ID3D11Texture2D).GUID);
            if (resourcePtr == System.IntPtr.Zero) return null;

            // GetResource は参照カウント済みのポインタを返すため、そのまま所有して解放する
            using var srcTexture = new ID3D11Texture2D(resourcePtr);

            // The bridge produces the bitmap from this texture; the local wrapper is released when
            // the method returns.
            return bridge.Transfer(srcTexture);
        }
    }

    /// <summary>
    /// Unlisted formats map to NV12, so the declared input type can differ from the actual texture
    /// layout.
    /// </summary>
    private static Guid PixFmtToMfSubtype(AVPixelFormat pixFmt) => pixFmt switch
    {
        AVPixelFormat.AV_PIX_FMT_NV12 => VideoFormatGuids.NV12,
        AVPixelFormat.AV_PIX_FMT_P010LE => VideoFormatGuids.P010,
        AVPixelFormat.AV_PIX_FMT_P016LE => VideoFormatGuids.P016,
        AVPixelFormat.AV_PIX_FMT_YUYV422 => VideoFormatGuids.YUY2,
        AVPixelFormat.AV_PIX_FMT_YUV420P => VideoFormatGuids.Iyuv,
        _ => VideoFormatGuids.NV12
    };

    /// <summary>
    /// MF_MT_FRAME_SIZE は上位 32 ビットに幅、下位 32 ビットに高さを詰めた UINT64 として設定する。
    /// </summary>
    private static void SetAttributeSize(IMFAttributes attr, Guid key, int w, int h)
    {
        // Example: 1920 x 1080 packs to 0x0000078000000438. The uint cast zero-extends the height,
        // so a set high bit cannot overwrite the width half.
        var packed = ((long)w << 32) | (uint)h;
        attr.Set(key, packed);
    }

    private static void SetAttributeRatio(IMFAttributes attr, Guid key, int num, int den)
    {
        // Same packing as the size, with the numerator in the high half; 1:1 gives
        // 0x0000000100000001.
        var packed = ((long)num << 32) | (uint)den;
        attr.Set(key, packed);
    }

    public void Dispose()
    {
        try
        {
            using (key.EnterScope())
            {
                // Any exception from ending streaming is swallowed so the releases below still
                // run.
                mft?.ProcessMessage(TMessageType.NotifyEndStreaming, 0);
            }
        }
        catch
        {
        }

        currentBitmap?.Dispose();
        currentBitmap = null;
        previousBitmap?.Dispose();
        previousBitmap = null;
        croppedInputTexture?.Dispose();
        croppedInputTexture = null;
        // Releases the transform and the device manager last. MFShutdown is not called.
        disposer.Dispose();
    }
}

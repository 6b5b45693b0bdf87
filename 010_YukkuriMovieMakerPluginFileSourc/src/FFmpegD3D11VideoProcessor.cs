/*
 * Converts decoder-owned NV12 D3D11 texture slices into a B8G8R8A8 texture with the D3D11 video
 * processor, then hands that texture to CrossDeviceFrameBridge to get the Direct2D bitmap exposed
 * as OutputBitmap. The constructor builds the enumerator, processor, output texture and output
 * view once for fixed input and output sizes and applies the color spaces; if any step fails,
 * whatever was already created is disposed and the exception propagates. Each ProcessFrame call
 * wraps the caller's texture pointer, creates a per-frame input view, blits, transfers and rotates
 * the current and previous bitmaps. UpdateInputColorSpace can be called between frames to change
 * only the input color space on the existing processor. Dispose releases the bitmaps and processor
 * objects; devices and bridge are not disposed here.
 */
using System;
using System.Runtime.InteropServices;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct3D11;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// ID3D11VideoProcessor を使用して、NV12 D3D11 テクスチャ（decoder pool slice）を
/// CrossDeviceFrameBridge 経由で Direct2D ビットマップへ変換するプロセッサ
///
/// 旧 swscale 経路（NV12 → bridge 内 CPU BGRA 変換 → shared D3D11 → Direct2D）を置き換える。
///
/// 設計概要:
/// - decoder pool テクスチャを直接入力 surface として使用
/// - VideoProcessor が色変換を行い B8G8R8A8 テクスチャへ出力
/// - 既存の ConvertToCompatibleFrameBitmap / TransferToCrossDeviceBitmap パイプラインを完全にスキップ
/// - システム メモリ コピー完全不要（GPU テクスチャ参照のみ）
///
/// 必要条件:
/// - D3D11_CREATE_DEVICE_VIDEO_SUPPORT 付きデバイス
/// - VideoDevice / VideoContext が利用可能であること（VideoDevice == null なら使用不可）
/// </summary>
public sealed class FFmpegD3D11VideoProcessor : IDisposable
{
    /// <summary>
    /// Shared graphics devices; ProcessFrame and UpdateInputColorSpace read the video device and
    /// context from it on each use instead of caching them.
    /// </summary>
    private readonly IGraphicsDevicesAndContext devices;
    private readonly CrossDeviceFrameBridge bridge;
    /// <summary>
    /// Input size falls back to the output size when the caller passes zero or a negative value;
    /// output size is used as given.
    /// </summary>
    private readonly int inputWidth;
    private readonly int inputHeight;
    private readonly int outputWidth;
    private readonly int outputHeight;

    // ---- 変動カラースペースと VideoProcessor リソース ----
    private ColorSpaceType inputColorSpace;
    /// <summary>
    /// Only the first input color space change per instance is logged, so a stream whose tags keep
    /// changing does not flood the log.
    /// </summary>
    private bool loggedColorSpaceChange;

    /// <summary>
    /// Created in the constructor and set to null by DisposeInternal; ProcessFrame returns false
    /// once vpProcessor or vpOutputView is null.
    /// </summary>
    private ID3D11VideoProcessorEnumerator? vpEnumerator;
    private ID3D11VideoProcessor? vpProcessor;
    private ID3D11Texture2D? vpOutputTexture;
    private ID3D11VideoProcessorOutputView? vpOutputView;

    /// <summary>
    /// Two-bitmap rotation: previousBitmap keeps the bitmap handed out one frame earlier alive
    /// until the next successful ProcessFrame, so a reference taken from OutputBitmap stays valid
    /// through one further frame.
    /// </summary>
    private ID2D1Bitmap1? currentBitmap;
    private ID2D1Bitmap1? previousBitmap;

    /// <summary>現在フレームの Direct2D ビットマップ。再生エンジン側で借用参照する。</summary>
    public ID2D1Bitmap1? OutputBitmap => currentBitmap;

    /// <summary>入力フレーム色空間（可変）</summary>
    public ColorSpaceType InputColorSpace => inputColorSpace;

    public FFmpegD3D11VideoProcessor(
        IGraphicsDevicesAndContext devices,
        CrossDeviceFrameBridge bridge,
        int inputWidth,
        int inputHeight,
        int outputWidth,
        int outputHeight,
        ColorSpaceType inputColorSpace)
    {
        this.devices = devices;
        this.bridge = bridge;
        // Example: inputWidth 0 with outputWidth 1920 makes the enumerator and the source
        // rectangle use 1920 as the input width.
        this.inputWidth = inputWidth > 0 ? inputWidth : outputWidth;
        this.inputHeight = inputHeight > 0 ? inputHeight : outputHeight;
        this.outputWidth = outputWidth;
        this.outputHeight = outputHeight;
        this.inputColorSpace = inputColorSpace;

        // A failure partway through leaves some COM objects created, so the catch disposes them
        // before rethrowing.
        try
        {
            // A device without video support gives null here, which makes construction throw
            // instead of producing an unusable processor.
            ID3D11VideoDevice1 videoDevice = devices.D3D.VideoDevice
                ?? throw new InvalidOperationException("VideoDevice が利用できません");

            // VideoProcessorEnumerator
            var contentDesc = new VideoProcessorContentDescription
            {
                InputFrameFormat = VideoFrameFormat.Progressive,
                InputWidth = (uint)this.inputWidth,
                InputHeight = (uint)this.inputHeight,
                OutputWidth = (uint)outputWidth,
                OutputHeight = (uint)outputHeight,
                Usage = VideoUsage.PlaybackNormal
            };
            vpEnumerator = videoDevice.CreateVideoProcessorEnumerator(contentDesc)
                ?? throw new InvalidOperationException("CreateVideoProcessorEnumerator が null を返しました");

            // Index 0 selects the enumerator's first rate-conversion capability.
            vpProcessor = videoDevice.CreateVideoProcessor(vpEnumerator, 0)
                ?? throw new InvalidOperationException("CreateVideoProcessor が null を返しました");

            // VideoProcessor 出力テクスチャ（B8G8R8A8 RTV + SRV）
            var outputDesc = new Texture2DDescription
            {
                Width = (uint)outputWidth,
                Height = (uint)outputHeight,
                MipLevels = 1,
                ArraySize = 1,
                Format = Vortice.DXGI.Format.B8G8R8A8_UNorm,
                SampleDescription = new SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                BindFlags = BindFlags.RenderTarget | BindFlags.ShaderResource,
                CPUAccessFlags = CpuAccessFlags.None,
                MiscFlags = ResourceOptionFlags.None
            };
            // RenderTarget binding is needed to create a video processor output view on this
            // texture; ShaderResource allows it to be sampled afterwards.
            vpOutputTexture = devices.D3D.Device.CreateTexture2D(outputDesc)
                ?? throw new InvalidOperationException("CreateTexture2D が null を返しました");

            // VideoProcessorOutputView
            var outputViewDesc = new VideoProcessorOutputViewDescription
            {
                ViewDimension = VideoProcessorOutputViewDimension.Texture2D
            };
            var vpOutputViewLocal = videoDevice.CreateVideoProcessorOutputView(
                vpOutputTexture, vpEnumerator, outputViewDesc);
            if (vpOutputViewLocal is null)
                throw new InvalidOperationException("CreateVideoProcessorOutputView が null を返しました");

            vpOutputView = vpOutputViewLocal;

            // VideoProcessor の色空間と補正の設定
            ConfigureVideoProcessor();
        }
        catch
        {
            DisposeInternal();
            // A bare throw keeps the original exception and stack trace.
            throw;
        }
    }

    /// <summary>
    /// VideoProcessor の色/カラースペース変換の設定。
    /// </summary>
    private void ConfigureVideoProcessor()
    {
        // The output side is fixed to full-range RGB with BT.709 primaries, matching the B8G8R8A8
        // output texture, while the input side starts at the constructor value and is later
        // changed only through UpdateInputColorSpace; auto processing is turned off so the driver
        // applies no enhancements of its own to stream 0.
        ID3D11VideoContext2 videoContext = devices.D3D.VideoContext;

        // Direct2D に渡す出力色処理
        videoContext.VideoProcessorSetOutputColorSpace1(vpProcessor!, ColorSpaceType.RgbFullG22NoneP709);

        // 入力の色処理。0 は入力ストリームのインデックス
        videoContext.VideoProcessorSetStreamColorSpace1(vpProcessor!, 0, inputColorSpace);

        // 自動処理モードを無効化
        videoContext.VideoProcessorSetStreamAutoProcessingMode(vpProcessor!, 0, false);
    }

    /// <summary>
    /// フレームからカラースペースを設定する
    /// </summary>
    /// <param name="colorSpace">入力カラースペース</param>
    public void UpdateInputColorSpace(ColorSpaceType colorSpace)
    {
        // Returns early when the value is unchanged, so calling this every frame costs no driver
        // call, and after disposal when vpProcessor is null.
        if (colorSpace == inputColorSpace || vpProcessor is null) return;
        inputColorSpace = colorSpace;
        devices.D3D.VideoContext.VideoProcessorSetStreamColorSpace1(vpProcessor, 0, colorSpace);
        if (!loggedColorSpaceChange)
        {
            loggedColorSpaceChange = true;
            Log.Default.Write($"FFmpegD3D11VideoProcessor: 入力カラースペースを変更={colorSpace}");
        }
    }

    /// <summary>
    /// デコーダ出力の NV12 D3D11 テクスチャをソース ポインタ参照のみで方変換し、
    /// Direct2D ビットマップを更新する
    /// </summary>
    /// <param name="textureHandle">D3D11 ID3D11Texture2D* (decoder)</param>
    /// <param name="arraySlice">decoder テクスチャ配列スライスインデックス</param>
    /// <returns>変換成功 true</returns>
    public bool ProcessFrame(nint textureHandle, uint arraySlice)
    {
        // Returns false instead of throwing when disposed or when given a null texture pointer.
        if (vpProcessor is null || vpOutputView is null) return false;
        if (textureHandle == nint.Zero) return false;

        // FFmpegの場合、ラップするときにテクスチャの参照カウンタが0になることを防止する
        Marshal.AddRef(textureHandle);
        // The wrapper releases one reference when it is disposed at the end of this method; the
        // AddRef above balances that, so the decoder's own reference is left untouched.
        using var decoderTextureRef = new ID3D11Texture2D(textureHandle);

        // Declared outside the try so the finally block can release it on every exit path,
        // including exceptions from the blit or the transfer.
        ID3D11VideoProcessorInputView? inputView = null;
        try
        {
            // フレームごとに最新の VideoDevice/VideoContext を再取得する (rebuilt されている可能性があるため)
            ID3D11VideoDevice1 videoDevice = devices.D3D.VideoDevice;
            ID3D11VideoContext2 videoContext = devices.D3D.VideoContext;
            // A missing video device or context skips the frame and leaves OutputBitmap unchanged.
            if (videoDevice is null || videoContext is null) return false;

            // FourCC 0 makes the view use the texture's own format, and ArraySlice picks the
            // decoder pool slice holding this frame.
            var inputViewDesc = new VideoProcessorInputViewDescription
            {
                FourCC = 0,
                ViewDimension = VideoProcessorInputViewDimension.Texture2D,
                Texture2D = new Texture2DVideoProcessorInputView
                {
                    MipSlice = 0,
                    ArraySlice = arraySlice
                }
            };

            inputView = videoDevice.CreateVideoProcessorInputView(
                decoderTextureRef, vpEnumerator!, inputViewDesc);
            if (inputView is null) return false;

            // VideoProcessor ストリーム設定（入力 NV12 → 出力 B8G8R8A8）
            var stream = new VideoProcessorStream
            {
                Enable = true,
                OutputIndex = 0,
                InputFrameOrField = 0,
                PastFrames = 0,
                FutureFrames = 0,
                InputSurface = inputView
            };

            // The source rectangle covers the whole input and the destination and target
            // rectangles cover the whole output, so a different input size is stretched to fill
            // it, for example 1440x1080 to 1920x1080 with no aspect correction.
            videoContext.VideoProcessorSetStreamSourceRect(vpProcessor!, 0, true,
                new RawRect(0, 0, inputWidth, inputHeight));
            videoContext.VideoProcessorSetStreamDestRect(vpProcessor!, 0, true,
                new RawRect(0, 0, outputWidth, outputHeight));
            videoContext.VideoProcessorSetOutputTargetRect(vpProcessor!, true,
                new RawRect(0, 0, outputWidth, outputHeight));

            // 変換実行: decoder NV12 texture → VideoProcessor B8G8R8A8 texture
            videoContext.VideoProcessorBlt(vpProcessor!, vpOutputView!, 0, 1, [stream]);

            // CrossDeviceFrameBridge で Direct2D ビットマップへ（D3D11.0 互換）
            ID2D1Bitmap1 transferredBitmap = bridge.Transfer(vpOutputTexture!);

            // Disposes the bitmap from two frames ago, then shifts, so after this OutputBitmap
            // returns the new bitmap and the one it replaced stays alive until the next successful
            // call.
            previousBitmap?.Dispose();
            previousBitmap = currentBitmap;
            currentBitmap = transferredBitmap;


            return true;
        }
        catch (Exception ex)
        {
            // An exception before the rotation leaves OutputBitmap on the last successfully
            // converted frame; the failure is logged and reported as false.
            Log.Default.Write("FFmpegD3D11VideoProcessor: ProcessFrame 例外: " + ex.Message, ex);
            return false;
        }
        finally
        {
            // The input view is created per frame and released here on every exit, including the
            // early return when it could not be created.
            inputView?.Dispose();
        }
    }

    /// <summary>
    /// Bitmaps are released first, then views before the texture and the processor before the
    /// enumerator they came from; each field is set to null, so a repeated call does nothing and
    /// ProcessFrame returns false afterwards.
    /// </summary>
    private void DisposeInternal()
    {
        // Direct2D ビットマップ
        currentBitmap?.Dispose();
        currentBitmap = null;
        previousBitmap?.Dispose();
        previousBitmap = null;

        // VideoProcessor リソース
        vpOutputView?.Dispose(); vpOutputView = null;
        vpOutputTexture?.Dispose(); vpOutputTexture = null;
        vpProcessor?.Dispose(); vpProcessor = null;
        vpEnumerator?.Dispose(); vpEnumerator = null;
    }

    /// <summary>
    /// Used for both normal disposal and constructor cleanup.
    /// </summary>
    public void Dispose() => DisposeInternal();
}

/*
 * Maps FFmpeg color metadata (matrix coefficients, primaries, range, pixel format and frame size)
 * onto the values three consumers expect: the swscale range flag and colorspace constant, the
 * D3D11 video processor ColorSpaceType, and the Media Foundation NominalRange and
 * VideoTransferMatrix. Callers first merge frame and stream values with the Coalesce helpers,
 * where the frame value wins unless it is Unspecified, then pass the result to a Get method. Every
 * matrix mapping except the HDR branch of GetMfYuvMatrix goes through ResolveColorSpace, so
 * untagged or unsupported color spaces get the same size-based guess on each path. The class holds
 * no state, and every member is a static function of its arguments.
 */
using FFmpeg.AutoGen;
using Vortice.DXGI;
using Vortice.MediaFoundation;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg;

/// <summary>
/// FFmpegフレーム／ストリームの色情報（主に YUV の CICP と画像範囲）から、D3D11 プレーン SRV（YUVプレーン → D3D SRV 直アップロード）
/// と Direct2D B8G8R8A8 ビットマップ（VideoProcessor 出力を Direct2D に渡す経路）
/// </summary>
/// <remarks>
/// YUVの色処理は複数箇所で行われている。
///
/// ・プレーン方式のカラースペース (本ファイル)
/// 
/// ・Direct2D経路（D3D11VideoProcessor）のカラースペース
/// </remarks>
internal static partial class FFmpegColorConversion
{
    // ----------------------------------------------------------------
    // 判定ヘルパー
    // ----------------------------------------------------------------

    /// <summary>
    /// フル レンジ（0-255 / 0-1023 等）かどうか。
    /// FFmpeg の AVColorRange.AVCOL_RANGE_JPEG (= 2) は PC/full range（過去の JPEG 仕様由来）。
    /// </summary>
    public static bool IsFullRange(AVColorRange range)
        => range == AVColorRange.AVCOL_RANGE_JPEG;

    /// <summary>
    /// AVCodecContext（ストリーム側）と AVFrame（フレーム側）の色域情報を統合する。
    /// AVFrame 側が Unspecified の場合はストリーム側を使う。
    /// </summary>
    public static AVColorRange CoalesceColorRange(AVColorRange frameRange, AVColorRange streamRange)
        => frameRange == AVColorRange.AVCOL_RANGE_UNSPECIFIED ? streamRange : frameRange;

    /// <summary>
    /// フレーム色空間がUnspecifiedの場合はストリーム設定を使用する
    /// </summary>
    public static AVColorSpace CoalesceColorSpace(AVColorSpace frameColorSpace, AVColorSpace streamColorSpace)
        => frameColorSpace == AVColorSpace.AVCOL_SPC_UNSPECIFIED
            ? streamColorSpace
            : frameColorSpace;

    /// <summary>
    /// フレーム色域がUnspecifiedの場合はストリーム色域を使用する
    /// </summary>
    public static AVColorPrimaries CoalescePrimaries(AVColorPrimaries framePrimaries, AVColorPrimaries streamPrimaries)
        => framePrimaries == AVColorPrimaries.AVCOL_PRI_UNSPECIFIED
            ? streamPrimaries
            : framePrimaries;

    // ----------------------------------------------------------------
    // swscale 用
    // ----------------------------------------------------------------

    /// <summary>
    /// swscale に渡す srcRange を返す。
    ///  1 → フル レンジ ソース
    ///  0 → リミテッド レンジ ソース
    ///
    /// 色範囲がフルでなくても、ピクセル フォーマットがフル レンジ扱いなら 1 を返す。
    /// </summary>
    public static int GetSwsSrcRange(AVColorRange range, AVPixelFormat pixelFormat)
        => IsFullRange(range) || IsDeprecatedFullRangePixelFormat(pixelFormat) ? 1 : 0;

    /// <summary>
    /// The YUVJ formats are the old way of marking full-range (JPEG) YUV.
    /// </summary>
    public static bool IsDeprecatedFullRangePixelFormat(AVPixelFormat pixelFormat)
        => pixelFormat is AVPixelFormat.AV_PIX_FMT_YUVJ420P or AVPixelFormat.AV_PIX_FMT_YUVJ422P
            or AVPixelFormat.AV_PIX_FMT_YUVJ444P or AVPixelFormat.AV_PIX_FMT_YUVJ440P or AVPixelFormat.AV_PIX_FMT_YUVJ411P;
    /// <summary>
    /// 色不明のだったらSDTVだろという法則
    /// </summary>
    public static AVColorSpace ResolveColorSpace(
        AVColorSpace colorSpace,
        AVColorPrimaries primaries,
        int width,
        int height)
    {
        // These seven matrices are passed through unchanged; anything else, including Unspecified,
        // RGB and YCgCo, falls through to the guesses below.
        bool rgbOk = colorSpace is AVColorSpace.AVCOL_SPC_BT709
            or AVColorSpace.AVCOL_SPC_FCC
            or AVColorSpace.AVCOL_SPC_BT470BG
            or AVColorSpace.AVCOL_SPC_SMPTE170M
            or AVColorSpace.AVCOL_SPC_SMPTE240M
            or AVColorSpace.AVCOL_SPC_BT2020_NCL
            or AVColorSpace.AVCOL_SPC_BT2020_CL;
        if (rgbOk) return colorSpace;

        // Chroma-derived matrices take their coefficients from the primaries, so with BT.2020
        // primaries they are treated as BT.2020 non-constant luminance; with any other primaries
        // they drop to the size rule.
        bool isWideGamut = colorSpace is AVColorSpace.AVCOL_SPC_CHROMA_DERIVED_NCL or AVColorSpace.AVCOL_SPC_CHROMA_DERIVED_CL;
        if (isWideGamut && primaries == AVColorPrimaries.AVCOL_PRI_BT2020)
            return AVColorSpace.AVCOL_SPC_BT2020_NCL;

        // Size heuristic for untagged video: 720x480 or 720x576 passes both tests and gives
        // BT470BG (BT.601), while 1280x720 fails width < 1280 and 1024x768 fails height <= 576, so
        // both go to BT.709.
        if (width < 1280 && height <= 576)
            return AVColorSpace.AVCOL_SPC_BT470BG;

        // Any other size, for example 1920x1080, is assumed to be BT.709.
        return AVColorSpace.AVCOL_SPC_BT709;
    }

    /// <summary>
    /// Converts the resolved matrix into the SWS_CS_* constant swscale uses for its YUV
    /// coefficients; BT470BG and SMPTE170M share one constant because both carry the BT.601
    /// coefficients, and both BT.2020 variants share SWS_CS_BT2020.
    /// </summary>
    public static int GetSwsColorspace(
        AVColorSpace colorSpace,
        AVColorPrimaries primaries,
        int width,
        int height)
    {
        AVColorSpace resolved = ResolveColorSpace(colorSpace, primaries, width, height);
        return resolved switch
        {
            AVColorSpace.AVCOL_SPC_BT709 => ffmpeg.SWS_CS_ITU709,
            AVColorSpace.AVCOL_SPC_FCC => ffmpeg.SWS_CS_FCC,
            AVColorSpace.AVCOL_SPC_BT470BG or AVColorSpace.AVCOL_SPC_SMPTE170M => ffmpeg.SWS_CS_SMPTE170M,
            AVColorSpace.AVCOL_SPC_SMPTE240M => ffmpeg.SWS_CS_SMPTE240M,
            AVColorSpace.AVCOL_SPC_BT2020_NCL or AVColorSpace.AVCOL_SPC_BT2020_CL => ffmpeg.SWS_CS_BT2020,
            _ => ffmpeg.SWS_CS_SMPTE170M,
        };
    }

    // ----------------------------------------------------------------
    // D3D11 ビルド
    // ----------------------------------------------------------------

    /// <summary>
    /// D3D11VideoProcessor へ渡す入力ストリームの D3D11 ColorSpaceType を FFmpeg の色情報から決定する。
    /// </summary>
    public static ColorSpaceType GetD3D11StreamColorSpace(
        AVColorSpace colorSpace,
        AVColorPrimaries primaries,
        AVColorRange range,
        int width,
        int height)
    {
        // Range only chooses Full or Studio within each ColorSpaceType pair; for example a
        // limited-range untagged 720x480 frame resolves to BT470BG and yields
        // YcbcrStudioG22LeftP601.
        bool isFull = IsFullRange(range);
        AVColorSpace resolved = ResolveColorSpace(colorSpace, primaries, width, height);
        // Only three families are told apart here: BT.2020, the BT.601 group and BT.709; SMPTE240M
        // has no arm of its own and is sent as P709.
        return resolved switch
        {
            AVColorSpace.AVCOL_SPC_BT2020_NCL or AVColorSpace.AVCOL_SPC_BT2020_CL
                => isFull ? ColorSpaceType.YcbcrFullG22LeftP2020 : ColorSpaceType.YcbcrStudioG22LeftP2020,
            AVColorSpace.AVCOL_SPC_FCC or AVColorSpace.AVCOL_SPC_BT470BG
                          or AVColorSpace.AVCOL_SPC_SMPTE170M
                => isFull ? ColorSpaceType.YcbcrFullG22LeftP601 : ColorSpaceType.YcbcrStudioG22LeftP601,
            _
                => isFull ? ColorSpaceType.YcbcrFullG22LeftP709 : ColorSpaceType.YcbcrStudioG22LeftP709,
        };
    }

    // ----------------------------------------------------------------
    // H.264 / H.265 Media Foundation パス用 MF enum 変換
    // ----------------------------------------------------------------

    /// <summary>
    /// AVColorRange → MF NominalRange
    /// 16_235 (2) = リミテッド、0_255 (1) = フル
    /// </summary>
    public static NominalRange GetMfNominalRange(AVColorRange range)
        => IsFullRange(range) ? NominalRange.Normal : NominalRange.Wide;

    /// <summary>
    /// FFmpeg の色情報 → MF VideoTransferMatrix
    /// HDR は VideoTransferMatrix.BT2020_10/BT2020_12 を使用して 10/12bit を指定する
    /// </summary>
    public static VideoTransferMatrix GetMfYuvMatrix(AVColorSpace colorSpace, AVColorPrimaries primaries,
                                                      int width, int height, int bitDepth, bool isHdr)
    {
        // HDR skips ResolveColorSpace and reports a BT.2020 matrix, choosing the 12-bit variant at
        // bitDepth >= 12 and the 10-bit variant below that, including 8-bit input.
        if (isHdr)
            return bitDepth >= 12 ? VideoTransferMatrix.BT2020_12 : VideoTransferMatrix.BT2020_10;

        AVColorSpace resolved = ResolveColorSpace(colorSpace, primaries, width, height);
        // Unlike the D3D11 mapping, SMPTE240M has its own MF value here, and an SDR BT.2020 stream
        // still picks BT2020_10 or BT2020_12 by bit depth.
        return resolved switch
        {
            AVColorSpace.AVCOL_SPC_BT2020_NCL or AVColorSpace.AVCOL_SPC_BT2020_CL
                => bitDepth >= 12 ? VideoTransferMatrix.BT2020_12 : VideoTransferMatrix.BT2020_10,
            AVColorSpace.AVCOL_SPC_FCC or AVColorSpace.AVCOL_SPC_BT470BG or AVColorSpace.AVCOL_SPC_SMPTE170M => VideoTransferMatrix.BT601,
            AVColorSpace.AVCOL_SPC_SMPTE240M => VideoTransferMatrix.SMPTE240M,
            _ => VideoTransferMatrix.BT709,
        };
    }

    // ----------------------------------------------------------------
    // LegacyVMM / MF HDR コンテキスト
    // ----------------------------------------------------------------

    public static int GetNominalPeakLuminance(bool isHlg) => isHlg ? 1000 : 100;
}

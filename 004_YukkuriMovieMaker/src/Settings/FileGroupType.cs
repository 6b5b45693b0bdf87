namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// File category used to group files. None is 0, so an uninitialized value reads as unknown;
    /// append new categories to keep stored numbers stable.
    /// </summary>
    public enum FileGroupType
    {
        /// <summary>
        /// 不明です
        /// </summary>
        None,
        /// <summary>
        /// 動画
        /// </summary>
        VideoItem,
        /// <summary>
        /// 音声
        /// </summary>
        AudioItem,
        /// <summary>
        /// 画像
        /// </summary>
        ImageItem,
        /// <summary>
        /// プロジェクト
        /// </summary>
        Project,
        /// <summary>
        /// mp4
        /// </summary>
        MP4,
        /// <summary>
        /// exo
        /// </summary>
        Exo,
        /// <summary>
        /// トランジション
        /// </summary>
        Transition,
        /// <summary>
        /// 立ち絵
        /// </summary>
        TachieParts,
        /// <summary>
        /// テクスチャ
        /// </summary>
        Texture,
        /// <summary>
        /// サムネイル
        /// </summary>
        Thumbnail,
        /// <summary>
        /// 字幕
        /// </summary>
        Subtitle,
        /// <summary>
        /// ピクセルシェーダ
        /// </summary>
        PixelShaderSource,
        /// <summary>
        /// フォント
        /// </summary>
        Font,
        /// <summary>
        /// 独自のフィルタ
        /// </summary>
        Custom,
        /// <summary>
        /// オブジェクト
        /// </summary>
        Object,
        Video = VideoItem,
        Audio = AudioItem,
        Image = ImageItem,
        音声データファイル = AudioItem,
    }
}

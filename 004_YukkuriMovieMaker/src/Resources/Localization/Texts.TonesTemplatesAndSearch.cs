#pragma warning disable CS1591

using System.Resources;
using System.Windows;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Resources.Localization
{
    /// <summary>
    /// Localizer for YukkuriMovieMaker.Resources
    /// prefix __ is used to avoid namespace conflict.
    /// </summary>
    public partial class Texts : ILocalizePlugin
    {
        /// <summary>
        /// 説明（千冬P5.0）
        /// </summary>
        public static string CeVIOAIVoiceParameterChifuyuP5Desc => GetString("CeVIOAIVoiceParameterChifuyuP5Desc");

        /// <summary>
        /// 粒の落ちる速さ(割合)
        /// </summary>
        public static string CrashEffectFallSpeedDesc => GetString("CrashEffectFallSpeedDesc");

        /// <summary>
        /// 粒の落ちる速さ
        /// </summary>
        public static string InOutCrashEffectFallSpeedDesc => GetString("InOutCrashEffectFallSpeedDesc");

        /// <summary>
        /// 粒の落ちる速さ
        /// </summary>
        public static string CrashEffectFallSpeedName => GetString("CrashEffectFallSpeedName");

        /// <summary>
        /// 粒の落ちる速さ
        /// </summary>
        public static string InOutCrashEffectFallSpeedName => GetString("InOutCrashEffectFallSpeedName");

        /// <summary>
        ///声(フォント)
        /// </summary>
        public static string CoeFontVoicesTabHeader => GetString("CoeFontVoicesTabHeader");

        /// <summary>
        /// 声一覧
        /// </summary>
        public static string AmazonPollyAccountSettingsVoicesListExpanderHeader => GetString("AmazonPollyAccountSettingsVoicesListExpanderHeader");

        /// <summary>
        /// ライセンス
        /// </summary>
        public static string CoeAvatarVoicesExpanderHeader => GetString("CoeAvatarVoicesExpanderHeader");

        /// <summary>
        /// ライセンス
        /// </summary>
        public static string GoogleTTSVoicesExpanderHeader => GetString("GoogleTTSVoicesExpanderHeader");

        /// <summary>
        /// YMME ボイスライセンス
        /// </summary>
        public static string VoiceLicenseWindowTitle => GetString("VoiceLicenseWindowTitle");

        /// <summary>
        /// 使用規約に同意していません！
        /// </summary>
        public static string TermsNotAgreedYetMessage => GetString("TermsNotAgreedYetMessage");

        /// <summary>
        /// 注意事項
        /// </summary>
        public static string CoeFontUsageNotes => GetString("CoeFontUsageNotes");

        /// <summary>
        /// サマリー
        /// </summary>
        public static string LicenseSummaryGroupBoxHeader => GetString("LicenseSummaryGroupBoxHeader");

        /// <summary>
        /// 立ち絵
        /// </summary>
        public static string TachieGroupName => GetString("TachieGroupName");

        /// <summary>
        /// 立ち絵
        /// </summary>
        public static string TimelineResourceTypeTachieName => GetString("TimelineResourceTypeTachieName");

        /// <summary>
        /// 立ち絵キャラクターの立ち絵を出力できるアイテム
        /// </summary>
        public static string TimelineResourceTypeTachieDesc => GetString("TimelineResourceTypeTachieDesc");

        /// <summary>
        /// 立ち絵
        /// </summary>
        public static string TachieItemName => GetString("TachieItemName");

        /// <summary>
        /// 立ち絵エフェクト
        /// </summary>
        public static string TachieEffectGroupName => GetString("TachieEffectGroupName");

        /// <summary>
        /// 表情アニメーション
        /// </summary>
        public static string TachieFaceGroupName => GetString("TachieFaceGroupName");

        /// <summary>
        /// パーツ描画アニメーション
        /// </summary>
        public static string TachieItemGroupName => GetString("TachieItemGroupName");

        /// <summary>
        /// 立ち絵アイテムの追加
        /// </summary>
        public static string CommandTypeAddTachieItemName => GetString("CommandTypeAddTachieItemName");

        /// <summary>
        /// 立ち絵アイテムを追加します。
        /// </summary>
        public static string CommandTypeAddTachieItemDesc => GetString("CommandTypeAddTachieItemDesc");

        /// <summary>
        /// 立ち絵
        /// </summary>
        public static string ItemTemplateGroupTachieItemName => GetString("ItemTemplateGroupTachieItemName");

        /// <summary>
        /// 立ち絵
        /// </summary>
        public static string ItemTemplateGroupTachieItemDesc => GetString("ItemTemplateGroupTachieItemDesc");

        /// <summary>
        /// 立ち絵キャラクター
        /// </summary>
        public static string CharacterTachieTypeDesc => GetString("CharacterTachieTypeDesc");

        /// <summary>
        /// 初回の表情が切り替わる秒数 秒
        /// </summary>
        public static string CharacterParameterEyeBlinkStartDesc => GetString("CharacterParameterEyeBlinkStartDesc");

        /// <summary>
        /// 流暢
        /// </summary>
        public static string CoeAvatarVoiceParameterFluentToneName => GetString("CoeAvatarVoiceParameterFluentToneName");

        /// <summary>
        /// 最小フレーム間量子化ステップ
        /// </summary>
        public static string EncodeMinQPLabelContent => GetString("EncodeMinQPLabelContent");

        /// <summary>
        /// 最大フレーム間量子化ステップ
        /// </summary>
        public static string EncodeMaxQPLabelContent => GetString("EncodeMaxQPLabelContent");

        /// <summary>
        /// 複数選択に対する操作
        /// </summary>
        public static string AreaGroupName => GetString("AreaGroupName");

        /// <summary>
        /// マスクを反転
        /// </summary>
        public static string MaskEffectInvertMaskDesc => GetString("MaskEffectInvertMaskDesc");

        /// <summary>
        /// マスクを反転
        /// </summary>
        public static string EffectItemInvertMaskDesc => GetString("EffectItemInvertMaskDesc");

        /// <summary>
        /// 外部からの移動(画像)
        /// </summary>
        public static string InOutMoveFromOutsideImageEffectName => GetString("InOutMoveFromOutsideImageEffectName");

        /// <summary>
        /// マスクを反転
        /// </summary>
        public static string MaskEffectInvertMaskName => GetString("MaskEffectInvertMaskName");

        /// <summary>
        /// マスクを反転
        /// </summary>
        public static string EffectItemInvertMaskName => GetString("EffectItemInvertMaskName");

        /// <summary>
        /// G:
        /// </summary>
        public static string ColorPickerGLabel => GetString("ColorPickerGLabel");

        /// <summary>
        /// 膨張
        /// </summary>
        public static string MorphologyEffectModeErodeName => GetString("MorphologyEffectModeErodeName");

        /// <summary>
        /// 設定した半径だけ領域を膨らませます
        /// </summary>
        public static string MorphologyEffectModeErodeDesc => GetString("MorphologyEffectModeErodeDesc");

        /// <summary>
        /// アイテムを隣接した位置に選択
        /// </summary>
        public static string SelectNeighborItemMenuHeader => GetString("SelectNeighborItemMenuHeader");

        /// <summary>
        /// ExceptionWindow
        /// </summary>
        public static string ExceptionWindowTitle => GetString("ExceptionWindowTitle");

        /// <summary>
        /// 台本の行を順に再生（切替：停止、途中から再生）
        /// </summary>
        public static string PlayAllScenarioLinesButtonToolTip => GetString("PlayAllScenarioLinesButtonToolTip");

        /// <summary>
        /// 連絡先メールアドレス
        /// マニュアルやガイド、FAQに回答が載っていない場合にご利用ください。
        /// </summary>
        public static string FeedbackAddressLabel => GetString("FeedbackAddressLabel");

        /// <summary>
        /// （本文を表示可能な有効なメールアプリの設定が必須。メールアプリの設定が正しくない場合は、利用規約の記載のメールアドレスへ直接メールをお願いします）
        /// </summary>
        public static string MailAddressTextBoxPlaceholder => GetString("MailAddressTextBoxPlaceholder");

        /// <summary>
        /// 六角形
        /// </summary>
        public static string MosaicTypeHexagonName => GetString("MosaicTypeHexagonName");

        /// <summary>
        /// 六角形で分割します。
        /// </summary>
        public static string MosaicTypeHexagonDesc => GetString("MosaicTypeHexagonDesc");

        /// <summary>
        /// 六角形
        /// </summary>
        public static string ShapeTypeHexagonName => GetString("ShapeTypeHexagonName");

        /// <summary>
        /// 六角形を出力できるアイテム
        /// </summary>
        public static string ShapeTypeHexagonDesc => GetString("ShapeTypeHexagonDesc");

        /// <summary>
        /// 六角形
        /// </summary>
        public static string MaskShapeTypeHexagonName => GetString("MaskShapeTypeHexagonName");

        /// <summary>
        /// 六角形のマスク形状
        /// </summary>
        public static string MaskShapeTypeHexagonDesc => GetString("MaskShapeTypeHexagonDesc");

        /// <summary>
        /// 速度[倍]
        /// </summary>
        public static string CeVIOVoiceParameterSpeedName => GetString("CeVIOVoiceParameterSpeedName");

        /// <summary>
        /// 話す速さ(倍)
        /// </summary>
        public static string CeVIOVoiceParameterSpeedDesc => GetString("CeVIOVoiceParameterSpeedDesc");

        /// <summary>
        /// 話速[倍]
        /// </summary>
        public static string AIVOICEVoiceParameterSpeedName => GetString("AIVOICEVoiceParameterSpeedName");

        /// <summary>
        /// 発声速度[データ]
        /// </summary>
        public static string AquesTalk10VoiceParameterSpdName => GetString("AquesTalk10VoiceParameterSpdName");

        /// <summary>
        /// 話す速さ
        /// </summary>
        public static string CoeAvatarVoiceParameterSpeedName => GetString("CoeAvatarVoiceParameterSpeedName");

        /// <summary>
        /// 外部へのジャンプ(歪める)
        /// </summary>
        public static string InOutJumpEffectDistortionName => GetString("InOutJumpEffectDistortionName");

        /// <summary>
        /// ジャンプ(歪める)
        /// </summary>
        public static string JumpEffectDistortionName => GetString("JumpEffectDistortionName");

        /// <summary>
        /// 横方向に大きさを倍率指定で変更します
        /// </summary>
        public static string DisplacementMapEffectXScaleDesc => GetString("DisplacementMapEffectXScaleDesc");

        /// <summary>
        /// 縦方向に大きさを倍率指定で変更します
        /// </summary>
        public static string DisplacementMapEffectYScaleDesc => GetString("DisplacementMapEffectYScaleDesc");

        /// <summary>
        /// 描画位置
        /// </summary>
        public static string FrameLineEffectTypeDesc => GetString("FrameLineEffectTypeDesc");

        /// <summary>
        /// 描画位置
        /// </summary>
        public static string FrameLineEffectTypeName => GetString("FrameLineEffectTypeName");

        /// <summary>
        /// フレーム線
        /// </summary>
        public static string FrameLineEffectName => GetString("FrameLineEffectName");

        /// <summary>
        /// フレーム線
        /// </summary>
        public static string FrameLineGroupName => GetString("FrameLineGroupName");

        /// <summary>
        /// フレーム線を太さを指定して描画します
        /// </summary>
        public static string FrameLineEffectThicknessDesc => GetString("FrameLineEffectThicknessDesc");

        /// <summary>
        /// 饅頭召喚士
        /// </summary>
        public static string ManjuSummoner => GetString("ManjuSummoner");

        /// <summary>
        /// アイテムの複製
        /// </summary>
        public static string CommandTypeCloneName => GetString("CommandTypeCloneName");

        /// <summary>
        /// 各アイテムを複製します。
        /// </summary>
        public static string CommandTypeCloneDesc => GetString("CommandTypeCloneDesc");

        /// <summary>
        /// テンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenTemplateMenuName => GetString("CommandTypeOpenTemplateMenuName");

        /// <summary>
        /// テンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenTemplateMenuDesc => GetString("CommandTypeOpenTemplateMenuDesc");

        /// <summary>
        /// 音声テンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenVoiceTemplateMenuName => GetString("CommandTypeOpenVoiceTemplateMenuName");

        /// <summary>
        /// 音声テンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenVoiceTemplateMenuDesc => GetString("CommandTypeOpenVoiceTemplateMenuDesc");

        /// <summary>
        /// テキストテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenTextTemplateMenuName => GetString("CommandTypeOpenTextTemplateMenuName");

        /// <summary>
        /// テキストテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenTextTemplateMenuDesc => GetString("CommandTypeOpenTextTemplateMenuDesc");

        /// <summary>
        /// ビデオテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenVideoTemplateMenuName => GetString("CommandTypeOpenVideoTemplateMenuName");

        /// <summary>
        /// ビデオテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenVideoTemplateMenuDesc => GetString("CommandTypeOpenVideoTemplateMenuDesc");

        /// <summary>
        /// オーディオテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenAudioTemplateMenuName => GetString("CommandTypeOpenAudioTemplateMenuName");

        /// <summary>
        /// オーディオテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenAudioTemplateMenuDesc => GetString("CommandTypeOpenAudioTemplateMenuDesc");

        /// <summary>
        /// 画像テンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenImageTemplateMenuName => GetString("CommandTypeOpenImageTemplateMenuName");

        /// <summary>
        /// 画像テンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenImageTemplateMenuDesc => GetString("CommandTypeOpenImageTemplateMenuDesc");

        /// <summary>
        /// シェイプテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenShapeTemplateMenuName => GetString("CommandTypeOpenShapeTemplateMenuName");

        /// <summary>
        /// シェイプテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenShapeTemplateMenuDesc => GetString("CommandTypeOpenShapeTemplateMenuDesc");

        /// <summary>
        /// エフェクトテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenEffectTemplateMenuName => GetString("CommandTypeOpenEffectTemplateMenuName");

        /// <summary>
        /// エフェクトテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenEffectTemplateMenuDesc => GetString("CommandTypeOpenEffectTemplateMenuDesc");

        /// <summary>
        /// フレームバッファテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenFrameBufferTemplateMenuName => GetString("CommandTypeOpenFrameBufferTemplateMenuName");

        /// <summary>
        /// フレームバッファテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenFrameBufferTemplateMenuDesc => GetString("CommandTypeOpenFrameBufferTemplateMenuDesc");

        /// <summary>
        /// グループテンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenGroupTemplateMenuName => GetString("CommandTypeOpenGroupTemplateMenuName");

        /// <summary>
        /// グループテンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenGroupTemplateMenuDesc => GetString("CommandTypeOpenGroupTemplateMenuDesc");

        /// <summary>
        /// 立ち絵テンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenTachieTemplateMenuName => GetString("CommandTypeOpenTachieTemplateMenuName");

        /// <summary>
        /// 立ち絵テンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenTachieTemplateMenuDesc => GetString("CommandTypeOpenTachieTemplateMenuDesc");

        /// <summary>
        /// 表情テンプレートメニューを開く
        /// </summary>
        public static string CommandTypeOpenFaceTemplateMenuName => GetString("CommandTypeOpenFaceTemplateMenuName");

        /// <summary>
        /// 表情テンプレートアイテムを追加を行うメニューを開く。
        /// </summary>
        public static string CommandTypeOpenFaceTemplateMenuDesc => GetString("CommandTypeOpenFaceTemplateMenuDesc");

        /// <summary>
        /// テンプレート編集
        /// </summary>
        public static string TemplateEditorWindowTitle => GetString("TemplateEditorWindowTitle");

        /// <summary>
        /// テンプレート編集
        /// </summary>
        public static string CommandTypeOpenTemplateEditorWindowName => GetString("CommandTypeOpenTemplateEditorWindowName");

        /// <summary>
        /// テンプレート編集画面を開きます。
        /// </summary>
        public static string CommandTypeOpenTemplateEditorWindowDesc => GetString("CommandTypeOpenTemplateEditorWindowDesc");

        /// <summary>
        /// 削除
        /// </summary>
        public static string DeleteTemplateButtonContent => GetString("DeleteTemplateButtonContent");

        /// <summary>
        /// 編集が必要な場合は"Editor/Templates"配下を編集してください。
        /// </summary>
        public static string TemplatePathNotice => GetString("TemplatePathNotice");

        /// <summary>
        /// カテゴリ
        /// </summary>
        public static string TemplateEditorGroupLabelContent => GetString("TemplateEditorGroupLabelContent");

        /// <summary>
        /// テンプレート名
        /// </summary>
        public static string TemplateEditorNameLabelContent => GetString("TemplateEditorNameLabelContent");

        /// <summary>
        /// 音量
        /// </summary>
        public static string LayerSettingsVolumeLabelContent => GetString("LayerSettingsVolumeLabelContent");

        /// <summary>
        /// 表示
        /// </summary>
        public static string LayerSettingsVisibleLabelContent => GetString("LayerSettingsVisibleLabelContent");

        /// <summary>
        /// 検索
        /// </summary>
        public static string CommandTypeOpenSearchWindowName => GetString("CommandTypeOpenSearchWindowName");

        /// <summary>
        /// アイテムを検索します。
        /// </summary>
        public static string CommandTypeOpenSearchWindowDesc => GetString("CommandTypeOpenSearchWindowDesc");

        /// <summary>
        /// 置換
        /// </summary>
        public static string CommandTypeOpenReplaceWindowName => GetString("CommandTypeOpenReplaceWindowName");

        /// <summary>
        /// アイテムを置換します。
        /// </summary>
        public static string CommandTypeOpenReplaceWindowDesc => GetString("CommandTypeOpenReplaceWindowDesc");

        /// <summary>
        /// 検索：
        /// </summary>
        public static string SearchLabelContent => GetString("SearchLabelContent");

        /// <summary>
        /// 置換：
        /// </summary>
        public static string ReplaceLabelContent => GetString("ReplaceLabelContent");

        /// <summary>
        /// 検索に切り替え
        /// </summary>
        public static string SwitchSearchModeButtonToolTip => GetString("SwitchSearchModeButtonToolTip");

        /// <summary>
        /// 置換に切り替え
        /// </summary>
        public static string SwitchReplaceModeButtonToolTip => GetString("SwitchReplaceModeButtonToolTip");

        /// <summary>
        /// 詳細な検索条件
        /// </summary>
        public static string AdvancedSearchSettingsExpanderHeader => GetString("AdvancedSearchSettingsExpanderHeader");

        /// <summary>
        /// 置換
        /// </summary>
        public static string ReplaceButtonContent => GetString("ReplaceButtonContent");

        /// <summary>
        /// すべて置換
        /// </summary>
        public static string ReplaceAllButtonContent => GetString("ReplaceAllButtonContent");

        /// <summary>
        /// 正規表現
        /// </summary>
        public static string SearchRegularExpressionLabelContent => GetString("SearchRegularExpressionLabelContent");

        /// <summary>
        /// 大文字小文字を区別する
        /// </summary>
        public static string SearchIsLetterCaseLabelContent => GetString("SearchIsLetterCaseLabelContent");

        /// <summary>
        /// キャラクター名
        /// </summary>
        public static string SearchCharacterNameLabelContent => GetString("SearchCharacterNameLabelContent");

        /// <summary>
        /// 行
        /// </summary>
        public static string SearchLineLabelContent => GetString("SearchLineLabelContent");

        /// <summary>
        /// 読み（音声合成に渡す文字列）
        /// </summary>
        public static string SearchPronounceLabelContent => GetString("SearchPronounceLabelContent");

        /// <summary>
        /// テキスト（テキストに表示する文字列）
        /// </summary>
        public static string SearchTextLabelContent => GetString("SearchTextLabelContent");

        /// <summary>
        /// ファイルパス
        /// </summary>
        public static string SearchFilePathLabelContent => GetString("SearchFilePathLabelContent");

        /// <summary>
        /// エフェクト名
        /// </summary>
        public static string SearchEffectNameLabelContent => GetString("SearchEffectNameLabelContent");

        /// <summary>
        /// 描画オブジェクト名
        /// </summary>
        public static string SearchShapeNameLabelContent => GetString("SearchShapeNameLabelContent");

        /// <summary>
        /// 置換中…
        /// </summary>
        public static string SearchReplacingMessage => GetString("SearchReplacingMessage");

        /// <summary>
        /// アイテム一覧を該当するアイテムにスクロールする
        /// </summary>
        public static string CommandTypeScrollToItemName => GetString("CommandTypeScrollToItemName");

        /// <summary>
        /// アイテム一覧を該当するアイテムにスクロールさせます。
        /// </summary>
        public static string CommandTypeScrollToItemDesc => GetString("CommandTypeScrollToItemDesc");

        /// <summary>
        /// 検索結果
        /// </summary>
        public static string SearchResultExpanderHeader => GetString("SearchResultExpanderHeader");

        /// <summary>
        /// アイテム
        /// </summary>
        public static string SearchResultItemColumnHeader => GetString("SearchResultItemColumnHeader");

        /// <summary>
        /// 開始
        /// </summary>
        public static string SearchResultFrameColumnHeader => GetString("SearchResultFrameColumnHeader");

        /// <summary>
        /// レイヤー
        /// </summary>
        public static string SearchResultLayerColumnHeader => GetString("SearchResultLayerColumnHeader");

        /// <summary>
        /// ヒットした文字列
        /// </summary>
        public static string SearchResultHitTextColumnHeader => GetString("SearchResultHitTextColumnHeader");

        /// <summary>
        /// 音量
        /// </summary>
        public static string VolumeEffectName => GetString("VolumeEffectName");

        /// <summary>
        /// 基礎
        /// </summary>
        public static string AudioEffectCategoryBasicName => GetString("AudioEffectCategoryBasicName");

        /// <summary>
        /// オーディオエフェクト
        /// </summary>
        public static string AudioEffectGroupName => GetString("AudioEffectGroupName");

        /// <summary>
        /// Audio Effect
        /// </summary>
        public static string AudioEffectCategoryName => GetString("AudioEffectCategoryName");

        /// <summary>
        /// パン
        /// </summary>
        public static string PanEffectName => GetString("PanEffectName");

        /// <summary>
        /// Audio Filter
        /// </summary>
        public static string AudioFilterCategoryName => GetString("AudioFilterCategoryName");

        /// <summary>
        /// ノイズ
        /// </summary>
        public static string AudioNoiseEffectName => GetString("AudioNoiseEffectName");

        /// <summary>
        /// 強さ[dB]
        /// </summary>
        public static string AudioNoiseStrengthName => GetString("AudioNoiseStrengthName");

        /// <summary>
        /// 全体の強さを設定します。(デシベル)
        /// </summary>
        public static string AudioNoiseStrengthDesc => GetString("AudioNoiseStrengthDesc");

        /// <summary>
        /// 振幅[dB]
        /// </summary>
        public static string AudioNoiseAmplitudeName => GetString("AudioNoiseAmplitudeName");

        /// <summary>
        /// 各ノイズの振幅を設定します。(デシベル)
        /// </summary>
        public static string AudioNoiseAmplitudeDesc => GetString("AudioNoiseAmplitudeDesc");

        /// <summary>
        /// 音波
        /// </summary>
        public static string AcousticWaveEffectName => GetString("AcousticWaveEffectName");

        /// <summary>
        /// 強さ[dB]
        /// </summary>
        public static string AcousticWaveStrengthName => GetString("AcousticWaveStrengthName");

        /// <summary>
        /// 全体の強さを設定します。(デシベル)
        /// </summary>
        public static string AcousticWaveStrengthDesc => GetString("AcousticWaveStrengthDesc");

        /// <summary>
        /// 振幅[dB]
        /// </summary>
        public static string AcousticWaveAmplitudeName => GetString("AcousticWaveAmplitudeName");

        /// <summary>
        /// 波の振幅を設定します。(デシベル)
        /// </summary>
        public static string AcousticWaveAmplitudeDesc => GetString("AcousticWaveAmplitudeDesc");

        /// <summary>
        /// 周波数[Hz]
        /// </summary>
        public static string AcousticWaveFrequencyName => GetString("AcousticWaveFrequencyName");

        /// <summary>
        /// 波の周波数を設定します。
        /// </summary>
        public static string AcousticWaveFrequencyDesc => GetString("AcousticWaveFrequencyDesc");

        /// <summary>
        /// サイン波
        /// </summary>
        public static string AcousticWaveTypeSineName => GetString("AcousticWaveTypeSineName");

        /// <summary>
        /// サイン波の周波数特性を持つ複数の信号の合成（なめらかな音波）
        /// </summary>
        public static string AcousticWaveTypeSineDesc => GetString("AcousticWaveTypeSineDesc");

        /// <summary>
        /// 矩形波
        /// </summary>
        public static string AcousticWaveTypeSquareName => GetString("AcousticWaveTypeSquareName");

        /// <summary>
        /// サイン波の周波数特性を持つ信号の正負交互の合成（ブザー音）
        /// </summary>
        public static string AcousticWaveTypeSquareDesc => GetString("AcousticWaveTypeSquareDesc");

        /// <summary>
        /// 三角波
        /// </summary>
        public static string AcousticWaveTypeTriangleName => GetString("AcousticWaveTypeTriangleName");

        /// <summary>
        /// サイン波の正負交互の合成（なめらかなブザー音）
        /// </summary>
        public static string AcousticWaveTypeTriangleDesc => GetString("AcousticWaveTypeTriangleDesc");

        /// <summary>
        /// 鋸波
        /// </summary>
        public static string AcousticWaveTypeSawtoothName => GetString("AcousticWaveTypeSawtoothName");

        /// <summary>
        /// サイン波のある周波数のみで構成した合成（金管楽器の音）
        /// </summary>
        public static string AcousticWaveTypeSawtoothDesc => GetString("AcousticWaveTypeSawtoothDesc");

        /// <summary>
        /// 音の波
        /// </summary>
        public static string AcousticWaveTypeName => GetString("AcousticWaveTypeName");

        /// <summary>
        /// 音の波形を選択します。
        /// </summary>
        public static string AcousticWaveTypeDesc => GetString("AcousticWaveTypeDesc");

        /// <summary>
        /// ラ 27.5Hz
        /// </summary>
        public static string ToneA0Name => GetString("ToneA0Name");

        /// <summary>
        /// ラ＃ 29.14Hz
        /// </summary>
        public static string ToneAS0Name => GetString("ToneAS0Name");

        /// <summary>
        /// シ 30.87Hz
        /// </summary>
        public static string ToneB0Name => GetString("ToneB0Name");

        /// <summary>
        /// ド 32.7Hz
        /// </summary>
        public static string ToneC1Name => GetString("ToneC1Name");

        /// <summary>
        /// ド＃ 34.65Hz
        /// </summary>
        public static string ToneCS1Name => GetString("ToneCS1Name");

        /// <summary>
        /// レ 36.71Hz
        /// </summary>
        public static string ToneD1Name => GetString("ToneD1Name");

        /// <summary>
        /// レ＃ 38.89Hz
        /// </summary>
        public static string ToneDS1Name => GetString("ToneDS1Name");

        /// <summary>
        /// ミ 41.2Hz
        /// </summary>
        public static string ToneE1Name => GetString("ToneE1Name");

        /// <summary>
        /// ファ 43.65Hz
        /// </summary>
        public static string ToneF1Name => GetString("ToneF1Name");

        /// <summary>
        /// ファ＃ 46.25Hz
        /// </summary>
        public static string ToneFS1Name => GetString("ToneFS1Name");

        /// <summary>
        /// ソ 49Hz
        /// </summary>
        public static string ToneG1Name => GetString("ToneG1Name");

        /// <summary>
        /// ソ＃ 51.91Hz
        /// </summary>
        public static string ToneGS1Name => GetString("ToneGS1Name");

        /// <summary>
        /// ラ 55Hz
        /// </summary>
        public static string ToneA1Name => GetString("ToneA1Name");

        /// <summary>
        /// ラ＃ 58.27Hz
        /// </summary>
        public static string ToneAS1Name => GetString("ToneAS1Name");

        /// <summary>
        /// シ 61.74Hz
        /// </summary>
        public static string ToneB1Name => GetString("ToneB1Name");

        /// <summary>
        /// ド 65.41Hz
        /// </summary>
        public static string ToneC2Name => GetString("ToneC2Name");

        /// <summary>
        /// ド＃ 69.3Hz
        /// </summary>
        public static string ToneCS2Name => GetString("ToneCS2Name");

        /// <summary>
        /// レ 73.42Hz
        /// </summary>
        public static string ToneD2Name => GetString("ToneD2Name");

        /// <summary>
        /// レ＃ 77.78Hz
        /// </summary>
        public static string ToneDS2Name => GetString("ToneDS2Name");

        /// <summary>
        /// ミ 82.41Hz
        /// </summary>
        public static string ToneE2Name => GetString("ToneE2Name");

        /// <summary>
        /// ファ 87.31Hz
        /// </summary>
        public static string ToneF2Name => GetString("ToneF2Name");

        /// <summary>
        /// ファ＃ 92.5Hz
        /// </summary>
        public static string ToneFS2Name => GetString("ToneFS2Name");

        /// <summary>
        /// ソ 98Hz
        /// </summary>
        public static string ToneG2Name => GetString("ToneG2Name");

        /// <summary>
        /// ソ＃ 103.83Hz
        /// </summary>
        public static string ToneGS2Name => GetString("ToneGS2Name");

        /// <summary>
        /// ラ 110Hz
        /// </summary>
        public static string ToneA2Name => GetString("ToneA2Name");

        /// <summary>
        /// ラ＃ 116.54Hz
        /// </summary>
        public static string ToneAS2Name => GetString("ToneAS2Name");

        /// <summary>
        /// シ 123.47Hz
        /// </summary>
        public static string ToneB2Name => GetString("ToneB2Name");

        /// <summary>
        /// ド 130.81Hz
        /// </summary>
        public static string ToneC3Name => GetString("ToneC3Name");

        /// <summary>
        /// ド＃ 138.59Hz
        /// </summary>
        public static string ToneCS3Name => GetString("ToneCS3Name");

        /// <summary>
        /// レ 146.83Hz
        /// </summary>
        public static string ToneD3Name => GetString("ToneD3Name");

        /// <summary>
        /// レ＃ 155.56Hz
        /// </summary>
        public static string ToneDS3Name => GetString("ToneDS3Name");

        /// <summary>
        /// ミ 164.81Hz
        /// </summary>
        public static string ToneE3Name => GetString("ToneE3Name");

        /// <summary>
        /// ファ 174.61Hz
        /// </summary>
        public static string ToneF3Name => GetString("ToneF3Name");

        /// <summary>
        /// ファ＃ 185Hz
        /// </summary>
        public static string ToneFS3Name => GetString("ToneFS3Name");

        /// <summary>
        /// ソ 196Hz
        /// </summary>
        public static string ToneG3Name => GetString("ToneG3Name");

        /// <summary>
        /// ソ＃ 207.65Hz
        /// </summary>
        public static string ToneGS3Name => GetString("ToneGS3Name");

        /// <summary>
        /// ラ 220Hz
        /// </summary>
        public static string ToneA3Name => GetString("ToneA3Name");

        /// <summary>
        /// ラ＃ 233.08Hz
        /// </summary>
        public static string ToneAS3Name => GetString("ToneAS3Name");

        /// <summary>
        /// シ 246.94Hz
        /// </summary>
        public static string ToneB3Name => GetString("ToneB3Name");

        /// <summary>
        /// ド 261.63Hz(ピアノ中音)
        /// </summary>
        public static string ToneC4Name => GetString("ToneC4Name");

        /// <summary>
        /// ド＃ 277.18Hz
        /// </summary>
        public static string ToneCS4Name => GetString("ToneCS4Name");

        /// <summary>
        /// レ 293.66Hz
        /// </summary>
        public static string ToneD4Name => GetString("ToneD4Name");

        /// <summary>
        /// レ＃ 311.13Hz
        /// </summary>
        public static string ToneDS4Name => GetString("ToneDS4Name");

        /// <summary>
        /// ミ 329.63Hz
        /// </summary>
        public static string ToneE4Name => GetString("ToneE4Name");

        /// <summary>
        /// ファ 349.23Hz
        /// </summary>
        public static string ToneF4Name => GetString("ToneF4Name");

        /// <summary>
        /// ファ＃ 369.99Hz
        /// </summary>
        public static string ToneFS4Name => GetString("ToneFS4Name");

        /// <summary>
        /// ソ 392Hz
        /// </summary>
        public static string ToneG4Name => GetString("ToneG4Name");

        /// <summary>
        /// ソ＃ 415.3Hz
        /// </summary>
        public static string ToneGS4Name => GetString("ToneGS4Name");

        /// <summary>
        /// ラ 440Hz
        /// </summary>
        public static string ToneA4Name => GetString("ToneA4Name");

        /// <summary>
        /// ラ＃ 466.16Hz
        /// </summary>
        public static string ToneAS4Name => GetString("ToneAS4Name");

        /// <summary>
        /// シ 493.88Hz
        /// </summary>
        public static string ToneB4Name => GetString("ToneB4Name");

        /// <summary>
        /// ド 523.25Hz
        /// </summary>
        public static string ToneC5Name => GetString("ToneC5Name");

        /// <summary>
        /// ド＃ 554.37Hz
        /// </summary>
        public static string ToneCS5Name => GetString("ToneCS5Name");

        /// <summary>
        /// レ 587.33Hz
        /// </summary>
        public static string ToneD5Name => GetString("ToneD5Name");

        /// <summary>
        /// レ＃ 622.25Hz
        /// </summary>
        public static string ToneDS5Name => GetString("ToneDS5Name");

        /// <summary>
        /// ミ 659.25Hz
        /// </summary>
        public static string ToneE5Name => GetString("ToneE5Name");

        /// <summary>
        /// ファ 698.46Hz
        /// </summary>
        public static string ToneF5Name => GetString("ToneF5Name");

        /// <summary>
        /// ファ＃ 739.99Hz
        /// </summary>
        public static string ToneFS5Name => GetString("ToneFS5Name");

        /// <summary>
        /// ソ 783.99Hz
        /// </summary>
        public static string ToneG5Name => GetString("ToneG5Name");

        /// <summary>
        /// ソ＃ 830.61Hz
        /// </summary>
        public static string ToneGS5Name => GetString("ToneGS5Name");

        /// <summary>
        /// ラ 880Hz
        /// </summary>
        public static string ToneA5Name => GetString("ToneA5Name");

        /// <summary>
        /// ラ＃ 932.33Hz
        /// </summary>
        public static string ToneAS5Name => GetString("ToneAS5Name");

        /// <summary>
        /// シ 987.77Hz
        /// </summary>
        public static string ToneB5Name => GetString("ToneB5Name");

        /// <summary>
        /// ド 1046.5Hz
        /// </summary>
        public static string ToneC6Name => GetString("ToneC6Name");

        /// <summary>
        /// ド＃ 1108.73Hz
        /// </summary>
        public static string ToneCS6Name => GetString("ToneCS6Name");

        /// <summary>
        /// レ 1174.66Hz
        /// </summary>
        public static string ToneD6Name => GetString("ToneD6Name");

        /// <summary>
        /// レ＃ 1244.51Hz
        /// </summary>
        public static string ToneDS6Name => GetString("ToneDS6Name");

        /// <summary>
        /// ミ 1318.51Hz
        /// </summary>
        public static string ToneE6Name => GetString("ToneE6Name");

        /// <summary>
        /// ファ 1396.91Hz
        /// </summary>
        public static string ToneF6Name => GetString("ToneF6Name");

        /// <summary>
        /// ファ＃ 1479.98Hz
        /// </summary>
        public static string ToneFS6Name => GetString("ToneFS6Name");

        /// <summary>
        /// ソ 1567.98Hz
        /// </summary>
        public static string ToneG6Name => GetString("ToneG6Name");

        /// <summary>
        /// ソ＃ 1661.22Hz
        /// </summary>
        public static string ToneGS6Name => GetString("ToneGS6Name");

        /// <summary>
        /// ラ 1760Hz
        /// </summary>
        public static string ToneA6Name => GetString("ToneA6Name");

        /// <summary>
        /// ラ＃ 1864.66Hz
        /// </summary>
        public static string ToneAS6Name => GetString("ToneAS6Name");

        /// <summary>
        /// シ 1975.53Hz
        /// </summary>
        public static string ToneB6Name => GetString("ToneB6Name");

        /// <summary>
        /// ド 2093Hz
        /// </summary>
        public static string ToneC7Name => GetString("ToneC7Name");

        /// <summary>
        /// ド＃ 2217.46Hz
        /// </summary>
        public static string ToneCS7Name => GetString("ToneCS7Name");

        /// <summary>
        /// レ 2349.32Hz
        /// </summary>
        public static string ToneD7Name => GetString("ToneD7Name");

        /// <summary>
        /// レ＃ 2489.02Hz
        /// </summary>
        public static string ToneDS7Name => GetString("ToneDS7Name");

        /// <summary>
        /// ミ 2637.02Hz
        /// </summary>
        public static string ToneE7Name => GetString("ToneE7Name");

        /// <summary>
        /// ファ 2793.83Hz
        /// </summary>
        public static string ToneF7Name => GetString("ToneF7Name");

        /// <summary>
        /// ファ＃ 2959.96Hz
        /// </summary>
        public static string ToneFS7Name => GetString("ToneFS7Name");

        /// <summary>
        /// ソ 3135.96Hz
        /// </summary>
        public static string ToneG7Name => GetString("ToneG7Name");

        /// <summary>
        /// ソ＃ 3322.44Hz
        /// </summary>
        public static string ToneGS7Name => GetString("ToneGS7Name");

        /// <summary>
        /// ラ 3520Hz
        /// </summary>
        public static string ToneA7Name => GetString("ToneA7Name");

        /// <summary>
        /// ラ＃ 3729.31Hz
        /// </summary>
        public static string ToneAS7Name => GetString("ToneAS7Name");

        /// <summary>
        /// シ 3951.07Hz
        /// </summary>
        public static string ToneB7Name => GetString("ToneB7Name");

        /// <summary>
        /// ド 4186.01Hz
        /// </summary>
        public static string ToneC8Name => GetString("ToneC8Name");

        /// <summary>
        /// ラ 27.5Hz 88鍵ピアノの最も左（低く）にある鍵盤
        /// </summary>
        public static string ToneA0Desc => GetString("ToneA0Desc");

        /// <summary>
        /// ラ＃ 29.14Hz
        /// </summary>
        public static string ToneAS0Desc => GetString("ToneAS0Desc");

        /// <summary>
        /// シ 30.87Hz
        /// </summary>
        public static string ToneB0Desc => GetString("ToneB0Desc");

        /// <summary>
        /// ド 32.7Hz
        /// </summary>
        public static string ToneC1Desc => GetString("ToneC1Desc");

        /// <summary>
        /// ド＃ 34.65Hz
        /// </summary>
        public static string ToneCS1Desc => GetString("ToneCS1Desc");

        /// <summary>
        /// レ 36.71Hz
        /// </summary>
        public static string ToneD1Desc => GetString("ToneD1Desc");

        /// <summary>
        /// レ＃ 38.89Hz
        /// </summary>
        public static string ToneDS1Desc => GetString("ToneDS1Desc");

        /// <summary>
        /// ミ 41.2Hz
        /// </summary>
        public static string ToneE1Desc => GetString("ToneE1Desc");

        /// <summary>
        /// ファ 43.65Hz
        /// </summary>
        public static string ToneF1Desc => GetString("ToneF1Desc");

        /// <summary>
        /// ファ＃ 46.25Hz
        /// </summary>
        public static string ToneFS1Desc => GetString("ToneFS1Desc");

        /// <summary>
        /// ソ 49Hz
        /// </summary>
        public static string ToneG1Desc => GetString("ToneG1Desc");

        /// <summary>
        /// ソ＃ 51.91Hz
        /// </summary>
        public static string ToneGS1Desc => GetString("ToneGS1Desc");

        /// <summary>
        /// ラ 55 Hz （ラ(基音) の８つ下。正確にはA (A = 440Hz の1/8) ）
        /// </summary>
        public static string ToneA1Desc => GetString("ToneA1Desc");

        /// <summary>
        /// ラ＃ 58.27Hz
        /// </summary>
        public static string ToneAS1Desc => GetString("ToneAS1Desc");

        /// <summary>
        /// シ 61.74Hz
        /// </summary>
        public static string ToneB1Desc => GetString("ToneB1Desc");

        /// <summary>
        /// ド 65.41Hz
        /// </summary>
        public static string ToneC2Desc => GetString("ToneC2Desc");

        /// <summary>
        /// ド＃ 69.3Hz
        /// </summary>
        public static string ToneCS2Desc => GetString("ToneCS2Desc");

        /// <summary>
        /// レ 73.42Hz
        /// </summary>
        public static string ToneD2Desc => GetString("ToneD2Desc");

        /// <summary>
        /// レ＃ 77.78Hz
        /// </summary>
        public static string ToneDS2Desc => GetString("ToneDS2Desc");

        /// <summary>
        /// ミ 82.41Hz
        /// </summary>
        public static string ToneE2Desc => GetString("ToneE2Desc");

        /// <summary>
        /// ファ 87.31Hz
        /// </summary>
        public static string ToneF2Desc => GetString("ToneF2Desc");

        /// <summary>
        /// ファ＃ 92.5Hz
        /// </summary>
        public static string ToneFS2Desc => GetString("ToneFS2Desc");

        /// <summary>
        /// ソ 98Hz
        /// </summary>
        public static string ToneG2Desc => GetString("ToneG2Desc");

        /// <summary>
        /// ソ＃ 103.83Hz
        /// </summary>
        public static string ToneGS2Desc => GetString("ToneGS2Desc");

        /// <summary>
        /// ラ 110Hz （ラ(基音) の４つ下。正確にはA (A = 440Hz の1/4) ）
        /// </summary>
        public static string ToneA2Desc => GetString("ToneA2Desc");

        /// <summary>
        /// ラ＃ 116.54Hz
        /// </summary>
        public static string ToneAS2Desc => GetString("ToneAS2Desc");

        /// <summary>
        /// シ 123.47Hz
        /// </summary>
        public static string ToneB2Desc => GetString("ToneB2Desc");

        /// <summary>
        /// ド 130.81Hz
        /// </summary>
        public static string ToneC3Desc => GetString("ToneC3Desc");

        /// <summary>
        /// ド＃ 138.59Hz
        /// </summary>
        public static string ToneCS3Desc => GetString("ToneCS3Desc");

        /// <summary>
        /// レ 146.83Hz
        /// </summary>
        public static string ToneD3Desc => GetString("ToneD3Desc");

        /// <summary>
        /// レ＃ 155.56Hz
        /// </summary>
        public static string ToneDS3Desc => GetString("ToneDS3Desc");

        /// <summary>
        /// ミ 164.81Hz
        /// </summary>
        public static string ToneE3Desc => GetString("ToneE3Desc");

        /// <summary>
        /// ファ 174.61Hz
        /// </summary>
        public static string ToneF3Desc => GetString("ToneF3Desc");
    }
}

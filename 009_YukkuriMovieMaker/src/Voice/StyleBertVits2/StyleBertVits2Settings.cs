/*
 * Stores the Style-Bert-VITS2 server address and the model list last read from it, under the voice
 * settings. LoadSpeakersAsync refreshes that list, and FindModelInfo looks up a model by one of
 * its files. StyleBertVits2ModelInfo maps one entry of the server's model JSON.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    /// <summary>
    /// Style-Bert-VITS2(エディタ用サーバー)の待ち受け先と、そこから読み出したモデル一覧
    /// </summary>
    internal class StyleBertVits2Settings : SettingsBase<StyleBertVits2Settings>
    {
        public override SettingsCategory Category => SettingsCategory.Voice;
        public override string Name => "Style-Bert-VITS2";
        public override bool HasSettingView => false;
        /// <summary>
        /// There is no setting view. HasSettingView is false, so this null value is not meant to be
        /// shown.
        /// </summary>
        public override object SettingView => null!;

        string url = "http://127.0.0.1:8000/";
        public string Url { get => url; set => Set(ref url, value); }

        /// <summary>
        /// Starts as an empty array, not null, so lookups work before the first load.
        /// </summary>
        StyleBertVits2ModelInfo[]? speakers = [];
        public StyleBertVits2ModelInfo[]? Speakers { get => speakers; set => Set(ref speakers, value); }

        bool isUpdateModelListOnce;
        /// <summary>一度でもモデル一覧を読み出したか</summary>
        public bool IsUpdateModelListOnce { get => isUpdateModelListOnce; set => Set(ref isUpdateModelListOnce, value); }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Speakers is replaced before the flag is set. If the request throws, both keep their old
        /// values.
        /// </summary>
        public async Task LoadSpeakersAsync()
        {
            Speakers = await new StyleBertVits2API(Url).GetModelsInfoAsync();
            IsUpdateModelListOnce = true;
        }

        /// <summary>
        /// モデルファイルを持つモデルの情報。見つからなければnull。
        /// </summary>
        public StyleBertVits2ModelInfo? FindModelInfo(string modelFile)
        {
            // The file name must match exactly. Null Speakers, or no model with that file, gives
            // null.
            return Speakers?.FirstOrDefault(x => x.Files.Contains(modelFile));
        }
    }

    /// <summary>
    /// サーバーのモデル情報(/api/models_info の1件)
    /// </summary>
    internal class StyleBertVits2ModelInfo
    {
        /// <summary>
        /// The JSON property names follow the server's models_info fields. Speakers stays null when
        /// the server omits that field.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; } = string.Empty;
        [JsonProperty("files")]
        public string[] Files { get; set; } = [];
        [JsonProperty("styles")]
        public string[] Styles { get; set; } = [];
        [JsonProperty("speakers")]
        public string[]? Speakers { get; set; }
    }
}

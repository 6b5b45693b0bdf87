using Newtonsoft.Json;
using System.Collections.Generic;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// 合成用のパラメータ
    /// </summary>
    public class COEIROINK2SynthesisParam
    {
        /// <summary>
        /// 話者のUUID
        /// </summary>
        [JsonProperty("speakerUuid")]
        public string SpeakerUuid { get; set; }
        /// <summary>
        /// スタイルID
        /// </summary>
        [JsonProperty("styleId")]
        public int StyleId { get; set; }
        /// <summary>
        /// テキスト
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }
        /// <summary>
        /// 音素関連のパラメータ
        /// </summary>
        [JsonProperty("prosodyDetail")]
        public List<List<COEIROINK2Mora>> ProsodyDetail { get; set; }
        /// <summary>
        /// 話速の初期値
        /// </summary>
        [JsonProperty("speedScale")]
        public double SpeedScale { get; set; }
        /// <summary>
        /// 音量の初期値
        /// </summary>
        [JsonProperty("volumeScale")]
        public double VolumeScale { get; set; }
        /// <summary>
        /// 音高の初期値
        /// </summary>
        [JsonProperty("pitchScale")]
        public double PitchScale { get; set; }
        /// <summary>
        /// 抑揚の初期値
        /// </summary>
        [JsonProperty("intonationScale")]
        public double IntonationScale { get; set; }
        /// <summary>
        /// 音声の前の無音時間
        /// </summary>
        [JsonProperty("prePhonemeLength")]
        public double PrePhonemeLength { get; set; }
        /// <summary>
        /// 音声の後の無音時間
        /// </summary>
        [JsonProperty("postPhonemeLength")]
        public double PostPhonemeLength { get; set; }
        /// <summary>
        /// 出力サンプリングレート
        /// </summary>
        [JsonProperty("outputSamplingRate")]
        public int OutputSamplingRate { get; set; }
        /// <summary>
        /// 音声を合成する際に使うアルゴリズム
        /// </summary>
        [JsonProperty("processingAlgorithm")]
        public COEIROINK2ProcessingAlgorithm ProcessingAlgorithm { get; set; }
    }
}

/*
 * Turns a speaker's supported-features JSON object into a set of read-only flags, with one flag
 * for each feature key. All reading happens once, in the constructor, and the properties never
 * change after that.
 */
using Newtonsoft.Json.Linq;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// 参考: https://github.com/VOICEVOX/voicevox_engine/blob/master/voicevox_engine/model.py(SpeakerSupportedFeatures)
    /// </summary>
    public class VOICEVOXSupportedFeatures
    {
        public bool AdjustMoraPitch { get; }
        public bool AdjustPhonemeLength { get; }
        public bool AdjustSpeedScale { get; }
        public bool AdjustPitchScale { get; }
        public bool AdjustIntonationScale { get; }
        public bool AdjustVolumeScale { get; }
        public bool AdjustPauseLength { get; }
        public bool InterrogativeUpspeak { get; }
        public bool SynthesisMorphing { get; }
        public bool Sing { get; }
        public bool ManageLibrary { get; }
        public bool ReturnResourceUrl { get; }

        public VOICEVOXSupportedFeatures(JToken? json)
        {
            if(json is null)
            {
                // With no features object, seven adjustments are switched on: mora pitch, phoneme
                // length, speed, pitch, intonation, volume and interrogative upspeak. Pause
                // length, morphing, sing, library management and resource URL keep their default
                // of false.
                AdjustMoraPitch = AdjustPhonemeLength = AdjustSpeedScale = AdjustPitchScale = AdjustIntonationScale = AdjustVolumeScale = InterrogativeUpspeak = true;
                return;
            }
            // Each snake_case key is read separately. A key missing from the object gives false,
            // so an absent key and an explicit false cannot be told apart afterwards.
            AdjustMoraPitch = json["adjust_mora_pitch"]?.Value<bool>() ?? false;
            AdjustPhonemeLength = json["adjust_phoneme_length"]?.Value<bool>() ?? false;
            AdjustSpeedScale = json["adjust_speed_scale"]?.Value<bool>() ?? false;
            AdjustPitchScale = json["adjust_pitch_scale"]?.Value<bool>() ?? false;
            AdjustIntonationScale = json["adjust_intonation_scale"]?.Value<bool>() ?? false;
            AdjustVolumeScale = json["adjust_volume_scale"]?.Value<bool>() ?? false;
            AdjustPauseLength = json["adjust_pause_length"]?.Value<bool>() ?? false;
            InterrogativeUpspeak = json["interrogative_upspeak"]?.Value<bool>() ?? false;
            SynthesisMorphing = json["synthesis_morphing"]?.Value<bool>() ?? false;
            Sing = json["sing"]?.Value<bool>() ?? false;
            ManageLibrary = json["manage_library"]?.Value<bool>() ?? false;
            ReturnResourceUrl = json["return_resource_url"]?.Value<bool>() ?? false;
        }
    }
}

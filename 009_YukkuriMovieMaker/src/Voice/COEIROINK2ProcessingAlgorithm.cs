/*
 * Processing algorithm choices for COEIROINK2. The StringEnumConverter writes and reads each value
 * as its EnumMember string, such as "world" for World, rather than as a number.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace YukkuriMovieMaker.Voice
{
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum COEIROINK2ProcessingAlgorithm
    {
        [Display(Name = "TD-PSOLA")]
        [EnumMember(Value = "td-psola")]
        TdPsola,
        [Display(Name = "WORLD")]
        [EnumMember(Value = "world")]
        World,
        [Display(Name = "RESAMPLING")]
        [EnumMember(Value = "resampling")]
        Resampling,
    }
}

/*
 * Range validation over TimeSpan values, where RangeAttribute parses the string bounds as TimeSpan
 * when it validates.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// With no arguments, the allowed range runs from zero up to 23:59:59.99; the two-string
    /// constructor takes custom bounds in the same format.
    /// </summary>
    public class TimeSpanRangeAttribute : RangeAttribute
    {
        /// <summary>
        /// <see cref="TimeSpan"/>でのRangeAttribute
        /// </summary>
        public TimeSpanRangeAttribute() : base(typeof(TimeSpan), "00:00:00.00", "23:59:59.99")
        {
        }

        /// <summary>
        /// <see cref="TimeSpan"/>でのRangeAttribute
        /// </summary>
        /// <param name="minimum">hh:mm:ss.ss</param>
        /// <param name="maximum">hh:mm:ss.ss</param>
        public TimeSpanRangeAttribute(string minimum, string maximum) : base(typeof(TimeSpan), minimum, maximum)
        {
        }
    }
}

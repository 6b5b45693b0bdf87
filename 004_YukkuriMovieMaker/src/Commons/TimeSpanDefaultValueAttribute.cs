using System.ComponentModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// <see cref="TimeSpan"/>のフォーマットに対応したDefaultValueAttribute
    /// </summary>
    public class TimeSpanDefaultValueAttribute : DefaultValueAttribute
    {
        /// <summary>
        /// <see cref="TimeSpan"/>のDefaultValueAttribute
        /// </summary>
        public TimeSpanDefaultValueAttribute() : base(typeof(TimeSpan), "00:00:00.00")
        {
        }

        /// <summary>
        /// <see cref="TimeSpan"/>のDefaultValueAttribute
        /// </summary>
        /// <param name="value">hh:mm:ss.ss</param>
        public TimeSpanDefaultValueAttribute(string value) : base(typeof(TimeSpan), value)
        {
        }
    }
}

/*
 * Turns a TimelineResourceType value into its display name by reading the DisplayAttribute on the
 * matching enum field.
 */
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Project
{
    public static class TimelineResourceTypeEx
    {
        public static string ToDisplayString(this TimelineResourceType type)
        {
            var t = type.GetType();
            if (t is null)
            {
                return null;
            }
            // A value with no named field, such as an undefined number whose ToString gives
            // digits, finds no field and returns null. A field without DisplayAttribute also ends
            // in null, through FirstOrDefault.
            var field = t.GetField(type.ToString());
            if (field is null)
            {
                return null;
            }
            var attrs = field.GetCustomAttributes(typeof(DisplayAttribute), false);
            if (attrs is null)
            {
                return null;
            }
            var attr = attrs.OfType<DisplayAttribute>();
            if (attr is null)
            {
                return null;
            }
            return attr.FirstOrDefault()?.GetName();
        }
    }
}

/*
 * Display formats for the timer shape. Each label is the literal string given, with Name and
 * Description equal and no ResourceType, so nothing is localized. Values are implicit, 0 to 8 in
 * declaration order.
 */
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Project.Items
{
    public enum TimerShapeFormat
    {
        [Display(Name = "1", Description = "1")]
        s,
        [Display(Name = "01", Description = "01")]
        ss,
        [Display(Name = "001", Description = "001")]
        sss,
        [Display(Name = "0001", Description = "0001")]
        ssss,
        [Display(Name = "01.00", Description = "01.00")]
        ssff,
        [Display(Name = "00:01", Description = "00:01")]
        mmss,
        [Display(Name = "00:01.00", Description = "00:01.00")]
        mmssff,
        [Display(Name = "00:00:01", Description = "00:00:01")]
        hhmmss,
        [Display(Name = "00:00:01.00", Description = "00:00:01.00")]
        hhmmssff,
    }
}

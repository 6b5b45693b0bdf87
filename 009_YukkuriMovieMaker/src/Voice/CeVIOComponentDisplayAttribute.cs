/*
 * Supplies display metadata for a CeVIO component slider at run time. It takes both the label and
 * the description from the instance's Key property, read by reflection.
 */
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Voice
{
    public class CeVIOComponentDisplayAttribute : CustomDisplayAttributeBase
    {
        public override string? GetGroupName(object instance) => null;

        /// <summary>
        /// If the instance has no public Key property, GetProperty returns null and this line
        /// throws a NullReferenceException.
        /// </summary>
        public override string GetName(object instance) => (string)instance.GetType().GetProperty(nameof(CeVIOComponentParameter.Key))!.GetValue(instance)!;

        public override string GetDescription(object instance) => (string)instance.GetType().GetProperty(nameof(CeVIOComponentParameter.Key))!.GetValue(instance)!;

        public override bool? GetAutoGenerateField(object instance) => false;

        public override int? GetOrder(object instance) => 0;

        public override bool? GetAutoGenerateFilter(object instance) => true;
    }
}

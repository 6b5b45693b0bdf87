using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.ItemEditor
{
    /// <summary>
    /// A property's display texts worked out from the object that owns it, for properties whose
    /// name or order depends on the instance (a fixed <see cref="DisplayAttribute"/> is wrapped by
    /// <see cref="CustomDisplayAttribute"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class CustomDisplayAttributeBase : Attribute
    {
        public abstract string? GetGroupName(object instance);
        public abstract string GetName(object instance);
        public abstract string GetDescription(object instance);
        public abstract bool? GetAutoGenerateField(object instance);
        public abstract int? GetOrder(object instance);
        public abstract bool? GetAutoGenerateFilter(object instance);
    }

    /// <summary>A <see cref="DisplayAttribute"/> seen as a <see cref="CustomDisplayAttributeBase"/>.</summary>
    public class CustomDisplayAttribute(DisplayAttribute display) : CustomDisplayAttributeBase
    {
        public override string? GetGroupName(object instance) => display.GetGroupName();
        public override string GetName(object instance) => display.GetName() ?? string.Empty;
        public override string GetDescription(object instance) => display.GetDescription() ?? string.Empty;
        public override bool? GetAutoGenerateField(object instance) => display.GetAutoGenerateField();
        public override int? GetOrder(object instance) => display.GetOrder();
        public override bool? GetAutoGenerateFilter(object instance) => display.GetAutoGenerateFilter();
    }

    /// <summary>An attribute that decides when its property's editor is visible, by a binding to the property's owner.</summary>
    public interface ICustomVisibilityAttribute
    {
        System.Windows.Data.Binding? GetBinding(object item);
    }
}

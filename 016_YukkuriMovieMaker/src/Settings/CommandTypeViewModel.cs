/*
 * Wraps a CommandType for display, reading the DisplayAttribute on its enum field by reflection on
 * every access; Visible follows the attribute's AutoGenerateField and is true when that is unset
 * or the attribute is absent.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;
namespace YukkuriMovieMaker.Settings;

public class CommandTypeViewModel(CommandType value)
{
    public string? DisplayName => (Attribute.GetCustomAttribute(typeof(CommandType).GetField(Value.ToString())!, typeof(DisplayAttribute)) as DisplayAttribute)?.GetName();
    public bool Visible => (Attribute.GetCustomAttribute(typeof(CommandType).GetField(Value.ToString())!, typeof(DisplayAttribute)) as DisplayAttribute)?.GetAutoGenerateField() ?? true;
    public CommandType Value { get; } = value;
}

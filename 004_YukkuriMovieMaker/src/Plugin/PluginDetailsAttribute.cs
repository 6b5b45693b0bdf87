/*
 * Optional author name and content ID metadata attached to a plugin class.
 */
using System;
using YukkuriMovieMaker.Plugin.Update;

namespace YukkuriMovieMaker.Plugin;

[AttributeUsage(AttributeTargets.Class)]
public class PluginDetailsAttribute : Attribute
{
    public string? AuthorName { get; set; }

    public string? ContentId { get; set; }
}

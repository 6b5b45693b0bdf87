/*
 * Frame span of an item with one fixed list of direct groups and one bus (null when none);
 * EndFrame stays settable so that neighbouring spans can be merged.
 */
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio;

/// <summary>
/// アイテムのタイムラインのうち、グループのエンベロープに従える区間
/// </summary>
internal class AudioGroupSegment
{
    public int StartFrame { get; set; }
    public int EndFrame { get; set; }

    public required List<GroupItem> DirectGroups { get; init; }
    public GroupItem? Owner { get; init; }

}

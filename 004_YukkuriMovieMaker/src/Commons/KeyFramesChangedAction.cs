/*
 * Kinds of change made to a key-frame list, from adding to clearing.
 */
namespace YukkuriMovieMaker.Commons;

public enum KeyFramesChangedAction
{
    Add,
    Remove,
    Replace,
    RemovesLeft,
    RemovesRight,
    Clear,
}

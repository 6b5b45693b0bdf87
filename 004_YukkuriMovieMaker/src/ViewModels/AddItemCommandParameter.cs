namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// Where an added item goes: the frame and the layer. Frame -1 means the current frame.
    /// </summary>
    public sealed record AddItemCommandParameter(int Frame, int Layer);

    /// <summary>
    /// Files to add as items, with the frame and the layer of the first one.
    /// </summary>
    public sealed record AddFileItemCommandParameter(int Frame, int Layer, IEnumerable<string> Files);
}

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The file groups whose files can be dropped on the timeline as items (video, audio, image).
    /// </summary>
    public class FileItemGroup(IEnumerable<FileGroup> groups)
    {
        public IReadOnlyList<FileGroup> Groups { get; } = groups.ToList();

        /// <summary>A file together with the group it belongs to.</summary>
        public record GroupedFile(FileGroup Group, string FilePath);
    }
}

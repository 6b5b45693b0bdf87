/*
 * Resource item that lists its file paths and can replace one path with another.
 */
namespace YukkuriMovieMaker.Project
{
    public interface IFileItem : IResourceItem
    {
        IEnumerable<string> GetFiles();
        void ReplaceFile(string from, string to);
    }
}

/*
 * Pairs a file path with the local time it was last recorded as used.
 */
namespace YukkuriMovieMaker.Settings
{

    public class RecentFile(string path)
    {
        public string Path { get; set; } = path;
        public DateTime Time { get; set; } = DateTime.Now;

        public void UpdateTime()
        {
            Time = DateTime.Now;
        }
    }
}

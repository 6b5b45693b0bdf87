/*
 * Holds a version string, set either through the property or the constructor.
 */
using YukkuriMovieMaker.Commons;

class FFmpegResourceInfo
{
    public string Version { get; set; }
    public FFmpegResourceInfo() { }
    public FFmpegResourceInfo(string version) { Version = version; }
}

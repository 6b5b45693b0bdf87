using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Exo
{
    /// <summary>
    /// What an .exo export (AviUtl object file) writes against: the timeline's video info, the
    /// folder beside the .exo for its extra files, and the AviUtl installation.
    /// </summary>
    public class ExoOutputDescription(VideoInfo videoInfo, string exoFilesDirectory, AviUtlDirectories aviUtl)
    {
        public VideoInfo VideoInfo { get; } = videoInfo;
        public string ExoFilesDirectory { get; } = exoFilesDirectory;
        public AviUtlDirectories AviUtl { get; } = aviUtl;
    }

    /// <summary>
    /// The folders of an AviUtl installation that an .exo export writes into.
    /// </summary>
    public class AviUtlDirectories
    {
        public string Root { get; }
        public string Script => System.IO.Path.Combine(Root, "script");
        public string Transition => System.IO.Path.Combine(Root, "transition");

        AviUtlDirectories(string root) => Root = root;

        public static bool TryCreate(string? aviUtlPath, out AviUtlDirectories directories)
        {
            directories = null!;
            if (string.IsNullOrEmpty(aviUtlPath)) return false;
            var root = System.IO.Directory.Exists(aviUtlPath) ? aviUtlPath : System.IO.Path.GetDirectoryName(aviUtlPath);
            if (string.IsNullOrEmpty(root) || !System.IO.Directory.Exists(root)) return false;
            directories = new AviUtlDirectories(root);
            return true;
        }
    }
}

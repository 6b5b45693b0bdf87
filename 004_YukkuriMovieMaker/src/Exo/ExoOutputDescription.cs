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
    /// The folders of an AviUtl installation that an .exo export writes into: the script and
    /// transition folders sit beside exedit.auf, in the AviUtl folder or its plugins folder.
    /// </summary>
    public class AviUtlDirectories
    {
        public string Root { get; }
        public string Exedit { get; }
        public string Script => System.IO.Path.Combine(Exedit, "script");
        public string Transition => System.IO.Path.Combine(Exedit, "transition");

        AviUtlDirectories(string root, string exedit) => (Root, Exedit) = (root, exedit);

        public static bool TryCreate(string? aviUtlPath, out AviUtlDirectories directories)
        {
            directories = null!;
            if (string.IsNullOrEmpty(aviUtlPath)) return false;
            var root = System.IO.Directory.Exists(aviUtlPath) ? aviUtlPath : System.IO.Path.GetDirectoryName(aviUtlPath);
            if (string.IsNullOrEmpty(root) || !System.IO.Directory.Exists(root)) return false;
            var exedit = new[] { root, System.IO.Path.Combine(root, "plugins") }.FirstOrDefault(x => System.IO.File.Exists(System.IO.Path.Combine(x, "exedit.auf")));
            if (exedit is null) return false;
            directories = new AviUtlDirectories(root, exedit);
            return true;
        }
    }
}

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// One animation frame file of a part ("目/a.0.png").
    /// </summary>
    internal class AnimationTachiePartsFile
    {
        public string Path { get; set; }
        public string Name => System.IO.Path.GetFileName(Path);

        public AnimationTachiePartsFile(string path)
        {
            Path = path;
        }
    }
}

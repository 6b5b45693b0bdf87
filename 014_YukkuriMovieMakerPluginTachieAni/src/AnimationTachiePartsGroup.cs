using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie
{
    /// <summary>
    /// One part of a parts folder: "目/a.png" with its settings "目/a.ini" and its animation frames
    /// "目/a.0.png", "目/a.1.png", ... in frame order.
    /// </summary>
    internal class AnimationTachiePartsGroup
    {
        public string Path { get; private set; }
        public string Name => System.IO.Path.GetFileNameWithoutExtension(Path);
        public AnimationTachiePartsDirectory Parent { get; }
        public ObservableCollection<AnimationTachiePartsFile> Children { get; } = [];

        public AnimationTachiePartsGroup(AnimationTachiePartsDirectory parent, string path)
        {
            Parent = parent;
            Path = path;
            var name = System.IO.Path.GetFileNameWithoutExtension(path);
            var frames = System.IO.Directory.GetFiles(parent.Path, name + ".*.png")
                .Where(x => int.TryParse(System.IO.Path.GetFileNameWithoutExtension(x)[(name.Length + 1)..], out _))
                .OrderBy(x => int.Parse(System.IO.Path.GetFileNameWithoutExtension(x)[(name.Length + 1)..]));
            foreach (var frame in frames)
                Children.Add(new AnimationTachiePartsFile(frame));
        }

        /// <summary>
        /// Adds the next animation frame as a copy of the part file, numbered as the first frame
        /// the renderer does not find yet ("a.png" with "a.0.png" gives "a.1.png").
        /// </summary>
        public void AddFrame()
        {
            var frame = System.IO.Path.Combine(Parent.Path, $"{Name}.{AnimationTachieSource.GetPartsCount(Path) - 1}.png");
            File.Copy(Path, frame);
            Children.Add(new AnimationTachiePartsFile(frame));
        }

        /// <summary>
        /// Deletes the last animation frame; a part without frames is left as it is.
        /// </summary>
        public void RemoveFrame()
        {
            if (Children.Count == 0) return;
            File.Delete(Children[^1].Path);
            Children.RemoveAt(Children.Count - 1);
        }

        public bool CanRename(string name)
        {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
                && !name.Contains('.')
                && !File.Exists(System.IO.Path.Combine(Parent.Path, name + ".png"));
        }

        /// <summary>
        /// Renames the part file, its .ini and its frames to the new name.
        /// </summary>
        public void Rename(string name)
        {
            var oldName = System.IO.Path.GetFileNameWithoutExtension(Path);
            var newPath = System.IO.Path.Combine(Parent.Path, name + ".png");
            File.Move(Path, newPath);
            var ini = System.IO.Path.Combine(Parent.Path, oldName + ".ini");
            if (File.Exists(ini))
                File.Move(ini, System.IO.Path.Combine(Parent.Path, name + ".ini"));
            foreach (var file in Children)
            {
                var frame = System.IO.Path.GetFileName(file.Path)[oldName.Length..];
                var newFramePath = System.IO.Path.Combine(Parent.Path, name + frame);
                if (File.Exists(file.Path))
                    File.Move(file.Path, newFramePath);
                file.Path = newFramePath;
            }
            Path = newPath;
        }
    }

    /// <summary>
    /// A parts folder of a character folder ("目", "口", "髪", ...) and its parts.
    /// </summary>
    internal class AnimationTachiePartsDirectory
    {
        public string Path { get; }
        public string DirectoryName => System.IO.Path.GetFileName(Path);
        public ObservableCollection<AnimationTachiePartsGroup> Children { get; } = [];

        public AnimationTachiePartsDirectory(string path)
        {
            Path = path;
            foreach (var file in System.IO.Directory.GetFiles(path, "*.png").Where(x => !System.IO.Path.GetFileNameWithoutExtension(x).Contains('.')).Order())
                Children.Add(new AnimationTachiePartsGroup(this, file));
        }
    }
}

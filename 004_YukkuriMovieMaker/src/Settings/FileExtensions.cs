/*
 * An editable list of extension-to-FileType rules that decides which kind a file path is, seeded
 * with built-in defaults that are added only for extensions the list doesn't yet contain.
 */
using System.Collections.ObjectModel;
using System.IO;

namespace YukkuriMovieMaker.Settings
{

    public class FileExtensions : ObservableCollection<FileExtension>
    {
        public FileType GetFileType(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return FileType.None;
            // "clip.MP4" gives ".mp4", then "mp4"; a path without an extension gives an empty
            // string, which only matches entries whose Extention is empty.
            var ext = Path.GetExtension(filePath).ToLower();
            if (!string.IsNullOrEmpty(ext))
                ext = ext[1..];

            // An extension may appear under several kinds, so the distinct kinds are summed into
            // one flag value: "mp4" maps to both 動画 and 音声, "gif" to 動画 and 画像; no match gives
            // None.
            var result = (FileType)this.Where(x => x.Extention.Equals(ext, StringComparison.OrdinalIgnoreCase)).Select(x => x.FileType).Distinct().DefaultIfEmpty(FileType.None).Cast<int>().Sum();
            return result;
        }

        public void LoadDefaultExtensions()
        {
            // ToList evaluates the filter against the list as it was before any Add, so on an
            // empty list both the 動画 and 音声 entries for "mp4" get in; an extension already present
            // under any kind, compared case-sensitively, blocks all of its defaults.
            foreach (var item in GetDefaultExtensions().Where(x => !this.Any(fe => fe.Extention == x.Extention)).ToList())
            {
                Add(item);
            }
        }

        static IEnumerable<FileExtension> GetDefaultExtensions()
        {
            string[] videoAndAudios =
            [
                "mp4",
                "avi",
                "wmv",
                "3g2",
                "3gp",
                "3gp2",
                "3gpp",
                "m4v",
                "mov",
                "qt",
                "m2ts",
                "m2t",
                "mts",
                "ts",
                "mkv",
                "mpg",
                "mpeg",
                "webm",
            ];
            string[] videos =
            [
                "gif",
                "webp",
            ];
            string[] audios =
            [
                "mp3",
                "wav",
                "wma",
                "m4a",
                "mka",
                "aac",
                "adts",
                "flac",
                "ogg",
            ];
            string[] images =
            [
                "png",
                "jpg",
                "jpeg",
                "jpe",
                "jfif",
                "bmp",
                "dib",
                "gif",
                "ico",
                "tiff",
                "tif",
                "hdp",
                "dds",
                "dng",
                "heic",
                "heif",
                "hif",
                "avif",
                "jxr",
                "wdp",
                "webp",
                "psd",
                "psb",
                "svg",
            ];
            // Entries come out in this order: shared and video-only under 動画, shared and
            // audio-only under 音声, then images under 画像, so gif and webp end up under both 動画 and
            // 画像.
            foreach (var ext in videoAndAudios.Concat(videos))
            {
                yield return new FileExtension
                {
                    FileType = FileType.動画,
                    Extention = ext,
                };
            }
            foreach (var ext in videoAndAudios.Concat(audios))
            {
                yield return new FileExtension
                {
                    FileType = FileType.音声,
                    Extention = ext,
                };
            }
            foreach (var ext in images)
            {
                yield return new FileExtension
                {
                    FileType = FileType.画像,
                    Extention = ext,
                };
            }
        }
    }
}

/*
 * Detects data URIs whose payload is base64, reads the media type that sits between "data:" and
 * "base64,", maps that type to a file extension, and decodes the payload into a stream. IsBase64
 * is the gate for the rest: ParseMimeType, GetExtension and Write all assume the "base64," marker
 * is present.
 */
using System;
using System.IO;
using System.Linq;

namespace YukkuriMovieMaker.Project
{
    class Base64Data
    {
        /// <summary>
        /// True only when the text begins with "data:" and holds "base64," somewhere after it. Case
        /// matters, so "DATA:image/png;base64,..." fails.
        /// </summary>
        public static bool IsBase64(string data)
        {
            return data.StartsWith("data:") && data.Contains("base64,");
        }

        /// <summary>
        /// Takes the text from index 5 (just past "data:") up to the marker, splits it on ';', and
        /// returns the first piece that does not begin with "charset=", lowercased. Example:
        /// "data:text/plain;charset=utf-8;base64,..." gives "text/plain". Null comes back only when
        /// every piece starts with "charset=". If the marker is absent, IndexOf gives -1 and the
        /// range throws.
        /// </summary>
        static string? ParseMimeType(string data)
        {
            var base64Start = data.IndexOf("base64,");
            var mt = data[5..base64Start].Split(';');
            for (int i = 0; i < mt.Length; i++)
            {
                if (!mt[i].StartsWith("charset="))
                {
                    return mt[i].ToLower();
                }
            }

            return null;
        }

        /// <summary>
        /// Known types map to an extension with a leading dot, and several aliases share one. Any
        /// other type falls back to the last piece after splitting on '/', '-' and '.', with no
        /// leading dot: "image/x-foo" gives "foo". A null type stays null.
        /// </summary>
        public static string? GetExtension(string data)
        {
            var mimeType = ParseMimeType(data);
            var extension = mimeType switch
            {
                "image/avif" => ".avif",
                "image/bmp" or "image/x-bmp" or "image/x-ms-bmp" => ".bmp",
                "image/vnd.ms-dds" => ".dds",
                "image/dng" => ".dng",
                "image/gif" => ".gif",
                "image/vnd.ms-photo" => ".hdp",
                "image/heic" => ".heic",
                "image/heif" => ".heif",
                "image/vnd.microsoft.icon" or "image/x-icon" => ".ico",
                "image/jpeg" => ".jpg",
                "image/png" or "image/x-png" => ".png",
                "image/x-photoshop" => ".psd",
                "image/raw" => ".raw",
                "image/rw2" => ".rw2",
                "image/svg+xml" => ".svg",
                "image/tiff" or "image/x-tiff" => ".tiff",
                "image/webp" => ".webp",
                "audio/3gpp2" => ".3g2",
                "audio/aac" or "audio/vnd.dlna.adts" => ".aac",
                "audio/x-flac" => ".flac",
                "audio/mp4" => ".m4a",
                "audio/x-matroska" => ".mka",
                "audio/mpeg" or "audio/x-mpeg" => ".mp3",
                "audio/ogg" => ".ogg",
                "audio/wav" or "audio/x-wav" => ".wav",
                "audio/webm" => ".weba",
                "audio/x-ms-wma" => ".wma",
                "video/3gpp" => ".3gp",
                "video/3gpp2" => ".3g2",
                "video/x-matroska" => ".mkv",
                "video/x-msvideo" => ".avi",
                "video/mp4" => ".mp4",
                "video/mpeg" or "video/x-mpeg" => ".mpg",
                "video/mp2t" => ".ts",
                "video/ogg" => ".ogg",
                "video/opus" => ".opus",
                "video/quicktime" => ".mov",
                "video/webm" => ".webm",
                null => null,
                _ => mimeType.Split('/', '-', '.').Last(),
            };
            return extension;
        }

        /// <summary>
        /// 7 is the length of "base64,", so start points at the first payload character. The whole
        /// payload is decoded in memory before a single Write. Convert.FromBase64String throws
        /// FormatException on malformed text, and the stream is left open for the caller.
        /// </summary>
        public static void Write(Stream stream, string data)
        {
            var start = data.IndexOf("base64,") + 7;
            var bytes = Convert.FromBase64String(data[start..]);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

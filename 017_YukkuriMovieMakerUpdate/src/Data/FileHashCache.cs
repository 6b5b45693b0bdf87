/*
 * Keeps a hash for each file path and reuses it only while the file's size and last-write ticks
 * still match, so unchanged files need not be hashed again. A cache is read from a JSON file whose
 * name is derived from the application directory. A missing or unreadable file, or one made with a
 * different hash algorithm, gives an empty cache instead. TryGetHash, Set and RemoveEntriesExcept
 * share Entries under one lock, and Save copies Entries under that lock before writing.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Update.Data
{
    internal partial class FileHashCache
    {
        /// <summary>
        /// Guards Entries for every reader and writer here except LoadOrCreate, which runs before
        /// the instance is shared.
        /// </summary>
        private readonly object sync = new object();
        private static readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings();

        public Dictionary<string, FileHashCacheEntry> Entries { get; set; } = new Dictionary<string, FileHashCacheEntry>(StringComparer.OrdinalIgnoreCase);
        public string HashAlgorithm { get; set; } = null!;

        public static string GetCacheFilePath(string applicationDir)
        {
            // The directory path is MD5-hashed only to get a fixed 32-character lowercase hex
            // name, giving each application directory its own cache file.
            var applicationDirHash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(applicationDir))).ToLowerInvariant();
            return Path.Combine(AppDirectories.UserDirectory, "cache", "UpdateFileHashCache_" + applicationDirHash + ".json");
        }

        public static FileHashCache LoadOrCreate(string path, string hashAlgorithm)
        {
            FileHashCache? cache = null;
            // Any read or JSON error is swallowed and treated the same as having no cache.
            try
            {
                if (File.Exists(path))
                {
                    cache = JsonConvert.DeserializeObject<FileHashCache>(File.ReadAllText(path), serializerSettings);
                }
            }
            catch (Exception)
            {
            }

            // A cache built with another algorithm is thrown away whole, since its hashes cannot
            // be compared with new ones.
            if (cache?.Entries is null || cache.HashAlgorithm != hashAlgorithm)
            {
                return new FileHashCache
                {
                    HashAlgorithm = hashAlgorithm,
                };
            }

            // Copying ensures the ignore-case comparer whatever dictionary the deserializer
            // produced; keys differing only by case collapse to one, the later winning.
            var entries = new Dictionary<string, FileHashCacheEntry>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in cache.Entries)
            {
                entries[item.Key] = item.Value;
            }

            cache.Entries = entries;
            return cache;
        }

        public bool TryGetHash(string file, long size, DateTime lastWriteTimeUtc, out string? hash)
        {
            lock (sync)
            {
                // A hit needs an exact match on both size and ticks plus a non-empty hash; e.g.
                // the same size with a write time one tick later is a miss.
                if (Entries.TryGetValue(file, out var entry)
                    && entry is not null
                    && entry.Size == size
                    && entry.LastWriteTimeUtcTicks == lastWriteTimeUtc.Ticks
                    && !string.IsNullOrEmpty(entry.Hash))
                {
                    hash = entry.Hash;
                    return true;
                }
            }

            hash = null;
            return false;
        }

        public void Set(string file, long size, DateTime lastWriteTimeUtc, string hash)
        {
            lock (sync)
            {
                Entries[file] = new FileHashCacheEntry
                {
                    Size = size,
                    LastWriteTimeUtcTicks = lastWriteTimeUtc.Ticks,
                    Hash = hash,
                };
            }
        }

        public void RemoveEntriesExcept(IEnumerable<string> files)
        {
            // The lookup set is built before taking the lock, keeping the locked section short.
            var latestFiles = new HashSet<string>(files, StringComparer.OrdinalIgnoreCase);
            lock (sync)
            {
                // ToList fixes the key list first, because removing from a dictionary while
                // enumerating it would throw.
                foreach (var file in Entries.Keys.Where(x => !latestFiles.Contains(x)).ToList())
                {
                    Entries.Remove(file);
                }
            }
        }

        public void Save(string path)
        {
            string? tempPath = null;
            try
            {
                FileHashCache cache;
                lock (sync)
                {
                    // Copying Entries lets serialization and disk I/O run outside the lock while
                    // Set and TryGetHash keep working on the live dictionary.
                    cache = new FileHashCache
                    {
                        HashAlgorithm = HashAlgorithm,
                        Entries = new Dictionary<string, FileHashCacheEntry>(Entries, StringComparer.OrdinalIgnoreCase),
                    };
                }

                var json = JsonConvert.SerializeObject(cache, serializerSettings);
                var directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // A unique temporary name keeps concurrent saves to the same path from writing
                // into the same file.
                tempPath = $"{path}.{Guid.NewGuid():N}.tmp";
                File.WriteAllText(tempPath, json);
                MoveWithRetry(tempPath, path);
            }
            catch (Exception)
            {
                // Save fails silently; it only tries to delete its temporary file, and errors from
                // that are ignored too.
                try
                {
                    if (tempPath is not null && File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                }
                catch
                {
                }
            }
        }
    }

    internal class FileHashCacheEntry
    {
        public long Size { get; set; }
        public long LastWriteTimeUtcTicks { get; set; }
        public string Hash { get; set; } = null!;
    }
}

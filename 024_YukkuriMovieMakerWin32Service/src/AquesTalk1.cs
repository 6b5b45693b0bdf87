/*
 * Synthesizes speech through an unmanaged AquesTalk1 library and writes the resulting wave bytes
 * to a file, returning null on success or a message string on failure. Engines are cached per DLL
 * path in a static dictionary guarded by a lock. GetEngine loads a DLL only after checking that
 * the file exists and that its SHA-1 hash is not on a reject list. CreateVoice normalizes the
 * text, calls the native synthesizer, copies the returned buffer into a managed array, writes it
 * to disk and frees the native buffer. ReleaseEngines disposes every cached engine and empties the
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace YukkuriMovieMaker.Win32Service
{
    internal class AquesTalk1 : UnManagedDll
    {
        /// <summary>
        /// Returns the cached engine for this exact path string, creating it on first use; the key
        /// uses default string comparison, so two different spellings of the same file's path
        /// produce two engines. The lookup and the add both run under the lock, so concurrent
        /// callers cannot both add the same key, which would make Dictionary.Add throw.
        /// </summary>
        public static AquesTalk1 GetEngine(string dll)
        {
            AquesTalk1? e = null;
            lock (engines)
            {
                if (!engines.TryGetValue(dll, out e))
                {
                    // Both checks run only on a cache miss, so a path that is already cached is
                    // not checked again.
                    if (!File.Exists(dll)) throw new FileNotFoundException("AquesTalk1が見つかりませんでした。\r\n" + dll);
                    if (!ValidateDllHashCode(dll)) throw new NotSupportedException("利用できないDLLが指定されました。\r\n" + dll);
                    engines.Add(dll, new AquesTalk1(dll));
                    e = engines[dll];
                }
            }
            return e;
        }
        public static string? CreateVoice(string dll, string koe, int speed, string filepath)
        {
            return GetEngine(dll).CreateVoice(koe, speed, filepath);
        }

        /// <summary>
        /// Hashes the whole file with SHA-1 and renders each byte as two lowercase hex digits, so
        /// bytes 0x0A and 0xFF become "0aff". The resulting 40-character string must match a listed
        /// entry exactly, with case-sensitive comparison, for the DLL to be refused. Opening the
        /// file throws if it cannot be read.
        /// </summary>
        private static bool ValidateDllHashCode(string file)
        {
            using (var f = new FileStream(file, FileMode.Open, FileAccess.Read))
            using (var a = HashAlgorithm.Create(HashAlgorithmName.SHA1!.Name!)!)
            {
                var hash = a.ComputeHash(f);
                var hashCode = string.Join(null, hash.Select(x => x.ToString("x2", CultureInfo.InvariantCulture)));
                return !rejectDllHashCodes.Contains(hashCode);
            }
        }
        /// <summary>
        /// SHA-1 digests of DLL files that GetEngine refuses to load, written in the lowercase hex
        /// form that ValidateDllHashCode produces.
        /// </summary>
        private static readonly string[] rejectDllHashCodes =
        {
            "1a6c5dd76492ee7ba0bad6aecbf442b6166e038e",
            "e10c64e62e79ee1ed1d9e5f0dadf7a19299fb1c1",
            "70e8fd005be25641a0f6dc5b78d14b49cfb21bcb",
            "ec9c0d0c3d002598a5bcebeef7c80f107ab4923c",
            "9ad44b6135940003fcfefa22862ce9855c593773",
            "055089e0ab64235af07d93aa71063337fd102526",
            "31ca0f93293ef969529bb2fb7158b1e51a31ddfc",
            "ffb41fe38e44fec1d1f1e7fa231d5c368bd2a08f",
        };

        private static readonly Dictionary<string, AquesTalk1> engines = new Dictionary<string, AquesTalk1>();
        /// <summary>
        /// Disposes each engine and then clears the cache, so the next GetEngine call for any path
        /// loads the DLL again.
        /// </summary>
        public static void ReleaseEngines()
        {
            lock (engines)
            {
                foreach (var e in engines)
                {
                    e.Value.Dispose();
                }
                engines.Clear();
            }
        }

        /// <summary>
        /// These delegate types give the native signatures used through GetProcAddress. When
        /// synthesis fails, the call returns a zero pointer and the code reads the out size as an
        /// error code instead of a byte count.
        /// </summary>
        private static class Function
        {
            public delegate nint AquesTalk_Synthe(byte[] koe, int iSpeed, out int size);
            public delegate void AquesTalk_FreeWave(nint wav);
        }
        private nint AquesTalk_Synthe(string koe, int iSpeed, out int size)
        {
            return GetProcAddress<Function.AquesTalk_Synthe>()(Helper.GetShiftJisBytes(koe), iSpeed, out size);
        }
        private void AquesTalk_FreeWave(nint wav)
        {
            GetProcAddress<Function.AquesTalk_FreeWave>()(wav);
        }

        private AquesTalk1(string dll) : base(dll)
        {
        }

        public string? CreateVoice(string koe, int speed, string filepath)
        {
            koe = AquesTalkHatsuonNormalizer.Normalize(koe);
            // A non-zero result points to a native wave buffer of size bytes that stays in use
            // until it is passed to AquesTalk_FreeWave.
            var waveAddress = AquesTalk_Synthe(koe, speed, out var size);
            if (waveAddress == IntPtr.Zero)
            {
                // With a zero pointer, size carries the error code. For example, 200 selects the
                // "phonetic string too long" message, and any unlisted code falls through to the
                // "undefined error" message. The normalized text is appended so the failing input
                // can be identified.
                var error = size;
                return FormattableString.Invariant(error switch
                {
                    100 => $"ゆっくりボイスを生成できませんでした。AT1-{error} その他のエラー。「{koe}」",
                    101 => $"ゆっくりボイスを生成できませんでした。AT1-{error} メモリ不足。「{koe}」",
                    102 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 音声記号列に未定義の読み記号が指定された。「{koe}」",
                    103 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 韻律データの時間長がマイナスになっている。「{koe}」",
                    104 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 内部エラー（未定義の区切りコード検出）。「{koe}」",
                    105 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 音声記号列に未定義の読み記号が指定された。「{koe}」",
                    106 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 音声記号列のタグの指定が正しくない。「{koe}」",
                    107 => $"ゆっくりボイスを生成できませんでした。AT1-{error} タグの長さが制限を超えている（または[>]がみつからない）。「{koe}」",
                    108 => $"ゆっくりボイスを生成できませんでした。AT1-{error} タグ内の値の指定が正しくない。「{koe}」",
                    109 => $"ゆっくりボイスを生成できませんでした。AT1-{error} WAVE 再生ができない（サウンドドライバ関連の問題 同期再生）。「{koe}」",
                    110 => $"ゆっくりボイスを生成できませんでした。AT1-{error} WAVE 再生ができない（サウンドドライバ関連の問題 非同期再生）。「{koe}」",
                    111 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 発生スべきデータがない。「{koe}」",
                    200 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 音声記号列が長すぎる。「{koe}」",
                    201 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 1つのフレーズ中の読み記号が多すぎる。「{koe}」",
                    202 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 音声記号列が長い（内部バッファオーバー1）。「{koe}」",
                    203 => $"ゆっくりボイスを生成できませんでした。AT1-{error} ヒープメモリ不足。「{koe}」",
                    204 => $"ゆっくりボイスを生成できませんでした。AT1-{error} 音声記号列が長い（内部バッファオーバー1）。「{koe}」",
                    _ => $"ゆっくりボイスを生成できませんでした。AT1-{error} 未定義のエラー。「{koe}」",
                });
            }
            // A non-zero pointer with zero length is reported as a message, and no file is
            // written.
            if (size == 0)
            {
                return "サイズ0のゆっくりボイスが生成されました。";
            }
            // The bytes are copied into managed memory before anything else, so the native buffer
            // can be released afterward. FileMode.Create overwrites any existing file at filepath.
            var buf = new byte[size];
            Marshal.Copy(waveAddress, buf, 0, size);
            using (var fs = new FileStream(filepath, FileMode.Create))
            {
                fs.Write(buf, 0, buf.Length);
            }
            // The buffer is freed only after the copy; freeing it earlier would leave Marshal.Copy
            // reading released memory.
            AquesTalk_FreeWave(waveAddress);
            return null;
        }
    }
}

/*
 * Synthesizes speech with an AquesTalk2 library, using a phont file loaded into unmanaged memory.
 * Engines are cached per phont path, so each phont file gets its own engine and its own copy of
 * the data. The dll argument is used only when an engine is first created for that path.
 * CreateVoice follows a normalize, synthesize, copy, write and free sequence and returns null on
 * success or a message otherwise. Disposing an engine frees its phont memory and removes it from
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Win32Service
{
    internal class AquesTalk2 : UnManagedDll
    {
        /// <summary>
        /// Unmanaged copy of the phont file that is passed to every synthesize call. It stays zero
        /// if the file was missing when the engine was constructed, and it is reset to zero after
        /// being freed so a second dispose does not free it again.
        /// </summary>
        private nint phont = IntPtr.Zero;
        private readonly string phontpath;
        /// <summary>
        /// Lookup and creation happen under the lock, but synthesis on the returned engine runs
        /// after the lock is released.
        /// </summary>
        public static string? CreateVoice(string dll, string phont, string koe, int speed, string filepath)
        {
            AquesTalk2? e = null;
            lock (engines)
            {
                if (!engines.TryGetValue(phont, out e))
                {
                    if (!File.Exists(dll)) throw new FileNotFoundException("AquesTalk2が見つかりませんでした。");
                    if (!File.Exists(phont)) throw new FileNotFoundException("Phontファイルが見つかりませんでした。");
                    engines.Add(phont, new AquesTalk2(dll, phont));
                    e = engines[phont];
                }
            }
            return e.CreateVoice(koe, speed, filepath);
        }

        private static readonly Dictionary<string, AquesTalk2> engines = new Dictionary<string, AquesTalk2>();
        internal static void ReleaseEngines()
        {
            lock (engines)
            {
                // ToList takes a snapshot because each Dispose removes its engine from engines,
                // and removing entries while enumerating the dictionary directly would throw. The
                // lock that Dispose takes is on the same thread, and C# locks are reentrant, so it
                // does not deadlock.
                foreach (var e in engines.ToList())
                {
                    e.Value.Dispose();
                }
                engines.Clear();
            }
        }

        private static class Function
        {
            public delegate nint AquesTalk2_Synthe(byte[] koe, int iSpeed, out int size, nint phontDat);
            public delegate void AquesTalk2_FreeWave(nint wav);
        }

        private AquesTalk2(string dll, string phontpath) : base(dll)
        {
            this.phontpath = phontpath;
            if (File.Exists(phontpath))
            {
                var phontbytes = File.ReadAllBytes(phontpath);
                // The buffer is sized to the file length and belongs to this instance until
                // Dispose frees it.
                phont = Marshal.AllocHGlobal(phontbytes.Length);
                Marshal.Copy(phontbytes, 0, phont, phontbytes.Length);
            }
        }

        private string? CreateVoice(string koe, int speed, string filepath)
        {
            koe = AquesTalkHatsuonNormalizer.Normalize(koe);
            var waveAddress = GetProcAddress<Function.AquesTalk2_Synthe>()(Helper.GetShiftJisBytes(koe), speed, out var size ,phont);
            if (waveAddress == IntPtr.Zero)
            {
                // A zero pointer means size is an error code. Codes 1000 through 1008, for example
                // 1003, all map to the invalid phont data message.
                var error = size;
                return FormattableString.Invariant(error switch
                {
                    100 => $"ゆっくりボイスを生成できませんでした。AT2-{error} その他のエラー。「{koe}」",
                    101 => $"ゆっくりボイスを生成できませんでした。AT2-{error} メモリ不足。「{koe}」",
                    102 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 音声記号列に未定義の読み記号が指定された。「{koe}」",
                    103 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 韻律データの時間長がマイナスになっている。「{koe}」",
                    104 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 内部エラー（未定義の区切りコード検出）。「{koe}」",
                    105 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 音声記号列に未定義の読み記号が指定された。「{koe}」",
                    106 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 音声記号列のタグの指定が正しくない。「{koe}」",
                    107 => $"ゆっくりボイスを生成できませんでした。AT2-{error} タグの長さが制限を超えている（または[>]がみつからない）。「{koe}」",
                    108 => $"ゆっくりボイスを生成できませんでした。AT2-{error} タグ内の値の指定が正しくない。「{koe}」",
                    109 => $"ゆっくりボイスを生成できませんでした。AT2-{error} WAVE 再生ができない（サウンドドライバ関連の問題 同期再生）。「{koe}」",
                    110 => $"ゆっくりボイスを生成できませんでした。AT2-{error} WAVE 再生ができない（サウンドドライバ関連の問題 非同期再生）。「{koe}」",
                    111 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 発生スべきデータがない。「{koe}」",
                    200 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 音声記号列が長すぎる。「{koe}」",
                    201 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 1つのフレーズ中の読み記号が多すぎる。「{koe}」",
                    202 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 音声記号列が長い（内部バッファオーバー1）。「{koe}」",
                    203 => $"ゆっくりボイスを生成できませんでした。AT2-{error} ヒープメモリ不足。「{koe}」",
                    204 => $"ゆっくりボイスを生成できませんでした。AT2-{error} 音声記号列が長い（内部バッファオーバー1）。「{koe}」",
                    1000 or 1001 or 1002 or 1003 or 1004 or 1005 or 1006 or 1007 or 1008 => $"ゆっくりボイスを生成できませんでした。AT2-{error} Phont データが正しくない。「{koe}」",
                    _ => $"ゆっくりボイスを生成できませんでした。AT2-{error} 未定義のエラー。「{koe}」",
                });
            }

            // A zero-length result is reported as a message, and no file is written.
            if (size == 0)
            {
                return "サイズ0のゆっくりボイスが生成されました。";
            }
            var buf = new byte[size];
            Marshal.Copy(waveAddress, buf, 0, size);
            using (var fs = new FileStream(filepath, FileMode.Create))
            {
                fs.Write(buf, 0, buf.Length);
            }
            // The native buffer is freed only after its bytes have been copied into buf and
            // written.
            GetProcAddress<Function.AquesTalk2_FreeWave>()(waveAddress);
            return null;

        }

        /// <summary>
        /// Cleanup runs only when disposing is true and disposedValue is not yet set. It frees the
        /// phont memory and removes this engine from the cache by its path, so a later CreateVoice
        /// with the same phont builds a fresh engine. base.Dispose is called in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(!disposedValue && disposing)
            {
                if(phont != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(phont);
                    phont = IntPtr.Zero;
                }
                lock(engines)
                {
                    engines.Remove(phontpath);
                }
            }
            base.Dispose(disposing);
        }
    }

}

/*
 * Turns a phonetic string into a WAV file through one native AquesTalk1 library per DLL path.
 * GetEngine loads an instance and keeps it in the static engines dictionary under a lock, so later
 * calls with the same path reuse it until ReleaseEngines disposes them all. CreateVoice sets both
 * keys, normalizes the text and calls the native synthesizer. On failure it maps the error code to
 * a message; on success it copies the native buffer into the file, frees the buffer and returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Runtime.InteropServices;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Win32Service
{
    class AquesTalk1v2 : UnManagedDll
    {
        /// <summary>
        /// Keyed by the exact dll string, so two different spellings of one path load two
        /// instances; every access locks the dictionary itself.
        /// </summary>
        static readonly Dictionary<string, AquesTalk1v2> engines = new Dictionary<string, AquesTalk1v2>();

        /// <summary>
        /// 音声記号列から音声波形を生成する。
        /// </summary>
        /// <param name="koe">音声記号列（ヌル終端、Shift-JIS。全角256文字以内）</param>
        /// <param name="iSpeed">発話速度：MY_SPEED_MIN ～ MY_SPEED_MAX (50 ～ 300)</param>
        /// <param name="size">音声波形の長さ（byte 単位）</param>
        /// <returns>音声波形(8kHz/16bit/monaral)の動的確保領域へのポインタ（AquesTalk_FreeWaveで開放）</returns>
        nint AquesTalk_Synthe(string koe, int iSpeed, out int size)
            => this.GetProcAddress<NativeDelegates.AquesTalk_Synthe>()(Helper.GetShiftJisBytes(koe), iSpeed, out size);

        /// <summary>
        /// 波形データ生成関数(AquesTalk_Synthe)で確保された
        /// 音声波形の領域を開放する準備をする。
        /// </summary>
        /// <param name="wav">確保された音声波形の領域</param>
        void AquesTalk_FreeWave(nint wav)
            => this.GetProcAddress<NativeDelegates.AquesTalk_FreeWave>()(wav);

        /// <summary>
        /// CreateVoice calls this before each synthesis and ignores the returned int; only
        /// ValidateUserKey checks a key result, and it treats 0 as accepted.
        /// </summary>
        int AquesTalk_SetDevKey(string key)
            => this.GetProcAddress<NativeDelegates.AquesTalk_SetDevKey>()(key);
        int AquesTalk_SetUsrKey(string key)
            => this.GetProcAddress<NativeDelegates.AquesTalk_SetUsrKey>()(key);

        /// <summary>
        /// Private, so instances come only from GetEngine, which records each one in engines.
        /// </summary>
        AquesTalk1v2(string dll) : base(dll)
        {
        }

        /// <summary>
        /// The file-existence check runs only for a path that is not cached yet, so a cached engine
        /// is returned even if its file has since been removed.
        /// </summary>
        public static AquesTalk1v2 GetEngine(string dll)
        {
            AquesTalk1v2 engine = null;
            lock (engines)
            {
                if (engines.ContainsKey(dll))
                {
                    engine = engines[dll];
                }
                else
                {
                    // Throws before the dictionary is changed, so a missing file leaves no entry
                    // and a later call tries again.
                    if (!File.Exists(dll))
                    {
                        throw new FileNotFoundException($"AquesTalk1が見つかりませんでした。\r\n{dll}");
                    }
                    engines.Add(dll, new AquesTalk1v2(dll));
                    engine = engines[dll];
                }
            }
            return engine;
        }

        /// <summary>
        /// 指定したエンジンで音声記号列から音声波形を生成する。
        /// </summary>
        /// <returns>エラー値</returns>
        public static string CreateVoice(string dll, string devKey, string userKey, string koe, int speed, string filepath)
            => GetEngine(dll).CreateVoice(devKey, userKey, koe, speed, filepath);

        /// <summary>
        /// 音声記号列から音声波形を生成する。
        /// </summary>
        /// <returns>エラー値</returns>
        public string CreateVoice(string devKey, string userKey, string koe, int speed, string filepath)
        {
            // Keys are applied on every call because one cached engine serves every request for
            // the same DLL.
            this.AquesTalk_SetDevKey(devKey);
            this.AquesTalk_SetUsrKey(userKey);
            koe = AquesTalkHatsuonNormalizer.Normalize(koe);
            // A null pointer means failure, and size then holds the error code instead of a byte
            // length.
            var p = AquesTalk_Synthe(koe, speed, out var size);
            if (Equals(p, IntPtr.Zero))
            {
                // For example, size 101 gives the memory-shortage text tagged AT1-101, and an
                // unlisted code such as 150 falls through to the undefined-error text; every
                // message ends with the normalized text.
                return size switch
                {
                    100 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} その他のエラー。「{koe}」"),
                    101 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} メモリ不足。「{koe}」"),
                    102 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 音声記号列に未定義の読み記号が指定された。「{koe}」"),
                    103 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 韻律データの時間長がマイナスになっている。「{koe}」"),
                    104 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 内部エラー（未定義の区切りコード検出）。「{koe}」"),
                    105 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 音声記号列に未定義の読み記号が指定された。「{koe}」"),
                    106 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 音声記号列のタグの指定が正しくない。「{koe}」"),
                    107 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} タグの長さが制限を超えている（または[>]がみつからない）。「{koe}」"),
                    108 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} タグ内の値の指定が正しくない。「{koe}」"),
                    109 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} WAVE 再生ができない（サウンドドライバ関連の問題 同期再生）。「{koe}」"),
                    110 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} WAVE 再生ができない（サウンドドライバ関連の問題 非同期再生）。「{koe}」"),
                    111 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 発生スべきデータがない。「{koe}」"),
                    200 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 音声記号列が長すぎる。「{koe}」"),
                    201 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 1つのフレーズ中の読み記号が多すぎる。「{koe}」"),
                    202 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 音声記号列が長い（内部バッファオーバー1）。「{koe}」"),
                    203 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} ヒープメモリ不足。「{koe}」"),
                    204 => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 音声記号列が長い（内部バッファオーバー1）。「{koe}」"),
                    _ => FormattableString.Invariant($"ゆっくりボイスを生成できませんでした。AT1-{size} 未定義のエラー。「{koe}」"),
                };
            }
            else if (size == 0)
            {
                return $"サイズ0のゆっくりボイスが生成されました。";
            }
            // Copies exactly size bytes from the native buffer, and FileMode.Create overwrites any
            // existing file at filepath.
            var managedarray = new byte[size];
            Marshal.Copy(p, managedarray, 0, size);
            using (var fs = new FileStream(filepath, FileMode.Create))
            {
                fs.Write(managedarray, 0, managedarray.Length);
            }
            // The native buffer is freed only after its bytes have been written, and the null
            // return tells the server the call succeeded.
            AquesTalk_FreeWave(p);
            return null;
        }

        /// <summary>
        /// ユーザーキーのチェック
        /// </summary>
        public static bool ValidateUserKey(string dll, string userKey)
            => GetEngine(dll).AquesTalk_SetUsrKey(userKey) == 0;

        /// <summary>
        /// 使用したエンジンをすべて開放する。
        /// </summary>
        public static void ReleaseEngines()
        {
            // Disposes and drops every instance under the same lock, so the next GetEngine for any
            // path loads its DLL again.
            lock (engines)
            {
                foreach (var item in engines)
                {
                    item.Value.Dispose();
                }
                engines.Clear();
            }
        }

        /// <summary>
        /// The phonetic text is passed as pre-encoded Shift-JIS bytes, while the key setters pass
        /// plain strings.
        /// </summary>
        static class NativeDelegates
        {
            /// <summary>
            /// 音声記号列から音声波形を生成する。
            /// </summary>
            /// <param name="koe">音声記号列（ヌル終端、Shift-JIS。全角256文字以内）</param>
            /// <param name="iSpeed">発話速度：MY_SPEED_MIN ～ MY_SPEED_MAX (50 ～ 300)</param>
            /// <param name="size">音声波形の長さ（byte 単位）</param>
            /// <returns>音声波形(8kHz/16bit/monaral)の動的確保領域へのポインタ（AquesTalk_FreeWaveで開放）</returns>
            public delegate nint AquesTalk_Synthe(byte[] koe, int iSpeed, out int size);

            /// <summary>
            /// 波形データ生成関数(AquesTalk_Synthe)で確保された
            /// 音声波形の領域を開放する準備をする。
            /// </summary>
            /// <param name="wav">確保された音声波形の領域</param>
            public delegate void AquesTalk_FreeWave(nint wav);

            public delegate int AquesTalk_SetDevKey(string key);

            public delegate int AquesTalk_SetUsrKey(string key);
        }
    }
}

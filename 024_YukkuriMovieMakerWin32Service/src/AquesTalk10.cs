/*
 * Wraps an AquesTalk10 native library as one process-wide engine, registering a developer key when
 * the engine is built and a user key before synthesis. GetEngine creates the engine once under a
 * lock, and later calls return that engine whatever dll and dev they pass, until ReleaseEngine
 * clears it. CreateVoice copies a 28-byte parameter block into unmanaged memory, synthesizes from
 * the normalized text, writes the wave bytes to a file and frees the native buffer. It returns
 * null on success or a message otherwise.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Win32Service
{
    internal class AquesTalk10 : UnManagedDll
    {
	    private static readonly object locker = new object();
        private static AquesTalk10? _engine = null;
        public static AquesTalk10 GetEngine(string dll, string dev)
        {
            lock (locker)
            {
                if (_engine == null)
                {
                    if (!File.Exists(dll)) throw new FileNotFoundException("AquesTalk10が見つかりませんでした。");
                    _engine = new AquesTalk10(dll, dev);
                }
            }
            return _engine;
        }
        public static string? CreateVoice(string dll, string dev, string user, string koe, byte[] param, string filepath)
        {
            return GetEngine(dll, dev).CreateVoice(koe, param, filepath, user);
        }
        /// <summary>
        /// Returns null when the library accepts the user key, and "fail" otherwise, including when
        /// the developer key was rejected.
        /// </summary>
        public static string? ValidateUserLicenceKey(string dll, string dev, string user)
        {
            if (!GetEngine(dll, dev).ValidateUserLicenceKey(user))
            {
                return "fail";
            }
            return null;
        }

        /// <summary>
        /// After this call, the next GetEngine call constructs a new engine and registers its
        /// developer key again.
        /// </summary>
        internal static void ReleaseEngine()
        {
            lock (locker)
            {
                _engine?.Dispose();
                _engine = null;
            }
        }

        private static class Function
        {
            public delegate IntPtr AquesTalk_Synthe(IntPtr pParam, byte[] koe, out int size);
            public delegate void AquesTalk_FreeWave(IntPtr wav);
            public delegate int AquesTalk_SetDevKey(string key);
            public delegate int AquesTalk_SetUsrKey(string key);
        }

        /// <summary>
        /// Holds the result of registering the developer key in the constructor. Any nonzero value
        /// makes CreateVoice return an initialization error and ValidateUserLicenceKey return
        /// false, without calling the library for synthesis.
        /// </summary>
        private readonly int devLisenceResult;
        /// <summary>
        /// Holds the last user key that CreateVoice passed to the library. It starts null, so the
        /// first non-null key is always registered, and later calls skip registration while the key
        /// stays the same.
        /// </summary>
        private string? userLisenceKey;
        private AquesTalk10(string dll, string dev) : base(dll)
        {
            devLisenceResult = GetProcAddress<Function.AquesTalk_SetDevKey>()(dev);
        }

        private string? CreateVoice(string koe, byte[] param, string filepath, string user)
        {
            if (devLisenceResult != 0)
            {
                return FormattableString.Invariant($"AquesTalk10の初期化に失敗しました。AT10-dev-{devLisenceResult}");
            }

            if (userLisenceKey != user)
            {
                userLisenceKey = user;

                GetProcAddress<Function.AquesTalk_SetUsrKey>()(userLisenceKey);
            }

            koe = AquesTalkHatsuonNormalizer.Normalize(koe);
            // 0x1C is 28 bytes, so param must hold at least that many or Marshal.Copy throws
            // before synthesis. The block is freed as soon as the synthesize call returns, so it
            // is only valid during that call.
            var p = Marshal.AllocHGlobal(0x1C);
            Marshal.Copy(param, 0, p, 0x1C);
            var w = GetProcAddress<Function.AquesTalk_Synthe>()(p, Helper.GetShiftJisBytes(koe), out var size);
            Marshal.FreeHGlobal(p);
            if (w == IntPtr.Zero)
            {
                // A zero pointer means size holds an error code. For example, 120 selects the
                // "phonetic string too long" message, and unlisted codes get the "undefined error"
                // message.
                var error = size;
                return FormattableString.Invariant(error switch
                {
                    100 => $"ゆっくりボイスを生成できませんでした。AT10-{error} その他のエラー。「{koe}」",
                    101 => $"ゆっくりボイスを生成できませんでした。AT10-{error} メモリ不足。「{koe}」",
                    103 => $"ゆっくりボイスを生成できませんでした。AT10-{error} 音声記号列指定エラー（語頭の長音、促音の連続など）。「{koe}」",
                    104 => $"ゆっくりボイスを生成できませんでした。AT10-{error} 音声記号列に有効な読みがない。「{koe}」",
                    105 => $"ゆっくりボイスを生成できませんでした。AT10-{error} 音声記号列に未定義の読み記号が指定された。「{koe}」",
                    106 => $"ゆっくりボイスを生成できませんでした。AT10-{error} 音声記号列のタグ指定が正しくない。「{koe}」",
                    107 => $"ゆっくりボイスを生成できませんでした。AT10-{error} タグの長さが制限を超えている（または[>]がみつからない）。「{koe}」",
                    108 => $"ゆっくりボイスを生成できませんでした。AT10-{error} タグ内の値の指定が正しくない。「{koe}」",
                    120 => $"ゆっくりボイスを生成できませんでした。AT10-{error} 音声記号列が長すぎる。「{koe}」",
                    121 => $"ゆっくりボイスを生成できませんでした。AT10-{error} １つのフレーズ中の読み記号が多すぎる。「{koe}」",
                    122 => $"ゆっくりボイスを生成できませんでした。AT10-{error} 音声記号列が長い（内部バッファオーバー1）。「{koe}」",
                    _ => $"ゆっくりボイスを生成できませんでした。AT10-{error} 未定義のエラー。「{koe}」",
                });
            }

            // A zero-length result is reported as a message, and no file is written.
            if (size == 0)
            {
                return "サイズ0のゆっくりボイスが生成されました。";
            }
            var buf = new byte[size];
            Marshal.Copy(w, buf, 0, size);
            using (var fs = new FileStream(filepath, FileMode.Create))
            {
                fs.Write(buf, 0, buf.Length);
            }
            // The native buffer is released only after its bytes have been copied and written.
            GetProcAddress<Function.AquesTalk_FreeWave>()(w);
            return null;
        }

        private bool ValidateUserLicenceKey(string user)
        {
            if (devLisenceResult != 0) return false;
            return GetProcAddress<Function.AquesTalk_SetUsrKey>()(user) == 0;
        }
    }
}

/*
 * Points FFmpeg.AutoGen at a native library directory once per process, and checks whether those
 * native functions can be called. Call EnsureInitialized before IsAvailable so the check uses the
 * chosen directory.
 */
using System.IO;
using System.Threading;
using FFmpeg.AutoGen;

namespace YukkuriMovieMaker.Plugin.FileSource.FFmpeg.Utilities
{
    public static class FFmpegModule
    {
        static int initialized;

        static readonly Lock sync = new();

        /// <summary>
        /// FFmpeg.AutoGen の初期化を行い、ffmpeg バイナリのパスを設定します。
        /// 既に初期化済みの場合は何もしません。
        /// </summary>
        /// <param name="ffmpegDllDirectory">ffmpeg バイナリが格納されているディレクトリ。</param>
        public static void EnsureInitialized(string ffmpegDllDirectory)
        {
            // Lock-free fast path. Volatile.Read makes sure the flag set inside the lock by
            // another thread is seen.
            if (Volatile.Read(ref initialized) != 0)
            {
                return;
            }

            using (sync.EnterScope())
            {
                // Checked again under the lock, because another thread may have finished setting
                // up between the first check and entering the lock.
                if (initialized != 0)
                {
                    return;
                }

                // An empty or missing directory leaves RootPath at its default but still sets the
                // flag, so later calls with a valid directory are ignored.
                if (!string.IsNullOrEmpty(ffmpegDllDirectory) && Directory.Exists(ffmpegDllDirectory))
                {
                    ffmpeg.RootPath = ffmpegDllDirectory;
                }

                initialized = 1;
            }
        }

        /// <summary>
        /// FFmpegモジュールが利用可能かどうかを確認します。
        /// </summary>
        /// <returns>FFmpegモジュールが利用可能な場合はtrue、それ以外の場合はfalse。</returns>
        public static bool IsAvailable()
        {
            // The returned string is thrown away. The call only forces the native binding, so any
            // exception means the library can't be used.
            try
            {
                // 簡易的なバージョン情報の取得を試みる
                ffmpeg.av_version_info();
                return true;
            }
            catch
            {
                // DLLが見つからない、あるいは初期化できない場合
                return false;
            }
        }
    }
}

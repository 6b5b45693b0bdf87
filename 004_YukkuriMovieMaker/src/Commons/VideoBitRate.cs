/*
 * Estimates a video bitrate in kbps from a target file size: audio is subtracted first, and the
 * remainder is spread over the whole duration in seconds. The result is capped by a raw-pixel
 * ceiling and a fixed maximum. The H.264 variant then clamps that figure between 1 and the limit
 * for the chosen profile and level.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    public class VideoBitRate
    {
        /// <summary>
        /// ビットレートを取得します
        /// </summary>
        /// <param name="width">動画の幅</param>
        /// <param name="height">動画の高さ</param>
        /// <param name="fps">動画のFPS</param>
        /// <param name="length">動画のフレーム数</param>
        /// <param name="audiokbps">音声のビットレート</param>
        /// <param name="totalFileKbytes">endcのファイルサイズ</param>
        /// <returns>動画のビットレート（Kbps単位）</returns>
        public static int GetBitRate(int width, int height, int fps, int length, int audiokbps, long totalFileKbytes)
        {
            // Frames become seconds through FrameTime, so 900 frames at 30 fps give 30 s.
            TimeSpan totalTime = FrameTime.FrameToTime(length, fps);
            // Rounding up means a partial second counts as a whole one; the length must give at
            // least one second, because totalSec is used as a divisor below.
            int totalSec = (int)Math.Ceiling(totalTime.TotalSeconds);

            // Integer division truncates kbps to kilobytes per second before multiplying, so 128
            // kbps for 30 s gives 16 * 30 = 480 KB.
            long audioKbytes = audiokbps / 8L * totalSec;
            // Example: 100000 KB total gives (100000 - 480) / 30 * 8 = 26536 kbps; the ceiling for
            // 1920x1080 at 30 fps is 1990656, so 26536 wins.
            long videoBitRate = Math.Min((totalFileKbytes - audioKbytes) / totalSec * 8,
                (long)width * height * 4 * 8 * fps / 1000);
            return (int)Math.Min(videoBitRate, 2097151);//21bit分の半分にしておく
        }
        /// <summary>
        /// ビットレートを取得します
        /// </summary>
        /// <param name="width">動画の幅</param>
        /// <param name="height">動画の高さ</param>
        /// <param name="fps">動画のFPS</param>
        /// <param name="length">動画のフレーム数</param>
        /// <param name="audiokbps">音声のビットレート</param>
        /// <param name="totalFileKbytes">endcのファイルサイズ</param>
        /// <returns>動画のビットレート（Kbps単位）、レベルやプロファイルを踏まえた上限となるビットレート</returns>
        public static int GetBitRateH264(int width, int height, int fps, int length, int audiokbps, long totalFileKbytes, H264Profile profile, H264Level level)
        {
            // The base estimate can be negative when audio alone exceeds the file size, so the
            // clamp below raises it to at least 1.
            int videoBitRate = GetBitRate(width, height, fps, length, audiokbps, totalFileKbytes);
            int levelConstrainBitRate = level.GetMaximumVideoBitRateKbpsWithProfile(profile);
            return Math.Clamp(videoBitRate, 1, levelConstrainBitRate);
        }
    }
}

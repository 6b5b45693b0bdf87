/*
 * Extension helpers that turn timeline items into exo export objects and their filter text, plus
 * frame-range tests and length calculations. CreateExoItems splits an item at its key frames and
 * asks a caller-supplied factory for each piece's filter strings. The Get*ExoFilters helpers give
 * that factory its lists. Length helpers treat the playback rate as a percentage.
 */
using Newtonsoft.Json.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Project.Items
{
    static class ItemEx
    {
        public static IEnumerable<ExoItem> CreateExoItems(this IItem item, Func<int, IEnumerable<string>> filterFactory, bool isClipping, int subLayer = 0, bool isAudio = false)
        {
            int keyFrameIndex = 0;
            // Exo frames and layers are 1-based and end-inclusive. An item at Frame 0 with Length
            // 30 becomes frames 1 to 30 on layer Layer+1.
            foreach (var exo in ExoItem.CreateExoItems(
                item.Frame + 1,
                item.Frame + item.Length,
                item.Layer + 1,
                item.Group,
                item.KeyFrames.Frames.ToArray(),
                isClipping))
            {
                exo.SubLayer = subLayer;
                exo.Audio = isAudio ? 1 : 0;
                // The key frame index starts at 0 and goes up by one for each exo piece, so the
                // factory formats each piece's values for its own key frame.
                foreach (var filter in filterFactory(keyFrameIndex++))
                {
                    exo.Filters.Add(filter);
                }
                yield return exo;
            }
        }
        public static IEnumerable<string> GetVideoExoFilters(this IVideoItem item, int keyFrameIndex, ExoOutputDescription outputDescription)
        {
            foreach (var filter in item.VideoEffects
                .Select(effect => effect.CreateExoVideoFilters(keyFrameIndex, outputDescription))
                .SelectMany(filter => filter))
            {
                yield return filter;
            }
        }

        public static IEnumerable<string> GetDrawingExoFilters(this IVideoItem item, int keyFrameIndex, ExoOutputDescription outputDescription)
        {
            var fps = outputDescription.VideoInfo.FPS;

            foreach (var filter in item.GetVideoExoFilters(keyFrameIndex, outputDescription))
            {
                yield return filter;
            }

            if (item.IsInverted)
            {
                // Only left-right flipping is set.
                yield return "_name=反転\r\n" +
                    "上下反転=0\r\n" +
                    "左右反転=1\r\n" +
                    "輝度反転=0\r\n" +
                    "色相反転=0\r\n" +
                    "透明度反転=0";
            }

            // The fade filter is written when either side is non-zero.
            if (item.FadeIn != 0 || item.FadeOut != 0)
            {
                yield return $"_name=フェード\r\n" +
                    $"イン={item.FadeIn:F2}\r\n" +
                    $"アウト={item.FadeOut:F2}";
            }

            // Standard drawing always comes last, after every effect filter.
            yield return $"_name=標準描画\r\n" +
                    $"X={item.X.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                    $"Y={item.Y.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                    $"Z=0.0\r\n" +
                    $"拡大率={item.Zoom.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"透明度={item.Opacity.ToExoStringForOpacityToTransparency(keyFrameIndex, "F1", fps)}\r\n" +
                    $"回転={item.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                    $"blend={((int)item.Blend > 100 ? 0 : (int)item.Blend)}";
        }

        public static IEnumerable<string> GetAudioExoFilters(this IAudioItem item, int keyFrameIndex, ExoOutputDescription desc)
        {
            var fps = desc.VideoInfo.FPS;
            if (item.FadeIn != 0 || item.FadeOut != 0)
            {
                yield return $"_name=音量フェード\r\n" +
                    $"イン={item.FadeIn:F2}\r\n" +
                    $"アウト={item.FadeOut:F2}\r\n";
            }

            if (item.EchoIsEnabled && item.EchoAttenuation != 0)
            {
                // EchoInterval is converted to whole milliseconds for the delay filter.
                var defaultInterval = (int)(item.EchoInterval * 1000);
                var defaultAttenuation = item.EchoAttenuation;
                var interval = defaultInterval;
                var attenuation = defaultAttenuation;
                //表示されているエコーに対応する残響
                for (var count = 0; interval <= 1000 && attenuation >= 1 && count < 50; count++)
                {
                    yield return $"_name=音声ディレイ\r\n" +
                        $"強さ={attenuation:F1}\r\n" +
                        $"遅延(ms)={interval}\r\n";
                    interval += defaultInterval;
                    attenuation *= defaultAttenuation / 100;
                }
            }

            foreach (var filter in item.AudioEffects.SelectMany(x => x.CreateExoAudioFilters(keyFrameIndex, desc)))
            {
                yield return filter;
            }

            // Standard playback is always the last audio filter.
            yield return $"_name=標準再生\r\n" +
                    $"音量={item.Volume.ToExoString(keyFrameIndex, "F1", fps)}\r\n" +
                    $"左右={item.Pan.ToExoString(keyFrameIndex, "F1", fps)}\r\n";
        }

        /// <summary>
        /// Frames are half-open. The item matches if its first frame or its last frame falls in the
        /// window, or if it covers the whole window. An item at 10 with Length 5 matches frame 12,
        /// Length 1 through the third case.
        /// </summary>
        public static bool IntersectsWith(this IItem item, int frame, int length) =>
            (frame <= item.Frame && item.Frame < frame + length)
            || (frame <= item.Frame + item.Length - 1 && item.Frame + item.Length - 1 < frame + length)
            || (item.Frame <= frame && frame + length <= item.Frame + item.Length);
        public static bool Contains(this IItem item, int frame) => item.Frame <= frame && frame < item.Frame + item.Length;

        public static void ResetLength(this IItem item, VideoInfo videoInfo, bool resetContentOffset = false)
        {
            if (resetContentOffset)
            {
                if (item is VoiceItem v)
                {
                    // Voice items reset to their character's content offset, or to zero when there
                    // is no character.
                    v.ContentOffset = v.Character?.ContentOffset ?? TimeSpan.Zero;
                }
                else
                {
                    item.ContentOffset = TimeSpan.Zero;
                }
            }
            // A zero content length or zero rate gives a fixed 300 frames. Otherwise the
            // rate-adjusted duration is converted to frames, with a floor of 1.
            item.Length = item.ContentLength == TimeSpan.Zero || item.PlaybackRate == 0 ? 300 : Math.Max(1, videoInfo.GetFrameFrom(item.GetContentLengthAppliedPlaybackRate()));
        }

        public static TimeSpan GetContentLengthAppliedPlaybackRate(this IItem item)
        {
            if (item.ContentLength == TimeSpan.Zero || item.PlaybackRate == 0) return TimeSpan.Zero;
            try
            {
                var time = item.ContentLength - item.ContentOffset;
                // PlaybackRate is a percentage. For 10 s of content, a 2 s offset and a rate of
                // 200: 8 / 200 * 100 = 4 s. A negative remainder is clamped to zero.
                return TimeSpan.FromSeconds(Math.Max(0, time.TotalSeconds) / item.PlaybackRate * 100);
            }
            catch (OverflowException)
            {
                // Results too large for TimeSpan fall back to 5 seconds.
                return TimeSpan.FromSeconds(5);
            }
        }
    }
}

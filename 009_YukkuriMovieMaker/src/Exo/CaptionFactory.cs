/*
 * Builds a subtitle file from a scene's visible voice items that have text, and also pulls in
 * voice lines from nested scenes. Create gathers items over the whole timeline, sorts them by
 * start time and saves them. GetSubItems yields the voice lines that fall in a frame window. It
 * then calls itself for each visible scene item, mapping child times into the parent timeline
 * through the item's content offset and playback rate. Finally it clamps those times to the scene
 * item's span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Exo
{
    static class CaptionFactory
    {
        // 字幕ファイルを作成する関数
        public static void Create(string file, Scene scene, bool containsCharacterName)
        {
            var videoInfo = scene.Timeline.VideoInfo;

            SubFile subFile = new SubFile();
            // Sorting is needed because the recursion yields all of a scene's own voice items
            // before its nested ones, so the raw sequence is not chronological.
            var items = GetSubItems(scene, 0, scene.Timeline.Length, containsCharacterName).OrderBy(x => x.Start);
            subFile.Items.AddRange(items);
            subFile.Save(file);
        }

        // 音声アイテムを列挙する関数
        static IEnumerable<SubItem> GetSubItems(Scene scene, int from, int to, bool containsCharacterName)
        {
            var videoInfo = scene.Timeline.VideoInfo;

            // 音声アイテム（非表示ではなく、セリフが空欄ではないもの）を列挙
            foreach (var item in scene.Timeline.Items.OfType<VoiceItem>()
                .Where(x => !x.IsHidden && !string.IsNullOrWhiteSpace(x.Serif))
                .Where(x => (from < x.Frame + x.Length) && (x.Frame < to))
                .Select(x =>
                {
                    // Only items overlapping the window pass the filter above; for example,
                    // from=100 admits an item at frame 90 of length 20. The end time is taken at
                    // the frame just past the item's last frame.
                    var start = videoInfo.GetTimeFrom(x.Frame);
                    var end = videoInfo.GetTimeFrom(x.Frame + x.Length);
                    var characterName = x.CharacterName;
                    var serif = x.Serif;
                    if (containsCharacterName)
                    {
                        // The character name goes on its own line above the dialogue text.
                        serif = ">> " + characterName + "\r\n" + serif;
                    }
                    // Each asterisk word set rewrites the text in turn, each one working on the
                    // previous result.
                    foreach (var wordSet in KanjiToYomi.UserDictionary.Default.AsteriskWordSets)
                    {
                        serif = wordSet.Convert(serif);
                    }
                    return new SubItem(start, end, serif);
                }))
            {
                yield return item;
            }

            if (scene.CanCreateSubScene())
            {
                foreach (var sceneItem in scene.Timeline.Items.OfType<SceneItem>().Where(item => !item.IsHidden).Where(item => (from < item.Frame + item.Length) && (item.Frame < to)))
                {
                    var subScene = scene.Scenes.Timelines.FirstOrDefault(x => x.ID == sceneItem.SceneId);
                    // Scene items whose scene ID matches no timeline produce no captions.
                    if (subScene == null)
                    {
                        continue;
                    }
                    // The child scene gets the parent IDs plus this timeline's ID.
                    var subScenes = new Scene(subScene, scene.Scenes, [.. scene.ParentScenes, scene.Timeline.ID]);
                    var rate = sceneItem.PlaybackRate / 100.0;
                    var subFromFrame = subScenes.Timeline.VideoInfo.GetFrameFrom(sceneItem.ContentOffset);
                    // The child window starts at the content offset in child frames and spans the
                    // item length scaled by rate. For example, a rate of 200% with 30 frames gives
                    // 60 child frames. A zero rate collapses the window to one point.
                    var subToFrame = rate != 0 ? subScenes.Timeline.VideoInfo.GetFrameFrom(sceneItem.ContentOffset) + (int)(sceneItem.Length * rate) : subScenes.Timeline.VideoInfo.GetFrameFrom(sceneItem.ContentOffset);
                    var subSceneFrameTime = scene.Timeline.VideoInfo.GetTimeFrom(sceneItem.Frame);
                    var subSceneLengthTime = scene.Timeline.VideoInfo.GetTimeFrom(sceneItem.Length);
                    foreach (var item in GetSubItems(subScenes, subFromFrame, subToFrame, containsCharacterName).Select(item =>
                    {
                        // Child time minus offset, divided by rate, plus the item's start. For
                        // example, offset 2s, rate 2, child 6s and item at 10s give 12s.
                        var start = rate != 0 ? (item.Start - sceneItem.ContentOffset) / rate + scene.Timeline.VideoInfo.GetTimeFrom(sceneItem.Frame) : scene.Timeline.VideoInfo.GetTimeFrom(sceneItem.Frame);
                        var end = rate != 0 ? (item.End - sceneItem.ContentOffset) / rate + scene.Timeline.VideoInfo.GetTimeFrom(sceneItem.Frame) : scene.Timeline.VideoInfo.GetTimeFrom(sceneItem.Frame);
                        // Clamping keeps captions that cross the window edges inside the scene
                        // item's span.
                        start = ClampTimeSpan(start, subSceneFrameTime, subSceneFrameTime + subSceneLengthTime);
                        end = ClampTimeSpan(end, subSceneFrameTime, subSceneFrameTime + subSceneLengthTime);
                        return new SubItem(start, end, item.Text);
                    }))
                    {
                        yield return item;
                    }
                }
            }
        }

        private static TimeSpan ClampTimeSpan(TimeSpan value, TimeSpan min, TimeSpan max)
        {
            return value < min ? min : max < value ? max : value;
        }
    }
}

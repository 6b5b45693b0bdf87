/*
 * Keeps the project's timelines as an immutable list. Every edit builds a new list and assigns it
 * through the Timelines setter, which goes through UndoRedoable.Set. AllScenes wraps each timeline
 * as a top-level scene with an empty parent chain.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    public class Scenes : UndoRedoable
    {
        public ImmutableList<Timeline> Timelines { get => timelines; set => Set(ref timelines, value); }
        public UndoRedoManager UndoRedoManager { get; } = new UndoRedoManager();
        public IEnumerable<Scene> AllScenes => Timelines.Select(timeline => new Scene(timeline, this, []));
        public AsyncAwaitStatus AsyncAwaitStatus { get; } = new AsyncAwaitStatus();
        ImmutableList<Timeline> timelines = [];

        public void AddScene(Timeline timeline)
        {
            Timelines = Timelines.Add(timeline);
        }

        public void CreateScene(int index, VideoInfo info, TimelineVerticalLine verticalLine)
        {
            string sceneName;
            {
                // Tries numbers from 1 until the formatted name is unused. For example, if the
                // names for 1 and 2 exist, 3 is chosen.
                int no = 1;
                while (true)
                {
                    sceneName = string.Format(Texts.SceneName, no);
                    if (Timelines.All(t => t.Name != sceneName)) break;
                    no++;
                }
            }

            CreateScene(sceneName, index, info, verticalLine);
        }

        public void CreateScene(string name, int index, VideoInfo info, TimelineVerticalLine verticalLine, Guid? id = null)
        {
            var scene = new Timeline(name, info.Width, info.Height, info.FPS, info.Hz, verticalLine.GetClone(), id);
            // index must lie between 0 and Count; otherwise ImmutableList.Insert throws
            // ArgumentOutOfRangeException.
            Timelines = Timelines.Insert(index, scene);
        }

        public void DeleteScene(Timeline timeline)
        {
            // The last remaining timeline is never deleted. A timeline not in the list leaves it
            // unchanged.
            if (Timelines.Count == 1) return;
            Timelines = Timelines.Remove(timeline);
        }

        public void ClearScenes()
        {
            // Unlike DeleteScene, this empties the list completely.
            Timelines = [];
        }
    }
}

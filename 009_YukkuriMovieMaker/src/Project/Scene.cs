/*
 * Presents one timeline as a scene that carries the chain of scene IDs it is nested inside, so
 * that nesting a scene within itself can be capped. Size, frame rate, sample rate and duration
 * come straight from the timeline. Each TryCreate method first checks the cap and then builds a
 * source for a nested copy whose chain ends with this timeline's ID.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project.Items;
using FrameTime = YukkuriMovieMaker.Player.Video.FrameTime;

namespace YukkuriMovieMaker.Project
{
    public class Scene : ISceneInfo
    {
        public Guid ID => Timeline.ID;
        public string Name => Timeline.Name;
        /// <summary>
        /// The timeline length in frames, measured at the timeline's FPS.
        /// </summary>
        public FrameTime Duration => new FrameTime(Timeline.Length, Timeline.VideoInfo.FPS);
        public Timeline Timeline { get; }
        public Scenes Scenes { get; }
        public Guid[] ParentScenes { get; }
        /// <summary>
        /// Every timeline is wrapped with this scene's parent chain, so scenes picked from within a
        /// nest keep its depth.
        /// </summary>
        public IEnumerable<Scene> AllScenesWithParentScenesInfo => Scenes.Timelines.Select(timeline => new Scene(timeline, Scenes, ParentScenes));
        public int Width => Timeline.VideoInfo.Width;
        public int Height => Timeline.VideoInfo.Height;
        public int FPS => Timeline.VideoInfo.FPS;
        public int AudioSamplingRate => Timeline.VideoInfo.Hz;

        public Scene(Timeline timeline, Scenes scenes, Guid[] parentScenes)
        {
            Timeline = timeline;
            Scenes = scenes;
            ParentScenes = parentScenes;
        }

        /// <summary>
        /// A scene at the top level, nested under nothing.
        /// </summary>
        public Scene(Timeline timeline, Scenes scenes) : this(timeline, scenes, [])
        {
        }

        /// <summary>
        /// Builds a new array holding the current chain plus this ID; this scene's own chain is
        /// left unchanged.
        /// </summary>
        public Scene CreateNest() => new Scene(Timeline, Scenes, [.. ParentScenes, Timeline.ID]);

        private bool HasSceneExceededLimit()
        {
            // Counts only this scene's own ID in its chain, and Skip(9).Any() is true once the ID
            // appears ten or more times. For example, nine occurrences still allow a nest, and
            // that nested scene's chain then holds ten, so it refuses further nesting.
            return ParentScenes.Where(x => x == ID).Skip(9).Any();
        }

        public bool CanCreateSubScene()
        {
            return !HasSceneExceededLimit();
        }

        public bool TryCreateVideoSource(out ITimelineSourceAndDevices? source)
        {
            if (HasSceneExceededLimit())
            {
                source = null;
                return false;
            }

            // The source is given the nested scene, not this one, so the chain grows by one level.
            source = new ItemEditor.TimelineSourceAndDevices(CreateNest());
            return true;
        }

        public bool TryCreateVideoSource(IGraphicsDevicesAndContext devices, out ITimelineSource? source)
        {
            if (HasSceneExceededLimit())
            {
                source = null;
                return false;
            }

            source = new YukkuriMovieMaker.Player.Video.TimelineSource(devices, CreateNest(), null);
            return true;
        }

        public bool TryCreateAudioSource(out IAudioStream? source)
        {
            if (HasSceneExceededLimit())
            {
                source = null;
                return false;
            }

            source = new YukkuriMovieMaker.Player.Audio.TimelineSource(CreateNest());
            return true;
        }
    }
}

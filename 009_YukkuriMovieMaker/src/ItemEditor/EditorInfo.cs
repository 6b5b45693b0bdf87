using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Voice;
using FrameTime = YukkuriMovieMaker.Player.Video.FrameTime;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ItemEditor
{
    /// <summary>
    /// What a property editor knows of where it edits: the timeline and item position, the character's tachie and voice, and the scene to preview.
    /// </summary>
    public class EditorInfo(FrameTime timelinePosition, FrameTime timelineDuration, FrameTime itemPosition, FrameTime itemDuration, int layer, TachieDescription? tachie, VoiceDescription? voice, Scene scene, EditorType editorType, KeyFrames? keyFrames = null, IItem? item = null) : IEditorInfo
    {
        public FrameTime TimelinePosition { get; } = timelinePosition;
        public FrameTime TimelineDuration { get; } = timelineDuration;
        public FrameTime ItemPosition { get; } = itemPosition;
        public FrameTime ItemDuration { get; } = itemDuration;
        public int Layer { get; } = layer;
        public TachieDescription Tachie { get; } = tachie!;
        public VoiceDescription Voice { get; } = voice!;
        public VideoInfo VideoInfo => scene.Timeline.VideoInfo;
        public EditorType EditorType { get; } = editorType;
        public KeyFrames KeyFrames { get; } = keyFrames!;
        public IItem? Item { get; } = item;

        public ITimelineSourceAndDevices CreateTimelineVideoSource() => new TimelineSourceAndDevices(scene.CreateNest());

        public IAudioStream CreateTimelineAudioSource() => new Player.Audio.TimelineSource(scene.CreateNest());

        public IEnumerable<ISceneInfo> GetSceneInfos() => scene.AllScenesWithParentScenesInfo;

        /// <summary>
        /// The timeline's sources; the selection of the item's effects is not applied.
        /// </summary>
        public ITimelineSourceAndDevices CreateItemVideoSource(VideoEffectSelection selection) => CreateTimelineVideoSource();

        public IAudioStream CreateItemAudioSource(AudioEffectSelection selection) => CreateTimelineAudioSource();
    }
}

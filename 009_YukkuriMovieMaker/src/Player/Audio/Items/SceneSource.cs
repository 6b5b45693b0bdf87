/*
 * Plays the mixed audio of another scene as a stream. The scene is found by timeline ID or passed
 * in directly, and its audio source is created once. If the scene is missing or provides no audio,
 * the stream reports 48000 Hz, zero duration and empty reads.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Player.Audio.Items;

class SceneSource : AudioStreamBase
{
    private readonly IAudioStream? source;

    public override int Hz => source?.Hz ?? 48000;

    public override long Duration => source?.Duration ?? 0;

    public SceneSource(Guid sceneId, Scene ownerScene)
    {
        // Looks up the scene by timeline ID among AllScenesWithParentScenesInfo; no match leaves
        // `source` null.
        var scene = ownerScene.AllScenesWithParentScenesInfo.FirstOrDefault(x => x.Timeline.ID == sceneId);
        if (scene?.TryCreateAudioSource(out source) is true)
        {
            // The created source is registered with the disposer, so it is released together with
            // this stream.
            disposer.Collect(source);
        }
    }

    public SceneSource(ISceneInfo targetScene)
    {
        // A null target scene or a failed creation leaves `source` null, and reads then return 0.
        if (targetScene?.TryCreateAudioSource(out source) is true)
        {
            disposer.Collect(source);
        }
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        return source?.Read(destBuffer, offset, count) ?? 0;
    }

    protected override void seek(long position)
    {
        source?.Seek(position);
    }
}

/*
 * Four named stages, NotStart through EndOfStream, that track a transform's progress.
 */
namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;

enum TransformState
{
    NotStart,
    WaitFirstSample,
    Streaming,
    EndOfStream,
}

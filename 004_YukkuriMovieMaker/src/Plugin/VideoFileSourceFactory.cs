/*
 * Opens a video file by reusing the cached resource for that path if there is one. Otherwise it
 * asks each video file source plug-in in turn until one accepts the file.
 */
using System.Diagnostics.CodeAnalysis;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Plugin;

public class VideoFileSourceFactory
{
    public static IVideoFileSource? Create(IGraphicsDevices devices, string filePath)
    {
        //キャッシュ
        if (devices.CacheProvider.TryGetValue<VideoResource>(filePath, out var cache))
        {
            return new CachedVideoFileSource(filePath, cache);
        }

        var context = devices.CreateContext();
        try
        {
            // The first plug-in to return non-null wins; the graphics context then goes into the
            // VideoResource instead of being disposed here.
            foreach (var item in PluginLoader.VideoFileSourcePlugins)
            {
                var source = item.CreateVideoFileSource(context, filePath);
                if (source is not null)
                {
                    return new CachedVideoFileSource(filePath, new VideoResource(context, source));
                }
            }
            // Reached when no plug-in accepted the file, so the unused context is released before
            // null is returned.
            context.Dispose();
        }
        catch
        {
            context.Dispose();
            throw;
        }

        return null;
    }
}

/*
 * Opens an image file as a source, reusing a cached bitmap resource when one exists and otherwise
 * asking each image plugin in turn to decode it.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.FileSource;

namespace YukkuriMovieMaker.Plugin
{
    public static class ImageFileSourceFactory
    {
        public static IImageFileSource? Create(IGraphicsDevices devices, string filepath)
        {
            if (devices.CacheProvider.TryGetValue<BitmapResource>(filepath, out var resource))
            {
                return new CachedImageFileSource(filepath, resource);
            }

            var context = devices.CreateContext();
            try
            {
                // Plugins are tried in order and the first non-null bitmap wins; its context then
                // goes to the BitmapResource instead of being disposed here.
                foreach (var plugin in PluginLoader.ImageFileSourcePlugins)
                {
                    var bitmap = plugin.CreateBitmap(context, filepath);
                    if (bitmap != null)
                    {
                        return new CachedImageFileSource(filepath, new BitmapResource(context, bitmap));
                    }
                }
                // No plugin decoded the file, so the unused context is released before returning
                // null.
                context.Dispose();
            }
            catch
            {
                // Release the context on any plugin failure, then rethrow the original exception.
                context.Dispose();
                throw;
            }
            return null;
        }
    }
}

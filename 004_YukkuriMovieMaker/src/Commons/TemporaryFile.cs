namespace YukkuriMovieMaker.Commons;

/// <summary>
/// A file name in the temp folder with the given extension; the file, if written, is deleted on Dispose.
/// </summary>
public sealed class TemporaryFile : IDisposable, IAsyncDisposable
{
    public string FullName { get; }

    public TemporaryFile(string extension)
    {
        FullName = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid():N}.{extension.TrimStart('.')}");
    }

    public void Dispose()
    {
        try
        {
            if (File.Exists(FullName))
                File.Delete(FullName);
        }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }
    }

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}

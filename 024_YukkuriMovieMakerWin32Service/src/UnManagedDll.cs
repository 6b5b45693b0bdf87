using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Win32Service
{
    /// <summary>
    /// One native library loaded by path; a function is looked up by the name of the delegate type that describes it.
    /// </summary>
    internal abstract class UnManagedDll : IDisposable
    {
        private readonly nint handle;
        protected bool disposedValue;

        protected UnManagedDll(string dll)
        {
            handle = NativeLibrary.Load(dll);
        }

        protected T GetProcAddress<T>() where T : Delegate
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(handle, typeof(T).Name));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                NativeLibrary.Free(handle);
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}

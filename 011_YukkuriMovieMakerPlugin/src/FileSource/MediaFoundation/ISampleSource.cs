/*
 * A disposable contract that pairs Process, for Media Foundation samples, with a Direct2D Output
 * image and a Clear call.
 */
using System;
using Vortice.Direct2D1;
using Vortice.MediaFoundation;

namespace YukkuriMovieMaker.Plugin.FileSource.MediaFoundation;

interface ISampleSource : IDisposable
{
    ID2D1Image Output { get; }
    void Process(IMFSample sample);
    void Clear();
}

using System;
using System.IO;

/// <summary>
/// Copies a source stream into a destination stream on a worker thread, reporting progress and
/// completion through events.
/// </summary>
interface IStreamCopier : IDisposable
{
    event EventHandler<DownloadProgressEventArgs> Progress;

    event EventHandler<DownloadCompletedEventArgs> Completed;

    void Start(Stream source, Stream destination, long skip);
}

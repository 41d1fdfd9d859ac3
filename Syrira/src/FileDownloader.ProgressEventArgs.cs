/*
 * Carries a running byte count. FileDownloader adds its resume offset before passing the count on.
 */
using System;
using System.Diagnostics.CodeAnalysis;

[SuppressMessage("Microsoft.Maintainability", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
class DownloadProgressEventArgs: EventArgs
{
    private long bytesReceived;

    public long BytesReceived
    {
        get { return bytesReceived; }
        set { bytesReceived = value; }
    }
    
}

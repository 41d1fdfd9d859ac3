/*
 * Carries a download's final state and an exception. The shown producers set the exception only
 * when the state is Failed.
 */
using System;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
class DownloadCompletedEventArgs: EventArgs
{
    private FileDownloader.CompletedState state;
    private Exception error;

    public FileDownloader.CompletedState State
    {
        get { return state; }
        set { state = value; }
    }

    public Exception Error
    {
        get { return error; }
        set { error = value; }
    }
    
}

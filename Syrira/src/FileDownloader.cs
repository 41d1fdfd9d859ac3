using System;
using System.IO;
using System.Net;

/// <summary>
/// Downloads one address into a local file over a single connection. The bytes go to
/// "&lt;file&gt;.part" first, and a later start resumes from the bytes that file holds; on success
/// the part file replaces the target file.
/// </summary>
class FileDownloader : IDisposable
{
    private ResumableWebClient webClient;
    private IStreamCopier streamCopier;
    private string localFilePath;
    private string partFilePath;
    private long offset;
    private long totalBytes = -1;

    public event EventHandler<DownloadProgressEventArgs> ProgressChanged;

    public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

    /// <summary>
    /// Size of the whole file; -1 until the response is read or when the server does not send it.
    /// </summary>
    public long TotalBytes
    {
        get { return totalBytes; }
    }

    public void Start(Uri address, string localFilePath)
    {
        this.localFilePath = localFilePath;
        partFilePath = localFilePath + ".part";
        FileHelper.TryGetFileSize(partFilePath, out offset);
        webClient = new ResumableWebClient();
        webClient.OpenReadCompleted += OnOpenReadCompleted;
        webClient.OpenReadFrom(address, offset);
    }

    private void OnOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            Complete(CompletedState.Failed, e.Error);
            return;
        }
        long skip = 0;
        Stream destination;
        try
        {
            long contentLength = webClient.ResponseHeaders.GetContentLength();
            if (webClient.IsPartialContent)
            {
                destination = new FileStream(partFilePath, FileMode.Append, FileAccess.Write);
                totalBytes = contentLength < 0 ? -1 : offset + contentLength;
            }
            else
            {
                // The server ignored the range and sends the file from byte 0: the bytes the part
                // file already holds are skipped.
                skip = offset;
                destination = new FileStream(partFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                totalBytes = contentLength;
            }
        }
        catch (Exception ex)
        {
            e.Result.Close();
            Complete(CompletedState.Failed, ex);
            return;
        }
        streamCopier = new StreamCopier();
        streamCopier.Progress += OnCopierProgress;
        streamCopier.Completed += OnCopierCompleted;
        streamCopier.Start(e.Result, destination, skip);
    }

    private void OnCopierProgress(object sender, DownloadProgressEventArgs e)
    {
        ProgressChanged.Raise(this, new DownloadProgressEventArgs() { BytesReceived = offset + e.BytesReceived });
    }

    private void OnCopierCompleted(object sender, DownloadCompletedEventArgs e)
    {
        if (e.State == CompletedState.Succeeded && !FileHelper.TryReplaceFile(partFilePath, localFilePath))
        {
            Complete(CompletedState.Failed, new IOException("The downloaded file could not be moved to " + localFilePath));
            return;
        }
        Complete(e.State, e.Error);
    }

    private void Complete(CompletedState state, Exception error)
    {
        DownloadCompleted.Raise(this, new DownloadCompletedEventArgs() { State = state, Error = error });
    }

    public void Dispose()
    {
        if (streamCopier != null)
        {
            streamCopier.Dispose();
        }
        if (webClient != null)
        {
            webClient.Dispose();
        }
    }

    public enum CompletedState
    {
        Succeeded, Canceled, Failed
    }
}

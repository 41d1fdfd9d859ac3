/*
 * Extends WebClient so a download can resume. OpenReadFrom stores a byte offset and then starts an
 * async read. WebClient calls GetWebRequest while it builds the request, and that override turns
 * the offset into a Range header, applies the timeouts and attaches a shared cookie container.
 * Both GetWebResponse overrides keep the latest response, so IsPartialContent, HasResponse and
 * GetFileName can be read after the read completes. The offset must be stored before OpenReadAsync
 * runs, or the request is built without it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Mime;

[SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity")]
[DesignerCategory("Code")]
class ResumableWebClient : WebClient
{
    private readonly ILogger logger = TraceLogger.CreateForCaller();
    /// <summary>
    /// There is one container per client, so cookies set by a response go out with later requests
    /// made through the same client.
    /// </summary>
    private readonly CookieContainer cookieContainer = new CookieContainer();
    private WebResponse response;
    /// <summary>
    /// This timeout is applied to both Timeout and ReadWriteTimeout on HTTP requests.
    /// </summary>
    private TimeSpan timeout = TimeSpan.FromMinutes(2d); // After this timeout the download fails by default 
    private long offset;

    public bool HasResponse
    {
        get
        {
            return (response != null);
        }
    }

    public bool IsPartialContent
    {
        get
        {
            HttpWebResponse webResponse = response as HttpWebResponse;
            // Only HTTP 206 counts. A 200 means the server ignored the range and sent the file
            // from byte 0.
            return (webResponse != null && webResponse.StatusCode == HttpStatusCode.PartialContent);
        }
    }

    public void OpenReadFrom(Uri address, long offset)
    {
        this.offset = offset;
        OpenReadAsync(address);
    }

    public string GetFileName()
    {
        if (response == null)
        {
            return null;
        }
        try
        {
            ContentDisposition contentDisposition = response.Headers.GetContentDisposition();
            if (contentDisposition != null)
            {
                string originalFileName = contentDisposition.FileName;
                if (!string.IsNullOrEmpty(originalFileName))
                {
                    // Path.GetFileName strips any directory part the header value carries.
                    return Path.GetFileName(originalFileName);
                }
            }
            // Without a usable header, the name comes from the last segment of the response URI,
            // which reflects any redirects followed.
            return Path.GetFileName(response.ResponseUri.LocalPath);
        }
        catch (Exception ex)
        {
            logger.LogWarning(Module1.hs<string>(1180863087u), ex.Message);
            return null;
        }
    }

    protected override WebResponse GetWebResponse(WebRequest request)
    {
        WebResponse webResponse = base.GetWebResponse(request);
        // The response is stored before logging, so the properties above describe the latest
        // request.
        response = webResponse;
        logger.LogVerbose(Module1.hp<string>(3151069985u), webResponse != null && webResponse.IsFromCache, request.RequestUri);
        return webResponse;
    }

    protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
    {
        var resultResponse = base.GetWebResponse(request,result);
        response = resultResponse;
        logger.LogVerbose(Module1.hr<string>(960556662u), resultResponse != null && resultResponse.IsFromCache, request.RequestUri);
        return resultResponse;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        WebRequest baseWebRequest = base.GetWebRequest(address);
        if (baseWebRequest != null)
        {
            // The value is in milliseconds, so the two-minute default becomes 120000.
            baseWebRequest.Timeout = (int)timeout.TotalMilliseconds; // Timeout of WebRequest
        }

        HttpWebRequest httpWebRequest = baseWebRequest as HttpWebRequest;
        if (httpWebRequest == null)
        {
            return baseWebRequest;
        }

        httpWebRequest.ReadWriteTimeout = (int)timeout.TotalMilliseconds;
        httpWebRequest.Timeout = (int)timeout.TotalMilliseconds;


        // An offset of 0 sends no range, so a new download asks for the whole file.
        if (offset != 0)
        {
            // Resume the download from where it was aborted.
            httpWebRequest.AddRange(offset);
            httpWebRequest.Accept = Module1.hr<string>(3549724935u);
        }

        httpWebRequest.CookieContainer = cookieContainer;
        return baseWebRequest;
    }
}

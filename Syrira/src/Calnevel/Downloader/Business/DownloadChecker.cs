namespace Calnevel.Downloader.Business
{
    using System;
    using System.Net;
    using Calnevel.Downloader.Business.Contract;

    /// <summary>
    /// Asks the server for the first byte of a download to learn its size and whether it serves
    /// byte ranges.
    /// </summary>
    public class DownloadChecker
    {
        #region Methods

        /// <summary>
        /// A 206 answer means ranges are served and its Content-Range ("bytes 0-0/SIZE") gives the
        /// size; a 200 answer means they are not, and its Content-Length gives the size.
        /// </summary>
        public DownloadCheckResult CheckDownload(Uri url)
        {
            DownloadCheckResult result = new DownloadCheckResult();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.AddRange(0, 0);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    result.StatusCode = (int)response.StatusCode;
                    result.SupportsResume = response.StatusCode == HttpStatusCode.PartialContent;
                    if (result.SupportsResume)
                    {
                        string contentRange = response.Headers[HttpResponseHeader.ContentRange];
                        result.Size = long.Parse(contentRange.Substring(contentRange.LastIndexOf('/') + 1));
                    }
                    else
                    {
                        result.Size = response.ContentLength;
                    }
                    result.Success = true;
                }
            }
            catch (Exception ex)
            {
                WebException webException = ex as WebException;
                HttpWebResponse errorResponse = webException == null ? null : webException.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    result.StatusCode = (int)errorResponse.StatusCode;
                }
                result.Exception = ex;
            }
            return result;
        }

        #endregion
    }
}

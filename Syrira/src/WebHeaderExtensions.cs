/*
 * Reads typed values from response headers. It returns -1 or null when the collection is null or
 * the header is empty, so callers can treat a missing value as unknown.
 */
using System.Net;
using System.Net.Mime;

static class WebHeaderExtensions
{
    public static long GetContentLength(this WebHeaderCollection headers)
    {
        long contentLength = -1;
        if (headers != null && !string.IsNullOrEmpty(headers[Module1.hq<string>(1062072383u)]))
        {
            // If the text does not parse, TryParse leaves 0 in contentLength rather than -1.
            long.TryParse(headers[Module1.ht<string>(134136669u)], out contentLength);
        }
        return contentLength;
    }

    public static ContentDisposition GetContentDisposition(this WebHeaderCollection headers)
    {
        // A malformed header value makes the ContentDisposition constructor throw.
        // ResumableWebClient.GetFileName catches that and logs it.
        return (headers == null || string.IsNullOrEmpty(headers[Module1.hs<string>(1668403083u)])) ? null : new ContentDisposition(headers[Module1.hs<string>(1668403083u)]);
    }
}

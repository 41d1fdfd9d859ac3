// Stands in for the update web host that VersionDetailsDownloaderManager reads the update feed
// from (https://updates.example/assets/static/varBin/updates_<edition>.0.json) and that serves the
// installers the feed names, which SetupFileDownloaderManager downloads. It serves the files of a
// folder over HTTP on loopback at the port given, the URL path naming the file under the folder, answers byte-range
// requests with 206 unless ranges are turned off, and keeps the addresses it was asked for.

namespace Syrira.Stubs.UpdateServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Threading;

    public class UpdateServer : IDisposable
    {
        private readonly string rootFolder;
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Uri> requestedUrls = new List<Uri>();

        public UpdateServer(string rootFolder, int port)
        {
            this.rootFolder = rootFolder;
            SupportsRanges = true;
            BaseAddress = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// "http://127.0.0.1:PORT/"; a URL path below it names a file under the root folder.
        /// </summary>
        public string BaseAddress { get; private set; }

        /// <summary>
        /// When false, a Range header is ignored and the whole file is sent with 200.
        /// </summary>
        public bool SupportsRanges { get; set; }

        public List<Uri> RequestedUrls
        {
            get
            {
                lock (requestedUrls)
                {
                    return new List<Uri>(requestedUrls);
                }
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                lock (requestedUrls)
                {
                    requestedUrls.Add(context.Request.Url);
                }
                string path = Path.Combine(rootFolder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
                if (!File.Exists(path))
                {
                    response.StatusCode = 404;
                    return;
                }
                byte[] content = File.ReadAllBytes(path);
                long start = 0;
                long end = content.Length - 1;
                string range = context.Request.Headers["Range"];
                if (SupportsRanges)
                {
                    response.AddHeader("Accept-Ranges", "bytes");
                }
                if (SupportsRanges && range != null && range.StartsWith("bytes="))
                {
                    string[] bounds = range.Substring(6).Split('-');
                    start = long.Parse(bounds[0]);
                    if (bounds[1].Length > 0)
                    {
                        end = Math.Min(end, long.Parse(bounds[1]));
                    }
                    if (start > end)
                    {
                        response.StatusCode = 416;
                        response.AddHeader("Content-Range", "bytes */" + content.Length);
                        return;
                    }
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + content.Length);
                }
                response.ContentLength64 = end - start + 1;
                response.OutputStream.Write(content, (int)start, (int)(end - start + 1));
            }
            catch (Exception)
            {
                // The client went away; nothing to answer.
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

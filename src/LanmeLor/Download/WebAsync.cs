/*
 * Wraps HttpClient requests as coroutines: each method starts a task, yields null every frame
 * until it completes, then records a fault, cancellation or non-success status in requestState.e.
 * GetUrlFileSize sends a HEAD and stores Content-Length in requestState.FileSize. DownloadFile
 * streams a GET, resuming with a Range header from dl.nowszie, into the caller's stream in chunks
 * and raises start, progress and end events with the DownInfo. Each call replaces requestState, so
 * a caller reads it after the enumerator ends. All instances share one static HttpClient.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace LanmeLor.Download
{
    /// <summary>
    /// HTTP requests as coroutines: each request runs asynchronously and the enumerator yields
    /// null until it is done. A failure is left in requestState.e.
    /// </summary>
    public class WebAsync
    {
        public class RequestState
        {
            /// <summary>
            /// 錯誤 (null when the request went right)
            /// </summary>
            public Exception e = null;

            /// <summary>
            /// GetUrlFileSize 的結果
            /// </summary>
            public int FileSize = 0;
        }

        /// <summary>
        /// The timeout is infinite so the only limit is the token in DownloadFile; the HEAD in
        /// GetUrlFileSize passes no token and has no limit.
        /// </summary>
        static HttpClient _Http = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Replaced at the start of each request, so it holds the last request's result once its
        /// enumerator has finished.
        /// </summary>
        public RequestState requestState = new RequestState();

        #region EventHandler
        protected HttpDownload.eventHandler _OnHttpDownloadStart;
        protected HttpDownload.eventHandler _OnHttpDownloadding;
        protected HttpDownload.eventHandler _OnHttpDownloadEnd;

        public event HttpDownload.eventHandler OnHttpDownloadStart
        {
            add { _OnHttpDownloadStart += value; }
            remove { _OnHttpDownloadStart -= value; }
        }

        public event HttpDownload.eventHandler OnHttpDownloadding
        {
            add { _OnHttpDownloadding += value; }
            remove { _OnHttpDownloadding -= value; }
        }

        public event HttpDownload.eventHandler OnHttpDownloadEnd
        {
            add { _OnHttpDownloadEnd += value; }
            remove { _OnHttpDownloadEnd -= value; }
        }
        #endregion

        /// <summary>
        /// true when the task ran to the end; otherwise its error goes to requestState.e.
        /// </summary>
        private bool Done(Task task)
        {
            if (task.IsFaulted)
            {
                // The fault is an AggregateException; its InnerException is the first underlying
                // error.
                requestState.e = task.Exception.InnerException;
                return false;
            }
            // In DownloadFile the cancellation comes from the expiring cts token, so it is
            // reported as a timeout.
            if (task.IsCanceled)
            {
                requestState.e = new TimeoutException("http request timed out");
                return false;
            }
            return true;
        }

        private bool CheckStatus(HttpResponseMessage res)
        {
            if (!res.IsSuccessStatusCode)
            {
                // For example a 404 gives "http status 404 Not Found".
                requestState.e = new WebException(string.Format("http status {0} {1}", (int)res.StatusCode, res.ReasonPhrase));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 取得檔案大小 (HEAD, Content-Length) into requestState.FileSize
        /// </summary>
        public IEnumerator GetUrlFileSize(string url)
        {
            requestState = new RequestState();

            Task<HttpResponseMessage> send = _Http.SendAsync(new HttpRequestMessage(HttpMethod.Head, url));
            while (!send.IsCompleted)
            {
                yield return null;
            }
            if (Done(send))
            {
                using (HttpResponseMessage res = send.Result)
                {
                    if (CheckStatus(res))
                    {
                        // A response without Content-Length leaves FileSize at 0.
                        requestState.FileSize = (int)(res.Content.Headers.ContentLength ?? 0);
                    }
                }
            }
        }

        /// <summary>
        /// 下載 dl.urlFile 寫入 ms, from dl.nowszie on (a Range request). Each step waits at
        /// most dl.update3.timeout ms. dl.IsRight when it ends with dl.update3.filesize bytes.
        /// </summary>
        public IEnumerator DownloadFile(DownInfo dl, Stream ms)
        {
            requestState = new RequestState();
            dl.IsRight = false;
            if (_OnHttpDownloadStart != null)
            {
                _OnHttpDownloadStart(this, dl);
            }

            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, dl.urlFile);
            // A Range header is sent only when bytes are already held; nowszie 1000 asks for
            // bytes=1000- to the end.
            if (dl.nowszie > 0)
            {
                req.Headers.Range = new RangeHeaderValue(dl.nowszie, null);
            }

            // The token first limits the wait for headers; CancelAfter below restarts it before
            // each read, so the limit is per step and not for the whole file.
            using (CancellationTokenSource cts = new CancellationTokenSource(dl.update3.timeout))
            {
                // ResponseHeadersRead returns once headers arrive, so the body is read in chunks
                // below instead of being buffered whole.
                Task<HttpResponseMessage> send = _Http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cts.Token);
                while (!send.IsCompleted)
                {
                    yield return null;
                }

                // A null res means the send failed and its error is already in requestState.e.
                HttpResponseMessage res = Done(send) ? send.Result : null;
                if (res != null && CheckStatus(res))
                {
                    // A 200 to a range request carries the whole file, so the stream is emptied to
                    // keep new bytes from following the old ones.
                    if (dl.nowszie > 0 && res.StatusCode != HttpStatusCode.PartialContent)
                    {
                        // 伺服器不續傳, 從頭開始
                        dl.nowszie = 0;
                        ms.Position = 0;
                        ms.SetLength(0);
                    }

                    Task<Stream> open = res.Content.ReadAsStreamAsync();
                    while (!open.IsCompleted)
                    {
                        yield return null;
                    }

                    if (Done(open))
                    {
                        Stream rs = open.Result;
                        byte[] buf = new byte[HttpDownload.DOWNLOADBUF];
                        while (true)
                        {
                            cts.CancelAfter(dl.update3.timeout);
                            Task<int> read = rs.ReadAsync(buf, 0, buf.Length, cts.Token);
                            while (!read.IsCompleted)
                            {
                                yield return null;
                            }
                            // Done is false on a read error or timeout, and a read of 0 marks the
                            // end of the body; either way the loop stops with any error kept.
                            if (!Done(read) || read.Result == 0)
                            {
                                break;
                            }

                            ms.Write(buf, 0, read.Result);
                            dl.nowszie += read.Result;
                            // addsize is only this chunk while nowszie is the running total, so
                            // progress handlers can use both.
                            dl.addsize = read.Result;
                            if (_OnHttpDownloadding != null)
                            {
                                _OnHttpDownloadding(this, dl);
                            }
                        }
                        rs.Dispose();
                    }
                }
                if (res != null)
                {
                    res.Dispose();
                }
            }

            // The size check runs only without an earlier error, so the first error is kept;
            // filesize 2048 with 1500 bytes received gives an IOException.
            if (requestState.e == null && dl.nowszie != dl.update3.filesize)
            {
                requestState.e = new IOException(string.Format("{0} has {1} bytes, expected {2}", dl.urlFile, dl.nowszie, dl.update3.filesize));
            }
            // Set before the end event, which is raised on failure too, so handlers can read the
            // outcome.
            dl.IsRight = requestState.e == null;

            if (_OnHttpDownloadEnd != null)
            {
                _OnHttpDownloadEnd(this, dl);
            }
        }
    }
}

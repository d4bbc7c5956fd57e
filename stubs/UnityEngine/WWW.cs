// Stands in for Unity's engine (UnityEngine): WWW and WWWForm. file:// is read from disk, http(s):// goes to
// 127.0.0.1/localhost only (HttpClient); any other host fails at once with an error, no connection is tried.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        /// <summary>
        /// Requests here give up after 30 seconds and report "Timed out", while Unity's WWW has no
        /// timeout of its own.
        /// </summary>
        static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        sealed class Result { public byte[] Bytes = new byte[0]; public string Error; public Dictionary<string, string> Headers = new Dictionary<string, string>(); }

        readonly string m_Url;
        Task<Result> m_Task;
        Result m_Result;

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST") { }
        public WWW(string url, byte[] postData) : this(url, postData, null, "POST") { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, "POST") { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers), "POST") { }
        static Dictionary<string, string> ToDictionary(Hashtable h)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            if (h != null) foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
            return d;
        }
        WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
        {
            m_Url = url;
            if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                // As the player does, any number of slashes after file: leads to the absolute path.
                string path = "/" + Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
                m_Result = File.Exists(path) ? new Result { Bytes = File.ReadAllBytes(path) } : new Result { Error = "Couldn't open file " + path };
                return;
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { m_Result = new Result { Error = "Malformed URL: " + url }; return; }
            if (uri.Scheme != "http" && uri.Scheme != "https") { m_Result = new Result { Error = "Unsupported protocol: " + uri.Scheme }; return; }
            if (!(uri.Host == "127.0.0.1" || uri.Host == "localhost" || uri.Host == "[::1]"))
            {
                m_Result = new Result { Error = "Couldn't resolve host '" + uri.Host + "' (only 127.0.0.1 is reachable)" };
                return;
            }
            HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                string ct;
                if (headers == null || !headers.TryGetValue("Content-Type", out ct)) ct = "application/x-www-form-urlencoded";
                req.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
            }
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                    if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
            m_Task = Send(req);
        }

        static async Task<Result> Send(HttpRequestMessage req)
        {
            Result r = new Result();
            try
            {
                using (HttpResponseMessage resp = await s_Http.SendAsync(req).ConfigureAwait(false))
                {
                    r.Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in resp.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    foreach (var h in resp.Content.Headers) r.Headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!resp.IsSuccessStatusCode) r.Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { r.Error = e is TaskCanceledException ? "Timed out" : e.GetBaseException().Message; }
            return r;
        }

        // A request to 127.0.0.1 is waited for where its result is first asked for, so that tests stepping
        // frames without sleeping see the same as the Player does.
        Result Done
        {
            get
            {
                if (m_Result == null && m_Task != null) m_Result = m_Task.GetAwaiter().GetResult();
                return m_Result;
            }
        }

        public string url { get { return m_Url; } }
        /// <summary>
        /// Every constructor sets either a finished result or a task, so reading isDone waits for
        /// that task and is always true in this stub, unlike Unity, where isDone stays false while
        /// the download runs.
        /// </summary>
        public bool isDone { get { return Done != null; } }
        /// <summary>
        /// This stub only ever reports 0 or 1, while Unity reports fractional progress during a
        /// download.
        /// </summary>
        public float progress { get { return m_Result != null || (m_Task != null && m_Task.IsCompleted) ? 1f : 0f; } }
        public string error { get { return Done.Error; } }
        public byte[] bytes { get { return Done.Bytes; } }
        public int size { get { return Done.Bytes.Length; } }
        public string text
        {
            get
            {
                byte[] b = Done.Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return Done.Headers; } }
        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(Done.Bytes); return t; } }
        public AssetBundle assetBundle { get { return AssetBundle.CreateFromMemoryImmediate(Done.Bytes); } }
        /// <summary>
        /// Dispose does nothing in this stub, so a pending request keeps running, unlike Unity,
        /// whose Dispose aborts a download still in progress.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        bool m_Multipart;
        readonly string m_Boundary = "----stand-in-" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            Add(fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream");
        }
        void Add(string name, byte[] value, string fileName, string type)
        {
            m_Fields.Add(new KeyValuePair<string, byte[]>(name, value));
            m_FileNames.Add(fileName);
            m_Types.Add(type);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" } };
            }
        }
        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    if (m_Multipart)
                    {
                        string head = "--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + m_Fields[i].Key + "\""
                            + (m_FileNames[i] != null ? "; filename=\"" + m_FileNames[i] + "\"\r\nContent-Type: " + m_Types[i] : "\r\nContent-Type: text/plain; charset=\"utf-8\"") + "\r\n\r\n";
                        Write(ms, Encoding.UTF8.GetBytes(head));
                        Write(ms, m_Fields[i].Value);
                        Write(ms, Encoding.UTF8.GetBytes("\r\n"));
                    }
                    else
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        Write(ms, Encoding.UTF8.GetBytes(WWW.EscapeURL(m_Fields[i].Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_Fields[i].Value))));
                    }
                }
                if (m_Multipart) Write(ms, Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n"));
                return ms.ToArray();
            }
        }
        static void Write(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
    }
}

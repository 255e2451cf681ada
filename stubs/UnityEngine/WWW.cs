// Stand-in for UnityEngine.WWW and WWWForm: real HTTP over System.Net.Http on a background task, the result handed over on the player loop (a frame callback), so `yield return www` and polling isDone behave as in Unity. WWW.HostMap (filled from $GAME_HOSTS) sends the code's host names to the stand-in servers on 127.0.0.1, as a hosts file would, keeping the URL and the Host header.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>Stub-only setting: host name in the code's URLs -> "127.0.0.1:port" (plain HTTP, whatever the
        /// URL's scheme; "https://127.0.0.1:port" for TLS). Filled from $GAME_HOSTS
        /// ("name=127.0.0.1:8080;other=127.0.0.1:8081"); the host and tests may change it. Unmapped hosts are
        /// requested as they are.</summary>
        public static Dictionary<string, string> HostMap = ParseHosts(Environment.GetEnvironmentVariable("GAME_HOSTS"));

        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true })
        {
            Timeout = TimeSpan.FromSeconds(100),
        };
        static readonly ConcurrentQueue<WWW> s_finished = new ConcurrentQueue<WWW>();
        static readonly Action s_tick = Deliver;
        static int s_pending;

        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        // written by the request task, read once it is delivered
        byte[] r_bytes;
        string r_error, r_charset;
        Dictionary<string, string> r_headers;
        int r_status;

        bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error, m_text, m_charset;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Interlocked.Increment(ref s_pending);
            Engine.RemoveFrameCallback(s_tick);
            Engine.AddFrameCallback(s_tick);
            HttpRequestMessage request;
            try { request = BuildRequest(url, postData, headers); }
            catch (Exception e) { Finish(null, 0, null, null, e.Message); return; }
            CancellationToken token = m_cancel.Token;
            Task.Run(() => Send(request, token));
        }

        /// <summary>Stub-only: how many requests have not yet been handed over to the player loop.</summary>
        public static int PendingCount { get { return s_pending; } }

        public string url { get; private set; }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Jumps from 0 to 1 when the result is delivered, while Unity reports progress during the
        /// download.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        /// <summary>
        /// Also only 0 or 1 here, while Unity tracks the upload as it proceeds.
        /// </summary>
        public float uploadProgress { get { return m_done ? 1f : 0f; } }
        /// <summary>
        /// Stays zero until delivery, unlike Unity, which counts bytes as they arrive.
        /// </summary>
        public int bytesDownloaded { get { return m_bytes.Length; } }
        /// <summary>Null on success; the status line ("404 Not Found") or the network failure otherwise.</summary>
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }
        public Dictionary<string, string> responseHeaders { get { return m_headers; } }
        public override bool keepWaiting { get { return !m_done; } }

        public string text
        {
            get
            {
                if (!m_done) return "";
                if (m_text == null)
                {
                    Encoding enc = Encoding.UTF8;
                    try { if (!string.IsNullOrEmpty(m_charset)) enc = Encoding.GetEncoding(m_charset.Trim('"')); } catch (ArgumentException) { }
                    int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                    m_text = enc.GetString(m_bytes, skip, m_bytes.Length - skip);
                }
                return m_text;
            }
        }

        /// <summary>A new texture from the downloaded image each time (8x8 if the data is not an image).</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (m_done) t.LoadImage(m_bytes);
                return t;
            }
        }
        /// <summary>
        /// Returns the same readable texture as texture, unlike Unity, which returns one that
        /// scripts cannot read.
        /// </summary>
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D tex) { if (tex != null && m_done) tex.LoadImage(m_bytes); }

        /// <summary>
        /// Gives an empty clip named after the URL without decoding the downloaded bytes as Unity
        /// would, and the overloads below ignore threeD and stream.
        /// </summary>
        public AudioClip GetAudioClip() { return new AudioClip { name = url ?? "" }; }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(); }

        public void Dispose() { m_cancel.Cancel(); }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            if (s.Length == 0) return "";
            return Encoding.ASCII.GetString(WebUtility.UrlEncodeToBytes(e.GetBytes(s), 0, e.GetByteCount(s)));
        }
        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e)
        {
            if (string.IsNullOrEmpty(s)) return s;
            byte[] raw = Encoding.ASCII.GetBytes(s);
            return e.GetString(WebUtility.UrlDecodeToBytes(raw, 0, raw.Length));
        }

        // ---------------- the request ----------------

        static Dictionary<string, string> ParseHosts(string spec)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(spec)) return map;
            foreach (string entry in spec.Split(';', ','))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0) continue;
                map[entry.Substring(0, eq).Trim()] = entry.Substring(eq + 1).Trim();
            }
            return map;
        }

        static HttpRequestMessage BuildRequest(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var original = new Uri(url);
            Uri target = original;
            string mapped;
            if (HostMap != null && HostMap.TryGetValue(original.Host, out mapped) && !string.IsNullOrEmpty(mapped))
            {
                string scheme = "http";
                if (mapped.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) { scheme = "https"; mapped = mapped.Substring(8); }
                else if (mapped.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) mapped = mapped.Substring(7);
                target = new Uri(scheme + "://" + mapped.TrimEnd('/') + original.PathAndQuery);
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (target != original) request.Headers.Host = original.IsDefaultPort ? original.Host : original.Authority;
            string contentType = "application/x-www-form-urlencoded";
            if (headers != null)
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else if (string.Equals(h.Key, "Host", StringComparison.OrdinalIgnoreCase)) continue;
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            return request;
        }

        async Task Send(HttpRequestMessage request, CancellationToken token)
        {
            try
            {
                using (request)
                using (HttpResponseMessage response = await s_client.SendAsync(request, token).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    var headers = new Dictionary<string, string>();
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    MediaTypeHeaderValue type = response.Content.Headers.ContentType;
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    Finish(body, (int)response.StatusCode, headers, type == null ? null : type.CharSet, error);
                }
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { Finish(null, 0, null, null, "Aborted"); }
            catch (Exception e)
            {
                Exception inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                Finish(null, 0, null, null, inner.Message);
            }
        }

        void Finish(byte[] body, int status, Dictionary<string, string> headers, string charset, string error)
        {
            r_bytes = body ?? new byte[0];
            r_status = status;
            r_headers = headers ?? new Dictionary<string, string>();
            r_charset = charset;
            r_error = error;
            s_finished.Enqueue(this);
        }

        /// <summary>On the player loop: finished requests become visible (isDone, text, error...).</summary>
        static void Deliver()
        {
            WWW w;
            while (s_finished.TryDequeue(out w))
            {
                w.m_bytes = w.r_bytes;
                w.m_headers = w.r_headers;
                w.m_charset = w.r_charset;
                w.m_error = w.r_error;
                w.m_done = true;
                Interlocked.Decrement(ref s_pending);
            }
        }
    }

    /// <summary>Form fields and files, encoded as application/x-www-form-urlencoded, or multipart/form-data once a
    /// file is added.</summary>
    public partial class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mimeType)> m_fields = new List<(string, byte[], string, string)>();
        bool m_multipart;
        readonly string m_boundary = "----StubFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { m_fields.Add((fieldName, e.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_multipart = true;
            m_fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", m_multipart ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded" },
                };
            }
        }

        public byte[] data
        {
            get
            {
                var s = new MemoryStream();
                if (!m_multipart)
                {
                    for (int i = 0; i < m_fields.Count; i++)
                    {
                        if (i > 0) s.WriteByte((byte)'&');
                        Write(s, WWW.EscapeURL(m_fields[i].name) + "=");
                        byte[] v = WebUtility.UrlEncodeToBytes(m_fields[i].value, 0, m_fields[i].value.Length);
                        s.Write(v, 0, v.Length);
                    }
                    return s.ToArray();
                }
                foreach (var f in m_fields)
                {
                    Write(s, "--" + m_boundary + "\r\n");
                    if (f.fileName == null)
                        Write(s, "Content-Type: text/plain; charset=\"utf-8\"\r\nContent-Disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
                    else
                        Write(s, "Content-Type: " + f.mimeType + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
                    s.Write(f.value, 0, f.value.Length);
                    Write(s, "\r\n");
                }
                Write(s, "--" + m_boundary + "--\r\n");
                return s.ToArray();
            }
        }

        static void Write(Stream s, string text) { byte[] b = Encoding.UTF8.GetBytes(text); s.Write(b, 0, b.Length); }
    }
}

// Stand-in for the engine's WWW and WWWForm (UnityEngine): file:// and plain paths from disk, http:// over HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

        /// <summary>The fields url-encoded, as posted.</summary>
        public byte[] data
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, string> f in m_Fields) parts.Add(WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value));
                return Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
    }

    /// <summary>A download that can be yielded in a coroutine until done.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_Http = new HttpClient();
        private static int s_Pending;

        private volatile bool m_Done;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private long m_Length = -1, m_Received;
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        internal static bool Busy { get { return Volatile.Read(ref s_Pending) > 0; } }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Interlocked.Increment(ref s_Pending);
                Task.Run(() => Fetch(url, form));
            }
            else
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                try
                {
                    m_Bytes = File.ReadAllBytes(path);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
                {
                    m_Error = "Couldn't open file " + path;
                }
                // A local file is read in the constructor, so isDone is already true here; Unity
                // loads it asynchronously and reports done only on a later frame.
                m_Done = true;
            }
        }

        private async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) req.Content = new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
                HttpResponseMessage resp = await s_Http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token);
                m_Length = resp.Content.Headers.ContentLength ?? -1;
                MemoryStream ms = new MemoryStream();
                using (Stream body = await resp.Content.ReadAsStreamAsync(m_Cancel.Token))
                {
                    byte[] buf = new byte[16384];
                    int n;
                    while ((n = await body.ReadAsync(buf, 0, buf.Length, m_Cancel.Token)) > 0)
                    {
                        ms.Write(buf, 0, n);
                        m_Received = ms.Length;
                    }
                }
                m_Bytes = ms.ToArray();
                if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_Error = e is TaskCanceledException ? "Aborted" : e.InnerException?.Message ?? e.Message;
            }
            finally
            {
                m_Done = true;
                Interlocked.Decrement(ref s_Pending);
            }
        }

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : (m_Length > 0 ? (float)m_Received / m_Length : 0f); } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public override bool keepWaiting { get { return !m_Done; } }

        public void Dispose() { if (!m_Done) m_Cancel.Cancel(); }

        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}

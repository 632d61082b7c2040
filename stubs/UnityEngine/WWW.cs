// Stand-in for the Unity engine: WWW. It reads file:// URLs and plain paths from disk, and http(s)://
// through HttpClient, by way of the proxy that the standard http_proxy setting names. A coroutine that yields it
// waits until it is done.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient sClient;
        static int sPending;

        readonly string mUrl;
        volatile bool mDone;
        byte[] mBytes = new byte[0];
        string mError;

        /// <summary>Downloads still running; the frame driver lets real time pass while there are any.</summary>
        internal static int Pending
        {
            get { return sPending; }
        }

        public WWW(string url)
        {
            mUrl = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Interlocked.Increment(ref sPending);
                Task.Run(Download);
                return;
            }
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            try
            {
                mBytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            mDone = true;
        }

        /// <summary>Made on first use, with the proxy that http_proxy names then.</summary>
        static HttpClient Client
        {
            get
            {
                if (sClient == null)
                {
                    var handler = new HttpClientHandler();
                    string proxy = Environment.GetEnvironmentVariable("http_proxy");
                    if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new WebProxy(proxy);
                    sClient = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                }
                return sClient;
            }
        }

        async Task Download()
        {
            try
            {
                using (HttpResponseMessage response = await Client.GetAsync(mUrl))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    if (response.IsSuccessStatusCode) mBytes = body;
                    else mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            mDone = true;
            Interlocked.Decrement(ref sPending);
        }

        public bool isDone
        {
            get { return mDone; }
        }

        public float progress
        {
            get { return mDone ? 1f : 0f; }
        }

        public string error
        {
            get { return mDone ? mError : null; }
        }

        public byte[] bytes
        {
            get { return mDone ? mBytes : new byte[0]; }
        }

        public string text
        {
            get { return mDone ? System.Text.Encoding.UTF8.GetString(mBytes) : string.Empty; }
        }

        public override bool keepWaiting
        {
            get { return !mDone; }
        }

        public void Dispose() { }
    }
}

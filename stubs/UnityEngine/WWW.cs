// Stand-in for the engine (Unity); this is not the engine. WWW does a real HTTP GET (or POST)
// with HttpClient; InFlight counts the requests in flight so the host can wait for them.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient http = new HttpClient();

        /// <summary>Requests made through WWW that have not ended.</summary>
        public static int InFlight;

        private volatile bool _isDone;
        private string _error;
        private byte[] _bytes = new byte[0];

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, byte[] postData)
        {
            Interlocked.Increment(ref InFlight);
            Task.Run(async delegate()
            {
                try
                {
                    HttpResponseMessage res;
                    if (postData == null)
                    {
                        res = await http.GetAsync(url);
                    }
                    else
                    {
                        ByteArrayContent content = new ByteArrayContent(postData);
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        res = await http.PostAsync(url, content);
                    }
                    _bytes = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode)
                    {
                        _error = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    _error = e.Message;
                }
                _isDone = true;
                Interlocked.Decrement(ref InFlight);
            });
        }

        public bool isDone
        {
            get { return _isDone; }
        }

        /// <summary>Null when the request succeeded.</summary>
        public string error
        {
            get { return _isDone ? _error : null; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(_bytes); }
        }

        public Texture2D texture
        {
            get { return new Texture2D(); }
        }
    }
}

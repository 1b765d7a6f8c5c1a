// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, real HTTP GET and form POST to the game server that the
// setting GAME_SERVER_URL names (the code's server hosts are mapped to it).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    /// <summary>A request started at construction; a coroutine that yields it holds the next frame until it is done, as the host's frames take no real time.</summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly Task _request;
        private string _text = string.Empty;
        private string _error;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            url = ToGameServer(url);
            _request = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = form == null
                        ? await _http.GetAsync(url)
                        : await _http.PostAsync(url, new FormUrlEncodedContent(form._fields)))
                    {
                        _text = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    _error = e.Message;
                }
            });
        }

        /// <summary>The address with its scheme and host replaced by GAME_SERVER_URL (unset: this machine's port 8765), so no run calls the host the code names.</summary>
        private static string ToGameServer(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server))
            {
                server = "http://127.0.0.1:8765";
            }
            int path = url.IndexOf('/', url.IndexOf("://", StringComparison.Ordinal) + 3);
            return server.TrimEnd('/') + url.Substring(path);
        }

        public bool isDone => _request.IsCompleted;

        /// <summary>Null on success.</summary>
        public string error => isDone ? _error : null;

        public string text => isDone ? _text : string.Empty;

        public override bool keepWaiting => !_request.Wait(TimeSpan.FromSeconds(10));

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}

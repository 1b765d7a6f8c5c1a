// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm, real HTTP GET and form POST.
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

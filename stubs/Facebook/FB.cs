// Stand-in for the Facebook SDK (Facebook.Unity): signs in the local user named by GAME_SIGNIN_USER, logs app events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public class AccessToken
    {
        public AccessToken(string userId)
        {
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; }

        internal static void SetCurrent(AccessToken token)
        {
            CurrentAccessToken = token;
        }
    }

    public static class FB
    {
        private class LoginResult : ILoginResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            // The onHideUnity and authResponse arguments are ignored, and onInitComplete runs at
            // once; the SDK calls it only when initialisation has finished.
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Empty here; the SDK records an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string user = Environment.GetEnvironmentVariable("GAME_SIGNIN_USER");
            AccessToken.SetCurrent(string.IsNullOrEmpty(user) ? null : new AccessToken(user));
            Debug.Log(IsLoggedIn ? "Facebook: signed in as " + user : "Facebook: sign-in cancelled");
            if (callback != null)
            {
                // Error is always null here, so a failed sign-in never reports an error.
                callback(new LoginResult { Cancelled = !IsLoggedIn });
            }
        }

        public static void LogAppEvent(string logEvent, Dictionary<string, object> parameters = null)
        {
            string text = "Facebook event: " + logEvent;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    text += " " + pair.Key + "=" + pair.Value;
                }
            }
            Debug.Log(text);
        }
    }
}

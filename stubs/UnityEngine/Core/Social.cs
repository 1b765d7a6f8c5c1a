// Stand-in for the Unity engine (UnityEngine): Social.localUser, signed in as the user that GAME_SIGNIN_USER names.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }

        string userName { get; }

        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public string id { get; private set; } = string.Empty;

            public string userName { get; private set; } = string.Empty;

            public bool authenticated { get; private set; }

            /// <summary>Succeeds with the id in GAME_SIGNIN_USER; without it the sign-in is cancelled.</summary>
            public void Authenticate(Action<bool> callback)
            {
                string user = Environment.GetEnvironmentVariable("GAME_SIGNIN_USER");
                authenticated = !string.IsNullOrEmpty(user);
                if (authenticated)
                {
                    id = userName = user;
                }
                callback?.Invoke(authenticated);
            }
        }

        public static ILocalUser localUser { get; private set; } = new LocalUser();

        internal static void Reset()
        {
            localUser = new LocalUser();
        }
    }
}

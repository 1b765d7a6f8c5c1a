// Stand-in for Firebase (Firebase, Firebase.Analytics): dependencies are always available, events are logged.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        private readonly string _text;

        public Parameter(string name, long value)
        {
            _text = name + "=" + value;
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventSelectContent = "select_content";

        /// <summary>
        /// Ignored here; in Firebase it turns analytics collection on or off.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Firebase event: " + name + " " + string.Join<Parameter>(" ", parameters));
        }
    }
}

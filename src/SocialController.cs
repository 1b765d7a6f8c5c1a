/*
 * Starts the platform SDKs in Awake. Facebook is initialized, or reactivated if it is already up.
 * Google Play Games is configured and made the active platform. A Firebase dependency check then
 * runs asynchronously, and only when it reports Available does it enable Analytics and set the
 * static firebaseInitialized flag.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
public class SocialController : MonoBehaviour
{
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    /// <summary>
    /// Stays false after Awake returns until the Firebase continuation succeeds; nothing here sets
    /// it back to false.
    /// </summary>
    public static bool firebaseInitialized = false;
    private void Awake()
    {
        // Facebook SDK initialization
        if (!Facebook.Unity.FB.IsInitialized)
        {

            Facebook.Unity.FB.Init(InitCallback, OnHideUnity, null);

        }
        else
        {

            Facebook.Unity.FB.ActivateApp();
        }
        //Google Play Games setup
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // The continuation may run on a thread-pool thread after Awake has finished, so other code
        // cannot assume Firebase is ready on the first frame.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            Firebase.DependencyStatus status = task.Result;
            if (status == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError(string.Format(
                  "Could not resolve all Firebase dependencies: {0}", status));
            }
        });

    }

    void InitializeFirebase()
    {
        // Set whether or not Firebase Analytics is enabled
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        firebaseInitialized = true;

    }
    private void OnHideUnity(bool isGameShown)
    {

    }
    private void InitCallback()
    {
        // FB.Init calls this back; activation is sent only when the SDK actually initialized.
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event

            Facebook.Unity.FB.ActivateApp();

        }
        else
        {

            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

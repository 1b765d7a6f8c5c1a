// Stand-in for the rate-this-app plug-in (UniRate): counts the game's uses (its launches and returns) in PlayerPrefs and,
// at its use count, shows its rate prompt (logged); the prompt's Rate answer raises OnUserAttemptToRate.
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
    private const string UsesKey = "UniRateUsesCount";
    private const string RatedKey = "UniRateRated";

    private static UniRate _instance;

    /// <summary>Uses before the prompt shows, the plug-in's default.</summary>
    public int usesUntilPrompt = 10;

    private bool _prompting;

    public event Action OnUserAttemptToRate;

    /// <summary>The plug-in's manager object, made on first use and kept across scenes.</summary>
    public static UniRate Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("UniRateManager").AddComponent<UniRate>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private void Start()
    {
        CountUse();
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            CountUse();
        }
    }

    private void CountUse()
    {
        int uses = PlayerPrefs.GetInt(UsesKey) + 1;
        PlayerPrefs.SetInt(UsesKey, uses);
        if (uses >= usesUntilPrompt && PlayerPrefs.GetInt(RatedKey) == 0)
        {
            _prompting = true;
            Debug.Log("Rate prompt: enjoying the game? Please take a moment to rate it. [Rate] [Remind me later] [No, thanks]");
        }
    }

    /// <summary>The prompt's Rate button: opens the store's rate page (logged) and tells the listeners.</summary>
    public void AnswerRate()
    {
        if (!_prompting)
        {
            return;
        }
        _prompting = false;
        PlayerPrefs.SetInt(RatedKey, 1);
        Debug.Log("Rate prompt: opening the store's rate page");
        if (OnUserAttemptToRate != null)
        {
            OnUserAttemptToRate();
        }
    }
}

/*
 * Signs the player in through the Facebook SDK or Unity's Social local user and stores the
 * resulting id and a login kind in GameManager's static fields. On success it may forward to the
 * main controller, shows a success notice and destroys itself; on failure it only shows a notice
 * and stays open. Two coroutines handle a server step. UserLogin asks the server for a user record
 * and, on a "0" reply, starts CreateUser to register one from the current local data. Each
 * coroutine shows a loading object under the dialog while its request runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms;
using I2.Loc;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class LoginDialog : MonoBehaviour
{
    public GameObject _parent;
    public MainController _main;

    /// <summary>
    /// When this is 1 and _main is set, a successful sign-in also calls _main.OnclickChaoGate
    /// before the dialog closes.
    /// </summary>
    public int typeLogin;
    #region UNITY EVENT 
    public void CloseDialog()
    {
        Destroy(gameObject);
    }
    public void LoginWithFacebook()
    {
        Debug.Log("Signin FB");
        var permissions = new List<string>() { "public_profile", "email", "user_friends" };
        // AuthCallback receives the result, whether the login succeeded, failed or was cancelled.
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    public void LoginWithGoogle()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                GameManager.userGGId = Social.localUser.id;
                GameManager.userId = Social.localUser.id;
                Debug.Log("Login with Google");
                // 3 marks a Social login here, while AuthCallback uses 2 for Facebook.
                GameManager.isLogin = 3;
                if (typeLogin == 1 && _main != null)
                {
                    _main.OnclickChaoGate();
                }
                // The notice is parented to _parent rather than this dialog, because the dialog is
                // destroyed on the next line.
                AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/loginSuccessful"), 0, 0, _parent.transform);
                Destroy(gameObject);
            }
            else
            {
                GameManager.ShowNotification("Login Failed! Please check your connection and try again!", _parent.transform);
            }

        });
    }
    private void AuthCallback(ILoginResult result)
    {
        AccessToken tokenLogin = AccessToken.CurrentAccessToken;
        // Any one of these aborts the login: a null result, an error message, cancellation, no
        // logged-in state, or a token without a user id. The dialog stays open so the player can
        // retry.
        if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled || !FB.IsLoggedIn || tokenLogin == null || string.IsNullOrEmpty(tokenLogin.UserId))
        {
            GameManager.ShowNotification("Login Failed! Please check your connection and try again!", _parent.transform);
            return;
        }
        GameManager.userFBId = tokenLogin.UserId;
        // userId mirrors the provider-specific id, so code such as UserLogin's default user name
        // can read one field whatever the provider.
        GameManager.userId = GameManager.userFBId;
        Debug.Log("Login with Facebook");
        GameManager.isLogin = 2;
        if (typeLogin == 1 && _main != null)
        {
            _main.OnclickChaoGate();
        }
        AdsVideoController.singleton.ShowNotifice(ScriptLocalization.Get("Notification/loginSuccessful"), 0, 0, _parent.transform);
        Destroy(gameObject);
    }
    #endregion
    #region USER LOGIN

    private IEnumerator UserLogin(string userID, int typeLogin)
    {
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;
        // userID is escaped for the query string, and a null id is sent as an empty value.
        string uploadUrl = "https://game-api.example/SaveDataUser.php?GetUserData&userID=" + WWW.EscapeURL(userID ?? string.Empty);
        WWW w = new WWW(uploadUrl);
        // Suspends the coroutine until the request finishes. On a network error only a log line is
        // written and the dialog stays open.
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());
        }
        else
        {
            // A reply of exactly "0" is handled as a missing user. A default name is built from
            // userId, so id 123 gives "user_123", and CreateUser is started with the current local
            // data serialized as JSON.
            if (w.text == "0")
            {
                GameManager.userName = "user_" + GameManager.userId;
                StartCoroutine(CreateUser(
                GameManager.userId,
                GameManager.userName,
                string.Empty,
                Application.platform.ToString(),
                Application.version,
                JsonUtility.ToJson(UserStandard.CreateUserInfo()),
                JsonHelper.ToJson(DataController.ItemBags.ToArray(), true),
                JsonHelper.ToJson(DataController.ListHeroInfo.ToArray(), true),
                JsonHelper.ToJson(DataController.ListMissionSystem.ToArray(), true),
                JsonHelper.ToJson(DataController.ListMissionDaily.ToArray(), true),
                JsonHelper.ToJson(DataController.ListItemRefresh.ToArray(), true),
                JsonHelper.ToJson(DataController.ListNewMonster.ToArray(), true), typeLogin));
            }
            else if (w.text.Contains("error at"))
            {
                // A reply containing "error at" is treated as a server failure and leaves the
                // dialog open.
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/networkProblems"), _parent.transform);
            }
            else
            {
                // Any other reply counts as an existing user, so the login kind passed in is
                // stored and the dialog closes.
                GameManager.isLogin = typeLogin;
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/loginSuccessful"), _parent.transform);
                Destroy(gameObject);
            }
        }
        // Reached after every reply branch, so the loading object is removed whether the login
        // succeeded or not.
        Destroy(loading);
    }
    /// <summary>
    /// Posts a registration form and treats only the exact reply "1" as success. Success stores
    /// typeLogin in isLogin and closes the dialog; any other reply or a network error is only
    /// logged and the dialog stays open.
    /// </summary>
    private IEnumerator CreateUser(string userID, string userName, string email, string platform, string version, string standardData, string itemBags, string heroInfo, string missionSystem, string missionDaily, string itemRefresh, string newMonster, int typeLogin)
    {
        GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
        loading.transform.SetParent(transform.transform);
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = Vector3.one;

        WWWForm form = new WWWForm();
        // An empty RegisterNewUser field goes with the data fields, posted to the same address
        // UserLogin queries but without the query string.
        form.AddField("RegisterNewUser", string.Empty);
        form.AddField("userID", userID);
        form.AddField("userName", userName);
        form.AddField("email", email);
        form.AddField("platform", platform);
        form.AddField("version", version);
        form.AddField("standardData", standardData);
        form.AddField("itemBags", itemBags);
        form.AddField("heroInfo", heroInfo);
        form.AddField("missionSystem", missionSystem);
        form.AddField("missionDaily", missionDaily);
        form.AddField("itemRefresh", itemRefresh);
        form.AddField("newMonster", newMonster);
        string uploadUrl = "https://game-api.example/SaveDataUser.php";
        WWW w = new WWW(uploadUrl, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Error" + w.error.ToString());
        }
        else
        {
            if (w.text == "1")
            {
                GameManager.isLogin = typeLogin;
                GameManager.ShowNotification(ScriptLocalization.Get("Notification/loginSuccessful"), _parent.transform);
                Destroy(gameObject);
            }
            else
            {
                Debug.Log("Error" + w.text.ToString());
            }
        }
        Destroy(loading);
    }
    #endregion
}

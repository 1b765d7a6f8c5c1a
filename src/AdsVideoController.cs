/*
 * Keeps one persistent object that initializes Google Mobile Ads, preloads an interstitial and a
 * rewarded video, and shows them on demand. Callers pick a reward by calling one of the static
 * ShowAds methods. Each stores a code in typeAds before showing the rewarded video, and when the
 * SDK reports a reward the handler reads that code to call the matching dialog, then shows a
 * congratulation popup. Every show call also requests the next ad straight away, so a later call
 * can find one already loading or loaded. The object also places notification prefabs under a
 * given UI parent.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsVideoController : MonoBehaviour
{
    /// <summary>
    /// Set to the first instance that wakes; any later copy destroys itself in Awake.
    /// </summary>
    public static AdsVideoController singleton;

    public static InterstitialAd interstitial;
    /// <summary>
    /// Reward code read in HandleRewardBasedVideoRewarded: 0 daily, 1 daily collect, 2 cup card, 3
    /// double reward. Because it is static and shared, a second Show call before the reward arrives
    /// replaces the pending code.
    /// </summary>
    public static int typeAds;

    /// <summary>
    /// Last notification made by ShowNotifice, kept so the next call can destroy it first and leave
    /// at most one on screen.
    /// </summary>
    private GameObject Noti;

    void Awake()
    {
        // A second copy, for example from reloading the scene that holds this object, removes
        // itself so Start runs once and the rewarded handlers are not attached twice.
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }

        singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        string appId = "ca-app-pub-0000000000000000~0000000000";
        // Initialization comes first so the load requests below are made after the SDK is set up.
        MobileAds.Initialize(appId);

        InitFullAds();
        RequestInterstitial();
    }

    public static RewardBasedVideoAd rewardBasedVideo;
    private void InitFullAds()
    {
        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Handlers are attached before the first LoadAd in RequestRewardBasedVideo, so the first
        // load result is also reported.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        RequestRewardBasedVideo();
    }

    public static void RequestInterstitial()
    {
        string interstitialId = "ca-app-pub-0000000000000000/0000000000";
        // A new InterstitialAd replaces the static reference on every request.
        interstitial = new InterstitialAd(interstitialId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public static void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000001";
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public static void ShowAdFull()
    {
       
        // When no ad is loaded nothing is shown, but a new request is still made below.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
           
        }
        RequestInterstitial();
    }

    public static void ShowRewardedVideo()
    {
        if(rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        // Requests again whether or not a video was shown, so the next call has one loading.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    // called when reward receive
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        // Example: ShowAdsDailyCollect sets 1, so the reward raises mission 1000 by 1 and calls
        // WatchVideoSuccessCollect on the first DailyCollectDialog found. Code 3 raises no mission
        // event, and any other code skips straight to the popup.
        switch (typeAds)
        {
            case 0:
                // AllMissionManager receives this event and adds 1 to the progress of daily
                // mission 1000.
                EventManager.TriggerEvent("MissionSystem", 1000, 1);
                FindObjectOfType<DailyCollectDialog>().WatchVideoSuccess();
                break;
            case 1:
                EventManager.TriggerEvent("MissionSystem", 1000, 1);
                FindObjectOfType<DailyCollectDialog>().WatchVideoSuccessCollect();
                break;
            case 2:
                EventManager.TriggerEvent("MissionSystem", 1000, 1);
                FindObjectOfType<CollectCup>().OpenCardVideo();
                break;
            case 3:
                FindObjectOfType<DailyRewards>().CollectX2Success();
                break;
            default:
                break;
        }
        ////show noti collect success!
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            MNPopup popup = new MNPopup("Chúc mừng", "Chúc mừng bạn đã nhận quà thành công!");
            // Empty action and dismiss callbacks: the popup only informs.
            popup.AddAction("Ok", () =>
            {
            });
            popup.AddDismissListener(() =>
            {
            });
            popup.Show();
        }
        else
        {
            MNPopup popup = new MNPopup("Congratulations", "The Gift has been received successfully!");
            popup.AddAction("Ok", () =>
            {
            });
            popup.AddDismissListener(() =>
            {
            });
            popup.Show();
        }
        
        
    }

    public static void ShowAdsDaily()
    {
        typeAds = 0;
        ShowRewardedVideo();
    }

    public static void ShowAdsDailyCollect()
    {
        typeAds = 1;
        ShowRewardedVideo();
    }

    public static void ShowAds()
    {
        typeAds = 2;
        ShowRewardedVideo();
    }

    public static void ShowAdsDoubleReward()
    {
        typeAds = 3;
        ShowRewardedVideo();
    }

    public void ShowNotifice(string message, int typeNoti, int typeBtn, Transform _parent)
    {
        if (Noti != null)
        {
            Destroy(Noti);
        }
        // typeNoti 0 loads the toast prefab; any other value loads the dialog prefab.
        if (typeNoti == 0)
        {
            Noti = Instantiate(Resources.Load("SelectMap/NotificeToast")) as GameObject;
        }
        else
        {
            Noti = Instantiate(Resources.Load("SelectMap/Notifice")) as GameObject;
        }
        // The parent is set before scale and position so both apply relative to it.
        Noti.transform.SetParent(_parent);
        Noti.transform.localScale = Vector3.one;
        Noti.transform.localPosition = Vector3.zero;
        Noti.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        Noti.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        if(typeNoti == 0)
        {
            // A toast is then moved 300 units up from the anchored origin.
            Noti.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 300, 0);
        }
        // NotificeController fields are set before SetTextForNoti, passing typeNoti and the button
        // type through.
        Noti.GetComponent<NotificeController>().typeNotifice = -1;
        Noti.GetComponent<NotificeController>().typeNotificeDialog = typeNoti;
        Noti.GetComponent<NotificeController>().SetTextForNoti(message, typeBtn);
    }
}

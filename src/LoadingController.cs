/*
 * Drives a loading screen: on start it resets the time scale, optionally shows a random sprite,
 * then picks a scene from typeOfLoading and GameManager.indexLoading and loads it asynchronously
 * in a coroutine that fills clipBar. Scene activation is held back until loading reaches 0.9, then
 * released. SetProgressLoading separately shows download progress on another bar and label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Math = System.Math;

public class LoadingController : MonoBehaviour
{
    [FormerlySerializedAs("clipBar")]
    [Header("Loading_File_Or_Scene")]
    public Image clipBar;

    [FormerlySerializedAs("ImageLoading")] public Image ImageLoading;
    [FormerlySerializedAs("typeOfLoading")] public int typeOfLoading;
    [FormerlySerializedAs("_loadingProgess")] public Text _loadingProgess;
    [FormerlySerializedAs("_loadingBar")] public Image _loadingBar;
    [FormerlySerializedAs("_loadingImage")] public Sprite[] _loadingImage;
    private float speedTest;

    void Start()
    {
		Time.timeScale = 1;
        if (typeOfLoading == 1)
        {
            ChangeImageLoading();
        }

        speedTest = 1.665f;
        RunLoading();
    }

    public void ChangeImageLoading()
    {
        int _idRandom = Random.Range(0, _loadingImage.Length);
        Sprite img = _loadingImage[_idRandom];
        ImageLoading.sprite = img;
    }

    public void SetProgressLoading(float progress, float fileSize)
    {
        // Turns progress (0–1) into a percent rounded to two places, then into megabytes: progress
        // 0.5 with fileSize 20,000,000 gives 50 * 20,000,000 / 100,000,000 = 10, shown as
        // "10MB/20MB".
        _loadingProgess.text = "Downloading : \n" + Math.Round(fileSize * Math.Round(progress * 100, 2) / 100000000, 2) +
                               "MB/" + Math.Round(fileSize / 1000000f, 2) + "MB";
        _loadingBar.fillAmount = progress;
    }

    public void RunLoading()
    {
        if (typeOfLoading == 0)
        {
            LoadScene("Login");
            return;
        }

        if (typeOfLoading == 1)
        {
            if (GameManager.indexLoading == 1)
            {
                LoadScene("GamePlay");
                return;
            }

            if (GameManager.indexLoading == 0)
            {
                LoadScene("Main");
                return;
            }

            if (GameManager.indexLoading == 2)
            {
                LoadScene("ChaoGate");
                return;
            }

            // Any indexLoading other than 0, 1 or 2 falls through to this scene.
            LoadScene("DeadCity");
        }
    }

    private void LoadScene(string name)
    {
        StartCoroutine(LoadingProcess(name, clipBar));
    }

    IEnumerator LoadingProcess(string name, Image loadingBar)
    {
        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
        // With activation off, async.progress stops at 0.9 and isDone stays false until activation
        // is allowed.
        async.allowSceneActivation = false;
        float fillProgress = 0;
        while (!async.isDone)
        {
            // Adding 0.1 makes the bar read full at that 0.9 plateau.
            fillProgress = async.progress + 0.1f;
            loadingBar.fillAmount = fillProgress;

            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
                yield break;
            }

            yield return null;
        }
    }
}

/*
 * Shows tutorial dialogue: a step id selects localized header and tutorial texts, and an optional
 * character sprite starts a typewriter reveal of the header with voice sounds. OnclickOk either
 * finishes a running reveal or advances. Steps 30–42 form three chains, counted by countHt, that
 * end by loading a scene, opening an event on the main screen, or starting a stage tutorial. Other
 * steps close the text and show the condition panel and a pointing hand. FinishText ends a reveal,
 * whether it runs to the end or is skipped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class TutorialText : MonoBehaviour
{
    public Text textHT, textTutorial;
    public Image ImageSweatDream, ImageBGCondition;
    public GameObject HideText, Condition, _Object, _windowStage, _main;
    public Sprite[] SpriteSweatDream;
    public Button btnOk, btnBg;
    /// <summary>
    /// The running reveal, kept so FinishText can stop it.
    /// </summary>
    IEnumerator coroutine;
    /// <summary>
    /// Step id from the last SettextAndImage call, which OnclickOk branches on.
    /// </summary>
    int idText;
    string curText, FullText;
    bool isFinish;
    /// <summary>
    /// Counts presses within a chain; it is never reset here, so a chain starts correctly only from
    /// 0.
    /// </summary>
    int countHt;

    public void SettextAndImage(int _idText, int idSweat)
    {
        idText = _idText;
        // Each case writes the key "Tutorial/Tutorial_N"; step 43 and ids with no case leave both
        // fields unchanged.
        switch (idText)
        {
            case 0:
                SettextI2(textHT, 2);
                SettextI2(textTutorial, 3);
                break;
            case 1:
                SettextI2(textTutorial, 4);
                break;
            case 2:
                SettextI2(textTutorial, 5);
                break;
            case 3:
                SettextI2(textTutorial, 6);
                break;
            case 4:
                SettextI2(textHT, 7);
                SettextI2(textTutorial, 9);
                break;
            case 5:
                SettextI2(textHT, 8);
                SettextI2(textTutorial, 20);
                break;
            case 6:
                SettextI2(textTutorial, 21);
                SettextI2(textHT, 10);
                break;
            case 7:
                SettextI2(textTutorial, 22);
                break;
            case 8:
                SettextI2(textTutorial, 23);
                break;
            case 9:
                SettextI2(textTutorial, 24);
                break;
            case 10:
                SettextI2(textTutorial, 25);
                SettextI2(textHT, 14);
                break;
            case 11:
                SettextI2(textTutorial, 26);
                break;
            case 12:
                SettextI2(textTutorial, 27);
                break;
            case 13:
                SettextI2(textTutorial, 28);
                SettextI2(textHT, 12);
                break;
            case 14:
                SettextI2(textTutorial, 29);
                SettextI2(textHT, 17);
                break;
            case 15:
                SettextI2(textTutorial, 30);
                break;
            case 16:
                SettextI2(textTutorial, 31);
                SettextI2(textHT, 18);
                break;
            case 17:
                SettextI2(textTutorial, 32);
                SettextI2(textHT, 13);
                break;
            case 18:
                SettextI2(textTutorial, 33);
                break;
            case 19:
                SettextI2(textTutorial, 34);
                break;
            case 20:
                SettextI2(textTutorial, 26);
                SettextI2(textHT, 16);
                break;
            case 21:
                SettextI2(textTutorial, 19);
                break;
            case 22:
                SettextI2(textTutorial, 48);
                SettextI2(textHT, 11);
                break;
            case 30:
                SettextI2(textHT, 35);
                break;
            case 31:
                SettextI2(textHT, 36);
                break;
            case 32:
                SettextI2(textHT, 37);
                break;
            case 33:
                SettextI2(textHT, 38);
                break;
            case 34:
                SettextI2(textHT, 39);
                break;
            case 35:
                SettextI2(textHT, 40);
                break;
            case 36:
                SettextI2(textHT, 41);
                break;
            case 37:
                SettextI2(textHT, 42);
                break;
            case 38:
                SettextI2(textHT, 43);
                break;
            case 39:
                SettextI2(textHT, 44);
                break;
            case 40:
                SettextI2(textHT, 45);
                break;
            case 41:
                SettextI2(textHT, 46);
                break;
            case 42:
                SettextI2(textHT, 47);
                break;
            case 43:
                break;
            case 44:
                SettextI2(textHT, 49);
                SettextI2(textTutorial, 50);
                break;
            case 45:
                SettextI2(textTutorial, 51);
                break;
        }
        // -1 means no character sprite: the text panel is hidden and no reveal starts; otherwise
        // the condition panel hides and the indexed sprite shows at native size.
        if (idSweat != -1)
        {
            Condition.SetActive(false);
            ImageSweatDream.gameObject.SetActive(true);
            ImageSweatDream.sprite = SpriteSweatDream[idSweat];
            ImageSweatDream.SetNativeSize();
            isFinish = false;
            coroutine = ShowTextTuTu();
            StartCoroutine(coroutine);
        }
        else
        {
            HideText.SetActive(false);
        }
    }
    IEnumerator ShowTextTuTu()
    {
        btnOk.gameObject.SetActive(false);
        // Captured after the switch has set the texts, so a step that writes only textTutorial
        // reveals whatever textHT last held.
        FullText = textHT.text;

        // Substring(0, i) shows i characters, so the loop stops one short of the full text and
        // FinishText writes the rest.
        for (int i = 0; i < FullText.Length; i++)
        {
            curText = FullText.Substring(0, i);
            textHT.text = curText;
            // (i % 9) / 3 + 1 cycles through say1, say2 and say3, three characters each: i = 0–2
            // plays say1, 3–5 say2, 6–8 say3, then it repeats.
            DarkTonic.MasterAudio.MasterAudio.PlaySound("UISFX", 1, null, 0f, "say" + ((i%9/3)+1));
            yield return new WaitForSeconds(0.03f);
        }
        FinishText();
        isFinish = true;
    }

    /// <summary>
    /// Tapping the background skips the reveal.
    /// </summary>
    public void ClickBG()
    {
        FinishText();
    }
    public void OnclickOk()
    {
        // The sprite hides on every press; chained steps show it again through SettextAndImage.
        ImageSweatDream.gameObject.SetActive(false);
        // Within steps 30–42 a press while text is still revealing only finishes it.
        if (idText >= 30 && idText < 43)
        {
            if (isFinish)
            {
                // Chain 30–33: presses 0–2 show steps 31–33, and the fourth loads the Loading
                // scene with indexLoading 0.
                if (idText < 34)
                {
                    switch (countHt)
                    {
                        case 0:
                            SettextAndImage(31, 0);
                            break;
                        case 1:
                            SettextAndImage(32, 0);
                            break;
                        case 2:
                            SettextAndImage(33, 0);
                            break;
                        case 3:
                            GameManager.indexLoading = 0;
                            SceneManager.LoadScene("Loading");
                            break;
                    }
                    countHt++;
                }
                else if (idText < 38)
                {
                    // Chain 34–37 shows steps 35–37; the fourth press triggers the main screen's
                    // event and sets countDailyReward to 1 when _main is assigned, then destroys
                    // the dialogue.
                    switch (countHt)
                    {
                        case 0:
                            SettextAndImage(35, 0);
                            break;
                        case 1:
                            SettextAndImage(36, 0);
                            break;
                        case 2:
                            SettextAndImage(37, 0);
                            break;
                        case 3:
                            if (_main != null)
                            {
                                _main.GetComponent<MainController>().OnclickEvent();
                                GameManager.countDailyReward = 1;
                            }
                            Destroy(gameObject);
                            break;
                    }
                    countHt++;
                }
                else
                {
                    // Chain 38–42 shows 39 and 40, refills energy on the stage window before 41,
                    // shows 42 with sprite 2, and on the fifth press restores potion energy and
                    // starts the stage tutorial.
                    switch (countHt)
                    {
                        case 0:
                            SettextAndImage(39, 0);
                            break;
                        case 1:
                            SettextAndImage(40, 0);
                            break;
                        case 2:
                            if (_windowStage != null)
                            {
                                _windowStage.GetComponent<WindowStageController>().EnergyComeBack();
                            }
                            SettextAndImage(41, 0);
                            break;
                        case 3:
                            SettextAndImage(42, 2);
                            break;
                        case 4:

                            if (_windowStage != null)
                            {
                                _windowStage.GetComponent<WindowStageController>().PotionEnergyComeBack();
                                _windowStage.GetComponent<WindowStageController>().TutorialStart();
                            }
                            break;
                    }
                    countHt++;
                }

            }
            else
            {
                FinishText();
            }
        }
        else
        {
            // Outside the chains, a press after the text is complete shows the condition panel,
            // hides the text and asks the TutorialController on _Object to show its hand.
            if (isFinish)
            {
                Condition.SetActive(true);
                HideText.SetActive(false);

                if (_Object != null)
                {
                    _Object.GetComponent<TutorialController>().ShowHand();
                }
            }
            else
            {
                FinishText();
            }
        }

    }

    void FinishText()
    {
        // Shows OK, marks the reveal finished, stops the coroutine and writes the full text.
        btnOk.gameObject.SetActive(true);
        isFinish = true;
        StopCoroutine(coroutine);
        textHT.text = FullText;
    }
    public void DestroyAll()
    {
        // Removes the text and condition panels along with this object.
        Destroy(HideText);
        Destroy(Condition);
        Destroy(gameObject);
    }

    public void HideImageBGCondition()
    {
        // Lets clicks pass through the condition background image.
        ImageBGCondition.raycastTarget = false;
    }

    public void SettextI2(Text _text, int numberTut)
    {
        _text.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_" + numberTut);
    }
}

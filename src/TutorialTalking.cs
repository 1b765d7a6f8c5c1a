/*
 * Shows a tutorial dialogue box. A localized line is picked by its text id, the speaker's portrait
 * and name are placed on the left or right, and a coroutine types the line out one letter at a
 * time with a talk sound. The OK button appears when typing ends or the background is clicked.
 * Each OK click then steps through a fixed script chosen by the text id band and a click counter,
 * and the script's last click resumes play or loads the Loading scene. Skip jumps straight to that
 * end action.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialTalking : MonoBehaviour
{
    /// <summary>
    /// Current text id. OnclickOk and OnclickSkip use its band (below 7, below 12, below 27, below
    /// 40) to decide which script is running.
    /// </summary>
    int idText;
    public UnityEngine.UI.Image ImageCharacterLeft;
    public UnityEngine.UI.Image ImageCharacterRight;
    public GameObject bgNameRight;
    public GameObject bgNameLeft;
    public UnityEngine.UI.Text textNameCharacterLeft;
    public UnityEngine.UI.Text textNameCharacterRight;
    public UnityEngine.UI.Text textTalking;
    public UnityEngine.UI.Button btnOk;
    /// <summary>
    /// Handle to the typing coroutine, kept so FinishText can stop it.
    /// </summary>
    private System.Collections.IEnumerator coroutine;
    public UnityEngine.GameObject _UIGamePlay;
    /// <summary>
    /// Names indexed by character id, in step with spriteCharacter, so ids must be 0 to 6. Entries
    /// 3 and 5 both hold Pet.
    /// </summary>
    private string[] nameFollowId = { "Knight", "Archer", "Tank", "Pet", "BossDesert", "Pet", "Witch"};
    public Sprite[] spriteCharacter;

    private string curText;
    private string FullText;
    /// <summary>
    /// True once the whole line is shown. OK and Skip ignore clicks until then.
    /// </summary>
    private bool isFinish;
    /// <summary>
    /// Counts the OK clicks handled in the current script. It is only ever incremented, so one
    /// instance plays one script.
    /// </summary>
    private int countHt;

    /// <summary>
    /// Sets the line, the speaker and the typing. An id outside 0 to 27 keeps the previous text,
    /// which is then typed out again. The text has to be written before the coroutine starts,
    /// because ShowTextTuTu reads the full line back from textTalking.
    /// </summary>
    public void SettextTalking(int typeText, int idCharacter)
    {
        idText = typeText;
        switch (idText)
        {
            case 0:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_1");
                break;
            case 1:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_2");
                break;
            case 2:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_3");
                break;
            case 3:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_4");
                break;
            case 4:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_5");
                break;
            case 5:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_6");
                break;
            case 6:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_7");
                break;
            case 7:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_8");
                break;
            case 8:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_9");
                break;
            case 9:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_10");
                break;
            case 10:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_37");
                break;
            case 11:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_38");
                break;
            case 12:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_11");
                break;
            case 13:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_12");
                break;
            case 14:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_13");
                break;
            case 15:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_14");
                break;
            case 16:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_15");
                break;
            case 17:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_16");
                break;
            case 18:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_17");
                break;
            case 19:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_18");
                break;
            case 20:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_19");
                break;
            case 21:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_20");
                break;
            case 22:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_21");
                break;
            case 23:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_22");
                break;
            case 24:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_23");
                break;
            case 25:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_24");
                break;
            case 26:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_25");
                break;
            case 27:
                textTalking.text = I2.Loc.ScriptLocalization.Get("Tutorial/Tutorial_HT_26");
                break;
        }

        checkCharacter(idCharacter);

        // Cleared so that OK stays blocked while the new line types.
        isFinish = false;
        coroutine = ShowTextTuTu();
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Ids 4 and 6 speak from the right and every other id from the left. For example, id 4 shows
    /// sprite 4 on the right with the name key UIText/txt_Character_BossDesert, and the left side's
    /// image and name plate are hidden.
    /// </summary>
    private void checkCharacter(int idCha)
    {
        bool check = false;
        if (idCha == 4 || idCha == 6)
        {
            check = true;
        }
        if (check)
        {
            bgNameRight.SetActive(true);
            bgNameLeft.SetActive(false);
            ImageCharacterLeft.gameObject.SetActive(false);
            ImageCharacterRight.gameObject.SetActive(true);
            ImageCharacterRight.sprite = spriteCharacter[idCha];
            // Resizes the image to the sprite's own pixel size, so portraits of different sizes
            // keep their proportions.
            ImageCharacterRight.SetNativeSize();
            textNameCharacterRight.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Character_" + nameFollowId[idCha]);
        }
        else
        {
            bgNameLeft.SetActive(true);
            bgNameRight.SetActive(false);
            ImageCharacterRight.gameObject.SetActive(false);
            ImageCharacterLeft.gameObject.SetActive(true);
            ImageCharacterLeft.sprite = spriteCharacter[idCha];
            ImageCharacterLeft.SetNativeSize();
            textNameCharacterLeft.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Character_" + nameFollowId[idCha]);
        }

    }
    /// <summary>
    /// Typewriter effect: hides OK, copies the full line, then shows one more leading character
    /// every 0.03 seconds. The loop shows at most Length minus 1 characters, and FinishText puts
    /// the full line back.
    /// </summary>
    System.Collections.IEnumerator ShowTextTuTu()
    {
        btnOk.gameObject.SetActive(false);
        FullText = textTalking.text;
        for (int i = 0; i < FullText.Length; i++)
        {
            curText = FullText.Substring(0, i);
            textTalking.text = curText;
            // Cycles through three sounds, three letters each: i 0 to 2 gives say1, 3 to 5 gives
            // say2, 6 to 8 gives say3, and i 9 starts over at say1.
            var ss3 = "say" + ((i % 9 / 3) + 1);

            MasterAudio.PlaySound("UISFX", 1, null, 0f, ss3);

            yield return new WaitForSeconds(0.03f);
        }

        FinishText();

        isFinish = true;
    }

    /// <summary>
    /// Clicking the background cuts the typing short and shows the full line with OK at once.
    /// </summary>
    public void ClickBG()
    {
        FinishText();
    }

    /// <summary>
    /// Advances the script once the line is complete. Starting from id 0, clicks with countHt 0 to
    /// 5 show ids 1 to 6, and the seventh click resumes the battle and removes the box. countHt is
    /// still incremented after that.
    /// </summary>
    public void OnclickOk()
    {
        if (isFinish)
        {
            if (idText < 7)
            {
                switch (countHt)
                {
                    case 0:
                        SettextTalking(1, 2);
                        break;
                    case 1:
                        SettextTalking(2, 4);
                        break;
                    case 2:
                        SettextTalking(3, 3);
                        break;
                    case 3:
                        SettextTalking(4, 4);
                        break;
                    case 4:
                        SettextTalking(5, 3);
                        break;
                    case 5:
                        SettextTalking(6, 4);
                        break;
                    case 6:
                        // Clears the stop flag before handing control back to the battle.
                        GameManager.isStop = 0;
                        _UIGamePlay.GetComponent<UIGamePlayTest>().ContinueBattleTut();
                        Destroy(gameObject);
                        break;
                    default:
                        break;
                }
                countHt++;
            }
            else if (idText < 12)
            {
                // Script for ids 7 to 11 shows 8 to 11. The fifth click sets loading index 0 and
                // loads the Loading scene.
                switch (countHt)
                {
                    case 0:
                        SettextTalking(8,3);
                        break;
                    case 1:
                        SettextTalking(9, 5);
                        break;
                    case 2:
                        SettextTalking(10, 5);
                        break;
                    case 3:
                        SettextTalking(11, 3);
                        break;
                    case 4:
                        
                        GameManager.indexLoading = 0;
                        SceneManager.LoadScene("Loading");
                        break;
                    default:
                        break;
                }
                countHt++;
            }
            else if (idText < 27)
            {
                // Script for ids 12 to 26 shows 13 to 26 over fourteen clicks, and the fifteenth
                // click calls RdGo and removes the box.
                switch (countHt)
                {
                    case 0:
                        SettextTalking(13, 6);
                        break;
                    case 1:
                        SettextTalking(14, 3);
                        break;
                    case 2:
                        SettextTalking(15,0);
                        break;
                    case 3:
                        SettextTalking(16, 5);
                        break;
                    case 4:
                        SettextTalking(17, 0);
                        break;
                    case 5:
                        SettextTalking(18, 6);
                        break;
                    case 6:
                        SettextTalking(19, 6);
                        break;
                    case 7:
                        SettextTalking(20, 6);
                        break;
                    case 8:
                        SettextTalking(21, 3);
                        break;
                    case 9:
                        SettextTalking(22, 6);
                        break;
                    case 10:
                        SettextTalking(23, 6);
                        break;
                    case 11:
                        SettextTalking(24, 0);
                        break;
                    case 12:
                        SettextTalking(25, 0);
                        break;
                    case 13:
                        SettextTalking(26, 6);
                        break;
                    case 14:
                        _UIGamePlay.GetComponent<UIGamePlayTest>().RdGo();
                        Destroy(gameObject);
                        break;
                    default:
                        break;
                }
                countHt++;
            }else if(idText < 40)
            {
                // Ids 27 to 39 form a one-line script: the first click sends the dragon away and
                // removes the box.
                switch (countHt)
                {
                    case 0:
                        _UIGamePlay.GetComponent<UIGamePlayTest>().TutorialDragonGoAway();
                        Destroy(gameObject); 
                        break;
                    default:
                        break;
                }
                countHt++;
            }
        }

    }

    /// <summary>
    /// Shared end of typing, used both when the coroutine runs to its end and when the background
    /// is clicked. It shows OK, marks the line complete, stops the coroutine and restores the full
    /// line.
    /// </summary>
    private void FinishText()
    {
        btnOk.gameObject.SetActive(true);
        isFinish = true;
        StopCoroutine(coroutine);
        textTalking.text = FullText;
    }

    /// <summary>
    /// Ends the running script at once, again only after the line is complete. It runs the same end
    /// action as the script's last OK click, picked by the same id bands. The battle branch here
    /// calls ContinueBattleTut without the GameManager.isStop assignment that the OK path makes.
    /// </summary>
    public void OnclickSkip()
    {
        if (isFinish)
        {
            if (idText < 7)
            {
                _UIGamePlay.GetComponent<UIGamePlayTest>().ContinueBattleTut();
                Destroy(gameObject);
            }
            else if (idText < 12)
            {
                GameManager.indexLoading = 0;
                SceneManager.LoadScene("Loading");
            }
            else if (idText < 27)
            {
                _UIGamePlay.GetComponent<UIGamePlayTest>().RdGo();
                Destroy(gameObject);
            }
            else if (idText < 40)
            {
                _UIGamePlay.GetComponent<UIGamePlayTest>().TutorialDragonGoAway();
                Destroy(gameObject);
            }
        }
    }
}

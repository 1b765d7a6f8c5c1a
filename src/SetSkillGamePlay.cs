/*
 * Drives the skill bar for the controlled hero. SetIconSkill loads skill icons and the attack
 * button sprite, and disables and greys skills whose level is 0. Each frame, Update finds the
 * actor whose GameObject matches the one passed to InitPlayerMain and mirrors its skill cooldowns
 * onto fill images and countdown texts. Until InitPlayerMain is called, no cooldown display
 * changes.
 */
using Framework.Character;
using Framework.Skill;
using UnityEngine;
using UnityEngine.UI;

public class SetSkillGamePlay : MonoBehaviour
{
    public Button _btnAttack;
    public Button[] _allBtnSkill;
    public Image[] ImageSkill;
    public Image[] clipCoolDown;
    public Image ClipBlink;
    public Text TextBlink;
    public Text[] TextTimeSkill;
    public Material _Gray;

    private GameObject _PlayerMain;
    public Actor[] _actors;

    public void SetIconSkill(int idHero)
    {
        HeroInfo _hInfo = DataController.GetHeroByID(idHero);
        for (int i = 0; i < ImageSkill.Length; i++)
        {
            // Each hero owns six consecutive icon numbers, idHero * 6 + i; hero 2, slot 1 loads
            // "IconSkill/13".
            Sprite _img = Resources.Load<Sprite>("IconSkill/" + (i + idHero * 6));
            ImageSkill[i].sprite = _img;
            if (_hInfo.lvlSk[i] > 0)
            {
                _allBtnSkill[i].interactable = true;
                ImageSkill[i].material = null;
            }
            else
            {
                _allBtnSkill[i].interactable = false;
                ImageSkill[i].material = _Gray;
            }
        }
        Sprite _img2 = Resources.Load<Sprite>("ButtonAttack/BtnAtk-" + idHero);
        Image _imgBtn = _btnAttack.GetComponent<Image>();
        _imgBtn.sprite = _img2;
        _imgBtn.SetNativeSize();
    }

    public void InitPlayerMain(GameObject _playerMain)
    {
        _PlayerMain = _playerMain;
    }

    private void Update()
    {
        SetClipSkill();
    }
    void SetClipSkill()
    {
        for (int j = 0; j < _actors.Length; j++)
        {
            Actor _actor = _actors[j];
            if (_actor != null && _PlayerMain != null)
            {
                if (_actor.gameObject == _PlayerMain)
                {
                    // Skills 0 to 2 map to the same-index overlay and text. The overlay stays
                    // visible while remaining time is below the full cooldown, and its fill
                    // shrinks as time runs out.
                    for (int i = 0; i < 3; i++)
                    {
                        BaseSkill _sidSkill = _actor.SkillEngine.GetSkillById(i);
                        if (_sidSkill.RemainingCooldownTime < _sidSkill.Cooldown)
                        {
                            clipCoolDown[i].gameObject.SetActive(true);
                            clipCoolDown[i].fillAmount = (_sidSkill.RemainingCooldownTime) / _sidSkill.Cooldown;
                            // Rounds the remaining time up, so 2.3 seconds shows the entry for 3.
                            TextTimeSkill[i].text = Constants.NumberString1Digit[Mathf.CeilToInt(_sidSkill.RemainingCooldownTime)];
                        }
                        else
                        {
                            clipCoolDown[i].gameObject.SetActive(false);
                        }
                    }
                    // For skill 6 the fill grows with elapsed time, the reverse of the other
                    // skills. Its text hides when the skill is ready.
                    BaseSkill _sidSkill6 = _actor.SkillEngine.GetSkillById(6);
                    if (_sidSkill6.RemainingCooldownTime < _sidSkill6.Cooldown)
                    {
                        TextBlink.gameObject.SetActive(true);
                        ClipBlink.fillAmount = (_sidSkill6.Cooldown - _sidSkill6.RemainingCooldownTime) / _sidSkill6.Cooldown;
                        TextBlink.text = Constants.NumberString1Digit[Mathf.CeilToInt(_sidSkill6.RemainingCooldownTime)];
                    }
                    else
                    {
                        TextBlink.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets only skill 0 of the first actor in _actors, whichever actor is the player.
    /// </summary>
    public void ResetCoolDown()
    {
        Actor _actor = _actors[0];
        if (_actor != null)
        {
            BaseSkill _sidSkill = _actor.SkillEngine.GetSkillById(0);
            _sidSkill.ResetCooldown();
        }
    }
}

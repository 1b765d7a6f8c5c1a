/*
 * Shows the icon of the hero in battle slot idPos, loaded from Resources by hero id, and hides
 * this object when that slot holds -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgHeroesGamePlay : MonoBehaviour
{
    public int idPos;
    public Image IconHero;
    // Start is called before the first frame update
    void Start()
    {
        SetIconHeroes();
    }

    public void SetIconHeroes()
    {
        if (GameManager.heroesBattle[idPos] != -1)
        {
            Sprite _sprite = Resources.Load<Sprite>("IconHero/iconHero-" + GameManager.heroesBattle[idPos]);
            IconHero.sprite = _sprite;
            IconHero.SetNativeSize();
        }
        else
        {
            gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// Ignores heroesBattle and never changes visibility, so an object hidden by SetIconHeroes
    /// stays hidden.
    /// </summary>
    public void SetIconHeroesFollowId(int IdHr)
    {
        Sprite _sprite = Resources.Load<Sprite>("IconHero/iconHero-" + IdHr);
        IconHero.sprite = _sprite;
        IconHero.SetNativeSize();
    }
}

/*
 * Lays out the hero library grid with owned heroes first, refreshes every card after changes, and
 * opens a hero detail view under SystemAwekening's pointParent when a card is clicked.
 */
using System;
using UnityEngine;

public class LibraryHeroes : MonoBehaviour
{
    public GameObject _systemHero;

    public SystemAwekening _systemAwekening;

    public CardLibrary[] _allCard;

    public void Start()
    {
        this.SetPos();
    }

    private void SetPos()
    {
        for (int i = 0; i < this._allCard.Length; i++)
        {
            if (GameManager.levelHero[i] <= 0)
            {
                this._allCard[i].transform.SetAsLastSibling();
            }
        }
    }

    public void SetAllCard()
    {
        for (int i = 0; i < this._allCard.Length; i++)
        {
            this._allCard[i].SetCard();
        }
    }

    public void OnclickHeroes(int id)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._systemHero);
        // idHr and pointParent are set straight after instantiation, before the new controller's
        // Start runs.
        gameObject.GetComponent<SystemHeroController>().idHr = id;
        gameObject.GetComponent<SystemHeroController>().pointParent = this._systemAwekening.pointParent;
        this.SetChild(gameObject);
    }

    private void SetChild(GameObject child)
    {
        // SetParent keeps the world position, so scale and position are reset afterwards. The
        // prefab must carry a RectTransform.
        child.transform.SetParent(this._systemAwekening.pointParent);
        child.transform.localScale = Vector3.one;
        child.transform.localPosition = Vector3.zero;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}

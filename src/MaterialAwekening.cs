/*
 * Rebuilds the material inventory each time the panel is enabled. It clears the slots, then places
 * items in this order: the ancient token stack, each held fragment type, and each hero that has
 * soul. count is the next free slot in posBg and is reset by DeleteChild, so posBg needs at least
 * as many slots as there are items to show. Each item gets a back-reference so that its click can
 * reach ShowInfo.
 */
using System;
using UnityEngine;

public class MaterialAwekening : MonoBehaviour
{
    public Transform[] posBg;

    public GameObject _AncientToken;

    public GameObject SoulStoneHero;

    public GameObject FragmentHero;

    private int count;

    public SystemAwekening _systemAwekening;

    private void OnEnable()
    {
        this.DeleteChild();
        this.InstanceAncientToken();
        this.InstanceFragmentHero();
        this.InstanceSoulHeroes();
    }

    private void DeleteChild()
    {
        this.count = 0;
        for (int i = 0; i < this.posBg.Length; i++)
        {
            // Only the first child of each slot is removed, since each slot holds one item.
            // Destroy takes effect at the end of the frame.
            if (this.posBg[i].childCount > 0)
            {
                UnityEngine.Object.Destroy(this.posBg[i].GetChild(0).gameObject);
            }
        }
    }

    private void InstanceAncientToken()
    {
        if ((int)GameManager.totalAncientToken > 0)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._AncientToken);
            gameObject.GetComponent<MaterialShow>().typeMaterial = 0;
            gameObject.GetComponent<MaterialShow>()._Number = (int)GameManager.totalAncientToken;
            this.SetChild(gameObject);
        }
    }

    private void InstanceFragmentHero()
    {
        for (int i = 0; i < GameManager.MaterialFragment.Length; i++)
        {
            // Fragment items are keyed by their index in MaterialFragment, which is the medal id
            // elsewhere; empty stacks are skipped.
            if ((int)GameManager.MaterialFragment[i] > 0)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.FragmentHero);
                gameObject.GetComponent<MaterialShow>().type = i;
                gameObject.GetComponent<MaterialShow>().typeMaterial = 1;
                gameObject.GetComponent<MaterialShow>()._Number = (int)GameManager.MaterialFragment[i];
                this.SetChild(gameObject);
            }
        }
    }

    private void InstanceSoulHeroes()
    {
        // Loops over hero ids 0 to ListHeroInfo.Count - 1, fetching each hero by id and showing
        // only those with soul above 0.
        for (int i = 0; i < DataController.ListHeroInfo.Count; i++)
        {
            HeroInfo heroByID = DataController.GetHeroByID(i);
            if (heroByID.soul > 0)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.SoulStoneHero);
                gameObject.GetComponent<MaterialShow>().type = i;
                gameObject.GetComponent<MaterialShow>().typeMaterial = 2;
                gameObject.GetComponent<MaterialShow>()._Number = heroByID.soul;
                this.SetChild(gameObject);
            }
        }
    }

    public void SetChild(GameObject _mat)
    {
        // The back-reference lets MaterialShow call ShowInfo when clicked; count then moves on to
        // the next slot.
        _mat.GetComponent<MaterialShow>()._materialAwekening = base.GetComponent<MaterialAwekening>();
        _mat.transform.SetParent(this.posBg[this.count]);
        _mat.transform.localScale = Vector3.one;
        _mat.transform.localPosition = Vector3.zero;
        this.count++;
    }

    public void ShowInfo(int _typeMaterial, int _type)
    {
        // typeMaterial 0, 1 and 2 are token, fragment and soul, and _type is the fragment index or
        // the hero id.
        this._systemAwekening.ShowInfoMateral(_typeMaterial, _type);
    }
}

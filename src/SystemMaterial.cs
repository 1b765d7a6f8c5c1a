/*
 * Rebuilds a grid of owned materials each time the object is enabled. It clears the slots, then
 * creates one MaterialShow for each nonzero count in MaterialUpgrade, MaterialCondition and
 * NumberMaterial, in that order. count places each new object in the next posBg slot. A tap
 * forwards the material's category code and index to ShowInfoMateral.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMaterial : MonoBehaviour
{
    public Transform[] posBg;
    public GameObject _Material;
    /// <summary>
    /// Index of the next free slot, reset to 0 by DeleteChild.
    /// </summary>
    int count;
    public SystemCraftAndUpgrade _systemCraftAndUpgrade;
    void OnEnable()
    {
        DeleteChild();
        InstanceMaterialUpgrade();
        InstanceMaterialCondition();
        InstanceMaterialCraft();
    }

    /// <summary>
    /// Destroy only takes effect at frame end, but new objects are placed by count rather than by
    /// looking up children, so the order still works.
    /// </summary>
    void DeleteChild()
    {
        count = 0;
        for (int i = 0; i < posBg.Length; i++)
        {
            if(posBg[i].childCount>0)
            Destroy(posBg[i].GetChild(0).gameObject);
        }
    }
  void InstanceMaterialUpgrade()
    {
        for (int i = 0; i < GameManager.MaterialUpgrade.Length; i++)
        {
            if (GameManager.MaterialUpgrade[i] > 0)
            {
                GameObject _mat = Instantiate(_Material);
                _mat.GetComponent<MaterialShow>().type = i;
                // Category codes are 1 for upgrade, 0 for craft and 2 for condition. The latter
                // two match the codes SystemCraftItem passes to ShowInfoMateral.
                _mat.GetComponent<MaterialShow>().typeMaterial = 1;
                _mat.GetComponent<MaterialShow>()._Number = GameManager.MaterialUpgrade[i];
                SetChild(_mat);
            }
        }
    }    

    void InstanceMaterialCraft()
    {
        for (int i = 0; i < GameManager.NumberMaterial.Length; i++)
        {
            if (GameManager.NumberMaterial[i]>0)
            {
                GameObject _mat = Instantiate(_Material);
                _mat.GetComponent<MaterialShow>().type = i;
                _mat.GetComponent<MaterialShow>().typeMaterial = 0;
                _mat.GetComponent<MaterialShow>()._Number = GameManager.NumberMaterial[i];
                SetChild(_mat);
            }
        }
    }
    void InstanceMaterialCondition()
    {
        for (int i = 0; i < GameManager.MaterialCondition.Length; i++)
        {
            if (GameManager.MaterialCondition[i] > 0)
            {
                GameObject _mat = Instantiate(_Material);
                _mat.GetComponent<MaterialShow>().type = i;
                _mat.GetComponent<MaterialShow>().typeMaterial = 2;
                _mat.GetComponent<MaterialShow>()._Number = GameManager.MaterialCondition[i];
                SetChild(_mat);
            }
        }
    }
    /// <summary>
    /// count must stay below posBg.Length, so having more nonzero materials than slots overruns the
    /// array.
    /// </summary>
    public void SetChild(GameObject _mat)
    {
        _mat.GetComponent<MaterialShow>()._systemMat = GetComponent<SystemMaterial>();
        _mat.transform.SetParent(posBg[count]);
        _mat.transform.localScale = Vector3.one;
        _mat.transform.localPosition = Vector3.zero;
        this.count += 1;
    }
    public void ShowInfo(int _typeMaterial, int _type)
    {
        _systemCraftAndUpgrade.ShowInfoMateral(_typeMaterial, _type);
    }
}

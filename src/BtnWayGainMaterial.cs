using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A "way to gain" button of the material details: its label names where the material comes from.
/// </summary>
public class BtnWayGainMaterial : MonoBehaviour
{
    public Text textWay;

    /// <summary>
    /// type is the material kind of SystemAwekening.ShowInfoMateral: 0 ancient token, 1 fragment,
    /// 2 hero soul.
    /// </summary>
    public void SetTextAwekening(int type)
    {
        textWay.text = ScriptLocalization.Get("UIText/txt_WayGain_" + type);
    }
}

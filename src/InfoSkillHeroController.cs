/*
 * Fills a hero skill info panel from a hero index, a skill index and that hero's HeroInfo. It
 * loads the skill icon, sets the localized name, description and required level, then turns the
 * localized skill info text into per-stat value rows that highlight the value for the current
 * skill level. Finally it grays the icon with the gray material from SystemHeroController and
 * picks the Upgrade or Learn button text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoSkillHeroController : MonoBehaviour {
    public Image ImageSkill;
    public Text NameSkill;
    public Text DesSkill;
    public Text textRequired;
    public Text textInfoSkill;
    public Text textUpgrade;
    public SystemHeroController _systemHero;

    /// <summary>
    /// Indexed by idHr to build the localization keys, so idHr must stay below 8.
    /// </summary>
    private string [] nameHero ={ "Knight", "Archer", "Tanker", "Assassin", "Witch", "Doctor", "Samurai", "Kamadier" };
    public void SetInfoSkill(int idHr,int idSkill,HeroInfo _Info)
    {
        // Icons are numbered six per hero, e.g. hero 2, skill 3 loads "IconSkill/15".
        Sprite SpriteSkill = Resources.Load<Sprite>("IconSkill/" + (idSkill + idHr*6));
        ImageSkill.sprite = SpriteSkill;
        ImageSkill.SetNativeSize();
        // A learned skill shows " Lv.N"; an unlearned one shows the localized level label followed
        // by 1.
        NameSkill.text = I2.Loc.ScriptLocalization.Get("HeroSkill/" + nameHero[idHr] + "_skillName_" + (idSkill + 1)) + (_Info.lvlSk[idSkill] > 0 ? " Lv." + _Info.lvlSk[idSkill].ToString() : " "+I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level")+"1");
        DesSkill.text = I2.Loc.ScriptLocalization.Get("HeroSkill/" + nameHero[idHr] + "_skillDes_" + (idSkill + 1));
        // The requirement is looked up at the current skill level, which is the level needed for
        // the next step; it is green when the hero's level reaches it, red otherwise.
        textRequired.text = GameManager.levelHero[idHr]>= GameManager.levelRequiedSkill[idHr][idSkill][_Info.lvlSk[idSkill]] ? "<color=green>" + I2.Loc.ScriptLocalization.Get("UIText/txt_Required") + " : "+I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level")+ GameManager.levelRequiedSkill[idHr][idSkill][_Info.lvlSk[idSkill]] + "</color>" :
                                                                                        "<color=red>" + I2.Loc.ScriptLocalization.Get("UIText/txt_Required") + " : " + I2.Loc.ScriptLocalization.Get("UIText/txt_AUI_Level")+ GameManager.levelRequiedSkill[idHr][idSkill][_Info.lvlSk[idSkill]] + "</color>";
        string textInfo = I2.Loc.ScriptLocalization.Get("HeroSkill/" + nameHero[idHr] + "_skillInfo_" + (idSkill + 1));
        // Each info line must read "Label:v1/v2/...", because element 1 of the ':' split is then
        // split on '/'.
        string[] arrInfo = textInfo.Split('\n');
        string[][] arrInfoSkill = new string[arrInfo.Length][];
        string[][] arrValueSkill = new string[arrInfo.Length][];
        for (int i = 0; i < arrInfo.Length; i++)
        {
            arrInfoSkill[i] = arrInfo[i].Split(':');
        }
        for (int i = 0; i < arrInfo.Length; i++)
        {
            arrValueSkill[i] = arrInfoSkill[i][1].Split('/');

        }
        Debug.Log(_Info.lvlSk[idSkill]);
        for (int i =0; i < arrInfo.Length;i++)
        {
            for (int j = 0; j < arrValueSkill[i].Length;j++)
            {
                // Only the value for the current level (index level minus 1) is black, and the
                // rest are gray; e.g. level 2 with "10/20/30" darkens 20. An unlearned skill
                // darkens the first value.
                if (_Info.lvlSk[idSkill] > 0)
                {
                    if (j == _Info.lvlSk[idSkill]-1) arrValueSkill[i][j] = "<color=black>" + arrValueSkill[i][j] + "</color>";
                    else arrValueSkill[i][j] = "<color=#939393>" + arrValueSkill[i][j] + "</color>";
                } else
                {
                    if (j == 0) arrValueSkill[i][j] = "<color=black>" + arrValueSkill[i][j] + "</color>";
                    else arrValueSkill[i][j] = "<color=#939393>" + arrValueSkill[i][j] + "</color>";
                }
            }
        }
        string[] array = new string[arrInfo.Length];
        for (int i =0; i < array.Length; i++)
        {
            // Appending to the null entry yields just the upper-cased label and ": ".
            array[i] += arrInfoSkill[i][0].ToUpper() + ": ";
            for (int j = 0; j < arrValueSkill[i].Length; j++)
            {
                array[i] += arrValueSkill[i][j] + (j < arrValueSkill[i].Length-1 ? " / " : string.Empty);
            }
        }
        string textInfoSkillFinal = string.Empty;
        for (int i=0; i < array.Length;i++)
        {
            // Rows are separated by a blank line, and a trailing blank line is left after the last
            // row.
            textInfoSkillFinal += array[i]+"\n\n";
        }
        textInfoSkill.text = textInfoSkillFinal;
        // At hero level 0 only the icon is grayed, and textUpgrade keeps whatever text it had.
        if (GameManager.levelHero[idHr] > 0)
        {
            if (_Info.lvlSk[idSkill] > 0)
            {
                ImageSkill.material = null;
                textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Button_Upgrade");
            } else
            {
                ImageSkill.material = _systemHero._Gray;
                textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/txt_Button_Learn");
            }
        } else
        {
            ImageSkill.material = _systemHero._Gray;
        }
    }
}

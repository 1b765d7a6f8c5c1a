using UnityEngine;
using System.Collections.Generic;

public class ResetAllOldItem : MonoBehaviour {

	int  idSubStat;
	int idSubStat2;
	int subATK;
	int ATK;
	int subArmor;
	int Armor;
	float subAntiMagic;
	float subSpeed;
	float subAtkSpeed;
	float subDodge;
	float subHP;


	float AntiMagic;
	float Speed;
	float AtkSpeed;
	float HP;
	float Crit;
	float CritDamage;
	float Dodge;
	float subCrit;

	ItemController _itemBase;
	ItemController _itemCurrent;

	/// <summary>
	/// Row index is the item type; each row lists the sub-stat ids that type may roll, matching the
	/// cases in SetRandomSubStat. Rows 1 and 2 hold one id, 0. ResetOldItems never passes type 1,
	/// and SetStat skips type 2.
	/// </summary>
	int[][] SubFollowType = new int[9][]
	{
		new int[3] {0,3,7},
		new int[1],
		new int[1],
		new int[4]{1,2,3,4},
		new int[4]{0,1,2,4},
		new int[4]{1,2,4,6},
		new int[4]{0,1,2,4},
		new int[4]{2,3,4,6},
		new int[4]{1,2,3,6}
	};

	List<int> listFake = new List<int>();
	int hs;
    public void SetStat()
	{
		// The fields are reused across resets, so every stat is zeroed first. This keeps an
		// earlier item's rolls from carrying into this one.
		ATK = 0;
		Armor = 0;
		AntiMagic = 0;
		Speed = 0;
		AtkSpeed = 0;
		HP = 0;
		Dodge =0;
		Crit = 0;
		CritDamage = 0;
		subATK = 0;
		subArmor =0;
		subAntiMagic =0;
		subSpeed = 0;
		subAtkSpeed =0;
		subDodge = 0;
		subHP = 0;
		subCrit = 0;
		if (_itemBase.type != 2)
		{
			SetStatItem(); // tính ra chỉ số chính của item
			SetSubStat(); // tính ra chỉ số phụ
		}

	}
	 void  SetStatItem()
	{
		switch (_itemBase.type)
		{
			case 0: // vũ khí
				ATK = (int)_itemBase.ATK;
				Crit = (int)_itemBase.Crit;
				HP = _itemBase.HP;
				Armor = (int)_itemBase.Armor;
				AtkSpeed = _itemBase.AtkSpeed;
				break;
			case 2:  // nhẫn

				break;
			case 3: // áo giáp
				Armor = (int)_itemBase.Armor;
				ATK = (int)_itemBase.ATK;
				break;
			case 4: // nón
				CritDamage = _itemBase.CritDamage;
				ATK = (int)_itemBase.ATK;
				break;
			case 5: // giầy
				Armor = (int)_itemBase.Armor;
				AtkSpeed = _itemBase.AtkSpeed;
				break;
			case 6: // khiem
				AntiMagic = _itemBase.AntiMagic;
				HP = _itemBase.HP;
				break;
			case 7: // tây
				HP = _itemBase.HP;
				Armor = (int)_itemBase.Armor;
				break;
			case 8: // mũ
				Armor =(int) _itemBase.Armor;
				Speed = _itemBase.Speed;
				break;
		}
	}
	private void SetSubStat() // tính ra chỉ số phụ
	{
		// listFake is reused, so it is cleared before the second roll. Otherwise it would draw
		// from ids left over from a previous item.
		listFake.Clear ();
		// The integer Random.Range excludes its upper bound, so any index of the row can be
		// picked.
		int _random = UnityEngine.Random.Range (0, SubFollowType [_itemBase.type].Length); // random ra loại chỉ số phụ random theo type
		idSubStat = SubFollowType [_itemBase.type] [_random];
		this.SetRandomSubStat (idSubStat); // tính ra chỉ số phụ dựa vào giá trị min  máx
		if (_itemBase.colour == 2) // nếu là item đỏ thì sẽ có 2 dòng chỉ số phụ
		{
			// Red items roll a second, different id from the rest of the row. A four-id row leaves
			// three candidates. The row needs at least two distinct ids for listFake to be
			// non-empty.
			for (int i = 0; i < SubFollowType[_itemBase.type].Length; i++)
			{
				if (idSubStat != SubFollowType[_itemBase.type][i]) // chỉ số phụ còn lại
				{
					listFake.Add(SubFollowType[_itemBase.type][i]);
				}
			}
			int _random2 = UnityEngine.Random.Range(0, listFake.Count);  // random chút phụ khác dòng với dòng chỉ số phụ 1
			idSubStat2 = listFake[_random2];
			this.SetRandomSubStat(idSubStat2);// tính ra chỉ số phụ dựa vào giá trị min  máx
		}
	}
	void SetRandomSubStat(int _idSub) // tính ra chỉ số phụ dựa vào giá trị min  máx
	{
		switch(_idSub)
		{
		case 0:
				string[] subAtk = _itemBase.stringsubATK.Split (new char[]{ '-' });
				// Ranges are stored as "min-max". The +1 is needed because the integer Range
				// excludes max, so "5-10" yields 5 to 10. Values are parsed as int, so float
				// sub-stats always roll whole numbers.
				subATK = UnityEngine.Random.Range (int.Parse(subAtk[0]), int.Parse(subAtk[1])+1);
			break;
		case 1:
				string[] SubHP = _itemBase.stringsubHP.Split (new char[]{ '-' });
				subHP = UnityEngine.Random.Range (int.Parse(SubHP[0]), int.Parse(SubHP[1])+1);
			break;
		case 2:
				string[] subArmors = _itemBase.stringsubArmor.Split (new char[]{ '-' });
				subArmor = UnityEngine.Random.Range (int.Parse(subArmors[0]), int.Parse(subArmors[1])+1);
			break;
		case 3:
				string[] subAtkSpeeds = _itemBase.stringsubAtkSpeed.Split (new char[]{ '-' });
				subAtkSpeed = UnityEngine.Random.Range (int.Parse(subAtkSpeeds[0]), int.Parse(subAtkSpeeds[1])+1);
			break;
		case 4:
				string[] subSpeeds = _itemBase.stringsubSpeed.Split (new char[]{ '-' });
				subSpeed = UnityEngine.Random.Range (int.Parse(subSpeeds[0]), int.Parse(subSpeeds[1])+1);
			break;
		case 5:
				string[] subAntiMagics = _itemBase.stringsubAntiMagic.Split (new char[]{ '-' });
				subAntiMagic = UnityEngine.Random.Range (int.Parse(subAntiMagics[0]), int.Parse(subAntiMagics[1])+1);
			break;
		case 6:
				string[] subDodges = _itemBase.stringsubDodge.Split (new char[]{ '-' });
				subDodge = UnityEngine.Random.Range (int.Parse(subDodges[0]), int.Parse(subDodges[1])+1);
			break;
		case 7:
				string[] subCrits = _itemBase.stringsubCrit.Split (new char[]{ '-' });
				subCrit = UnityEngine.Random.Range (int.Parse(subCrits[0]), int.Parse(subCrits[1])+1);
			break;
		}
	}
	public void ResetOldItems(ItemController _itemOld) // tính ra giá trị của item sau khi reset
	{
		if(_itemOld.type!=1)
		{
			// _itemCurrent is the caller's object, so CalculateUpgrade writes straight into the
			// item passed in.
			_itemCurrent = _itemOld;
			// Base values are looked up again from type, level, colour and hero, so a reset always
			// starts from data values, not the item's upgraded ones.
			_itemBase = DataController.GetInfoItemBytype(_itemCurrent.type,_itemCurrent.levelID,_itemCurrent.colour,_itemCurrent.heroID);
			_itemCurrent.nameImage = _itemBase.nameImage;
			this.SetStat();
			this.CalculateUpgrade();
		}
	}

	void CalculateUpgrade() // tính ra giá trị của item sau khi reset
	{
		switch(_itemCurrent.colour)
		{
		case 0:
				// hs is a percent of base added per item level. For a colour outside 0 to 2, hs
				// keeps its value from the previous call.
				hs = 10;
				break;
		case 1:
				hs = 20;
				break;
		case 2:
				hs = 35;
				break;
		}
		// Example: base ATK 100, colour 1 (hs 20), levelItem 3 gives 100 + 100*20/100*3 = 160. The
		// 100f keeps the division fractional.
		_itemCurrent.ATK = _itemBase.ATK + _itemBase.ATK*hs/100f*_itemCurrent.levelItem ;
		_itemCurrent.HP = _itemBase.HP + _itemBase.HP*hs/100f*_itemCurrent.levelItem ;
		_itemCurrent.Armor = _itemBase.Armor + _itemBase.Armor*hs/100f*_itemCurrent.levelItem ;
		_itemCurrent.AtkSpeed = _itemBase.AtkSpeed + _itemBase.AtkSpeed*hs/100f*_itemCurrent.levelItem;
		_itemCurrent.Speed = _itemBase.Speed + _itemBase.Speed*hs/100f*_itemCurrent.levelItem;
		_itemCurrent.AntiMagic = _itemBase.AntiMagic + _itemBase.AntiMagic*hs/100f*_itemCurrent.levelItem ;
		if(_itemCurrent.type == 4)
		{
			// Crit damage grows by a flat 1 per level, not by hs percent, and only for type 4.
			_itemCurrent.CritDamage = _itemBase.CritDamage + _itemCurrent.levelItem;
		}
	}
}

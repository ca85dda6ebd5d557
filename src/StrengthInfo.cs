/*
 * Holds a strength upgrade's config id and level; each level assignment saves it to PlayerPrefs
 * and applies the matching ratio to PlayerObject by the config's type.
 */
using UnityEngine;
using JsonConfig;

public class StrengthInfo
{
	public StrengthInfo(int configId, int level)
	{
		// configId is set first because the level setter looks up the config by it.
		this.configId = configId;
		this.level = level;
	}
	
	public int configId
	{
		get;
		set;
	}
	
	private int lv;
	public int level
	{
		set
		{
			lv = value;
			SetPlayerData();
		}
		get
		{
			return lv;
		}
	}
	public void SetPlayerData()
	{		
		StrengthItem item = ClientConfigs.Self.CfgStrength.FindItem<StrengthItem>(configId);
		PlayerPrefs.SetInt(item.name, level);
		switch (item.type)
		{
			case (int)EnTecType.Type_GoldAdd:
				// The level doubles as the index into strenth_value, so level 0 reads the first
				// entry.
				PlayerObject.self.ChangeGoldRatio(item.strenth_value[level].value);
				break;
			case (int)EnTecType.Type_AttackAdd:
				PlayerObject.self.ChangeAtkRatio(item.strenth_value[level].value);
				break;
			case (int)EnTecType.Type_CriticalAdd:
				PlayerObject.self.ChangeCriticalRatio(item.strenth_value[level].value);
				break;
			case (int)EnTecType.Type_HpAdd:
				PlayerObject.self.ChangeHpRatio(item.strenth_value[level].value);
				break;
			default:
				break;
		}		
	}
}

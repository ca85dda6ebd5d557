/*
 * Tracks one defender's level: each assignment is capped at
 * PlayerObject.self.defenderTechnologyLevelLimit and saved to PlayerPrefs under its config item's
 * name, so ConfigId must be set before Level.
 */
using UnityEngine;
using JsonConfig;
public class DefenderInfo
{
	int level;
	public DefenderInfo (int configId,int num)
	{
		ConfigId = configId;
		Level = num;
	}

	public int ConfigId{get;set;}
	public int Level{
		get{
			return level;
		}
		set{
			int a = PlayerObject.self.defenderTechnologyLevelLimit;
			level = value > a? a:value;
			SetPlayerData();
		}
	}

	public void SetPlayerData()
	{
		DefenderItem item = ClientConfigs.Self.CfgDefener.FindItem<DefenderItem>(ConfigId);
		PlayerPrefs.SetInt(item.name,Level);
	}
	
}

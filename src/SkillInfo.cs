/*
 * Holds a skill's config id and count; each assignment to Num saves the count to PlayerPrefs under
 * the skill's config name.
 */
using UnityEngine;
using JsonConfig;

public class SkillInfo
{
	public SkillInfo(int configId, int num)
	{
		// Must come before Num, whose setter looks up the config by ConfigId.
		ConfigId = configId;
		Num = num;
	}
	
	public int ConfigId
	{
		get;
		set;
	}
	
	private int num;
	public int Num
	{
		set
		{
			num = value;
			SetPlayerData();
		}
		get
		{
			return num;
		}
	}
	public void SetPlayerData()
	{
		SkillItem item = ClientConfigs.Self.CfgSkill.FindItem<SkillItem>(ConfigId);
		PlayerPrefs.SetInt(item.name, Num);
	}
}

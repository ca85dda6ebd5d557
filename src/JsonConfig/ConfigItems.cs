using System.Collections.Generic;

// The game's config items: one class per table in Resources/Config, public fields named as in the JSON.
namespace JsonConfig
{
	public class BaseItem
	{
		public int id;
	}

	/// <summary>
	/// Tech (strength) types. They share EnMainType's values, because StrengthItemPrefab casts the
	/// same type to EnMainType.
	/// </summary>
	public enum EnTecType
	{
		Type_AttackAdd = 4,
		Type_HpAdd = 5,
		Type_CriticalAdd = 6,
		Type_GoldAdd = 8,
	}

	public class DefenderItem : BaseItem
	{
		public string name;
		public string info;
		public string prefab;
		public int level;
		public int life;
		public int life_add;
		public int atk_speed;
		public int atk_speed_add;
		public int price;
		public List<int> bullet;
	}

	public class BulletItem : BaseItem
	{
		public string prefab;
		public string effect_path;
		public int attack;
		public int attack_add;
		public int bomb;
		public int bomb_range;
		public int critical;
		public int level;
		public int speed;
	}

	public class MonsterItem : BaseItem
	{
		public string prefab;
		public int life;
		public int life_add;
		public int atk_speed;
		public int mov_speed;
		public int boss;
		public int distance;
		public List<int> gold;
		public List<int> bullet;
	}

	public class FloorContent
	{
		public int monster_id;
		public int x;
		public int y;
	}

	/// <summary>
	/// One wave. type: 1 normal, 2 elite, 3 boss.
	/// </summary>
	public class FloorItem : BaseItem
	{
		public int type;
		public int level;
		public List<FloorContent> floorContent;
	}

	/// <summary>
	/// One stage: monster lists its wave (floor) ids.
	/// </summary>
	public class TollgateItem : BaseItem
	{
		public int pre_id;
		public string resid;
		public List<int> monster;
		public List<int> dialog1;
		public List<int> dialog2;
		public List<int> gold;
	}

	public class SkillItem : BaseItem
	{
		public string name;
		public int times;
		public int value;
	}

	public class StrengthValue
	{
		public int value;
		public int cost;
	}

	/// <summary>
	/// strenth_value is indexed by level.
	/// </summary>
	public class StrengthItem : BaseItem
	{
		public string name;
		public string info;
		public int type;
		public List<StrengthValue> strenth_value;
	}

	/// <summary>
	/// type is an EnMainType value.
	/// </summary>
	public class PropContent
	{
		public int type;
		public int id;
		public int num;
	}

	public class PropItem : BaseItem
	{
		public string name;
		public string prefab;
		public int cost;
		public List<PropContent> content;
	}

	/// <summary>
	/// position 1 is the left side, anything else the right.
	/// </summary>
	public class DialogItem : BaseItem
	{
		public int position;
		public string text;
	}
}

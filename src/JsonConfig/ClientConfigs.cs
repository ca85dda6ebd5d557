/*
 * Loads each named config table from a JSON array text asset into a ConfigTable keyed by item id,
 * and publishes the loaded set through the static Self. The constructor does all the loading and
 * sets Self first, so nothing may read Self before one ClientConfigs has been built. The typed
 * GetAll methods copy one table's values back out as a list of its item type.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

// The game's config tables, read with LitJson from Resources/Config/<Name>.json (a JSON array of items).
namespace JsonConfig
{
	/// <summary>
	/// Items by id, in file order.
	/// </summary>
	public class ConfigTable
	{
		Dictionary<int, BaseItem> items = new Dictionary<int, BaseItem>();

		internal void Add(BaseItem item)
		{
			// A later item with an id already present replaces the earlier one without any error.
			items[item.id] = item;
		}

		public Dictionary<int, BaseItem> GetAllItem()
		{
			return items;
		}

		public T FindItem<T>(int id) where T : BaseItem
		{
			BaseItem item;
			if (items.TryGetValue(id, out item))
			{
				// The `as` cast gives null when the stored item is not a T, the same result as for
				// an unknown id.
				return item as T;
			}
			return null;
		}
	}

	public class ClientConfigs
	{
		public static ClientConfigs Self;
		public static bool isWP8;

		public ConfigTable CfgDefener;
		public ConfigTable CfgBullet;
		public ConfigTable CfgMonster;
		public ConfigTable CfgFloor;
		public ConfigTable CfgSkill;
		public ConfigTable CfgStrength;
		public ConfigTable CfgTollgate;
		public ConfigTable CfgProp;
		public ConfigTable CfgDialog;

		public ClientConfigs()
		{
			Self = this;
			CfgDefener = Load<DefenderItem>("Defender");
			CfgBullet = Load<BulletItem>("Bullet");
			CfgMonster = Load<MonsterItem>("Monster");
			CfgFloor = Load<FloorItem>("Floor");
			CfgSkill = Load<SkillItem>("Skill");
			CfgStrength = Load<StrengthItem>("Strength");
			CfgTollgate = Load<TollgateItem>("Tollgate");
			CfgProp = Load<PropItem>("Prop");
			CfgDialog = Load<DialogItem>("Dialog");
		}

		public List<TollgateItem> GetAllTollgate()
		{
			return ListOf<TollgateItem>(CfgTollgate);
		}

		public List<StrengthItem> GetAllStrengthItem()
		{
			return ListOf<StrengthItem>(CfgStrength);
		}

		public List<SkillItem> GetAllSkillItem()
		{
			return ListOf<SkillItem>(CfgSkill);
		}

		public List<DefenderItem> GetAllDefenderItem()
		{
			return ListOf<DefenderItem>(CfgDefener);
		}

		static ConfigTable Load<T>(string name) where T : BaseItem
		{
			// When no such text asset exists, `as` gives null and reading asset.text throws a
			// NullReferenceException.
			TextAsset asset = Resources.Load("Config/" + name) as TextAsset;
			ConfigTable table = new ConfigTable();
			foreach (T item in JsonMapper.ToObject<List<T>>(asset.text))
			{
				table.Add(item);
			}
			return table;
		}

		static List<T> ListOf<T>(ConfigTable table) where T : BaseItem
		{
			List<T> list = new List<T>();
			foreach (BaseItem item in table.GetAllItem().Values)
			{
				// The cast throws InvalidCastException when the table holds items of any type
				// other than T.
				list.Add((T)item);
			}
			return list;
		}
	}
}

/*
 * Drives one row of the strength upgrade screen for a single StrengthItem config. Create loads the
 * prefab under a parent and calls Init(item). Init shows the next level's cost and value (or the
 * current value at the top of the table), lights one star per level, and enables the upgrade
 * button below level 3. OnClickUpgrade checks the table end and gold, raises the level in
 * PlayerObject, redraws the row, then deducts the cost. The parameterless Init redraws from the
 * stored item and does nothing before the first Init(item).
 */
using UnityEngine;
using JsonConfig;
using System.Collections.Generic;

public class StrengthItemPrefab : MonoBehaviour {
    public const string PREFAB_NAME= "Prefab/Strength/StrengthItemPrefab";
    public UILabel nameLabel;
    public UILabel infoLabel;
    public UILabel moneyLabel;
    public int level;
    public EnMainType type;
    public List<UISprite> starSpriteList;
    public UIButton upgradeBt;
    public UISprite upgradeBtSprite;
    public UISprite info;
    public UISprite maxSprite;
    JsonConfig.StrengthItem cfgItem;

    /// <summary>
    /// Indexed by item.id - 1, so config ids map in order onto these four icons starting from 1.
    /// </summary>
    string[] sprite ={"Icon_dianshichengjin",
                     "Icon_gongjiqianghua",
                     "Icon_baojiqianghua",
                     "Icon_shengminqianghua"};
    
    PlayerObject player;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(StrengthItem item)
    {
        cfgItem = item;
        player = PlayerObject.self;
        level = player.GetStrengthInfoById(cfgItem.id).level;
        nameLabel.text = cfgItem.name;
        type = (EnMainType)cfgItem.type;

        info.spriteName = sprite[item.id - 1];
        
        // strenth_value is indexed by level. At the last index there is no next step, so the cost
        // is hidden and the current value is shown. Example: with 4 entries, level 3 takes this
        // branch, while level 1 shows the cost and value of entry 2.
        if (level >= cfgItem.strenth_value.Count - 1)
        {
            moneyLabel.gameObject.SetActive(false);
            // The config's info text carries a #s placeholder that is replaced with the numeric
            // value.
            infoLabel.text = cfgItem.info.Replace("#s", cfgItem.strenth_value[level].value.ToString());
        }
        else
        {
            moneyLabel.gameObject.SetActive(true);
            moneyLabel.text = cfgItem.strenth_value[level + 1].cost.ToString();
            infoLabel.text = cfgItem.info.Replace("#s", cfgItem.strenth_value[level + 1].value.ToString());
        }

        for (int i = 0; i < starSpriteList.Count; i++)
        {
            // Stars with index below the level are shown, so level 2 lights the first two.
            starSpriteList[i].gameObject.SetActive(i<level);
        }
        // A fixed cap of 3 disables and greys the button and shows the max marker, independently
        // of the table length used above.
        bool flag = PlayerObject.self.GetStrengthInfoById(cfgItem.id).level < 3;
        upgradeBt.isEnabled = flag ;
        upgradeBtSprite.color = flag ? Color.white : Color.gray;
        // Refreshes the screen-wide upgrade-all button, so StrengthPrefab.self must already be
        // set. StrengthPrefab.Create sets it before building rows.
        StrengthPrefab.self.InitColor();
        maxSprite.gameObject.SetActive(!flag);
    }

    public void Init()
    {
        if (cfgItem == null)
        {
            return;
        }
        player = PlayerObject.self;
        level = player.GetStrengthInfoById(cfgItem.id).level;
        nameLabel.text = cfgItem.name;
        type = (EnMainType)cfgItem.type;

        if (level >= cfgItem.strenth_value.Count - 1)
        {
            moneyLabel.gameObject.SetActive(false);
            infoLabel.text = cfgItem.info.Replace("#s", cfgItem.strenth_value[level].value.ToString());
        }
        else
        {
            moneyLabel.gameObject.SetActive(true);
            moneyLabel.text = cfgItem.strenth_value[level + 1].cost.ToString();
            infoLabel.text = cfgItem.info.Replace("#s", cfgItem.strenth_value[level + 1].value.ToString());
        }

        for (int i = 0; i < starSpriteList.Count; i++)
        {
            starSpriteList[i].gameObject.SetActive(i < level);
        }
        bool flag = PlayerObject.self.GetStrengthInfoById(cfgItem.id).level < 3;
        upgradeBt.isEnabled = flag;
        upgradeBtSprite.color = flag ? Color.white : Color.gray;
        StrengthPrefab.self.InitColor();
        maxSprite.gameObject.SetActive(!flag);
    }

    /// <summary>
    /// 单个升级
    /// </summary>
    public void OnClickUpgrade()
    {
        if (level >= cfgItem.strenth_value.Count - 1)
        {
            print("已经满级");
            return;
        }

      
       
        // Compares against the next level's cost. When gold is short, the prop purchase window
        // opens instead.
        if (player.Gold < cfgItem.strenth_value[level +1].cost)
        {
            print("金币不足");
            StrengthPrefab.self.CreatPropPrefab();
            return;
        }

        // The level is raised first and Init(cfgItem) then rereads it, so level below already
        // holds the new value. Example: from level 1 the check uses entry 2's cost, Init sets
        // level to 2, and entry 2's cost is subtracted.
        player.SetStrengthInfoById(cfgItem.id, level + 1);
        AudioManager.PlaySound("upgrade", false);
        Init(cfgItem);
        GetRewardTipsPrefab.Show(string.Format("[ffff00]{0}[-]+1",cfgItem.name));

        // Only the Attack, Life, Critical and GoldRatio types deduct gold. The Gold, Prop and
        // Skill types fall through without charging.
        switch (type)
        {
            case EnMainType.Type_Gold:
                break;
            case EnMainType.Type_Prop:
                break;
            case EnMainType.Type_Skill:
                break;
            case EnMainType.Type_Attack:
                //加攻击
                player.AddGold(-cfgItem.strenth_value[level].cost);
                break;
            case EnMainType.Type_Life:
                //加生命
                player.AddGold(-cfgItem.strenth_value[level].cost);
                break;
            case EnMainType.Type_Critical:
                //加暴击
                player.AddGold(-cfgItem.strenth_value[level].cost);
                break;
            case EnMainType.Type_GoldRatio:
                //加倍率 比如:有的条目金币增加10% 显示：金币倍率 1
                player.AddGold(-cfgItem.strenth_value[level].cost);
                break;
            default:
                break;
        }



    }

    /// <summary>
    /// Returns null when the prefab fails to load.
    /// </summary>
    public static StrengthItemPrefab Create(Transform trans, StrengthItem item)
    {
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, trans, Vector3.zero);
        if (go != null)
        {
            StrengthItemPrefab tPrefab = go.GetComponent<StrengthItemPrefab>();
            tPrefab.Init(item);
            return tPrefab;
        }
        return null;
    }
}

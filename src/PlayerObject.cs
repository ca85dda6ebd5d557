/*
 * Holds the player's persistent state as a scene singleton: gold, lottery count, purchase count,
 * passed stages, and per-item strength, skill and defender levels. Start sets self and calls Init,
 * which loads the saved values from PlayerPrefs and builds the lists from config items in
 * ClientConfigs. Gold, LuckyTimes and BuyCount are written back to PlayerPrefs by this class when
 * they change, while defender levels save themselves through DefenderInfo. Other scripts reach it
 * through PlayerObject.self, so they depend on this Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonConfig;

public class PlayerObject : MonoBehaviour {
   
    public static PlayerObject self;
    public int Gold
    {
        get { return gold; }
        private set { 
            gold = value;
            PlayerPrefs.SetInt("Gold", gold);
        }
    }
    int gold;

    public List<PassTollgate> PassTollgateList
    {
        get { return passTollgateList; }
        private set { passTollgateList = value; }
    }

   /// <summary>
   /// Derived on each read from the passed-stage list, see GetCurTollgate.
   /// </summary>
   public int CurTollgateId
    {
        get { return GetCurTollgate().id; }
    }

    /// <summary>
    /// 获得金币倍率
    /// </summary>
    public int AddGoldRatio
    {
        get { return addGoldRatio; }
        private set { addGoldRatio = value; }
    }
    /// <summary>
    /// 加的攻击倍率
    /// </summary>
    public int AddAtkRatio
    {
        get { return addAtkRatio; }
        private set { addAtkRatio = value; }
    }
    /// <summary>
    /// 加的生命的倍率
    /// </summary>
    public int AddHpRatio
    {
        get { return addHpRatio; }
        private set { addHpRatio = value; }
    }
    /// <summary>
    /// 加的暴击倍率
    /// </summary>
    public int AddCriticalRatio
    {
        get { return addCriticalRatio; }
        private set { addCriticalRatio = value; }
    }
    /// <summary>
    /// 抽奖的次数
    /// </summary>
    public int LuckyTimes
    {
        get { return luckyTimes; }
        private set { 
            luckyTimes = value;
            PlayerPrefs.SetInt("LuckyTimes", luckyTimes);
        }
    }

    public List<StrengthInfo> StrengthInfoList
    {
        get { return strengthInfoList; }
        private set { strengthInfoList = value; }
    }

    public List<SkillInfo> SkillList
    {
        get { return skillList; }
        private set { skillList = value; }
    }

    public List<DefenderInfo> DefenderList
    {
        get { return defenderList; }
        private set {defenderList = value; }
    }


    public int BuyCount
    {
        get { return buyCount; }
        private set { buyCount = value; }
    }

    public int initDefender = 1;//初始防御塔的编号

    /// <summary>
    /// Caps every DefenderInfo.Level assignment, including the ones made during loading.
    /// </summary>
    public int defenderTechnologyLevelLimit=10;//防御科技等级上限

    public int defenderGoldLevelLimit = 7;//炮塔金币等级上限

    List<PassTollgate> passTollgateList = new List<PassTollgate>();

    List<StrengthInfo> strengthInfoList = new List<StrengthInfo>();
    List<SkillInfo> skillList = new List<SkillInfo>();

    List<DefenderInfo> defenderList = new List<DefenderInfo>();

    /// <summary>
    /// 第二次充值的次数
    /// </summary>
    int buyCount;
    int addGoldRatio;
    int addAtkRatio;
    int addHpRatio;
    int addCriticalRatio;
    int luckyTimes;

	// Use this for initialization
	void Start () {
        self = this;
        Init();
	}

    public PassTollgate GetPassTollgateById(int configId)
    {
        return PassTollgateList.Find(p => p.configId == configId);
    }

    public List<TollgateItem> GetAllTollgate()
    {
        return ClientConfigs.Self.GetAllTollgate();
    }

    /// <summary>
    /// Picks the stage to play next. After some passes it takes the config stage whose pre_id is
    /// the last passed id, or the final config stage when none follows it. With nothing passed it
    /// takes the first stage with pre_id 0, else the first in the list. Example: the list ends with
    /// id 3 and stage 4 has pre_id 3, so stage 4 is returned.
    /// </summary>
    public TollgateItem GetCurTollgate()
    {
        List<TollgateItem> lst = GetAllTollgate();
        if (PassTollgateList.Count > 0)
        {
            // The last entry is the highest save slot Init found, because Init reads Pass1, Pass2
            // and so on in order.
            TollgateItem item = lst.Find(i => i.pre_id == PassTollgateList[PassTollgateList.Count - 1 ].configId);
            if(item!=null)
            {
                return item;
            }
            return lst[lst.Count-1];
        }
        else
        {
            foreach( TollgateItem t in lst){
                if(t.pre_id ==0)
                {
                    return t;
                }
            }
        }
        return lst[0] ;
    }


    public StrengthInfo GetStrengthInfoById(int configId)
    {
        return StrengthInfoList.Find(p => p.configId == configId);
    }

    /// <summary>
    /// Updates the matching entry in place, or appends a new one when none exists.
    /// </summary>
    public void SetStrengthInfoById(int configId,int level)
    {
        StrengthInfo info = StrengthInfoList.Find(p => p.configId == configId);
        if (info != null)
        {
            info.level = level;
        }
        else
        {
            StrengthInfoList.Add(new StrengthInfo(configId, level));
        }

    }

    public SkillInfo GetSkillInfoById(int configId)
    {
        return SkillList.Find(p => p.ConfigId == configId);
    }

    public void SetSkillListById(int configId,int num)
    {
        SkillInfo info = SkillList.Find(p => p.ConfigId == configId);
        if (info != null)
        {
            info.Num = num;
        }
        else
        {
            SkillList.Add(new SkillInfo(configId,num));
        }
    }

    public DefenderInfo GetDefenderInfoById(int configId)
    {
        return DefenderList.Find(p => p.ConfigId == configId);
    }

    /// <summary>
    /// Both branches go through DefenderInfo.Level, so the level is clamped to the technology limit
    /// and saved to PlayerPrefs either way.
    /// </summary>
    public void SetDefenderListById(int configId, int level)
    {
        DefenderInfo info = DefenderList.Find(p => p.ConfigId == configId);
        if (info != null)
        {
            info.Level = level;
        }
        else
        {
            DefenderList.Add(new DefenderInfo(configId, level));
        }
    }

    public void Init(){
        // Assigns the backing fields rather than the properties, so loading doesn't write the
        // values straight back. Missing keys read as 0.
        gold = PlayerPrefs.GetInt("Gold");
        luckyTimes = PlayerPrefs.GetInt("LuckyTimes");

        // Reads slot keys Pass{n}, evaluate{n} and star{n} for n from 1 to the stage count. A slot
        // counts only when all three were saved; an id of 0, an empty evaluate or a star of -1
        // (the defaults) skips it.
        for (int i = 0; i < GetAllTollgate().Count; i++)
        {
            int id = PlayerPrefs.GetInt(string.Format("Pass{0}",i+1),0);
            string evaluate = PlayerPrefs.GetString(string.Format("evaluate{0}",i+1),string.Empty);
            int star = PlayerPrefs.GetInt(string.Format("star{0}",i+1),-1);
            if (id != 0 &&evaluate.Length >0 && star != -1)
            {
                PassTollgate pt= new PassTollgate();
                pt.configId = id;
                pt.evaluate = evaluate;
                pt.star = star;
                PassTollgateList.Add(pt);
            }
        }

        InitStrenthInfoList();
        InitSkillInfoList();
        InitDefenderInfoList();

        buyCount = PlayerPrefs.GetInt("BuyCount");
        
    }

    public void InitStrenthInfoList()
    {
        List<StrengthItem> lst = ClientConfigs.Self.GetAllStrengthItem();
        foreach (StrengthItem item in lst)
        {
            // A missing key reads as 0, so strength items never saved start at level 0.
            int level = PlayerPrefs.GetInt(item.name);
            strengthInfoList.Add(new StrengthInfo(item.id, level));
        }
    }

    public void InitSkillInfoList()
    {
        List<SkillItem> lst = ClientConfigs.Self.GetAllSkillItem();
        foreach (SkillItem item in lst)
        {
            int num = PlayerPrefs.GetInt(item.name);
            SkillList.Add(new SkillInfo(item.id, num));
        }
    }

    /// <summary>
    /// Only defenders with a saved nonzero level enter DefenderList. The exception is the defender
    /// whose id equals initDefender: with nothing stored it is added at level 1, and that level is
    /// saved at once.
    /// </summary>
    public void InitDefenderInfoList()
    {
        List<DefenderItem> lst = ClientConfigs.Self.GetAllDefenderItem();
        foreach (DefenderItem item in lst)
        {
            int level = PlayerPrefs.GetInt(item.name);
            if (level != 0)
            {
                SetDefenderListById(item.id, level);
            }
            else
            {
                if (item.id == initDefender)
                {
                    SetDefenderListById(initDefender, 1);
                }
            }
           
        }
    }
    /// <summary>
    /// 增加金币倍率
    /// </summary>
    /// <param name="num"></param>
    public void ChangeGoldRatio(int num)
    {
        // Replaces the ratio rather than adding to it. These ratios are not written to PlayerPrefs
        // here.
        AddGoldRatio = num;
    }

    public void ChangeAtkRatio(int num)
    {
        AddAtkRatio = num;
    }

    public void ChangeHpRatio(int num)
    {
        AddHpRatio = num;
    }

    public void ChangeCriticalRatio(int num)
    {
        AddCriticalRatio = num;
    }


   /// <summary>
   /// Callers spend gold by passing a negative amount, as StrengthItemPrefab does. The Gold setter
   /// saves the total, then the gold display refreshes if one exists.
   /// </summary>
   public void AddGold(int value)
   {
       Gold += value;
       if (PlayerGold.self != null)
       {
           PlayerGold.self.UpdateGold();
       }
   }

   /// <summary>
   /// 增加抽奖次数
   /// </summary>
   /// <param name="num"></param>
   public void AddLuckyTimes(int num)
   {
       LuckyTimes += num;
       if(LuckyPrefab.self!=null)
       {
           // Refreshes the lottery count label only while that window exists.
           LuckyPrefab.self.SetLuckyTimesLabel();
       }
   }

    /// <summary>
    /// 增加第二次购买的次数
    /// </summary>
    public void AddBuyCount(int num)
   {
       // The BuyCount setter does not save, so the new value is stored here.
       BuyCount += num;
       PlayerPrefs.SetInt("BuyCount",BuyCount);
   }
}

/*
 * Level detail screen: it lets the player pick a defender, shows its stats and upgrade state,
 * previews it firing, and starts the battle. Create stores the screen in self and calls Init,
 * which binds defender configs to the heroList slots and selects a default. Each selection
 * refreshes the panels through InitUIInfo and may replace the preview Hero, which fires from a
 * repeating OpenFire invoke. Handlers spend gold through PlayerObject or open PropPrefab offers,
 * then refresh through Init.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonConfig;

public class TollgateDetailPrafab : MonoBehaviour
{
    // 常量
    public const string PREFAB_NAME = "Prefab/Tollgate/TollgateDetailPrafab";
    public ImageNum nameLabel;
    public JsonConfig.TollgateItem cfgItem;

    public OnCloseWindowDelegete closeDelegete;

    public EnDifficultType dType;
    public static TollgateDetailPrafab self;

    public int fullAtk = 100;
    public int fullSpeed = 100;

    /// <summary>
    /// Selectable defender slots, filled in order by Init. The default selection reads index 0 or
    /// 3, so the list needs at least four entries.
    /// </summary>
    public List<TollgateInitDefender> heroList;

    public UILabel heroNameLabel;
    public UILabel infoLabel;
    public UILabel levelLabel;
    public GameObject fullLevelGO;
    public UIProgressBar atkProgressBar;
    public UIProgressBar speedProgressBar;

    public UILabel moneyLabel;       // 升级金币
    public UIButton upgradeBt;        // 升级按钮
    public UISprite upgradeBtSprite;
    public UIButton upgradeFullBt;    // 突破按钮
    public UISprite upgradeFullBtSprite;   
    public UIButton equipBt;          // 装备按钮
    public UIButton lotteryBt;
    public TollgateInitDefender curSelectDefender;
    /// <summary>
    /// Player's record for the selected defender, set by InitUIInfo and null when the defender is
    /// not owned. OnClickEnter and the upgrade handlers branch on it.
    /// </summary>
    DefenderInfo dInfo;             

    /// <summary>
    /// Level shown for the selection, 1 when not owned. The upgrade handler reads its price at
    /// levelPriceList[curLevel - 1].
    /// </summary>
    private int curLevel;

    public Transform DefenderTf;

    private Hero tempHero;

    /// <summary>
    /// Id of the previewed defender. TollgateInitDefender.OnClickThis ignores a click whose slot id
    /// equals it.
    /// </summary>
    public int HeroID;

    private UpgradeTeachPrefab upgradeTeachPrefab;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    /// <summary>
    /// Opens a loading overlay each time the screen is enabled, including when Show reactivates it
    /// after the lottery screen closes.
    /// </summary>
    void OnEnable() {
        LoadingPrefab.Create();
    }

    void Init(JsonConfig.TollgateItem item, EnDifficultType dType)
    {
        cfgItem = item;
        this.dType = dType;
        nameLabel.InitSmallNum(cfgItem.id);
        // 初始化部分数据
        Dictionary<int, BaseItem> defenderList = ClientConfigs.Self.CfgDefener.GetAllItem();

        int i = 0;
        // Binds configs to slots in enumeration order and stops once every slot is filled. Extra
        // configs are left out; with fewer configs, the later slots stay unbound.
        foreach (DefenderItem def in defenderList.Values)
        {
            if (i < heroList.Count)
            {
                heroList[i].Init(def);
                ++i;
            }
            else 
            {
                break;
            }
        }
        
        InitCurSelectDefender();
    }

    public void SetTollgate(JsonConfig.TollgateItem item) {
        Init(item, dType);
    }

    public void Init() 
    {
        InitUIInfo(curSelectDefender.GetDefender());
    }

    private void InitUIInfo(DefenderItem dItem)
    {
        PlayerObject player = PlayerObject.self;

        heroNameLabel.text = dItem.name;
        dInfo = player.GetDefenderInfoById(dItem.id);

        if (dInfo != null)
        {
            infoLabel.text = string.Empty;
            upgradeBt.gameObject.SetActive(true);
            upgradeFullBt.gameObject.SetActive(true);
            fullLevelGO.gameObject.SetActive(true);
            equipBt.gameObject.SetActive(false);
            lotteryBt.gameObject.SetActive(false);

            BulletItem bItem = ClientConfigs.Self.CfgBullet.FindItem<BulletItem>(dItem.bullet[0]);
            // Attack grows by attack_add for each level above the config's base level and is shown
            // as a share of fullAtk. Example: level 3, base 1, attack_add 5, attack 20 gives (2 *
            // 5 + 20) / 100 = 0.3.
            atkProgressBar.value = ((dInfo.Level - dItem.level) * bItem.attack_add + bItem.attack) * 1f / fullAtk;
            speedProgressBar.value = ((dInfo.Level - dItem.level) * dItem.atk_speed_add + dItem.atk_speed) * 1f / fullSpeed;

            // The gold upgrade stays enabled below defenderGoldLevelLimit and the second button
            // below defenderTechnologyLevelLimit. fullLevelGO shows only once that second limit is
            // reached.
            upgradeBt.isEnabled = dInfo.Level < player.defenderGoldLevelLimit;
            upgradeBtSprite.color = dInfo.Level < player.defenderGoldLevelLimit ? Color.white : Color.gray;

            upgradeFullBt.isEnabled = dInfo.Level < player.defenderTechnologyLevelLimit;
            upgradeFullBtSprite.color = dInfo.Level < player.defenderTechnologyLevelLimit ? Color.white : Color.gray;
            fullLevelGO.SetActive(dInfo.Level >= player.defenderTechnologyLevelLimit);

            curLevel = dInfo.Level;
            levelLabel.text = string.Format("{0}", dInfo.Level);
            if (curLevel < player.defenderGoldLevelLimit)
            {
                moneyLabel.gameObject.SetActive(true);
                // The price of the next level sits at index Level - 1, so level 1 reads entry 0.
                // The list needs an entry for each level below the gold limit.
                moneyLabel.text = curSelectDefender.levelPriceList[dInfo.Level - 1].ToString();
            }
            else
            {
                moneyLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            infoLabel.text = string.Format("（{0}）", dItem.info);
            upgradeBt.gameObject.SetActive(false);
            upgradeFullBt.gameObject.SetActive(false);
            fullLevelGO.gameObject.SetActive(false);
            equipBt.gameObject.SetActive(dItem.id != 5);
            lotteryBt.gameObject.SetActive(dItem.id == 5);
            BulletItem bItem = ClientConfigs.Self.CfgBullet.FindItem<BulletItem>(dItem.bullet[0]);
            // Unowned heroes are previewed with the owned formula at level 1, the level displayed.
            atkProgressBar.value = ((1 - dItem.level) * bItem.attack_add + bItem.attack) * 1f / fullAtk;
            speedProgressBar.value = ((1 - dItem.level) * dItem.atk_speed_add + dItem.atk_speed) * 1f / fullSpeed;

            curLevel = 1;
            levelLabel.text = "1";
            moneyLabel.gameObject.SetActive(false);
        }

        curSelectDefender.toggle.value = true;

        foreach (TollgateInitDefender item in heroList)
        {
            item.PlayAnim();
        }
    }

    private void InitCurSelectDefender()
    {
        // Level id 1 defaults to slot 0; every other level defaults to slot 3.
        curSelectDefender = cfgItem.id == 1 ? heroList[0] : heroList[3];
        
        InitUIInfo(curSelectDefender.GetDefender());

        HeroID = curSelectDefender.id;

        // The old preview is stopped, its OpenFire invoke is cancelled and it is destroyed before
        // a new one is made, so only one firing loop runs.
        if (tempHero != null)
        {
            tempHero.StopFire();
            CancelInvoke("OpenFire");
            Destroy(tempHero.gameObject);
        }

        tempHero = Hero.Create(curSelectDefender.id, DefenderTf, 0, 0,false);
        if (tempHero != null)
        {
            tempHero.StopFire();
            tempHero.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            // The firing period is WeaponAtk_Speed divided by the defender's atk_speed, so a
            // higher atk_speed fires more often; for example, 10 over 5 fires every 2 seconds.
            float openFireTime = Defination.WeaponAtk_Speed * 1.0f / curSelectDefender.GetDefender().atk_speed;
            InvokeRepeating("OpenFire", 0.01f, openFireTime);
        }
    }

    void OpenFire()
    {
        if (tempHero != null)
        {            
            tempHero.Fire();
            tempHero.SetDown(true);
        }
    }

    public void InitCurSelectDefender(TollgateInitDefender tDefender)
    {
        curSelectDefender = tDefender;
        InitUIInfo(curSelectDefender.GetDefender());

        // Unlike the default selection, the preview and HeroID are replaced only when a preview
        // already exists; otherwise only the panels change.
        if (tempHero != null)
        {
            tempHero.StopFire();
            CancelInvoke("OpenFire");
            Destroy(tempHero.gameObject);
            HeroID = curSelectDefender.id;
            tempHero = Hero.Create(curSelectDefender.id, DefenderTf, 0, 0,false);
            if (tempHero != null)
            {
                tempHero.StopFire();
                tempHero.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                float openFireTime = Defination.WeaponAtk_Speed * 1.0f / curSelectDefender.GetDefender().atk_speed;
                InvokeRepeating("OpenFire", 0.01f, openFireTime);
            }
        }
    }

    /// <summary>
    /// Registered on the lottery screen's closeDelegete. Reactivating and reselecting rebuilds the
    /// preview that OnClickLotteyButton stopped.
    /// </summary>
    private void Show()
    {
        gameObject.SetActive(true);
        InitCurSelectDefender(curSelectDefender);
    }

    public void StartBattle()
    {
        AudioManager.PlaySound("battleBegin", false);
        // The battle gets the level config, the selected defender id and the stored difficulty;
        // then this screen and any teaching overlay are destroyed.
        BattleMainPrefab.Create(cfgItem, curSelectDefender.GetDefender().id, dType);
        Destroy(gameObject);
        if (upgradeTeachPrefab != null) {
            upgradeTeachPrefab.Destroyed();
        }
       
    }

    // 角色装备
    public void EquipDefender()
    {
        // No gold check happens here; OnClickEnter and OnClickEquipButton compare Gold with the
        // price before calling this directly. Setting level 1 makes the defender owned, and Init
        // then refreshes dInfo.
        PlayerObject.self.AddGold(-curSelectDefender.GetDefender().price);
        PlayerObject.self.SetDefenderListById(curSelectDefender.GetDefender().id, 1);
        Init();
        GetRewardTipsPrefab.Show(string.Format("装备[FFFF00]{0}[-]成功", curSelectDefender.GetDefender().name));
    }

    public void CreateUpgradeTeachPrefab() {
        if (PlayerPrefs.GetInt("UpgradeTeachPrefab") == 1)
        {    //新手指导关闭状态
            return;
        }        
        InitCurSelectDefender(heroList[0]);
        // The overlay is offered only while slot 0's defender is at level 3 or below.
        if (PlayerObject.self.GetDefenderInfoById(curSelectDefender.id).Level > 3) {
            return;
        }
        upgradeTeachPrefab = UpgradeTeachPrefab.Create();
    }

    //自动装备
    public void AutoCreateProp() {
        // If defender 4 is not owned, prop 12 is offered. If it is owned but below the technology
        // limit, ConfigId + 6 is offered, e.g. ConfigId 4 gives prop 10. At the limit, prop 2 is
        // offered if any strength entry is below level 3.
        DefenderInfo defenderInfo = PlayerObject.self.GetDefenderInfoById(4);
        if (defenderInfo == null)
        {
            PropPrefab.Create(12); //突破装备
        }
        else
        {
            if (defenderInfo.Level < PlayerObject.self.defenderTechnologyLevelLimit)   // 升级到最高级需要提升
            {
                PropPrefab.Create(defenderInfo.ConfigId + 6); //强化装备
            }
            else
            {
                // 初始化增强的界面
                foreach (StrengthInfo info in PlayerObject.self.StrengthInfoList)
                {
                    if (info.level < 3)
                    {
                        PropPrefab.Create(2);  //提升装备
                        break;
                    }
                }
            }
        }
    }

    public void OnClickEnter()
    {
        System.Action act = () =>
        {
            StartBattle();
        };

        System.Action equipAct = () => 
        {
            EquipDefender();
            StartBattle();
        };

        // Not owned: ids 1 to 3 are equipped when affordable, which does not start the battle;
        // otherwise prop 1 is offered with an equip-and-start callback. Id 4 offers prop 12 with a
        // start callback, and id 5 opens the lottery.
        if (dInfo == null)
        {
            switch (curSelectDefender.GetDefender().id)
            {
                case 1:
                case 2:
                case 3:
                    // 角色装备金币不够时
                    if (PlayerObject.self.Gold >= curSelectDefender.GetDefender().price)
                    {
                        EquipDefender();                     
                    }
                    else 
                    {                      
                        PropPrefab.Create(1, -1, equipAct);
                    }
                    break;
                case 4: //骷髅
                    if (PlayerObject.self.GetDefenderInfoById(4) == null)
                    {
                        PropPrefab.Create(12, -1, act);     //突破装备
                    }
                    break;
                case 5:
                    OnClickLotteyButton();

                    return;
                default:
                    break;
            }           
        }
        else 
        {
            // Owned: except on level 1, while a teaching overlay is up, or for defender id 0, a
            // strength offer and then an upgrade offer come first. Each offer carries the battle
            // start as its callbacks.
            if(cfgItem.id != 1 && upgradeTeachPrefab == null && curSelectDefender.id != 0)
            {
                
                foreach (StrengthInfo info in PlayerObject.self.StrengthInfoList)
                {
                    if (info.level < 3)
                    {
                        PropPrefab.Create(2, -1, act, act);  //提升装备
                        return;
                    }
                }
               
                if (dInfo.Level < PlayerObject.self.defenderTechnologyLevelLimit)   // 升级到最高级需要提升
                {
                    PropPrefab.Create(dInfo.ConfigId + 6, -1, act, act); //强化装备
                    return;
                }                
            }
            CancelInvoke("OpenFire");
            StartBattle();
        }
    }

    public void OnClickBack()
    {
        AudioManager.PlaySound("click", false);
        
        if (TollgatePrefab.self == null)
        {
            TollgatePrefab.Create();
        }
        Destroy(gameObject);
    }

    public void Back()
    {
        gameObject.SetActive(true);
        tempHero.Fire();
    }

    public void OnClickUpgradeButton()
    {
        AudioManager.PlaySound("click", false);

        // Gold is spent only when affordable and below the gold limit; at level 2, for example, it
        // reads levelPriceList[1]. Otherwise the handler falls back to the ConfigId + 6 offer
        // while below the technology limit.
        if (PlayerObject.self.Gold >= curSelectDefender.levelPriceList[curLevel - 1]
            && dInfo.Level < PlayerObject.self.defenderGoldLevelLimit)
        {
            PlayerObject.self.AddGold(-curSelectDefender.levelPriceList[curLevel - 1]);
            PlayerObject.self.SetDefenderListById(curSelectDefender.GetDefender().id, dInfo.Level + 1);
            Init();
            GetRewardTipsPrefab.Show("升级成功");

            if (upgradeTeachPrefab != null) {
                upgradeTeachPrefab.count++;
                upgradeTeachPrefab.ShowTeach();//新手指导
            }
        }
        else if (dInfo.Level < PlayerObject.self.defenderTechnologyLevelLimit) 
        {
            PropPrefab.Create(dInfo.ConfigId + 6);
        }
    }

    public void OnClickUpgradeFullButton()
    {
        AudioManager.PlaySound("click", false);
        if (dInfo.Level < PlayerObject.self.defenderTechnologyLevelLimit)
        {
            PropPrefab.Create(dInfo.ConfigId + 6);
        }
    }

    public void OnClickEquipButton()
    {
        AudioManager.PlaySound("click", false);

        if (curSelectDefender.GetDefender().id != 4)
        {
            if (PlayerObject.self.Gold >= curSelectDefender.GetDefender().price)
            {
                EquipDefender();
            }
            else
            {
                PropPrefab.Create(1);
            }
        }
        else 
        {
            PropPrefab.Create(12);
        }
    }

    public void OnClickLotteyButton()
    {
        // Show runs when the lottery screen closes. Until then this screen is hidden and the
        // preview stops firing.
        LuckyPrefab lp = LuckyPrefab.Create();
        lp.closeDelegete += Show;
        gameObject.SetActive(false);
        CancelInvoke("OpenFire");
        if (tempHero != null)
        {
            tempHero.StopFire();
        }
    }

    public static TollgateDetailPrafab Create(JsonConfig.TollgateItem item, EnDifficultType dType)
    {
        GameObject obj = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.uiOterNode, Vector3.zero);
        if (obj != null)
        {
            self = obj.GetComponent<TollgateDetailPrafab>();
            self.Init(item, dType);
            return self;
        }
        return null;
    }


}

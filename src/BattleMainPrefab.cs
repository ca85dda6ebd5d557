/*
 * Runs one battle screen. Create loads the prefab and Init sets up the stage, hero and enemy
 * controller, then starts enemy spawning five seconds after any opening dialog. Awake stores the
 * instance in the static self, which skill prefabs and popup callbacks use to call back into it.
 * gameState gates aiming, auto-fire and the power timer; pausing, skills and popups set it to
 * Pause, and their callbacks set it back to Runing. Firing runs through OnPress, which repeats
 * OpenFire at an interval set by hero attack speed, and the battle ends in BattleWin or
 * BattileFail, which pass grade and score to BattleOverPrefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonConfig;
using DG.Tweening;

public class BattleMainPrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/Battle/BattleMainPrefab";

    //加力槽显示
    public GameObject GiftBagNode;

    //加力槽  
    public UIProgressBar PowerBar;

    //power      
    private int Power = 0;

    //cur power    
    private int CurPower=0;

    //子弹    
    public Transform HeroMouseAndBulletNodeTf;

    //effect         
    public GameObject EffectNode;

    //Tf                      
    public Transform Tf;
    public Transform BulletTf;

    //enemy_generator          
    public GameObject EnemyControlTf;

    public Transform PauseTf;
    public Transform BattleOverTf;

    //curtollgate         
    public TollgateItem Curtollgate;
    /// <summary>
    /// Id of the hero now on screen; ChangeHero sets it to a temporary hero while CurHeroId keeps
    /// the base hero that SubPower restores.
    /// </summary>
    public int Herotype = 0;

    //gamestate        
    public GameState gameState = GameState.Runing;

    //button         
    public UIButton pauseButton;

    //score
    public ImageNum ScoreLabel;
    // cur level difficulty                                
    public EnDifficultType Gamedifficulty = EnDifficultType.Type_Nomal;
    private int evaluate=0;
    /// <summary>
    /// Battle score summed by SetScore; the score label shows it added to the player's gold, and
    /// both result paths pass it to BattleOverPrefab.
    /// </summary>
    private int Sumscore = 0;
    //instance
    public static BattleMainPrefab self = null;
    /// <summary>
    /// Replaced by Init, ChangeHero and SubPower, so callers should read it fresh rather than keep
    /// a reference.
    /// </summary>
    public Hero hero;

    public OnCloseWindowDelegete close;
    //bk
    public UITexture bg;
    public UIButton NextButton;
    public UIButton CloseButton;
    //Hp
    public UILabel HpLabel;
    public UILabel GoldLabel;
    public UISprite battleResult;
    public UISprite evaluateSprite;

    //enemy_generator      
    EnemyControl ec;
    //enemy      
    Enemy skillTargetEnemy;


    //技能1 数量
    public UILabel skillOneCountLabel;
    //技能2 数量
    public UILabel skillTwoCountLabel;


    /// <summary>
    /// Skill config looked up by PlaySkill for config 2; SkillOne reads its damage value, so
    /// PlaySkill must have run first.
    /// </summary>
    SkillItem TempSkill;
    /// <summary>
    /// Skill chosen by the last PlaySkill call; SkillTwo reads its config id and lowers its Num.
    /// </summary>
    SkillInfo tempSkillInfo;
    int CurHeroId = 0;
	public PropPrefab TempProp;

    //direction  v
    public Vector3 direction;
    //goldSpriteNode  v
    public GameObject goldSpriteNode;
    //location v
    public Vector3 location;
    //start End  v 
    DateTime EndTime;
    /// <summary>
    /// OnPress keeps the last press time here and EndTime as the last release that counted, to
    /// decide whether a new press fires at once.
    /// </summary>
    DateTime startTime;

    void Awake()
    {
        // Static handle read by skill prefabs and popup callbacks; it points at the most recently
        // awakened battle.
        self = this;
    }
	
    void Start()
    {

    }
  
    /// <summary>
    /// Does nothing for a null tollgate. Otherwise resets panels, score and state, builds the hero
    /// under Tf and points the enemy controller at the tollgate's monster value.
    /// </summary>
    void Init(TollgateItem curItem, int HeroId,EnDifficultType Gamedifficulty)
    {
        if (curItem == null)
            return;
        // Both times start equal, so a press fires at once only after freezeTime has passed since
        // the battle began.
        EndTime = DateTime.Now;
        startTime = DateTime.Now;
        
        this.Gamedifficulty = Gamedifficulty;
        BattleOverTf.gameObject.SetActive(false);
        PauseTf.gameObject.SetActive(false);
        GiftBagNode.SetActive(false);
        Sumscore = 0;
        ScoreLabel.Init(PlayerObject.self.Gold);
        gameState = GameState.Runing;

        Curtollgate = curItem;
        Herotype = HeroId;
        CurHeroId = HeroId;
        Texture background = Resources.Load("Texture/" + Curtollgate.resid) as Texture;
        bg.mainTexture = background;

        hero = Hero.Create(HeroId, Tf, 0, 0, true);
        ec = EnemyControlTf.GetComponent<EnemyControl>();
        ec.SetfloorId(Curtollgate.monster);
        SetSkillCountLabel();
        // With opening dialog lines, the five-second countdown to spawning starts only after the
        // dialog closes; otherwise it starts now.
        if (curItem.dialog1.Count > 0)
        {
            DialogPrefab.Show(curItem.dialog1, this.transform, () =>
            {
                Invoke("InitEnemy", 5);
            });
        }
        else
        {
            Invoke("InitEnemy", 5f);
        }
    }
    /// <summary>
    /// Called through Invoke by its name string, so renaming it stops enemies from spawning.
    /// </summary>
    void InitEnemy()
    {

        NoticePrefab.Show(self.gameObject.transform,NoticeType.Monster);
        ec.InitEnemy();
    }
    // Update is called once per frame
    void Update()
    {
    }  

    void OnDrag(Vector2 delta)
    {
        if (gameState == GameState.Runing)
        {
            //拖动准星
            Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            hero.ChangeDirection(pos);
        }

    }

    void OnEnable()
    {
        LoadingPrefab.Create();

    }

    /// <summary>
    /// Sets Fail and shows the over panel; it does not call BattileFail, so no result screen opens
    /// from here.
    /// </summary>
    public void StopLoadEnemy()
    {
        gameState = GameState.Fail;
        BattleOverTf.gameObject.SetActive(true);
    }

    public void SetScore(int score)
    {
        AudioManager.PlaySound(gameObject, "coin");
        Sumscore += score;
        // Example: gold 500 and two pickups of 10 show 520.
        ScoreLabel.Init(PlayerObject.self.Gold + Sumscore);
    }

    public void DestroyEnemy(Enemy enemy)
    {
        ec.CleanEnemy(enemy);
    }

    public List<Enemy> GetJudgeAllEnemy()
    {
        return ec.EnemyList;
    }

    void CleanAll()
    {
        //敌人控制器  
        for (int i = 0; i < EnemyControlTf.transform.childCount; i++)
        {
            // Destroy takes effect at frame end, so the child count and indexes stay valid during
            // the loop, and deactivating hides each child at once.
            EnemyControlTf.transform.GetChild(i).gameObject.SetActive(false);
            Destroy(EnemyControlTf.transform.GetChild(i).gameObject);
        }
        //防御载体
        for (int i = 0; i < Tf.childCount; i++)
        {
            Tf.GetChild(i).gameObject.SetActive(false);
            Destroy(Tf.GetChild(i).gameObject);
        }
        //子弹
        for (int i = 0; i < BulletTf.childCount; i++)
        {
            BulletTf.GetChild(i).gameObject.SetActive(false);
            Destroy(BulletTf.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Hold-to-fire while running. A press aims, fires once if the cooldown since the last counted
    /// release has passed, then repeats OpenFire every freezeTime seconds; a release stops the
    /// repeat.
    /// </summary>
    public void OnPress(bool flag)
    {
        if (gameState == GameState.Runing)
        {
            if (flag)
            {
                //防止激光卡片不停卡顿
                float freezeTime =
                    Defination.WeaponAtk_Speed * 1f / hero.atk_speed;
                Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                hero.ChangeDirection(pos);
                startTime = System.DateTime.Now;
                // Example: if WeaponAtk_Speed were 1 and atk_speed 2, freezeTime is 0.5 s; a press
                // 0.3 s after the last counted release waits for the first repeat instead of
                // firing now.
                if ((startTime - EndTime).TotalSeconds > freezeTime)
                {
                    OpenFire();
                }
                hero.SetDown(true);
                // Cancelling first keeps a single repeating schedule; without it each press would
                // add another and multiply the fire rate.
                CancelInvoke("OpenFire");
                InvokeRepeating("OpenFire", freezeTime, freezeTime);
            }
            else
            {
                float freezeTime =
                    Defination.WeaponAtk_Speed * 1f / hero.atk_speed;
                // Compares this press time with the previous counted release; EndTime moves to now
                // only when that gap exceeded freezeTime, so quick re-taps do not reset the
                // cooldown base.
                if ((startTime - EndTime).TotalSeconds > freezeTime)
                {
                    EndTime = DateTime.Now;
                }
                CancelInvoke("OpenFire");
                hero.SetDown(false);
            }
        }
    }

    void OpenFire()
    {
		// While a prop or teach popup exists the repeat is cancelled, and firing resumes only with
		// a new press.
		if (PropPrefab.self != null||TeachPrefab.self!=null)
		{
			CancelInvoke("OpenFire");
			return;
		}
        if (gameState == GameState.Runing)
        {
            hero.Fire();
        }

    }

    public void OnClickPause()
    {
        if (gameState == GameState.Runing)
        {
            gameState = GameState.Pause;
            PauseTf.gameObject.SetActive(true);
            // The pause popup is kept so OnClickContinueButton can destroy it.
            TempProp  = PropPrefab.Create(6, -1, null, null);
            hero.SetDown(false);
            CancelInvoke("OpenFire");
        }
    }

    public void OnClickCloseEvent()
    {
        if (close != null)
            close();
        QuitPrefab.Create();
    }

    public void OnClickContinueButton()
    {
        if (gameState == GameState.Pause)
        {
            gameState = GameState.Runing;
            PauseTf.gameObject.SetActive(false);
            if (TempProp!=null)
            {
                Destroy(TempProp.gameObject);
            }

			if (ec.EnemyList.Count==0)
			{
				Invoke("InitEnemy",2f);
			}


        }
        // Runs whatever the state: while the Teach pref is still 0 on tollgate 1, the enemy
        // controller's TeachShow is invoked after four seconds.
        int Teach = PlayerPrefs.GetInt("Teach", 0);
        if (Teach == 0 && Curtollgate.id == 1)
        {
            ec.Invoke("TeachShow", 4f);
        }
    }

    /// <summary>
    /// Opens the tollgate with the next id, updating an open detail window or creating one; if no
    /// such tollgate exists nothing opens, but close still runs and this battle is destroyed.
    /// </summary>
    public void OnClickNextButton()
    {
        if (TollgateDetailPrafab.self != null)
        {
            if (Curtollgate != null)
            {
                TollgateItem t = ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(Curtollgate.id + 1);
                if (t != null)
                {
                    TollgateDetailPrafab.self.SetTollgate(t);
                }
            }
        }
        else
        {
            TollgateItem t = ClientConfigs.Self.CfgTollgate.FindItem<TollgateItem>(Curtollgate.id + 1);
            if (t != null)
            {
                TollgateDetailPrafab.Create(t, Gamedifficulty);
            }
        }
        if (close != null)
            close();
        Destroy(gameObject);
    }

    public string Getevaluate()
    {
        // Grades by the remaining HP bar: fraction times 100, truncated, then divided by 10.
        // Example: 0.75 gives 75, bucket 7, grade A; 0.39 gives C; a full bar gives 100, bucket
        // 10, grade S.
        int evaluate = (int)(hero.HpBar.value*100);
        switch (evaluate/10)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                return "C";
            case 4:
                return "B";
            case 5:
                return "B";
            case 6:
                return "B";
            case 7:
                return "A";
            case 8:
                return "A";
            case 9:
                return "S";
            case 10:
                return "S";
            // Results outside buckets 0 to 10 give an empty string.
            default:
                return string.Empty;
        }
    }
	
	public TollgateItem GetTollgateID()
	{
		if (Curtollgate!=null)
		{
			return Curtollgate;
		}
		return null;
	}
    /// <summary>
    /// Swaps in a temporary hero. A power of -1 means no time limit; any other value shows the
    /// power bar full and starts SubPower each second. Pending fire and power ticks are cancelled
    /// first, so an earlier countdown does not run alongside the new one.
    /// </summary>
    public void ChangeHero(int heroID, int power = -1)
    {
        CancelInvoke("OpenFire");
        CancelInvoke("SubPower");
        CurPower = power;
        Power = power;
        Destroy(hero.gameObject);
        Herotype = heroID;
        hero = Hero.Create(heroID, Tf, 6, 3, true);
        if (power!=-1)
        {
            GiftBagNode.SetActive(true);
            PowerBar.value=CurPower*1f / Power;
            InvokeRepeating("SubPower",0,1f);
        }

    }

    public void SubPower()
    {
        // Ticks only while running, so paused time does not use up power. Each tick removes one
        // unit, so with power 10 the bar reads 0.7 after three ticks; at zero the base hero
        // returns, the bar hides and the tick stops.
        if (gameState==GameState.Runing)
        {
            if (CurPower>0)
            {
                --CurPower;
                PowerBar.value = CurPower * 1f / Power;
            }else
            {
                Destroy(hero.gameObject);
                Herotype = CurHeroId;
                hero = Hero.Create(CurHeroId, Tf, 0, 0, true);
                CancelInvoke("SubPower");
                GiftBagNode.SetActive(false);
                CancelInvoke("OpenFire");
                // If the player has no defender with id 4, the game pauses and prop popup 12
                // opens; its first callback switches the base hero to 4 and resumes, and the
                // second only resumes.
                DefenderInfo defender = PlayerObject.self.GetDefenderInfoById(4);
                if (defender == null)
                {
                    gameState = GameState.Pause;
                    PropPrefab.Create(12, -1, () =>
                    {
                        CancelInvoke("OpenFire");
                        Destroy(hero.gameObject);
                        CurHeroId = 4;
                        Herotype = CurHeroId;
                        hero = Hero.Create(CurHeroId, Tf, 0, 0, true);
                        hero.SetDown(false);
                        gameState = GameState.Runing;
                    },()=>
                    {
                        gameState = GameState.Runing;
                    });
                }
            }
        }
    }

    public void SetHeroID(int id)
    {
        CurHeroId = id;
        Herotype = id;
    }
    public void BattleWin()
    {
        // Result type 1 means a win and 2 a fail; grade and HP are read before this object is
        // destroyed.
        BattleOverPrefab.Show(Getevaluate(),Gamedifficulty,Curtollgate, hero.HpBar.value, Sumscore,1,CurHeroId);
        Destroy(base.gameObject);
    }


    public void BattileFail()
    {
        BattleOverPrefab.Show(Getevaluate(),Gamedifficulty,Curtollgate, hero.HpBar.value, Sumscore, 2, CurHeroId);
        Destroy(base.gameObject);
    }


    //掉落方法
    public void DropOutGoldSprite(Vector3 pos,int count,Vector2 size)
    {
        for (int i = 0; i < count; i++)
        {
            BattleGoldPrefab.Create(goldSpriteNode.transform, 
                            pos,
                            self.direction,
                            size);
        }
    }

    /// <summary>
    /// Pauses play and stops firing, then spawns the skill visual: config 1 opens SkillOnePrefab,
    /// whose coroutine calls SkillTwo, and config 2 opens SkillTwoPrefab, whose ShowBoom calls
    /// SkillOne.
    /// </summary>
    public void PlaySkill(SkillInfo skill, bool flag = false)
    {
        gameState = GameState.Pause;
        tempSkillInfo = skill;
		hero.SetDown(false);
		CancelInvoke ("OpenFire");
        switch (skill.ConfigId)
        {
            case 1:
                SkillOnePrefab.Create(flag);
                break;
            case 2:
                TempSkill = ClientConfigs.Self.CfgSkill.FindItem<SkillItem>(skill.ConfigId);
                if (TempSkill.times != 1)
                {
                    // Picks random enemies, repeats allowed, until one is visible; after as many
                    // tries as there are enemies it gives up with null, e.g. three enemies allow
                    // three picks, and the strike then lands on the hero's aim node.
                    int i = 1;
                    while (ec.EnemyList.Count > 0)
                    {
                        skillTargetEnemy = ec.EnemyList[UnityEngine.Random.Range(0, ec.EnemyList.Count)];
                        if (skillTargetEnemy.isVisible)
                        {
                            break;
                        }
                        if (i == ec.EnemyList.Count)
                        {
                            skillTargetEnemy = null;
                            break;
                        }
                        ++i;
                    }
                    if (skillTargetEnemy != null && skillTargetEnemy.gameObject!=null)
                    {
                        SkillTwoPrefab.Create(skillTargetEnemy.transform.position);
                    }
                    else
                    {
                        SkillTwoPrefab.Create(HeroMouseAndBulletNodeTf.transform.position);
                    }
                    // Config 2 spends its charge here, before the strike plays.
                    tempSkillInfo.Num--;
                }
                break;
            default:
                break;
        }
        SetSkillCountLabel();
    }

	/// <summary>
	/// 使用技能一：爆炸，不放效果，不消耗次数
	/// </summary>
    public void SkillOne()
    {
        // Uses the target and TempSkill saved by PlaySkill; with no target it only resumes play.
        if (skillTargetEnemy != null)
        {
            skillTargetEnemy.BeHit(TempSkill.value, Vector3.zero);
        }
        self.gameState = GameState.Runing;
    }

	/// <summary>
	/// 使用技能二
	/// </summary>
	/// <param name="flag">如果为true不消耗次数</param>
    public void SkillTwo(bool flag)
    {
        SkillItem TempSkill = ClientConfigs.Self.CfgSkill.FindItem<SkillItem>(tempSkillInfo.ConfigId);
        // Acts only when the skill's times value is 1: every enemy in the list takes the damage
        // value, and a charge is spent unless flag is set.
        if (TempSkill.times == 1)
        {
            foreach (var enemy in ec.EnemyList)
            {
                enemy.BeHit(TempSkill.value, Vector3.zero);
            }
            if (!flag)
            {
                tempSkillInfo.Num--;
            }
            SetSkillCountLabel();
            self.gameState = GameState.Runing;
        }
    }

	/// <summary>
	/// 使用技能一：验证次数
	/// </summary>
    public void OnClickSkillOneEvent()
    {

        // Uses skill slot 1 of the player's list; with no charges the game pauses and prop popup
        // 13 opens, whose second callback resumes and, if no enemies are left, respawns them two
        // seconds later.
        SkillInfo skilltemp = PlayerObject.self.SkillList[1];
        if (skilltemp.Num > 0)
        {
            PlaySkill(skilltemp);
        }
        else
        {
            self.gameState = GameState.Pause;
             PropPrefab.Create(13, -1, null,()=> {
                if (self != null)
                {
                    self.gameState = GameState.Runing;
                    if (ec.EnemyList.Count == 0)
                    {
                        Invoke("InitEnemy", 2f);
                    }
                }
            });
        }

    }

    public void OnSkillTwoEvent(bool flag = false)
    {
        SkillInfo skilltemp = PlayerObject.self.SkillList[0];
        // flag bypasses the charge check; PlaySkill hands it to SkillOnePrefab, whose SkillTwo
        // call then spends no charge.
        if (skilltemp.Num > 0 || flag)
        {
            PlaySkill(skilltemp, flag);
        }
        else
        {
            PropPrefab.Create(3,-1, null,null);
        }
    }

	/// <summary>
	/// 使用技能二：验证次数
	/// </summary>
    public void OnClickSkillTwoEvent()
    {
        SkillInfo skilltemp = PlayerObject.self.SkillList[0];
        if (skilltemp.Num > 0)
        {
            PlaySkill(skilltemp);
        }
        else
        {
            self.gameState = GameState.Pause;
             PropPrefab.Create(3, -1, null,()=> {
                if (self != null)
                {
                    self.gameState =  GameState.Runing;
                    if (ec.EnemyList.Count == 0)
                    {
                        Invoke("InitEnemy", 2f);
                    }
                }
            });

        }
    }

    public void SetSkillCountLabel()
    {
        int num1 = PlayerObject.self.GetSkillInfoById(2).Num;
        int num2 = PlayerObject.self.GetSkillInfoById(1).Num;
        // Skill id 2 feeds the first label and id 1 the second; zero shows nothing and 3 shows x3.
        skillOneCountLabel.text = (num1 == 0) ? string.Empty : "x" + num1; 
        skillTwoCountLabel.text = (num2 == 0) ? string.Empty : "x" + num2; 
    }
    public static BattleMainPrefab Create(TollgateItem curItem, int HeroId,EnDifficultType Gamedifficulty)
    {
        // Unused assets are freed before the battle prefab loads under the shared UI node; null
        // comes back if loading fails, and Init runs before the caller gets the instance.
        Resources.UnloadUnusedAssets();
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.uiOterNode, Vector3.zero);

        if (prefab != null)
        {
            BattleMainPrefab battleMainPrefab = prefab.GetComponent<BattleMainPrefab>();
            battleMainPrefab.Init(curItem, HeroId,Gamedifficulty);
            return battleMainPrefab;
        }
        return null;
    }
}

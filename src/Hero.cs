/*
 * Drives the player's defender. Create loads the prefab named in the defender config, and Init
 * sets level, life and attack speed, activating one Weapon per configured bullet id. Fire and
 * OpenFire play the shot clip and make every weapon emit a bullet; SetDown(false) stops the
 * weapons and returns to the idle clip. BeHit lowers life, and outside level 1 a hit taken at zero
 * life pauses and offers prop 14, whose second callback calls BattileFail. An optional
 * invincibility time counts down one second per tick only while the game runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonConfig;

public class Hero : MonoBehaviour {
	public GameObject ContainerGo;
	
	public UIProgressBar HpBar;
	
	public Animation Tanimation;
	public AnimationClip[] anim;
	
	public Weapon[] gun;
	
	public Transform effectNode;
	
	/// <summary>
	/// Bullet ids appended by Init; each id claims the next gun slot.
	/// </summary>
	private List<int> bullet = new List<int>();
	
	// 初始等级
	public int initLevel;
	//当前等级
	public int CurLevel;
	
	//最大生命值  生命加成
	private int life;
	//当前生命值
	private int CurLife;
	private int life_add;
	
	//基础攻击速度
	public int atk_speed;

	private DefenderItem CurDefender;

	public string DefenderName;
	
	//无敌状态
	private bool invincible;
	private int invincibleTime;
	
	private bool IsDown;
	//第一次开火
	private bool IsFirst;

	private bool IsRun = false;

	// Use this for initialization
	void Start () {		
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
				
	}
	private void Init(int heroId,int level , int time, bool IsShowHP) {
		//英雄所有子弹置为不可用
		
		foreach (Weapon item in gun) {
			item.gameObject.SetActive(false);
		}
		
		//初始化英雄数据
		DefenderItem hero = ClientConfigs.Self.CfgDefener.FindItem<DefenderItem>(heroId);
		if(hero!=null)
		{	CurDefender = hero;
			IsRun = false;
			//当前等级
			initLevel = hero.level;
			// The upgraded level is stored under the defender's name, defaulting to the config
			// level.
			int curLevel = PlayerPrefs.GetInt(hero.name, initLevel);
			// A nonzero level argument only changes CurLevel, passed to the weapons; life and
			// attack speed below use the stored level.
			CurLevel = level !=0 ? level : curLevel;
			life = hero.life;
			// E.g. life 100, AddHpRatio 20, stored level 3, initLevel 1, life_add 10: CurLife =
			// 100 * 120 / 100 + 2 * 10 = 140.
			life_add = hero.life_add;
			//生命值
			CurLife = life * (100 + PlayerObject.self.AddHpRatio) / 100 + (curLevel - initLevel) * life_add;
			
			//攻击速度
			atk_speed = hero.atk_speed + (curLevel - initLevel)*hero.atk_speed_add;
	
			DefenderName = hero.name;	
	
			bullet.AddRange(hero.bullet);
					
			//无敌状态，做特殊处理
			invincible = false;
			if(time > 0)
			{
				invincibleTime = time;
				invincible = true;
				// InVincible runs each second and ends the invincibility after time ticks counted
				// while the game is running.
				InvokeRepeating("InVincible",1.0f,1.0f);
			}
			
			HpBar.gameObject.SetActive(IsShowHP);
		}
		
		int count = 0;
		// Gun slot i gets bullet i, so gun must have at least as many entries as bullet ids.
		foreach (int Bulletid in bullet)
		{			
			gun[count].gameObject.SetActive(true);
			gun[count].Initfire(true,CurLevel,atk_speed,Bulletid);
			++count;
		}
		
		
		HpBar.value = Hpercent();

		IsFirst = false;
	}
	
	private void InVincible()
	{
		if(BattleMainPrefab.self.gameState ==  GameState.Runing)
		{
			invincibleTime--;
			if(invincibleTime <= 0)
			{
				invincible = false;
				CancelInvoke("InVincible");
			}
		}
	}
	
	/// <summary>
	/// 改变英雄动画和及子弹方向
	/// </summary>
	/// <param name="TgtV3">Tgt position</param>
	public void ChangeDirection(Vector3 TgtV3)
	{
		// Clamps the target's y at -0.2 to limit downward aim; the -90 turns a straight-up target
		// (atan2 gives 90) into zero rotation.
		if(TgtV3.y<-0.2)
			{
				TgtV3.y = -0.2f;	
			}
			
		float vx = (TgtV3.x - transform.position.x);  
		float vy = (TgtV3.y - transform.position.y );
			  
		float Angle = Mathf.Atan2(vy, vx) * 180 / 3.1415926f;
		
		ContainerGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Angle - 90));
	}
	
	/// <summary>
	/// Only false has an effect beyond storing the flag: weapons stop, and four-clip heroes play
	/// clip 2, then loop clip 3 via StandBy, while others loop clip 1.
	/// </summary>
	public void SetDown(bool flag)
	{
		IsDown = flag;
		if(!IsDown){
			for(int i=0;i<gun.Length;i++)
			{
				if(gun[i].effectGO != null){gun[i].effectGO.SetActive(false);}
				if(CurDefender.id == 5)
				{
					gun[i].Hero5Anim();
				}
				gun[i].StopFire();				
			}
			if(anim.Length == 4)
			{
				ActiveAnimation am= ActiveAnimation.Play(Tanimation, anim[2].name, AnimationOrTween.Direction.Forward);
				am.eventReceiver = gameObject;
				am.callWhenFinished = "StandBy";
			}
			else
			{
				Tanimation.enabled = true;
				
				anim[1].wrapMode = WrapMode.Loop;
				Tanimation.wrapMode = WrapMode.Loop;
				Tanimation.clip = anim[1];
				Tanimation.Play();
			}
			
			IsFirst = false;
		}
	}

	private void StandBy()
	{
		Tanimation.enabled = true;
		
		anim[3].wrapMode = WrapMode.Loop;
		Tanimation.clip = anim[3];
		Tanimation.Play();		
	}

	public void Fire()
	{
		StartCoroutine(PlayAnimation());
	}
	public void StopFire()
	{
		StopCoroutine(PlayAnimation());
		
	}
	
	/// <summary>
	/// Has no yield except the early break, so it finishes in one frame; IsRun drops repeat calls
	/// made while it is still running.
	/// </summary>
	public IEnumerator PlayAnimation()
	{		
		if(IsRun)
			yield break;
		IsRun = true;
		
		
		if(anim.Length == 2)
		{
			
			ActiveAnimation.Play(Tanimation, anim[0].name, AnimationOrTween.Direction.Forward);
			OpenFire();
		}
		if(anim.Length == 4)
		{
			// With four clips, the first shot after Init or SetDown(false) plays the opening clip
			// 0, and later shots play clip 1.
			if(!IsFirst)
			{
				ActiveAnimation.Play(Tanimation, anim[0].name, AnimationOrTween.Direction.Forward);
				IsFirst = true;
			}
			else
			{	
				ActiveAnimation.Play(Tanimation, anim[1].name, AnimationOrTween.Direction.Forward);
				
			}
			
			OpenFire();
		}
		IsRun = false;
	}
	
	//开火
	public void OpenFire()
	{	
		//开火的音效
		AudioManager.PlaySound("hero" + CurDefender.id);
		
		for(int i = 0; i< gun.Length; i++)
		{
			if(gun[i].effectGO != null)
			{
				gun[i].effectGO.SetActive(true);
				if(CurDefender.id == 5)
				{
					gun[i].Hero5Anim2();
				}
			}
			
			gun[i].OpenFire();
			
			// Heroes 3 and 5 and inactive gun slots get no muzzle particle.
			if(CurDefender.id != 3 && CurDefender.id != 5 && gun[i].gameObject.activeSelf)
			{
				BaseEffect baseEffect = BaseEffect.CreateEffect("Particles/Shoot/Particles_Shoot",gun[i].transform,new Vector3(0,20f,0));
				if(baseEffect != null)
				{
					baseEffect.gameObject.transform.localRotation = transform.localRotation;
				}
			}			
		}
	}

	public void BeHit(int hurt, Vector3 vec3,int bulletId)
	{
		if(invincible)
			return;
		
		// Bullets 25 and 26 use the hero-4 blast effect; all others use the hero-1 blast.
		if(bulletId ==25 || bulletId == 26)
		{
			BaseEffect.CreateEffectByWorldPos("Particles/Hero4Attack/Particles_Blast",transform,vec3);	
		}
		else
		{
			BaseEffect.CreateEffectByWorldPos("Particles/Hero1Attack/Particles_Blast",transform,vec3);
		}	
		
		AudioManager.PlaySound("hurt");
		
		// Damage applies only while life is above zero, so the hit that reaches zero shows nothing
		// more; the next hit triggers the fail prompt.
		if(CurLife > 0)
		{
			CurLife -= hurt;
			HpBar.value = Hpercent();
		}
		else
		{
			if(BattleMainPrefab.self.GetTollgateID().id != 1)
			{
				BattleMainPrefab.self.gameState = GameState.Pause;
				PropPrefab.Create(14,8,null,delegate{
					
					BattleMainPrefab.self.BattileFail();
					
				});	
			}
		}	
	}
	
	public float Hpercent()
	{
		// The divisor recomputes maximum life with the same formula Init uses, from the config and
		// the stored level.
		return CurLife * 1.0f / (CurDefender.life * (100 + PlayerObject.self.AddHpRatio) / 100 + (PlayerPrefs.GetInt(DefenderName, initLevel) - initLevel) * life_add);
	}
	
	public void RestHp()
	{
		int curLevel = PlayerPrefs.GetInt(CurDefender.name, initLevel);		
		//生命值
		CurLife = life * (100 + PlayerObject.self.AddHpRatio) / 100 + (curLevel - initLevel) * life_add;
	}

	/// <summary>
	/// Returns null when the defender config or its prefab cannot be loaded.
	/// </summary>
	public static Hero Create(int HeroID,Transform Tf, int level = 0,int time = 0,bool IsShowHP= true)
	{
		DefenderItem hero = ClientConfigs.Self.CfgDefener.FindItem<DefenderItem>(HeroID);		
		if(hero != null)
		{
			GameObject go = GameManager.LoadPrefabRes("Prefab/Hero/" + hero.prefab, Tf,Vector3.zero);
			if(go!=null)
			{
				Hero prefab = go.GetComponent<Hero>();
				prefab.Init(HeroID,level,time,IsShowHP);
				return prefab;
			}
			
		}
		return null;
	}
}

/*
 * Runs a level's enemy waves. SetfloorId stores the ordered floor config ids, and InitEnemy spawns
 * wave CurWaveNumber through nested coroutines that add each created Enemy to EnemyList.
 * CleanEnemy drains that list, and when it empties it either schedules the next InitEnemy five
 * seconds later or schedules BattleOver. Tutorial dialogs and prop prompts for levels 1, 2 and 4
 * pause and resume the shared game state on BattleMainPrefab.self. BattleOver writes the cleared
 * level's evaluation and difficulty to PlayerPrefs and the player's pass list before the win path
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonConfig;
using System.IO;

public class EnemyControl : MonoBehaviour {
	/// <summary>
	/// Wave config ids indexed by CurWaveNumber; null until SetfloorId runs, so InitEnemy must not
	/// be called before it.
	/// </summary>
	List<int> floorId;//关卡ID
	int SumWaveNumber;//总波数
	int CurWaveNumber;//当前波数
	
	public UIProgressBar EnemyBar;

	List<Enemy> enemyList = new List<Enemy>();//当前波敌人总数
	public List<Enemy> EnemyList {
		get{return enemyList;}
		private set{enemyList = value;}
	}

	// 敌人X轴跨度
	public int xSpace = 50;

	// 敌人Y轴跨度
	public int ySpace = 50;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		//游戏战败，关卡生成停止
		if(BattleMainPrefab.self.gameState ==  GameState.Fail)
		{
			// Stops a pending next-wave spawn and level 4's pending dialog once the battle is lost,
			// so neither appears behind the fail screen.
			CancelInvoke("InitEnemy");		
			CancelInvoke("DialogShow");
			return;
		}
	}
	
	/// <summary>
	/// Copies the caller's list so later changes to it cannot alter the waves, and restarts at wave
	/// 0; an empty list makes InitEnemy's floorId[0] lookup throw.
	/// </summary>
	public void SetfloorId(List<int> floor)
	{
	 	floorId = new List<int>();
		floorId.AddRange(floor);
		SumWaveNumber = floorId.Count;
		CurWaveNumber = 0;			
	}

	/// <summary>
	/// Spawns wave CurWaveNumber; called directly for the first wave and through Invoke from
	/// CleanEnemy for each later one.
	/// </summary>
	public void InitEnemy()
	{		
		int propsguide = PlayerPrefs.GetInt ("Prop15", -1);
		
		// On level 2, before the Prop15 guide has been seen, a call arriving while already paused
		// returns without spawning this wave at all.
		if (BattleMainPrefab.self.GetTollgateID().id == 2 && propsguide == -1 &&  BattleMainPrefab.self.gameState == GameState.Pause) {
			return;
		}		
		// Level 1's fourth wave (index 3) pauses for dialogs 1 to 3 and switches the hero to id 4
		// afterwards; the wave below still spawns while the dialog is open.
		if (BattleMainPrefab.self.GetTollgateID().id == 1 && CurWaveNumber + 1 == 4) {
			BattleMainPrefab.self.gameState = GameState.Pause;
			List<int> dialog1 = new List<int>();
			dialog1.Add (1);
			dialog1.Add (2);
			dialog1.Add (3);
			DialogPrefab.Show(dialog1, BattleMainPrefab.self.transform,delegate {
				BattleMainPrefab.self.gameState = GameState.Runing;
				BattleMainPrefab.self.SetHeroID(4);
				BattleMainPrefab.self.ChangeHero(4,-1);
			});
		}

		// First level-2 run: pauses for guide 15, whose close callback sets Prop15 to 1 so neither
		// this guide nor the skip above applies again.
		if (BattleMainPrefab.self.GetTollgateID().id == 2 && propsguide == -1) {
			BattleMainPrefab.self.gameState = GameState.Pause;
			NoviceProp.Create(15,delegate{
				PlayerPrefs.SetInt("Prop15",1);
				if (PlayerObject.self.GetDefenderInfoById(4) == null) {
					PropPrefab.Create(12,-1,delegate {
						BattleMainPrefab.self.hero.SetDown(false);
						BattleMainPrefab.self.hero.StopFire();
						BattleMainPrefab.self.gameState = GameState.Runing;
					},delegate {
						BattleMainPrefab.self.hero.SetDown(false);
						BattleMainPrefab.self.hero.StopFire();
						BattleMainPrefab.self.gameState = GameState.Runing;
					});
				} else {
					BattleMainPrefab.self.gameState = GameState.Runing;
				}
				BattleMainPrefab.self.hero.SetDown(false);
				BattleMainPrefab.self.hero.StopFire();
			});				
		}				
				
		FloorItem floor=ClientConfigs.Self.CfgFloor.FindItem<FloorItem>(floorId[CurWaveNumber]);
		
		// Fraction of waves still to come, e.g. 5 waves: wave 0 gives 4/4 = 1.0, wave 2 gives 2/4
		// = 0.5, the last wave 0.
		EnemyBar.value = (SumWaveNumber - 1 - CurWaveNumber)*1.0f/(SumWaveNumber-1);
		
		if(floor!=null)
		{
			if(floor.type == 2)
			{

			}
			if(floor.type == 3)
			{
				AudioManager.PlaySound("BOSSAppear");
			}
			StartCoroutine(LoadEnemy(floor));
		}
		
		// Level 4's fourth wave schedules dialog 6 six seconds later; Update cancels it if the
		// battle is lost first.
		if(BattleMainPrefab.self.GetTollgateID().id == 4 && CurWaveNumber+ 1 == 4)
		{
			Invoke("DialogShow",6);
		}

		int teach = PlayerPrefs.GetInt ("Teach", 0);
		// First-ever level-1 wave: the teaching overlay is scheduled six seconds later.
		if (teach == 0 && BattleMainPrefab.self.GetTollgateID().id == 1 && CurWaveNumber + 1 == 1) {
			Invoke("TeachShow",6f);
		}
	}

	/// <summary>
	/// Shows the overlay only if the game is still running when the delay ends, then switches the
	/// state to Teach.
	/// </summary>
	void TeachShow()
	{
		if (BattleMainPrefab.self != null) {
			if(BattleMainPrefab.self.gameState != GameState.Runing)
			{
				return;
			}			
			TeachPrefab.Create();
			BattleMainPrefab.self.gameState = GameState.Teach;
		}		
	}

	void DialogShow()
	{
		BattleMainPrefab.self.gameState = GameState.Pause;
		List<int> dialog1 = new List<int>();
		dialog1.Add (6);
		DialogPrefab.Show(dialog1, BattleMainPrefab.self.transform,delegate {
			BattleMainPrefab.self.gameState = GameState.Runing;
			BattleMainPrefab.self.OnSkillTwoEvent(true);
		});
	}

	//击杀当前波怪，开启下一波怪定时器
	public void CleanEnemy(Enemy enemy)
	{
		// The Contains check makes a repeated report of the same enemy a no-op, so a wave is
		// counted cleared only once.
		if(EnemyList.Contains(enemy))
		{					
			EnemyList.Remove(enemy);
			if(EnemyList.Count == 0)
			{
				// E.g. 3 waves: clearing wave 1 advances to index 2, which equals SumWaveNumber -
				// 1 and so also shows the final-wave notice.
				if(CurWaveNumber < SumWaveNumber -1)
				{
					CurWaveNumber++;
					
					FloorItem floor=ClientConfigs.Self.CfgFloor.FindItem<FloorItem>(floorId[CurWaveNumber]);
	
					if(floor!=null)
					{
						if( CurWaveNumber == SumWaveNumber -1)
						{
							NoticePrefab.Show(BattleMainPrefab.self.gameObject.transform,NoticeType.EndMonster);
						}
						if(floor.type == 2)
						{
							NoticePrefab.Show(BattleMainPrefab.self.gameObject.transform,NoticeType.CreamMonster);
						}
						if(floor.type == 3)
						{
							NoticePrefab.Show(BattleMainPrefab.self.gameObject.transform,NoticeType.BossMonster);
						}
					}		
					// Next wave spawns five seconds after the notices; Update and BattleOver
					// cancel this if the battle ends first.
					Invoke("InitEnemy",5);
					System.GC.Collect();
					NoticePrefab.Show(BattleMainPrefab.self.gameObject.transform,NoticeType.Monster);
				}
				else
				{
					// Last wave cleared: victory handling runs three seconds later.
					Invoke("BattleOver",3f );
				}
			}
		}
	}
	
	//胜利
	private void BattleOver()
	{
		// Drops any wave spawn still pending so nothing appears during the victory dialogs.
		CancelInvoke("InitEnemy");	
		
		TollgateItem curTollgate = BattleMainPrefab.self.GetTollgateID();
		// Levels with id 0 get neither dialogs nor saved progress.
		if(curTollgate!=null&& curTollgate.id!=0)
		{
			if(curTollgate.dialog2.Count > 0)
			{
				DialogPrefab.Show(curTollgate.dialog2, BattleMainPrefab.self.transform,delegate(){
					DialogOver(curTollgate);
				});				
			}
			else
			{
				DialogOver(curTollgate);
			}

			//更新本地数据
			int temp = PlayerPrefs.GetInt(string.Format("star{0}",curTollgate.id),-1);
			// Stored star defaults to -1, so a first clear always saves, and a clear at lower
			// difficulty never overwrites a higher one.
			if((int)BattleMainPrefab.self.Gamedifficulty >= temp) 
			{
				PassTollgate passTollgate  = null;
				foreach(PassTollgate item in PlayerObject.self.PassTollgateList)
				{
					if(item.configId == curTollgate.id)
					{
						passTollgate = item;
						break;
					}
				}
				if(passTollgate != null)
				{
					passTollgate.evaluate = BattleMainPrefab.self.Getevaluate();
					passTollgate.star = (int)BattleMainPrefab.self.Gamedifficulty;
				}
				else
				{
					passTollgate = new PassTollgate();
					passTollgate.configId = curTollgate.id;
					passTollgate.evaluate = BattleMainPrefab.self.Getevaluate();
					passTollgate.star = (int)BattleMainPrefab.self.Gamedifficulty;
					PlayerObject.self.PassTollgateList.Add(passTollgate);
				}
				// Progress is keyed per level id, e.g. level 3 writes Pass3, evaluate3 and star3.
				PlayerPrefs.SetInt(string.Format("Pass{0}",passTollgate.configId),passTollgate.configId);
				PlayerPrefs.SetString(string.Format("evaluate{0}",passTollgate.configId),passTollgate.evaluate);
				PlayerPrefs.SetInt(string.Format("star{0}",passTollgate.configId),passTollgate.star);
			}
		}
	}

	/// <summary>
	/// Starts one CreateEnemy coroutine per floor entry, skipping entries whose monster id has no
	/// config.
	/// </summary>
	IEnumerator LoadEnemy(FloorItem floorItem)
	{

		foreach(FloorContent item in floorItem.floorContent)
		{	
			//加载敌人
			MonsterItem monsterItem = ClientConfigs.Self.CfgMonster.FindItem<MonsterItem>(item.monster_id);
			if(monsterItem != null )
			{
				StartCoroutine(CreateEnemy(monsterItem,item,floorItem));
			}	
		}
		yield return null;
	}

	IEnumerator CreateEnemy(MonsterItem monsterItem,FloorContent item,FloorItem floorItem)
	{
		// Grid cell to local offset: x = 3, y = 1 with 50-unit spacing gives (100, 0).
		EnemyList.Add(Enemy.Create(monsterItem, transform, new Vector3((item.x-1) * xSpace, (item.y-1) * ySpace, 0),floorItem.level,item.x));	
		yield return null;
	}
	
	/// <summary>
	/// Chooses which prompts precede BattleWin: level 1 shows dialogs 4 and 5, and level 2 with
	/// Prop15 at 1 repeats guide 15 and sets it to 2. In every branch prop 12 is offered when
	/// defender 4 is not owned, and BattleWin runs from either of its callbacks.
	/// </summary>
	private void DialogOver(TollgateItem curTollgate)
	{
		//第一关特殊处理
		if(curTollgate.id == 1)
		{
			BattleMainPrefab.self.gameState = GameState.Pause;
			List<int> dialog2 = new List<int>();
			dialog2.Add(4);
			dialog2.Add(5);
			DialogPrefab.Show(dialog2, BattleMainPrefab.self.transform,delegate{
				if (PlayerObject.self.GetDefenderInfoById(4) == null) 
				{

					PropPrefab.Create(12,8, delegate 
					{BattleMainPrefab.self.BattleWin();},delegate 
					{BattleMainPrefab.self.BattleWin();});
				} else {
					BattleMainPrefab.self.BattleWin();
				}	
			});
		}
		else
		{
			int propsguide15 = PlayerPrefs.GetInt ("Prop15", -1);
			if (curTollgate.id == 2 && propsguide15 == 1) {
				NoviceProp.Create(15,delegate{
					PlayerPrefs.SetInt("Prop15",2);
					if (PlayerObject.self.GetDefenderInfoById(4) == null) {
						PropPrefab.Create(12,-1,delegate {
							BattleMainPrefab.self.BattleWin();
						},delegate {
							BattleMainPrefab.self.BattleWin();
						});
					} else {
						BattleMainPrefab.self.BattleWin();
					}		
				});
			}
			else
			{
				if (PlayerObject.self.GetDefenderInfoById(4) == null) 
				{

					PropPrefab.Create(12,-1, delegate 
					{BattleMainPrefab.self.BattleWin();},delegate 
					{BattleMainPrefab.self.BattleWin();});
				} else {
					BattleMainPrefab.self.BattleWin();
				}	
			}
		}
	}
	
}

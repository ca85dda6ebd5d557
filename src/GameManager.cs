/*
 * Acts as the scene-wide singleton that loads prefabs under its UI nodes, sets up the application
 * and background music, and receives billing callbacks that grant purchased items. Awake stores
 * the instance in self. Every static loader and every other class that reads GameManager.Self
 * depends on it, so Awake must run before any of them. Music changes run as chained coroutines
 * that share the volume field and the bFlag stop flag. Payment results arrive as strings on OnPay
 * and LucyTimes, whose names are passed to the billing call as the callback target. A successful
 * purchase ends in AddProp, which applies each content entry of a prop's config.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonConfig;
using System.Runtime.CompilerServices;


public class GameManager:MonoBehaviour
{
	private static  GameManager self = null;
	public static  GameManager Self { get { return self; } }
	
	public GameObject uiRootNodeGO;
	public Transform UIRootNodeTF{get{return uiRootNodeGO.transform;}}
	public GameObject UIRootNodeGO{get{return uiRootNodeGO;}}
	public Transform uiOterNode;
	public Transform UiOterNode{get{return uiOterNode;}}
	public Transform propNode;
	public Transform PropNode{get{return propNode;}}
	public AudioSource gameSource;

	public string version="1.0";
	/// <summary>
	/// Both fade coroutines share this as the current level in percent. The source volume is
	/// volume/100, so the starting 30 plays at 0.3.
	/// </summary>
	public int volume = 30;
	bool bFlag;//用于存储是否停止声音幅度变化
	
	public int frameRate = 30;//游戏帧数
	
	public float[] LevelDifficulty;//活动附件的关卡难度
	
	public bool IsOpenPay=false;//是否接入第三方平台

	public AudioListener audiolist;
	public Camera cameralll;
	/// <summary>
	/// Holds the prop being bought while a billing call is outstanding. PropPrefab sets it before
	/// billing, and OnPay reads it back when no PropPrefab is open.
	/// </summary>
	private int propID;
	public int PropID
	{
		get
		{
			return propID;
		}
		set
		{
			propID=value;
		}
	}
	#region static方法
	/// <summary>
	/// 依照预制名加载预制
	/// </summary>
	/// <param name="strResName">预制名</param>
	/// <returns></returns>
	public static GameObject LoadPrefabRes(string strResName)
	{
		// The overloads without a parent fall back to the UI root held by the singleton, so they
		// need Awake to have run.
		return LoadPrefabRes(strResName, self.UIRootNodeTF, Vector3.zero);
	}
	public static GameObject LoadPrefabRes(string strResName,Transform father)
	{
		return LoadPrefabRes(strResName, father, Vector3.zero);
	}
	public static GameObject LoadPrefabRes(string strResName,Vector3 vecPosition)
	{
		return LoadPrefabRes(strResName, self.UIRootNodeTF, vecPosition);
	}
	
	/// <summary>
	/// 加载预制并设置父节点与位置
	/// </summary>
	/// <param name="strResName">str res name.</param>
	/// <param name="father">Father.</param>
	/// <param name="vecPosition">Vec position.</param>
	public static GameObject LoadPrefabRes(string strResName,Transform father, Vector3 vecPosition)
	{
		GameObject objResGo = null;
		try
		{
			// Any exception in loading, instantiating or reparenting is caught below and logged
			// with the path. It then becomes a null return, which callers test before use. This
			// includes a missing resource that leaves objRes null.
			UnityEngine.Object objRes = Resources.Load(strResName, typeof(GameObject));
			objResGo = UnityEngine.Object.Instantiate(objRes) as GameObject;
			objResGo.transform.parent = father;
			// Reparenting keeps the world transform, so scale and position are reset in local
			// space afterwards to sit exactly under father.
			objResGo.transform.localScale = Vector3.one;
			objResGo.transform.localPosition = vecPosition;
			objRes = null;
		}
		catch (Exception ex)
		{
			Debug.LogError("prefab Path error :" + ex + "\nPath:" + strResName);
		}
		
		return objResGo;
	}
	
	/// <summary>
	/// 从Resources下提取资料
	/// </summary>
	/// <param name="strResName"></param>
	/// <returns></returns>
	public static UnityEngine.Object LoadResources(string strResName)
	{
		try
		{
			UnityEngine.Object objRes = Resources.Load(strResName);
			// Resources.Load returns null for a missing asset rather than throwing, so that case
			// is logged here explicitly.
			if (objRes == null)
			{
				Debug.LogError("Load Resourcess error!name:"+strResName);
				return null;
			}
			return objRes;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.ToString());
		}
		return null;
	}
	/// <summary>
	/// 内存清理
	/// </summary>
	public static void SystemGCCollect()
	{
		// Unloads assets that are no longer referenced, then forces a managed collection.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}
	#endregion
	
	
	void Awake ()
	{
		#region 设置Application
		Application.runInBackground = true;
		Application.targetFrameRate = frameRate;
		#endregion
		// Must be set before anything reads Self; the IsOpenPay check just below already goes
		// through it.
		self = this;
		// Music starts unless payment is enabled and the billing instance reports music as
		// disabled.
		if (self.IsOpenPay && !CmBillingAndroid.Instance.IsMusicEnabled())
		{
		}
		else
		{
			gameSource.Play();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		DCAgent.setReportMode(DCReportMode.DC_DEFAULT);
		DCAgent.setDebugMode(false);
		DCAgent.onResume();
		DCAgent.getUID();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Pausing and resuming are mirrored to DCAgent, matching the onResume sent in Start.
		if (pauseStatus)
		{
			DCAgent.onPause();
		}
		else
		{
			DCAgent.onResume();
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			QuitPrefab.Create ();
		}
		ShowLoadingPrefab ();
	}
	
	void OnApplicationQuit()
	{
	}
	
	public void ChangeBGM(string clipName)
	{
		StartCoroutine (ChangeBM (clipName));
	}
	
	private IEnumerator ChangeBM(string clipName)
	{
		// Stops the fades by name and raises bFlag for 0.05 s, so a fade loop still running sees
		// it at its next check and ends. The flag is lowered again before the new fade-out starts.
		StopCoroutine ("DownSoundVolume");
		StopCoroutine ("UpSoundVolume");
		bFlag=true;
		yield return new WaitForSeconds(0.05f);
		bFlag=false;
		StartCoroutine (DownSoundVolume(gameSource,clipName));
	}
	
	private IEnumerator DownSoundVolume(AudioSource source,string clipName)
	{
		// Fades down one percent every 0.05 s. From 30 that is 30 steps, about 1.5 s, before the
		// new clip plays and the fade-in begins.
		while (volume>0) {
			if(bFlag)
			{
				yield break;
			}
			source.volume=volume/100.0f;
			volume--;
			yield return new WaitForSeconds(0.05f);
		}
		AudioManager.PlaySound(source.gameObject,clipName,1f,true);
		StartCoroutine (UpSoundVolume(source));
	}
	
	private  IEnumerator UpSoundVolume(AudioSource source)
	{
		// Steps up one percent every 0.1 s while volume is at most 30. From 0, the last step sets
		// 0.30 and leaves the field at 31, about 3.1 s in all.
		while (volume<=30) {
			if(bFlag)
			{
				yield break;
			}
			source.volume=volume/100.0f;
			volume++;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void ShowLoadingPrefab()
	{
	}

	private void OnPay(string result)
	{
		Debug.Log ("BillingResult=" + result);
		// The result is a '|'-separated string, and its second field picks the outcome: "1" grants
		// the prop and "3" takes the failure path.
		string[] resultList = result.Split('|');
		if(resultList[1]=="3")
		{
			//支付回调失败
		}
		else if (resultList[1] == "1")
		{
			// An open PropPrefab grants its own item through OnBuySuccess. Otherwise the PropID
			// stored before billing is granted directly.
			if(PropPrefab.self!=null)
			{
				PropPrefab.self.OnBuySuccess();
			}
			else
			{
				AddProp(propID);
			}
			// Reports the payment with the item's configured cost, passing the current local time
			// as the first argument.
			PropItem item=ClientConfigs.Self.CfgProp.FindItem<PropItem>(propID);
			string currentTime=System.DateTime.Now.ToString();
			DCVirtualCurrency.paymentSuccess(currentTime,item.cost,"RMB","短信支付");
		}
	}
	public void LucyTimes(string result)
	{
		Debug.Log ("BillingResult=" + result);
		string[] resultList = result.Split('|');
		if(resultList[1]=="3")
		{
			//支付回调失败
		}
		else if (resultList[1] == "1")
		{
			// Adds a fixed 30 lottery draws. LuckyPrefab names this method as its billing
			// callback.
			PlayerObject.self.AddLuckyTimes(30);
			GetRewardTipsPrefab.Show("抽奖次数+[FFFF00]30[-]");
		}
	}
	//购买道具用的
	public void AddProp(int TpropID)
	{
		//获取道具信息
		PropItem item=ClientConfigs.Self.CfgProp.FindItem<PropItem>(TpropID);
		
		string tempStr = string.Empty;
		//判断获取类型
		foreach (PropContent content in item.content)
		{
			tempStr = string.Empty;
			switch ((EnMainType)content.type)
			{
				case EnMainType.Type_Gold:
					PlayerObject.self.AddGold(content.num);
					tempStr = string.Format("金币+[FFFF00]{0}[-]",content.num);
					break;
				case EnMainType.Type_Prop:
					break;
				case EnMainType.Type_Skill:
					
					// Only the first skill with a matching ConfigId is increased, since the inner
					// break ends the search. The battle UI is refreshed if a battle is open.
					foreach (SkillInfo skill in PlayerObject.self.SkillList)
					{
						if(skill.ConfigId==content.id)
						{
							skill.Num+=content.num;
							SkillItem tempItem=ClientConfigs.Self.CfgSkill.FindItem<SkillItem>(content.id);
							tempStr = string.Format("{0}+{1}",tempItem.name,content.num);
							if(BattleMainPrefab.self!=null)
							{
								BattleMainPrefab.self.PlaySkill(skill,false);
							}
							break;
						}
					}
					break;
				case EnMainType.Type_Attack:
					break;
				case EnMainType.Type_Life:
					if(BattleMainPrefab.self!=null)
					{
					}
					break;
				case EnMainType.Type_Critical:
					break;
				case EnMainType.Type_GoldRatio:
					break;
				case EnMainType.Type_LucyTimes:
					PlayerObject.self.AddLuckyTimes(content.num);
					tempStr = string.Format("抽奖次数+[FFFF00]{0}[-]",content.num);
					break;
				case EnMainType.Type_Gun:
					DefenderInfo temp=PlayerObject.self.GetDefenderInfoById(content.id);
					// A gun is granted only when the player does not own it yet. The stage detail
					// view is then rebuilt to show it.
					if(temp==null)
					{
						PlayerObject.self.SetDefenderListById(content.id,1);
						if(TollgateDetailPrafab.self!=null)
						{
							TollgateDetailPrafab.self.Init();
						}

						DefenderItem tempItem=ClientConfigs.Self.CfgDefener.FindItem<DefenderItem>(content.id);
						tempStr = string.Format("获得[FFFF00]{0}[-]",tempItem.name);
					}
					else
					{
					}
					break;
				case EnMainType.Type_Energy:
					// Applies only inside a battle: it plays an effect, switches the hero using
					// the entry's id and num, and resumes play.
					if(BattleMainPrefab.self!=null)
					{
						BaseEffect.CreateEffect("Particles/UI_Effect/BaoZou_Effect/particle_boazou",BattleMainPrefab.self.gameObject.transform,Vector3.zero);
						BattleMainPrefab.self.ChangeHero(content.id,content.num);
						BattleMainPrefab.self.OnClickContinueButton();
					}
					break;
				case EnMainType.Type_GunLevel:
					DefenderInfo temp3=PlayerObject.self.GetDefenderInfoById(content.id);
					if(temp3==null)
					{
					}
					else
					{
						// The level is assigned rather than added, so num is the target level.
						temp3.Level=content.num;
						if(TollgateDetailPrafab.self!=null)
						{
							TollgateDetailPrafab.self.Init();
						}

						DefenderItem tempItem=ClientConfigs.Self.CfgDefener.FindItem<DefenderItem>(content.id);
						tempStr = string.Format("[FFFF00]{0}[-]升至满级",tempItem.name);
					}
					break;
				case EnMainType.Type_TecLevel:
					// Every strength entry is set to the same level, then the strength panel is
					// reset if it is open.
					foreach (StrengthInfo item1 in PlayerObject.self.StrengthInfoList)
					{
						item1.level=content.num;
					}
					if(StrengthPrefab.self!=null)
					{
						StrengthPrefab.self.Reset();
					}
					tempStr = "所有科技已升至满级";
					break;
				default:
					break;
			}
			if(!string.IsNullOrEmpty(tempStr))
			{
				GetRewardTipsPrefab.Show(tempStr);
			}
		}
	}
	public void QuitGame(string result)
	{
		// Any result other than "0" ends the session after notifying DCAgent.
		if (!result.Equals("0")) {
			DCAgent.onKillProcessOrExit ();
			Application.Quit ();
		}
	}
}

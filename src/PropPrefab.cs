/*
 * Shows an offer for one configured prop, optionally with a countdown, and completes the purchase
 * either through billing or directly. The static self lets GameManager.OnPay find the open panel
 * and finish the grant through OnBuySuccess. When the countdown expires, it calls the close
 * callback and destroys the panel. Starting a payment cancels the countdown, so the panel survives
 * until the result arrives.
 */
using UnityEngine;
using JsonConfig;

public class PropPrefab : MonoBehaviour
{
	public const string PREFAB_PATH = "Prefab/Prop/";
	/// <summary>
	/// Set in Awake, so it always refers to the most recently created panel.
	/// </summary>
	public static PropPrefab self;
	public UILabel infoLabel;
	public UILabel TimeLabel;
	private PropItem cfgItem;
	/// <summary>
	/// Seconds left on the countdown, used only when Init receives a time other than -1.
	/// </summary>
	private int TimeCout;
	
	private System.Action tempAction;
	private System.Action tempAction2;

	private void Awake()
	{
		self = this;
	}
	void Start()
	{
	}
	
	private void Update()
	{
	}
	
	private void Init(PropItem prop)
	{
		cfgItem = prop;
		infoLabel.text = cfgItem.name;
	}
	
	private void Init(PropItem prop,int time,System.Action action,System.Action action2)
	{
		cfgItem = prop;
		if(infoLabel!=null)
		{
			infoLabel.text = cfgItem.name;
		}
		tempAction = action;
		tempAction2 = action2;
		// A time of -1 means no countdown. Otherwise TimeSub runs every second: with time 3 the
		// label reads 3, 2, 1, 0, and on the fourth tick the close callback runs and the panel is
		// destroyed.
		if(time!=-1)
		{
			TimeLabel.gameObject.SetActive(true);
			TimeCout=time;
			InvokeRepeating("TimeSub",1,1);
			TimeLabel.text=string.Format("{0}",time);
		}
	}
	
	private void TimeSub()
	{
		if(TimeCout>0)
		{
			TimeCout--;
			TimeLabel.text=string.Format("{0}",TimeCout);
		}
		else
		{
			if(tempAction2!=null)
			{
				tempAction2();
			}
			Destroy(gameObject);
		}
	}
	
	private void ShowAnim()
	{
		// Pops from zero to 1.2 over 0.1 s. ShowAnim2, called by name when the tween ends, then
		// settles the scale to 1.
		transform.localScale =Vector3.zero;
		TweenScale ts=TweenScale.Begin(gameObject,0.1f,new Vector3(1.2f,1.2f,1));
		ts.callWhenFinished="ShowAnim2";
		ts.eventReceiver=gameObject;
	}
	
	private void ShowAnim2()
	{
		TweenScale.Begin(gameObject,0.1f,Vector3.one);
	}
	
	private void DestroyAnim()
	{
		TweenScale ts=TweenScale.Begin(gameObject,0.1f,Vector3.zero);
		ts.callWhenFinished="Destroyed";
		ts.eventReceiver=gameObject;
	}
	
	private void Destroyed()
	{
		Destroy(gameObject);
	}
	
	#region UI丨震件
	
	public void OnClickGetButton()
	{
		AudioManager.PlaySound ("getProp",false);
		if(GameManager.Self.IsOpenPay)
		{
		// Stored before billing so OnPay can fall back to it if this panel is gone by the time the
		// result arrives.
		GameManager.Self.PropID=cfgItem.id;
		string jlcode = string.Empty;
		// Maps the prop id to a billing code. Ids 7 to 11 share one code, and ids outside 1–14
		// leave it empty.
		switch (cfgItem.id) {
		case 1:
			jlcode = "001";
			break;
		case 2:
			jlcode = "002";
			break;
		case 3:
			jlcode = "003";
			break;
		case 4:
			jlcode = "004";
			break;
		case 5:
			jlcode = "005";
			break;
		case 6:
			jlcode = "006";
			break;
		case 7:
			jlcode = "007";
			break;
		case 8:
			jlcode = "007";
			break;
		case 9:
			jlcode = "007";
			break;
		case 10:
			jlcode = "007";
			break;
		case 11:
			jlcode = "007";
			break;
		case 12:
			jlcode = "008";
			break;
		case 13:
			jlcode = "009";
			break;
		case 14:
			jlcode = "010";
			break;
		default:
			break;
		}
		if (GameManager.Self.IsOpenPay)
		{
			// Stops the countdown so it cannot destroy the panel while the payment is pending.
			CancelInvoke("TimeSub");
			CmBillingAndroid.Instance.DoBilling(true,true,jlcode, string.Empty ,"GameManager", "OnPay");
		}
		}
		else
		{
			OnBuySuccess();
		}
	}
	public void OnBuySuccess()
	{
		if(GameManager.Self!=null)
		{
			// Grants by this panel's own item id, not by GameManager.PropID.
			GameManager.Self.AddProp(cfgItem.id);
		}
		if(tempAction!=null)
		{
			tempAction();
		}
		DestroyAnim();
		PlayerObject.self.AddBuyCount(cfgItem.cost);
	}
	
	public void OnClickBack()
	{
		if(tempAction2!=null)
		{
			tempAction2();
		}
		if(TollgateDetailPrafab.self!=null)
		{
			// Closing also re-selects the current defender in the stage detail view when that view
			// is open.
			TollgateDetailPrafab.self.curSelectDefender.OnClickThis();
		}
		DestroyAnim();
	}

	#endregion
	#region 静态创建控件
	public static PropPrefab Create(PropItem prop ) {
		// The prefab path is the folder plus the config's prefab name. This overload shows no
		// countdown and sets no callbacks.
		GameObject go = GameManager.LoadPrefabRes(PREFAB_PATH+prop.prefab,GameManager.Self.propNode,Vector3.zero);
		if (go != null) {
			PropPrefab propPrefab = go.GetComponent<PropPrefab>();
			propPrefab.Init(prop);
			return propPrefab;
		}
		return null;
	}
	public static PropPrefab Create(int propID ,int time = -1,System.Action action = null,System.Action action2 = null) {
		PropItem prop=ClientConfigs.Self.CfgProp.FindItem<PropItem>(propID);
		GameObject go = GameManager.LoadPrefabRes(PREFAB_PATH+prop.prefab,GameManager.Self.propNode,Vector3.zero);
		if (go != null) {
			PropPrefab propPrefab = go.GetComponent<PropPrefab>();
			propPrefab.Init(prop,time,action,action2);
			return propPrefab;
		}
		return null;
	}
	#endregion
}

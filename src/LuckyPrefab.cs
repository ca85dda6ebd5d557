/*
 * Runs a weighted lottery wheel. Init sums each item's randNum into mainRoundNum. A click spends
 * one draw, picks the winner by weight, and starts a highlight animation that laps the items
 * before landing on it. The reward is applied in GetLotteryReward, either when the animation ends
 * or, if a new click interrupts it, at the start of the next draw. With no draws left and payment
 * enabled, the click goes to billing with GameManager.LucyTimes as the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LuckyPrefab : MonoBehaviour 
{
	public const string PREFAB_NAME = "Prefab/Lucky/LuckyPrefab";
	public List<LotteryItemPrefab> LotteryItemPrefabList = new List<LotteryItemPrefab>();
	public int randCount = 0;
	public int mainRoundNum = 0;
	public int randResult;
	public ImageNum lucyTimsLabel;
	/// <summary>
	/// Roughly the total animation length in seconds; see the delay formula in LotteryAnim.
	/// </summary>
	public float animTotalTime = 10;
	public OnCloseWindowDelegete closeDelegete;
	private bool AnimState
	{
		get;
		set;
	}
	public LotteryItemPrefab randResultPrefab;
	public UISprite LotteryBtSprite;
	public UILabel costTipsLabel;
	
	public static LuckyPrefab self;
	
	private void Awake()
	{
		self = this;
	}
	// Use this for initialization
	void Start () 
	{
	}

	private float curTime = 0;
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void OnEnable()
	{
		LoadingPrefab.Create ();
	}

	private void Init()
	{
		foreach (LotteryItemPrefab item in LotteryItemPrefabList) 
		{
			item.fatherGO = this;
			// Adds into mainRoundNum without resetting it, so Init must run only once per
			// instance; Create does this.
			mainRoundNum += item.randNum;
		}
		SetLuckyTimesLabel ();
		// The button sprite and the cost tip switch depending on whether any draws remain.
		LotteryBtSprite.spriteName =PlayerObject.self.LuckyTimes>0? "Text_choujiang":"Text_sanshilianchou2";
		costTipsLabel.gameObject.SetActive (PlayerObject.self.LuckyTimes == 0);
		LotteryBtSprite.MakePixelPerfect ();
	}
	
	private IEnumerator LotteryAnim()
	{
		int index = LotteryItemPrefabList.IndexOf (randResultPrefab);
		// With N = randCount + index, each delay is animTotalTime*4/N²*|i - N/2|, slow at both
		// ends and near zero in the middle. For example, with randCount 16 and index 3, N is 19.
		// Then i=0 waits 40/361*9 ≈ 1 s, i=9 waits 0, and the delays sum to about 10 s.
		for (int i = 0; i < randCount + index; i++) {
			int temp = i % LotteryItemPrefabList.Count;
			LotteryItemPrefabList [temp].SelectThis ();
			ChangeScale ();
			curTime = animTotalTime * 4 / ((randCount + index) * (randCount + index)) * Mathf.Abs (i - (randCount + index) / 2);
			yield return new WaitForSeconds (curTime);
		}
		randResultPrefab.toggle.value = true;
		ChangeScale ();
	}
	public void SetLuckyTimesLabel()
	{
		lucyTimsLabel.InitSmallNum (PlayerObject.self.LuckyTimes);
	}
	public void GetLotteryReward(LotteryItemPrefab randResultPrefab)
	{
		GetRewardTipsPrefab.Show (randResultPrefab.getInfo);
		print (randResultPrefab.getInfo);
		switch ((EnMainType)randResultPrefab.type) 
		{
			case EnMainType.Type_Gold:
				PlayerObject.self.AddGold(randResultPrefab.num);
				BaseEffect.CreateEffect("Particles/UI_Effect/Glod_Effect/Particle_GoldEffect",transform,Vector3.zero);
				break;
			case EnMainType.Type_LucyTimes:
				PlayerObject.self.AddLuckyTimes(randResultPrefab.num);
				break;
			case EnMainType.Type_Gun:
				if (PlayerObject.self.GetDefenderInfoById(randResultPrefab.id) == null)
				{
					PlayerObject.self.SetDefenderListById(randResultPrefab.id,1);
				}
				AudioManager.PlaySound("luckyDefender",false);
				LuckyDefenderPrefab.Create();
				break;
			default:
				break;
		}
		// Cleared so OnClickLotteyButton can tell the reward has been paid.
		this.randResultPrefab = null;
	}

	private IEnumerator GetReward()
	{

		SetLuckyTimesLabel ();
		// Random.Range on ints excludes the upper bound, so this gives 2 or 3 full laps of the
		// list.
		randCount = Random.Range (2, 4) * LotteryItemPrefabList.Count;
		IEnumerator itor = LotteryAnim ();
		// Drives the animation by hand. Each MoveNext runs one highlight step and sets curTime,
		// and this loop waits that long in place of the inner wait.
		while (itor.MoveNext ()) {
			yield return new WaitForSeconds (curTime);
		}
		GetLotteryReward (randResultPrefab);
	}

	private void GetRandResult()
	{
		// Picks a value from 1 to mainRoundNum inclusive and walks the cumulative weights. With
		// weights 5, 3 and 2, a roll of 7 passes the first (5 < 7) and lands on the second (8 ≥
		// 7).
		randResult = Random.Range(1,mainRoundNum + 1);
		int tempNum = 0;
		foreach (LotteryItemPrefab item in LotteryItemPrefabList) 
		{
			if(tempNum+item.randNum>=randResult)
			{
				randResultPrefab = item;
				break;
			}
			tempNum+=item.randNum;
		}
	}

	private void ChangeScale()
	{
		foreach (LotteryItemPrefab item in LotteryItemPrefabList) 
		{
			item.transform.localScale = item.scale;
		}
	}
	#region UI事件
	public void OnClickBack()
	{
		AudioManager.PlaySound ("click", false);
		if (closeDelegete != null) {
			closeDelegete ();
		}
		Destroy(gameObject);
	}
	public void OnClickLotteyButton()
	{
		// Stopping a running draw leaves its winner unpaid. That is why a pending randResultPrefab
		// is granted before the new pick overwrites it.
		StopAllCoroutines ();
		if (PlayerObject.self.LuckyTimes > 0) 
		{
			AudioManager.PlaySound("choujiang",true);
			PlayerObject.self.AddLuckyTimes (-1);
			if (randResultPrefab != null) {
				GetLotteryReward (randResultPrefab);
			}
			GetRandResult ();
			StartCoroutine (GetReward ());
		} else if (GameManager.Self.IsOpenPay) {
			CmBillingAndroid.Instance.DoBilling(true,true,"011", string.Empty ,"GameManager", "LucyTimes");
		}
		LotteryBtSprite.spriteName =PlayerObject.self.LuckyTimes>0? "Text_choujiang":"Text_sanshilianchou2";
		LotteryBtSprite.MakePixelPerfect ();
		costTipsLabel.gameObject.SetActive (PlayerObject.self.LuckyTimes == 0);

	}
	public void OnClickTenTimesButton()
	{
		
	}

	public void OnClickThirtyTimesButton()
	{
		
	}
	#endregion

	#region 静态创建控件
	public static LuckyPrefab Create()
	{
		GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME,GameManager.Self.UIRootNodeTF,Vector3.zero);
		if (go != null) 
		{
			self=go.GetComponent<LuckyPrefab>();
			self.Init();
			return self;
		}
		return null;
	}
	#endregion
}

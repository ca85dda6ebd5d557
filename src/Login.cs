/*
 * Runs the main menu. Each button opens a window, subscribes OnCloseDelegete so the menu is
 * rebuilt when that window closes, and destroys the menu. Start registers the instance as self and
 * half a second later offers prop 1 once the player's current level id is above 1. Create shows
 * the loading prefab before loading the menu under the UI root.
 */
using UnityEngine;
public class Login : MonoBehaviour {


	public const string PREFAB_NAME = "Prefab/Login/LoginPrefab";

	public static Login self;
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		self = this;
		Invoke("ShowPropBox",0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable()
	{		
	}


	public void OnClickEnterButton()
	{
		print ("进入游戏");
		TollgatePrefab go = TollgatePrefab.Create();
		go.closeDelegete += new OnCloseWindowDelegete(OnCloseDelegete);
		Destroy(gameObject);
		AudioManager.PlaySound("click");
	}


	public void OnClickStrenthButton()
	{
		print("科技强化");
		StrengthPrefab go = StrengthPrefab.Create();
		go.closeDelegete += new OnCloseWindowDelegete(OnCloseDelegete);
		Destroy(gameObject);
		AudioManager.PlaySound("click");
	}
	
	
	public void OnClickLuckyButton()
	{
		print("幸运轮盘");
		LuckyPrefab go = LuckyPrefab.Create();
		go.closeDelegete += new OnCloseWindowDelegete(OnCloseDelegete);
		Destroy(gameObject);
		AudioManager.PlaySound("click");
	}
	
	public void OnClickClearButton()
	{
		// Erases every saved preference, including level stars, upgrade levels and guide flags.
		PlayerPrefs.DeleteAll();
		print ("清除数据");
	}
	
	public void ShowPropBox()
	{
		if(PlayerObject.self.CurTollgateId > 1)
		{
			PropPrefab.Create(1, -1, null, null);
		}
	}

	public static Login Create()
	{
	
		
		LoadingPrefab.Create();
		
		GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UIRootNodeTF);
		if(go != null)
		{
			self = go.GetComponent<Login>();
			return self;
		}		
		return null;
	}


	private void OnCloseDelegete()
	{
		Login.Create();
	}
}

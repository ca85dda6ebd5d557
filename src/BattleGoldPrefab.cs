/*
 * Spawns a gold piece under a parent, offsets it randomly, plays a left or right drop animation,
 * then moves it toward the stored direction while shrinking it, and finally destroys it and adds
 * one to the battle score.
 */
using UnityEngine;

public class BattleGoldPrefab : MonoBehaviour {

	public const string PREFAB_NAME = "Prefab/Battle/BattleGoldPrefab";

	private Vector3 direction;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static BattleGoldPrefab Create(Transform trans, Vector3 pos,Vector3 direction,Vector2 size)
	{
		GameObject prefab = GameManager.LoadPrefabRes (PREFAB_NAME, trans, Vector3.zero);
		if (prefab != null) {
			BattleGoldPrefab go = prefab.GetComponent<BattleGoldPrefab>();
			go.Init(pos,direction,size);
			return go;
		}
		return null;
	}

	void Init(Vector3 pos,Vector3 direction,Vector2 size)
	{
		this.direction = direction;
		transform.position = new Vector3 (pos.x,pos.y,0.0f);
		// The x roll picks the clip: with size (-20, 20), a roll of 5 gives "DropAnimAnimationR".
		float fRandNum = Random.Range (size.x, size.y);
		transform.localPosition += new Vector3 (fRandNum, Random.Range (size.x, size.y), 0);
		string targetName = fRandNum>0 ? "DropAnimAnimationR" : "DropAnimAnimationL";
		ActiveAnimation anim = ActiveAnimation.Play (animation, targetName, AnimationOrTween.Direction.Forward);
		anim.eventReceiver = gameObject;
		anim.callWhenFinished = "AddTweenAnim";
	}

	//在跳动动画之后添加移动的动画
	void AddTweenAnim()
	{

		TweenPosition pos = TweenPosition.Begin(gameObject,0.5f,direction);
		// Scale uses the same 1 s delay and 0.5 s duration, so move and shrink run together.
		pos.delay = 1.0f;
		pos.callWhenFinished = "Destroyed";
		pos.eventReceiver = gameObject;
		TweenScale scale = TweenScale.Begin (gameObject,0.5f,Vector3.zero);
		scale.delay = 1.0f;

	}
	//销毁当前预制件
	void Destroyed()
	{
		// Destroy is deferred to frame end, so SetScore still runs.
		Destroy (gameObject);
		//计算获得的金币数
		BattleMainPrefab.self.SetScore (1);
	}

}

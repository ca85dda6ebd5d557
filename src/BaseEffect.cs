using UnityEngine;
using System.Collections;
public class BaseEffect : MonoBehaviour {

	public GameObject RootGO;
	public FinishedEvent OnFinshed;

	// Use this for initialization
	void Awake()
	{
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// 当Effect播放完则自动销毁
		if(!RootGO.particleSystem.isPlaying)
		{
			// 播放结束后的事件
			if (OnFinshed != null) {
				// This runs once, before the object is destroyed.
				OnFinshed();
			}
			
			DestroyThis();
		}
	}
	
	public IEnumerator IsPlaying() {
		while (RootGO.particleSystem.isPlaying) {
			yield return null;		
		}
		
		DestroyThis();
	}
	
	public void play() {
		// Passing true also plays the child particle systems.
		RootGO.particleSystem.Play(true);	
	}
	
	public void DestroyThis() {
		Destroy(gameObject);
	}
	
	/// <summary>
	/// 根据传入的为当前Prefab下寻找的相对路径播放特效名称,并根据传入的位置播放
	/// </summary>
	/// <param name='strPath'>
	/// 字符串路径.
	/// </param>
	/// <param name='PaTrans'>
	/// 父窗体.
	/// </param>
	/// <param name='Pos'>
	/// 播放位置.
	/// </param>
	public static BaseEffect CreateEffect(string strPath,Transform PaTrans,Vector3 Pos)
	{
		BaseEffect Effect = null;
		GameObject EffectGo = GameManager.LoadPrefabRes(strPath,PaTrans,Vector3.zero);
		if(EffectGo != null)
		{
			// Pos is local to PaTrans. This returns null if the prefab fails to load.
			EffectGo.transform.localPosition = Pos;
			Effect = EffectGo.GetComponent<BaseEffect>();
		}
		return Effect;
	}
	
	/// <summary>
	/// Creates the effect and places it at the given world position.
	/// </summary>
	/// <param name='strPath'>
	/// String path.
	/// </param>
	/// <param name='PaTrans'>
	/// Pa trans.
	/// </param>
	/// <param name='vecPos'>
	/// Position.
	/// </param>
	public static BaseEffect CreateEffectByWorldPos(string strPath,Transform PaTrans,Vector3 vecPos)
	{
		BaseEffect Effect = null;
		GameObject EffectGo = GameManager.LoadPrefabRes(strPath,PaTrans,Vector3.zero);
		if(EffectGo != null)
		{
			EffectGo.transform.position = vecPos;
			Effect = EffectGo.GetComponent<BaseEffect>();
		}
		return Effect;
	}
}

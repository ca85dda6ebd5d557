/*
 * Loads a window under the UI root through Create, which returns null when loading fails; its
 * close button destroys it.
 */
using UnityEngine;

public class LuckyDefenderPrefab : MonoBehaviour {

	public const string PREFAB_NAME = "Prefab/Lucky/LuckyDefenderPrefab";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClickCloseBt()
	{
		Destroy(this.gameObject);
	}
	
	public static LuckyDefenderPrefab Create()
	{

		GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME,GameManager.Self.UIRootNodeTF);
		if( go != null)
		{
			return go.GetComponent<LuckyDefenderPrefab>();
		}
		return null;
	}
}

/*
 * Shows a prop offer under the prop node; accepting it grants the configured prop without any
 * billing call. Create looks the prop up in config and hands it, with two optional callbacks, to
 * Init. The first callback runs after a grant and the second when the offer is closed. Both paths
 * shrink the panel and destroy it when the tween finishes.
 */
using UnityEngine;
using JsonConfig;

public class NoviceProp : MonoBehaviour
{
	public const string PREFAB_NAME = "Prefab/Prop/Prop15Prefab";
	private PropItem cfgItem;
	private System.Action tempAction;
	private System.Action tempAction2;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void DestroyAnim()
	{
		// When the tween finishes it calls the method named Destroyed on this object, so that name
		// must match the method below.
		TweenScale ts = TweenScale.Begin(gameObject,0.1f,Vector3.zero);
		ts.callWhenFinished = "Destroyed";
		ts.eventReceiver=gameObject;
	}

	private void Init(PropItem prop ,System.Action action = null,System.Action action2 = null)
	{
		cfgItem=prop;
		tempAction = action;
		tempAction2 = action2;
	}

	#region UI丨震件

	public void OnClickGetButton()
	{
		AudioManager.PlaySound ("getProp",false);
		GameManager.Self.AddProp(cfgItem.id);
		if (tempAction!=null) {
			tempAction();
		}
		DestroyAnim();
		// The prop's cost is still counted toward the player's purchases.
		PlayerObject.self.AddBuyCount(cfgItem.cost);
	}
	
	public void OnClickBack()
	{
		if(tempAction2!=null)
		{
			tempAction2();
		}
		DestroyAnim();
	}

	private void Destroyed()
	{
		Destroy (gameObject);
	}
	#endregion
	public static NoviceProp Create(int propID,System.Action action = null,System.Action action2 = null)
	{
		PropItem item=ClientConfigs.Self.CfgProp.FindItem<PropItem>(propID);
		GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME,GameManager.Self.propNode,Vector3.zero);
		if (go != null) {
			NoviceProp prop = go.GetComponent<NoviceProp>();
			prop.Init(item,action,action2);
			return prop;
		}
		return null;
	}
}

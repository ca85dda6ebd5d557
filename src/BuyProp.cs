using UnityEngine;
using JsonConfig;

public class BuyProp : MonoBehaviour 
{
	/// <summary>
	/// 道具ID
	/// </summary>
	public int id;
	private PropItem pItem;

	// Use this for initialization
	void Start () 
	{
		// Resolved once here; changing id after Start has no effect.
		pItem = ClientConfigs.Self.CfgProp.FindItem<PropItem>(id);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnClick()
	{
		AudioManager.PlaySound("click",false);
		// Null when id is not in the prop config.
		if(pItem==null)
		{
			print("id is error!");
			return;
		}
		PropPrefab.Create (pItem);
		print(pItem.name);
	}
}

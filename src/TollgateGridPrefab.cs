/*
 * Create loads the grid prefab under the given transform and hands page, num and the level list to
 * its Init. It returns null when the prefab does not load.
 */
using UnityEngine;
using JsonConfig;
using System.Collections.Generic;

public class TollgateGridPrefab : MonoBehaviour 
{
    public const string PREFAB_NAME = "Prefab/Tollgate/TollgateGridPrefab";

    public int page;
    public int num;

    public Transform gridTF;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void Init(int page, int num, List<TollgateItem> itemList) 
    {
       
    }

    public static TollgateGridPrefab Create(Transform trans, int page, int num, List<TollgateItem> itemList) {
        GameObject obj = GameManager.LoadPrefabRes(PREFAB_NAME, trans, Vector3.zero);
        if (obj != null)
        {
            TollgateGridPrefab tgp = obj.GetComponent<TollgateGridPrefab>();
            tgp.Init(page,num,itemList);
            return tgp;
        }
        return null;
    }
}

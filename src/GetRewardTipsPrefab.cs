/*
 * Stacks reward messages in one shared container, reached through the static self. Each Init
 * pushes every listed item up 60 units before adding the new one under ItemTF. Items remove
 * themselves from itemTipsList, and the last one to go destroys the container.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetRewardTipsPrefab : MonoBehaviour
{
    public const string PREFAB_NAME = "Prefab/UI/GetRewardTipsPrefab";

    public Transform ItemTF;

    public static GetRewardTipsPrefab self;

    public List<GetRewardTipsItemPrefab> itemTipsList = new List<GetRewardTipsItemPrefab>();
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init(string text)
    {
        foreach (var item in itemTipsList)
        {
            item.transform.localPosition += new Vector3(0, 60, 0);
        }
        GetRewardTipsItemPrefab rtip = GetRewardTipsItemPrefab.Show(text,ItemTF);
        itemTipsList.Add(rtip);
    }

    public static void Show(string text)
    {
        // Under Unity's object equality, a destroyed container compares equal to null, so a fresh
        // container is loaded in that case.
        if (self != null)
        {
            self.Init(text);         
        }
        else 
        {
            GameObject obj = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UIRootNodeTF, Vector3.zero);
            if (obj != null)
            {
                self = obj.GetComponent<GetRewardTipsPrefab>();
                self.Init(text);
            }
        }   
    }
}

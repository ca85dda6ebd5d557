/*
 * Runs the strength screen. Create loads it under the UI root, stores it in the static self, and
 * builds one StrengthItemPrefab row per config item. InitColor enables the upgrade-all button
 * while any stored strength level is below 3. That button, and rows lacking gold, open the prop
 * window for config id 2. OnClickBack calls the close callback and destroys the screen.
 */
using UnityEngine;
using JsonConfig;
using System.Collections.Generic;

/// <summary>
/// 强化 
/// </summary>
public class StrengthPrefab : MonoBehaviour {
    public const string PREFAB_NAME = "Prefab/Strength/StrengthPrefab";
    public Transform itemListTrans;
    public List<StrengthItem> itemList;
    public List<StrengthItemPrefab> itemPrefabList = new List<StrengthItemPrefab>();

    public UIButton UpgradeFullBt;
    public UISprite UpgradeFullBtSprite;
    public OnCloseWindowDelegete closeDelegete;
    public static StrengthPrefab self;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Runs when the prefab is instantiated, before Create calls Init, and again each time the
    /// object is re-enabled.
    /// </summary>
    void OnEnable()
    {
        LoadingPrefab.Create();
    }

    void Init()
    {
        itemList = ClientConfigs.Self.GetAllStrengthItem();
        foreach(StrengthItem item in itemList)
        {
            StrengthItemPrefab sip = StrengthItemPrefab.Create(itemListTrans, item);
            itemPrefabList.Add(sip);
        }

        InitColor();
    }

    /// <summary>
    /// Redraws every row from the current stored levels. Unity also calls a method with this name
    /// in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        foreach (StrengthItemPrefab item in itemPrefabList)
        {
            item.Init();
        }
    }
    /// <summary>
    /// 当所有条目均满级的时候就是不可按
    /// </summary>
    public void InitColor()
    {
        foreach (StrengthInfo item in PlayerObject.self.StrengthInfoList)
        {
            // Stops at the first level under 3, leaving the button enabled. If every level is 3 or
            // more, the last pass leaves it disabled. An empty list leaves the button as it was.
            if (item.level < 3)
            {
                UpgradeFullBt.isEnabled = true;
                UpgradeFullBtSprite.color = Color.white;
                    break;
            }
            else
            {
                UpgradeFullBt.isEnabled = false;
                UpgradeFullBtSprite.color = Color.gray;
            }
        }
    }

    public void CreatPropPrefab()
    {
        PropItem pItem = ClientConfigs.Self.CfgProp.FindItem<PropItem>(2);
        PropPrefab.Create(pItem);

    }

    public void OnClickUpgradeFull()
    {
        AudioManager.PlaySound("click", false);
        CreatPropPrefab();
    }




    public void OnClickBack()
    {
        if (closeDelegete != null)
        {
            closeDelegete();
        }
        Destroy(gameObject);
        AudioManager.PlaySound("click", false);
    }

    public static StrengthPrefab Create()
    {
        GameObject go = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.UIRootNodeTF, Vector3.zero);
        if (go != null)
        {
            // Set before Init because each row's Init calls StrengthPrefab.self.InitColor.
            self = go.GetComponent<StrengthPrefab>();
            self.Init();
            return self;
        }
        return null;
    }
}

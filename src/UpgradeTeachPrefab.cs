/*
 * Shows one of three hint nodes for the upgrade tutorial. Which node appears depends on the public
 * count field, and ShowTeach must be called again after count changes. Create loads the overlay,
 * shows the current step and records the "UpgradeTeachPrefab" preference.
 */
using UnityEngine;

public class UpgradeTeachPrefab : MonoBehaviour {

    public const string PREFAB_NAME = "Prefab/Battle/UpgradeTeachPrefab";
    public GameObject[] teachNode;
    public static UpgradeTeachPrefab self;
    public int count;
    
    void Start()
    {
    }
    void Update()
    {

    }

    public void ShowTeach()
    {
        // count 0 shows node 0, count 1 or 2 shows node 1, count 3 shows node 2, and any other
        // count hides all three.
        teachNode[0].SetActive(count == 0);
        teachNode[1].SetActive(count == 1 || count == 2);
        teachNode[2].SetActive(count == 3);
    }

    public void Destroyed()
    {
        Destroy(gameObject);
    }


    public static UpgradeTeachPrefab Create()
    {
        GameObject res = GameManager.LoadPrefabRes(PREFAB_NAME, GameManager.Self.propNode, Vector3.zero);
        if (res != null)
        {
            self = res.GetComponent<UpgradeTeachPrefab>();
            self.ShowTeach();
            PlayerPrefs.SetInt("UpgradeTeachPrefab", 1);
            return self;
        }
        return null;
    }

}

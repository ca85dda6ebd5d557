using UnityEngine;

/// <summary>
/// Explosion shown where the second skill's single-target bomb lands, parented to that skill's
/// prefab.
/// </summary>
public class SkillTwoBoomPrefab : MonoBehaviour {

	public const string PREFAB_NAME = "Prefab/Battle/SkillTwoBoomPrefab";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static SkillTwoBoomPrefab Create(Transform trans)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME,trans, Vector3.zero);
        if (prefab != null)
        {
            return prefab.GetComponent<SkillTwoBoomPrefab>();
        }
        return null;
    }
}

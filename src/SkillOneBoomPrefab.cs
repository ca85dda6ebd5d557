using UnityEngine;

/// <summary>
/// One explosion sprite from the first skill's bombing run, spawned under trans at the given local
/// offset.
/// </summary>
public class SkillOneBoomPrefab : MonoBehaviour {

	public const string PREFAB_NAME = "Prefab/Battle/SkillOneBoomPrefab";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public static SkillOneBoomPrefab Create(Transform trans,Vector3 pos)
    {
        GameObject prefab = GameManager.LoadPrefabRes(PREFAB_NAME, trans, pos);
        if (prefab != null)
        {
            return prefab.GetComponent<SkillOneBoomPrefab>();
        }
        return null;
    }
}
